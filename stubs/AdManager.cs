// Plain stand-in for the ads-and-services manager: the members the game calls only.
// Nothing is shown; each call logs what it would show.
using UnityEngine;

public class AdManager
{
    public static AdManager instance = new AdManager();

    public enum PageType { Menu, LF }

    public void ShowMoreGames() { Debug.Log("AdManager: would show more games"); }
    public void ShowAchievements() { Debug.Log("AdManager: would show achievements"); }
    public void ShowLeaderBoards() { Debug.Log("AdManager: would show leaderboards"); }

    public void RunActions(PageType page, int a, int b)
    {
        Debug.Log("AdManager: would run the actions of page " + page + " (" + a + ", " + b + ")");
    }

    // No video: reports it watched to the end.
    public void ShowRewardVideoWithCallback(System.Action<bool> callback)
    {
        Debug.Log("AdManager: no reward video, reported as watched");
        if (callback != null) callback(true);
    }
}
