/*
 * Serializable holder for ad settings: game and placement ids, test flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ClassUnityAds
{
    public string GameId = "YOUR_UNITY_ADS_GAME_ID";
    public string PlacementId = "rewardedVideo";
    public string RewardedVideoId;
    public bool Test = true;
}
