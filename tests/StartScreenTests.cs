/*
 * Exercises the start screen through the GameTest helpers. Tests press buttons by object name with
 * Click and advance game time with Wait or move the server clock with Server.Shift. They then
 * check stored PlayerPrefs values, static StartUI and UIManager fields and which widgets are
 * shown. Some tests depend on state surviving Restart, or on a Pause(true)/Pause(false) pair,
 * which these tests use to make the game account for time spent away.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
    [Fact]
    public void StartGameSpendsStaminaAndStartsTheFirstLevel()
    {
        // Starting from a full bar spends one stamina point. The stored m_Spiritd drops to 4 (the
        // bar reads "4/5" elsewhere), and level index 0 is the first level.
        StartLevel();

        Assert.False(UI.m_StartUI.gameObject.activeSelf);
        Assert.True(UI.m_MaiUI.gameObject.activeSelf);
        Assert.True(UIManager.m_isGame);
        Assert.Equal(0, Console.m_Level);
        Assert.Equal(4, PlayerPrefs.GetInt("m_Spiritd"));
    }

    [Fact]
    public void StartGameWithoutStaminaOpensTheStaminaPopup()
    {
        // With no stamina the start is refused: the start screen stays up and the shortage popup
        // opens instead of the level.
        SetStamina(0);

        StartLevel();

        Assert.True(UI.m_StartUI.gameObject.activeSelf);
        Assert.True(Shown(UI.m_CurrencyUI, "m_PhysicalStrengthUpObj"));
        Assert.Equal("体力不足!", Text(UI.m_CurrencyUI, "m_PhysicalStrengthUpText"));
    }

    [Fact]
    public void IdleGoldAccruesAndIsCollected()
    {
        // After 61 seconds of idling, the display shows two decimals (1.52), but collecting
        // credits whole gold: 1, after which the counter reads "0".
        Wait(61);
        Assert.Equal("1.52", Text(UI.m_StartUI, "m_textList", 2));

        Click("StartUI", "HangUpGoidBut");

        Assert.Equal(1, Gold);
        Assert.Equal("0", Text(UI.m_StartUI, "m_textList", 2));
    }

    [Fact]
    public void AnHoursIdleGoldOpensTheDialogWhoseAdPaysThreeTimes()
    {
        // A stored balance of 100 opens the collect dialog instead of paying out at once; the
        // idle-gold test further down shows that 90 is credited directly.
        PlayerPrefs.SetString("m_HangUpGold", "100");
        Wait(10);

        Click("StartUI", "HangUpGoidBut");
        Assert.True(Shown(UI.m_StartUI, "m_HangUpObj"));
        // HangUpBut2 is the ad choice, turning 100 into 300 and closing the dialog.
        Click("StartUI", "HangUpBut2");

        Assert.Equal(300, Gold);
        Assert.False(Shown(UI.m_StartUI, "m_HangUpObj"));
    }

    [Fact]
    public void IncomeUpgradeIsRefusedWithoutGoldAndBoughtWithIt()
    {
        // With no gold the first upgrade is refused: its level stays 1 and a shortage tip appears
        // among the tip texts.
        Click("StartUI", "IncomeGradeBut");
        Click("StartUI", "Button1");
        Assert.Equal(1, StartUI.m_Gold1Level);
        Assert.Contains(Get<UnityEngine.UI.Text[]>(TipsUI.Instance, "m_tipsText"), t => t.text == "金币不足！");

        PlayerPrefs.SetString("m_Gold", "1000");
        Click("StartUI", "Button1");
        Click("StartUI", "Button2");

        Assert.Equal(2, StartUI.m_Gold1Level);
        Assert.Equal(2, StartUI.m_Gold2Level);
        // Each step to level 2 costs 204 here, so 1000 - 204 - 204 = 592 gold remains after both
        // upgrades.
        Assert.Equal(1000 - 204 - 204, Gold);
        Assert.Equal("LV.2", Text(UI.m_StartUI, "m_textList", 4));
    }

    [Fact]
    public void ReturningCreditsTheIdleGoldAndStaminaOfTheTimeAway()
    {
        SetStamina(2);
        // Two hours away with stamina 2 refills the bar to its maximum of 5 and brings idle gold
        // to between 182 and 183.
        Server.Shift = TimeSpan.FromHours(2);

        Player.Program.Pause(true);
        Player.Program.Pause(false);

        Assert.Equal(5, PlayerPrefs.GetInt("m_Spiritd"));
        Assert.InRange(float.Parse(PlayerPrefs.GetString("m_HangUpGold")), 182f, 183f);
    }

    [Fact]
    public void StaminaComesBackEveryTenMinutes()
    {
        Wait(1);
        SetStamina(3);
        // At 300 seconds the point has not arrived and the countdown reads about five minutes; 320
        // more seconds pass the 600-second mark and the bar shows 4/5.
        Wait(300);
        Assert.Equal(3, PlayerPrefs.GetInt("m_Spiritd"));
        Assert.StartsWith("05:", Text(UI.m_CurrencyUI, "m_daojishi"));

        Wait(320);

        Assert.Equal("4/5", Stamina);
    }

    [Fact]
    public void FreeDiamondsComeEveryFourHours()
    {
        // The offer starts available; a claim pays 5 and hides it. A 3-hour shift pays nothing
        // more, while 4.01 hours pays another 5, for 10 in all.
        Assert.True(Shown(UI.m_StartUI, "m_Advertisement"));

        Click("StartUI", "Advertisementbut");
        Assert.Equal(5, Diamonds);
        Assert.False(Shown(UI.m_StartUI, "m_Advertisement"));

        Server.Shift = TimeSpan.FromHours(3);
        Click("StartUI", "Advertisementbut");
        Assert.Equal(5, Diamonds);

        Server.Shift = TimeSpan.FromHours(4.01);
        Click("StartUI", "Advertisementbut");
        Assert.Equal(10, Diamonds);
    }

    [Fact]
    public void SettingsSwitchMusicEffectsAndVibrationAcrossARestart()
    {
        // The three SetUpNew buttons switch music, effects and vibration; Restart then shows the
        // choices were stored, not only held in memory.
        Click("StartUI", "ButtonNew1");
        Click("StartUI", "SetUpNewBut1");
        Click("StartUI", "SetUpNewBut2");
        Click("StartUI", "SetUpNewBut3");

        Restart();
        // Clearing the list before ArsenalBut means any click sound would show up below, so an
        // empty list shows effects stay muted.
        AudioSource.Played.Clear();
        Click("StartUI", "ArsenalBut");
        Click("StartUI", "ButtonNew1");

        Assert.Equal(0, Get<AudioSource>(UI, "m_BackgroundMusic").volume);
        Assert.Empty(AudioSource.Played);
        Assert.All(Get<GameObject[]>(UI.m_StartUI, "m_SetUpNewGou"), g => Assert.False(g.activeSelf));
        Assert.Equal(2, UIManager.m_Shock);
    }

    [Fact]
    public void DailySignInPaysOnceAndTwiceAfterAnAd()
    {
        Click("StartUI", "ButtonNew2");
        // Day one pays 503 gold and hides m_buttonList[19]; a server day later day 2 opens, and
        // SignInBut2 pays its 5 diamonds twice.
        Click("StartUI", "SignInBut1");
        Assert.Equal(1, StartUI.m_SignInDay);
        Assert.Equal(503, Gold);
        Assert.False(UI.m_StartUI.transform.Cast<Transform>().First(t => t.name == "m_buttonList[19]").gameObject.activeSelf);

        Server.Shift = TimeSpan.FromDays(1);
        Click("StartUI", "ButtonNew2");
        Assert.Equal(2, StartUI.m_SignInDay);
        Click("StartUI", "SignInBut2");

        Assert.Equal(2 * 5, Diamonds);
    }

    [Fact]
    public void FruitAtlasPagesAndPaysTheRewardOfABeatenBoss()
    {
        Click("StartUI", "ButtonNew3");
        // A page holds 9 entries; AtlasYou moves to the last of 2 pages and AtlasZuo goes back.
        Assert.Equal(9, UnityEngine.Object.FindObjectsOfType<Fruitatlas>().Length);
        Click("StartUI", "AtlasYou");
        Assert.Equal("2/2", Text(UI.m_StartUI, "m_yema"));
        Click("StartUI", "AtlasZuo");

        // Marking 1001 twice and then calling SetHongDian lights the first red dot, which the
        // claim below clears together with the entry's own m_dian.
        StartUI.m_SetFruitbookNew(1001);
        StartUI.m_SetFruitbookNew(1001);
        UI.m_StartUI.SetHongDian();
        Assert.True(Get<GameObject[]>(UI.m_StartUI, "m_hongdianList")[0].activeSelf);
        Click("Fruitatlas", "m_button");
        Assert.Equal("苹果", Text(UI.m_StartUI, "m_fruitBookText", 0));
        Click("StartUI", "FruitBookButtonNew");
        Click("Fruitatlas", "m_button");
        Click("StartUI", "FruitBookButton");

        // The boss reward is the 15 on top of the 5 in the expected total.
        Assert.Equal(5 + 15, Diamonds);
        Assert.False(Get<GameObject[]>(UI.m_StartUI, "m_hongdianList")[0].activeSelf);
        Assert.False(Get<GameObject>(UnityEngine.Object.FindObjectsOfType<Fruitatlas>()[0], "m_dian").activeSelf);
    }

    [Fact]
    public void EndlessModeFromLevelTwentyGivesThreeRunsADay()
    {
        // Endless mode needs level 20, so the level is stored before Restart loads it.
        PlayerPrefs.SetInt("m_Level", 20);
        Restart();

        Click("StartUI", "EndlessMode");
        Assert.Equal("今日剩余次数:3", Text(UI.m_StartUI, "m_endlessChallengesNum"));
        Click("StartUI", "EndlessChallengesBut2");
        Assert.True(Console.m_isEndlessMode);
        // 40 seconds end the run, and the settlement shows a best score of 0.
        Wait(40);
        Assert.True(UI.m_SettlementUI.gameObject.activeSelf);
        Assert.Equal("最高纪录:0", Text(UI.m_SettlementUI, "m_jifText", 1));

        Click("SettlementUI", "ReceiveBut");
        // The second run of the day costs an ad: the counter rises by one, m_EndlessModeNum reads
        // 1 and the game view opens.
        var ads = UIManager.m_AdvertisementNum;
        Click("StartUI", "EndlessMode");
        Click("StartUI", "EndlessChallengesBut2");

        Assert.Equal(ads + 1, UIManager.m_AdvertisementNum);
        Assert.Equal(1, StartUI.m_EndlessModeNum);
        Assert.True(UI.m_MaiUI.gameObject.activeSelf);
    }

    [Fact]
    public void TrialWeaponAfterALostLevelIsGivenBackAfterTheNextCollect()
    {
        // Leaving the level to run for 40 seconds ends it as a loss, which makes weapon 105
        // available to try.
        StartLevel();
        Wait(40);
        Click("SettlementUI", "ReceiveBut");

        Click("StartUI", "OnTrial");
        Assert.Equal("激光枪", Text(UI.m_StartUI, "m_OnTrialObjText"));
        Click("StartUI", "OnTrialBut");
        Assert.Equal(105, Console.Instance.m_weapon.m_id);

        // Collecting after the next level ends the trial, so the equipped and the stored weapon
        // both return to 101.
        StartLevel();
        Wait(40);
        Click("SettlementUI", "ReceiveBut");

        Assert.Equal(101, Console.Instance.m_weapon.m_id);
        Assert.Equal(101, UIManager.m_CurrentWeapons);

        // With level 99 and one cumulative failure no trial button exists after Restart, so Click
        // throws ArgumentException.
        PlayerPrefs.SetInt("m_Level", 99);
        StartUI.m_CumulativeFailure = 1;
        Restart();
        Assert.Throws<ArgumentException>(() => Click("StartUI", "OnTrial"));
    }

    [Fact]
    public void IdleGoldFlagsFullAfterAnHourAndStopsAtEighteen()
    {
        PlayerPrefs.SetString("m_HangUpGold", "90");
        Wait(10);
        Click("StartUI", "HangUpGoidBut");
        Assert.Equal(90, Gold);
        Assert.False(Shown(UI.m_StartUI, "m_HangUpObj"));

        PlayerPrefs.SetString("m_HangUpGold", "5000");
        Wait(10);
        Assert.True(Shown(UI.m_StartUI, "m_goid"));
        Click("StartUI", "HangUpGoidBut");
        Click("StartUI", "HangUpBut1");

        Assert.Equal(90 + 1640, Gold);
    }

    [Fact]
    public void TimeAwayGivesAStaminaPointPerStepOfTheCountdown()
    {
        Wait(1);
        SetStamina(0);
        PlayerPrefs.SetInt("m_PhysicalRecovery", 600);
        // With a 600-second countdown, 2100 seconds away give one point at 600, two more at 1200
        // and 1800, and leave 300; the range allows the few seconds the test itself runs.
        Server.Shift = TimeSpan.FromSeconds(2100);

        Player.Program.Pause(true);
        Player.Program.Pause(false);

        Assert.Equal(3, PlayerPrefs.GetInt("m_Spiritd"));
        Assert.InRange(PlayerPrefs.GetInt("m_PhysicalRecovery"), 297, 300);
    }

    [Fact]
    public void SignInDayWrapsFromSevenToOne()
    {
        // Day 7 is the last, so one server day later sign-in wraps to day 1 and m_IssignInDay
        // reads 2.
        PlayerPrefs.SetInt("m_SignInDay", 7);
        Server.Shift = TimeSpan.FromDays(1);

        Click("StartUI", "ButtonNew2");

        Assert.Equal(1, StartUI.m_SignInDay);
        Assert.Equal(2, StartUI.m_IssignInDay);
    }
}
