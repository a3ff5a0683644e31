/*
 * Groups UI references into serializable containers so they can be assigned in the Inspector: HUD
 * and mission result texts, a rain toggle, and the root objects of the button and accelerometer
 * control schemes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ClassTexts
{
    public Text[] MoneyInBank;
    public GameObject HudTimeCount;
    public GameObject HudEnemyCount;
    public Text MissionTime;
    public Text CurrentEnemies;
    public Text LevelIntroTime;   
    public Text CurrentMoney;
    public Text MissionComplete;
    public Text MoneyEarned;   
    public Text TimeSaved;
    public Text RewardVal;
    public Text HeadShotsVal;
    public Text TotalRewardVal;

    public Text LevelIntro;
}

[Serializable]
public class ClassToggles
{
    public Toggle Rain;
}

[Serializable]
public class ClassControlTypes
{
    public GameObject Buttons;
    public GameObject Accelerometer;
}
