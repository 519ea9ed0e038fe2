/*
 * Holds paging settings entered through UI controls and, on Done, copies them onto the scene's
 * Paging.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPaging : MonoBehaviour
{
    public int Pages = 0;
    public int Delay = 0;
    public bool AutoPlay = false;
    public bool AutoRepaly = false;
    public void SetPages(string p)
    {
        // int.Parse throws on empty or non-numeric text.
        Pages = int.Parse(p);
    }
    public void SetDelay(string d)
    {
        // Same parsing rule as SetPages.
        Delay = int.Parse(d);
    }

    public void SetAutoPlay(bool value)
    {
        AutoPlay = value;
    }

    public void SetAutoRePlay(bool value)
    {
        AutoRepaly = value;
    }

    public void Done()
    {
        FindObjectOfType<Paging>().Pages = Pages;
        FindObjectOfType<Paging>().AutoPlayDelay = Delay;
        FindObjectOfType<Paging>().Auto_Play = AutoPlay;
        FindObjectOfType<Paging>().Auto_Replay = AutoRepaly;
        // Called last so the reset sees all four new values.
        FindObjectOfType<Paging>().ResetAll();
    }
}
