// Stand-in for the ads, rating, leaderboard and sharing services, which are not rebuilt: each call
// logs one line of what it would do, and a rewarded video is reported watched.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowBanner()
    {
        Debug.Log("[ads] banner shown");
    }

    public void HideBanner()
    {
        Debug.Log("[ads] banner hidden");
    }

    public void Rate()
    {
        Debug.Log("[ads] store rating page opened");
    }

    public void ShowLeaderboard()
    {
        Debug.Log("[ads] leaderboard opened");
    }

    public void ShowMoreGame()
    {
        Debug.Log("[ads] more games page opened");
    }

    public void OpenFacebook()
    {
        Debug.Log("[ads] Facebook page opened");
    }

    public void CopyToClipboard(string text)
    {
        Debug.Log("[ads] copied to clipboard: " + text);
    }

    public void ShowRewardedVideo(Action<bool> callback)
    {
        Debug.Log("[ads] rewarded video watched");
        callback(true);
    }
}
