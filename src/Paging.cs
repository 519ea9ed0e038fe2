using UnityEngine;

/// <summary>
/// Pages a scroll view by moving its content one page width at a time. With Auto_Play it turns a
/// page every AutoPlayDelay seconds; with Auto_Replay it goes on from the first page after the last.
/// </summary>
public class Paging : MonoBehaviour
{
    public int Pages = 3;
    public float AutoPlayDelay = 3;
    public bool Auto_Play;
    public bool Auto_Replay;
    public RectTransform content;
    public float pageWidth = 1080;

    private int currentPage;
    private float timer;

    void Update()
    {
        if (!Auto_Play)
            return;
        timer += Time.deltaTime;
        if (timer >= AutoPlayDelay)
        {
            timer = 0;
            JumpToNextPage();
        }
    }

    public void ResetAll()
    {
        currentPage = 0;
        timer = 0;
        ShowPage();
    }

    public void JumpToNextPage()
    {
        if (currentPage < Pages - 1)
            currentPage++;
        else if (Auto_Replay)
            currentPage = 0;
        ShowPage();
    }

    public void JumpToPreviousPage()
    {
        if (currentPage > 0)
            currentPage--;
        ShowPage();
    }

    private void ShowPage()
    {
        content.anchoredPosition = new Vector2(-currentPage * pageWidth, content.anchoredPosition.y);
    }
}
