// Stand-in for the Universal Fighting Engine (UFE): its screens show when spawned, update every
// frame, and take the cancel key (Escape); music and sounds are printed.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UFE
{
    public static bool playerWon;
    public static void DelayLocalAction(Action action, float seconds) => Engine.Schedule(null, seconds, action);
    public static void PlayMusic(AudioClip music) => Console.WriteLine("UFE music: " + music.name);
    public static void PlaySound(AudioClip sound) => Console.WriteLine("UFE sound: " + sound.name);
    public static void StopSounds() => Console.WriteLine("UFE stops sounds");
}

public static class IntroScreen
{
    public static int bossIndex;
}

public class UFEScreen : MonoBehaviour
{
    void Start() => OnShow();
    void Update() => DoFixedUpdate();

    public virtual void DoFixedUpdate() { }
    public virtual void OnShow() { }
    public virtual void OnHide() { }

    /// <summary>
    /// Only the Escape key is read here, and the move-cursor and select sounds go unused, while
    /// UFE's own navigation also moves between options and submits them.
    /// </summary>
    public void DefaultNavigationSystem(AudioClip moveCursorSound, AudioClip selectSound, AudioClip cancelSound, Action cancelAction)
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UFE.PlaySound(cancelSound);
            cancelAction();
        }
    }

    public void GoToMainMenu()
    {
        OnHide();
        Destroy(gameObject);
        Console.WriteLine("UFE main menu");
    }

    public void HighlightOption(GameObject option, PointerEventData pointerData) => EventSystem.current.currentSelectedGameObject = option;

    public GameObject FindFirstSelectable() => FirstSelectable(transform)?.gameObject;

    static Selectable FirstSelectable(Transform t)
    {
        var found = t.GetComponent<Selectable>();
        for (int i = 0; !found && i < t.childCount; i++) found = FirstSelectable(t.GetChild(i));
        return found;
    }
}

public class VersusModeScreen : UFEScreen { }
public class VersusModeAfterBattleScreen : UFEScreen { }
public class DefaultBattleGUI : UFEScreen { }
