using UnityEngine;

/// <summary>
/// Opens menus and popups: prefabs in Resources named after their GameState or PopupName.
/// </summary>
public class MenuManager : SingeltonBase<MenuManager>
{
    public enum PopupName { Settings, BATTLEMODEUNLOCK, UnlockTexture }

    private GameManager.GameState currentState = GameManager.GameState.MAINMENU;

    public void InstantiateMenu(GameManager.GameState state)
    {
        currentState = state;
        Instantiate(Resources.Load(state.ToString()));
    }

    public void InstantiateNextMenu()
    {
        InstantiateMenu(currentState + 1);
    }

    public void InstantiatePreviousMenu()
    {
        InstantiateMenu(currentState - 1);
    }

    public void InstantiatePopup(PopupName popup)
    {
        Instantiate(Resources.Load(popup.ToString()));
    }
}
