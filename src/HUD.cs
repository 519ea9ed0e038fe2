/// <summary>
/// The gameplay's head-up display.
/// </summary>
public class HUD : SingeltonBase<HUD>
{
    public void EnableDisableHud(bool value)
    {
        gameObject.SetActive(value);
    }
}
