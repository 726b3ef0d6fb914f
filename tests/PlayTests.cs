/*
 * Plays levels through the real scene: clicks start a level, Play aims touches at the lowest fruit
 * or power-up, and Wait advances time with no new input. Some tests step frames, or call Console's
 * PassOrNot and SetBuff directly. Results are read from Console, MainUI, the settlement screen,
 * PlayerPrefs and the count of played sounds. Saved values such as the level or the current weapon
 * are set before Restart, so the rebuilt scene starts from them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static int WavesDone => Get<int>(Console.Instance, "m_waveNumberNews");
    static bool Settled => UI.m_SettlementUI.gameObject.activeSelf;
    /// <summary>
    /// Icon 0 is shown for a won level and icon 1 for a lost one, as the win and second-death tests
    /// expect.
    /// </summary>
    static GameObject[] SettlementIcons => Get<GameObject[]>(UI.m_SettlementUI, "m_iconList");

    [Fact]
    public void FruitComesInWavesAfterTheCountdown()
    {
        StartLevel();
        // After 3.4 seconds the countdown is still running and no fruit is out; at 3.6 seconds the
        // next test finds exactly one.
        Wait(3.4f);
        Assert.Empty(Object.FindObjectsOfType<Target>());

        Play(20, () => WavesDone == 1);

        Assert.Equal(1, WavesDone);
        Assert.Equal(15, Get<List<GameObject>>(Console.Instance, "m_fruitsObj").Count);
    }

    [Fact]
    public void ShootingTurnsTheTurretHitsKillsPaysAndBuildsAStreak()
    {
        StartLevel();
        Wait(3.6f);
        var fruit = Object.FindObjectsOfType<Target>().Single();
        // Plays only until the first fruit takes damage, so the turret's turn is checked while it
        // is still aiming.
        Play(3, () => HP(fruit) < fruit.m_HPMax);
        Assert.True(HP(fruit) < fruit.m_HPMax);
        Assert.NotEqual(0, Get<GameObject>(Console.Instance, "m_ConsoleObj").transform.localEulerAngles.z);

        Play(10);

        // Ten more seconds of aimed play are expected to kill more than three fruit, pay more gold
        // than kills and show a "+" streak text.
        Assert.True(Kills > 3);
        Assert.True(MainUI.Instance.m_fruitGoldCoin > Kills);
        Assert.StartsWith("+", Text(MainUI.Instance, "m_SerialKilling"));
    }

    [Fact]
    public void HeatStopsTheGunAtAHundredUntilItCools()
    {
        StartLevel();
        // Holding the touch straight up fires until heat reaches 100, where it stops exactly.
        Play(10, () => Console.Instance.m_calorificValue >= 100, true);
        Assert.Equal(100, Console.Instance.m_calorificValue);
        var shots = PlayedCount("Gunshot/gun_101");

        // Held one more second at full heat, no shot sound plays but the dry-fire sound does.
        Touch(new Vector3(0, 8, 0));
        Wait(1);
        Assert.Equal(shots, PlayedCount("Gunshot/gun_101"));
        Assert.True(PlayedCount("dry_fire") > 0);

        // Two more seconds let the heat fall below 100, and the held touch fires again.
        Wait(2);
        Assert.True(Console.Instance.m_calorificValue < 100);
        Assert.True(PlayedCount("Gunshot/gun_101") > shots);
    }

    [Fact]
    public void LandedFruitCostsHeartsAndTheReviveAdRestoresThem()
    {
        StartLevel();
        // With no touch, fruit lands and costs hearts; 1800 frames bound the loop if the hearts
        // never run out.
        for (var i = 0; i < 1800 && Console.Instance.m_maiHP > 0; i++) Engine.Step();
        Assert.True(Shown(MainUI.Instance, "m_resurrectionObj"));
        // The revive prompt pauses play by setting the time scale to 0.
        Assert.Equal(0, Time.timeScale);
        Assert.All(Get<GameObject[]>(MainUI.Instance, "m_maiHP"), h => Assert.False(h.activeSelf));

        Click("MainUI", "ResurrectionBut");

        // The revive ad refills all five hearts and restores time scale 1 without ending the
        // level.
        Assert.Equal(5, Console.Instance.m_maiHP);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown(MainUI.Instance, "m_resurrectionObj"));
        Assert.False(Settled);
    }

    [Fact]
    public void AShotPowerUpGivesItsEffect()
    {
        StartLevel();
        Play(120, () => Object.FindObjectsOfType<Buff>().Length > 0);
        var buff = Object.FindObjectsOfType<Buff>().First();
        var hearts = Console.Instance.m_maiHP;

        Play(5, () => PlayedCount("buff_kill") > 0);

        Assert.True(PlayedCount("buff_kill") > 0);
        // The effect is either a timed one recorded under the power-up's id or a change in hearts.
        Assert.True(Console.m_timeLsit.ContainsKey(buff.m_id) || Console.Instance.m_maiHP != hearts);
    }

    [Fact]
    public void TheBossOfTheFifthLevelWinsItAndMarksItsFruit()
    {
        // Saved level 4 makes the next level the fifth, which has a boss; the first weapon's first
        // upgrade is saved at level 10.
        PlayerPrefs.SetInt("m_Level", 4);
        PlayerPrefs.SetInt("WeaponLeve_101_0", 10);
        Restart();
        StartLevel();

        Play(120, () => Console.Instance.m_bossObj != null);
        var boss = Console.Instance.m_bossObj.GetComponent<Boss>();
        Play(120, () => Settled);

        Assert.True(SettlementIcons[0].activeSelf);
        Assert.Equal(5, Console.m_Level);
        // Winning saves level 5 and marks the boss's fruit as new in the fruit book.
        Assert.Equal(1, StartUI.m_GetFruitbookNew(boss.m_id));
    }

    [Fact]
    public void PauseFreezesPlayUntilContinuedOrLeft()
    {
        StartLevel();
        Click("MainUI", "Suspend");
        // While paused, a second of Wait leaves Time.time unchanged.
        var time = Time.time;
        Wait(1);
        Assert.Equal(time, Time.time);
        Click("MainUI", "KeepPlayingBtn");
        Assert.Equal(1, Time.timeScale);

        Click("MainUI", "Suspend");
        // Leaving from pause shows the start screen, hides the in-level UI and clears the in-game
        // flag.
        Click("MainUI", "ReturnLobbyBtn");

        Assert.True(UI.m_StartUI.gameObject.activeSelf);
        Assert.False(UI.m_MaiUI.gameObject.activeSelf);
        Assert.False(UIManager.m_isGame);
    }

    [Fact]
    public void EnoughKillsWinTheLevelAndTheStartScreenShowsWhatItUnlocks()
    {
        StartLevel();
        Play(150, () => Settled);

        Assert.True(SettlementIcons[0].activeSelf);
        Assert.Equal(1, Console.m_Level);
        // After the win, stamina reads 5 and the settlement shows the level's gold in
        // UnitConversion's format.
        Assert.Equal(5, PlayerPrefs.GetInt("m_Spiritd"));
        Assert.Equal(UIManager.UnitConversion(MainUI.Instance.m_fruitGoldCoin), Text(UI.m_SettlementUI, "m_textList", 2));
        Click("SettlementUI", "ReceiveBut");

        // Receiving moves the level's gold into the saved total and opens the new-fruit popup.
        Assert.Equal(MainUI.Instance.m_fruitGoldCoin, Gold);
        Assert.Equal("已发现水果", Text(Get<PopupUI>(UI, "m_PopupUI"), "m_title"));
    }

    [Fact]
    public void TheSettlementAdPaysThreeTimesTheLevelsGold()
    {
        StartLevel();
        // Ten seconds of play followed by 40 idle seconds end the level, with some gold earned.
        Play(10);
        Wait(40);
        Assert.True(Settled);
        var gold = MainUI.Instance.m_fruitGoldCoin;

        Click("SettlementUI", "WatchVideosBut");

        Assert.True(gold > 0);
        // The video pays three times the level's gold.
        Assert.Equal(3 * gold, Gold);
    }

    [Theory]
    [InlineData(104)]
    [InlineData(105)]
    public void TheFlameAndTheLaserHitFruit(int weapon)
    {
        // The saved current weapon is read on Restart; the helper's fruit, held still at (2, 3),
        // must be hit within one second of aimed play.
        PlayerPrefs.SetInt("m_CurrentWeapons", weapon);
        Restart();
        StartLevel();
        var fruit = Fruit(new Vector3(2, 3, 0));

        Play(1);

        Assert.True(HP(fruit) < fruit.m_HPMax);
    }

    [Fact]
    public void TheBlastHitsFruitBesideTheOneShot()
    {
        PlayerPrefs.SetInt("m_CurrentWeapons", 103);
        Restart();
        StartLevel();
        // Only the first fruit is touched; the second, 1.2 units to its right, must be damaged by
        // weapon 103's blast.
        var shot = Fruit(new Vector3(0, 2, 0));
        var beside = Fruit(new Vector3(1.2f, 2, 0));

        Touch(shot.transform.position);
        Wait(0.5f);

        Assert.True(HP(beside) < beside.m_HPMax);
    }

    [Fact]
    public void LaterLevelsThrowMoreFruitFasterAndNeedMoreKills()
    {
        PlayerPrefs.SetInt("m_Level", 50);
        Restart();
        StartLevel();

        // At level 50 a wave has 17 fruit, the spawn interval is at most 0.818 s and the kill
        // target is 17*3 + 17*3 = 102.
        Assert.Equal(17, Get<int>(Console.Instance, "m_quantityNew"));
        Assert.Equal(0.818f, Get<float>(Console.Instance, "m_targetBirthIntervalMaxNew"), 3);
        Assert.Equal(17 * 3 + 17 * 3, Get<int>(Console.Instance, "m_gateProgressMax"));
    }

    [Fact]
    public void AClassicLevelIsWonAtItsKillCount()
    {
        StartLevel();
        // 89 counted kills leave the first level open, and the 90th wins it.
        for (var i = 0; i < 89; i++) Console.Instance.PassOrNot();
        Assert.False(Settled);

        Console.Instance.PassOrNot();

        Assert.True(Settled);
        Assert.True(SettlementIcons[0].activeSelf);
    }

    [Fact]
    public void AStreakOfThreePaysOnceItEndsAndAPauseBetweenKillsRestartsIt()
    {
        StartLevel();
        // Three quick kills form a streak; 2.1 seconds without a kill end it and pay 24 gold.
        for (var i = 0; i < 3; i++) Console.Instance.PassOrNot();
        Wait(2.1f);
        Assert.Equal(24, MainUI.Instance.m_fruitGoldCoin);

        // The wait has reset the streak, so two more kills make only a streak of two, which pays
        // nothing.
        Console.Instance.PassOrNot();
        Console.Instance.PassOrNot();
        Wait(2.1f);

        Assert.Equal(24, MainUI.Instance.m_fruitGoldCoin);
    }

    [Fact]
    public void TheSecondDeathEndsTheLevel()
    {
        StartLevel();
        // After one revive, running out of hearts a second time settles the level as lost, with no
        // revive prompt.
        for (var i = 0; i < 1800 && Console.Instance.m_maiHP > 0; i++) Engine.Step();
        Click("MainUI", "ResurrectionBut");
        for (var i = 0; i < 1800 && Console.Instance.m_maiHP > 0; i++) Engine.Step();

        Assert.True(Settled);
        Assert.True(SettlementIcons[1].activeSelf);
        Assert.False(Shown(MainUI.Instance, "m_resurrectionObj"));
    }

    [Fact]
    public void PowerUpsRaiseDamageStopHeatAndGiveOrTakeAHeart()
    {
        StartLevel();
        // Power-up 0 doubles the damage from 20 to 40 and lapses within 1.2 seconds.
        Console.Instance.SetBuff(0, 2, 1);
        Assert.Equal(40, Console.Instance.m_Ressivity);
        Wait(1.2f);
        Assert.Equal(20, Console.Instance.m_Ressivity);

        // Power-up 2 keeps heat at 0 while a held touch fires more than three shots in a second.
        Console.Instance.SetBuff(2, 1, 5);
        Touch(new Vector3(0, 8, 0));
        Wait(1);
        Assert.Equal(0, Console.Instance.m_calorificValue);
        Assert.True(PlayedCount("Gunshot/gun_101") > 3);

        // Power-up 4 takes a heart, from 5 to 4, and power-up 3 gives it back.
        Console.Instance.SetBuff(4, 1, 0);
        Assert.Equal(4, Console.Instance.m_maiHP);
        Console.Instance.SetBuff(3, 1, 0);
        Assert.Equal(5, Console.Instance.m_maiHP);
    }
}
