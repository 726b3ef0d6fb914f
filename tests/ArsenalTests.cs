/*
 * Drives the weapon shop and currency screens through button clicks, then checks the result in
 * PlayerPrefs, in the shown texts and in the turret's weapon. Each test starts from the clean game
 * that GameTest builds. It seeds gold, diamonds or upgrade levels in PlayerPrefs, mostly before
 * opening a screen, and calls Restart where a saved value must be read at start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArsenalTests : GameTest
{
    static WeaponUI Arsenal => UI.m_WeaponUI;
    /// <summary>
    /// The name text of the weapon the shop has selected; GameTest's two-argument Shown(owner,
    /// field) is still reachable beside this property, and the currency tests use it.
    /// </summary>
    static string Shown => Text(Arsenal, "m_name");

    /// <summary>
    /// Opens the shop from the start screen, then clicks each named WeaponUI button in order, so
    /// OpenArsenal("Right", "Purchase") selects the second weapon and tries to buy it.
    /// </summary>
    static void OpenArsenal(params string[] steps)
    {
        Click("StartUI", "ArsenalBut");
        foreach (var step in steps) Click("WeaponUI", step);
    }

    [Fact]
    public void TheArsenalListsEveryWeaponAndStepsThroughThem()
    {
        OpenArsenal();
        var icons = Object.FindObjectsOfType<WeaponIcon>();
        // With nothing saved, the first of the six icons is marked in use, the second shows its
        // price and the sixth shows as locked.
        Assert.Equal(6, icons.Length);
        Assert.True(Get<GameObject>(icons[0], "m_use").activeSelf);
        Assert.True(Get<GameObject>(icons[1], "m_priceObj").activeSelf);
        Assert.True(Get<GameObject>(icons[5], "m_NotUnlocked").activeSelf);
        Assert.Equal("手枪", Shown);

        Click("WeaponUI", "Right");
        Assert.Equal("霰弹枪", Shown);
        Click("WeaponUI", "Left");

        Assert.Equal("手枪", Shown);
    }

    [Fact]
    public void BuyingIsRefusedWhenShortAndOwnsTheWeaponWhenPaid()
    {
        OpenArsenal("Right", "Purchase");
        // No gold is saved yet, so the purchase leaves weapon 102 unowned.
        Assert.False(Arsenal.DoYouOwn(102));

        // Gold is kept as a string in PlayerPrefs, while diamonds are an int.
        PlayerPrefs.SetString("m_Gold", "600");
        Click("WeaponUI", "Purchase");

        Assert.True(Arsenal.DoYouOwn(102));
        // 600 gold less the price leaves 100, so the second weapon costs 500.
        Assert.Equal(100, Gold);
        Assert.Equal("已购买", Text(Get<PopupUI>(UI, "m_PopupUI"), "m_title"));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon_102"));
    }

    [Fact]
    public void UseEquipsAnOwnedWeaponOnTheTurret()
    {
        PlayerPrefs.SetInt("Weapon_102", 1);
        // Restart rebuilds the scene so the saved Weapon_102 ownership is read at start.
        Restart();

        OpenArsenal("Right", "Use");

        Assert.Equal(102, UIManager.m_CurrentWeapons);
        Assert.Equal(102, Console.Instance.m_weapon.m_id);
    }

    [Fact]
    public void UpgradesRaisePowerAndMagazineForGoldUpToTheirCaps()
    {
        PlayerPrefs.SetString("m_Gold", "1000");
        // Level 19 on this upgrade leaves one step before the cap that the LV.MAX text and the
        // hidden button below expect.
        PlayerPrefs.SetInt("WeaponLeve_101_1", 19);
        OpenArsenal("Upgrade1", "Upgrade2");

        // The two upgrades are expected to cost 204 and 310 gold; power rises 5% from 20 and heat
        // is divided by 1.2.
        Assert.Equal(1000 - 204 - 310, Gold);
        Assert.Equal(20 * 1.05f, Console.Instance.m_weapon.m_WeaponRessivity, 3);
        Assert.Equal(4 / 1.2f, Console.Instance.m_weapon.m_Heat, 3);
        Assert.Equal("LV.MAX", Text(Arsenal, "m_level", 1));
        Assert.False(Get<UnityEngine.UI.Button[]>(Arsenal, "m_buttonList")[4].gameObject.activeSelf);
        StartLevel();
        // Once a level starts, the turret's damage is 21, which is the upgraded 20 * 1.05.
        Assert.Equal(21, Console.Instance.m_Ressivity, 3);
    }

    [Fact]
    public void AdsAndLevelsUnlockTheirWeapons()
    {
        OpenArsenal("Right", "Right");
        // Three ad views are needed: after two, weapon 103 is still locked.
        Click("WeaponUI", "kanGuangGao");
        Click("WeaponUI", "kanGuangGao");
        Assert.False(Arsenal.DoYouOwn(103));
        Click("WeaponUI", "kanGuangGao");
        Assert.True(Arsenal.DoYouOwn(103));

        Click("WeaponUI", "Right");
        Assert.False(Arsenal.DoYouOwn(104));
        // Weapon 104 unlocks by saved level, and its state is checked again only when the shop
        // moves away and back.
        PlayerPrefs.SetInt("m_Level", 2);
        Click("WeaponUI", "Left");
        Click("WeaponUI", "Right");

        Assert.True(Arsenal.DoYouOwn(104));
    }

    [Fact]
    public void DiamondsAreExchangedForGold()
    {
        PlayerPrefs.SetInt("m_Diamonds", 3);
        // With three diamonds, three Plus and one Reduce choose two, shown as 606 gold, which is
        // 303 a diamond.
        Click("CurrencyUI", "Gold");
        Click("CurrencyUI", "Plus");
        Click("CurrencyUI", "Plus");
        Click("CurrencyUI", "Plus");
        Click("CurrencyUI", "Reduce");
        Assert.Equal("606", Text(UI.m_CurrencyUI, "m_textList", 1));

        Click("CurrencyUI", "Exchange");

        Assert.Equal(1, Diamonds);
        Assert.Equal(606, Gold);
        Assert.False(Shown(UI.m_CurrencyUI, "m_Exchange"));

        Click("CurrencyUI", "Gold");
        // After this button, the exchange spends the last diamond without adding gold.
        Click("CurrencyUI", "PhysicalStrengthUpBut1");
        Click("CurrencyUI", "Exchange");

        Assert.Equal(0, Diamonds);
        Assert.Equal(606, Gold);
    }

    [Fact]
    public void StaminaIsBoughtForADiamondOrAnAd()
    {
        // Saves stamina 3 and one diamond; the diamond button and the ad button then bring it to
        // the full 5/5, spending the diamond.
        SetStamina(3);
        PlayerPrefs.SetInt("m_Diamonds", 1);
        Click("CurrencyUI", "Spiritd");
        Assert.Equal("增加体力", Text(UI.m_CurrencyUI, "m_PhysicalStrengthUpText"));

        Click("CurrencyUI", "PhysicalStrengthUpBut1");
        Click("CurrencyUI", "PhysicalStrengthUpBut2");

        Assert.Equal(0, Diamonds);
        Assert.Equal("5/5", Stamina);
    }

    [Fact]
    public void AnAdGivesTwoDiamonds()
    {
        Click("CurrencyUI", "Diamonds");
        Assert.True(Shown(UI.m_CurrencyUI, "m_addDiamondsObj"));

        Click("CurrencyUI", "AddDiamondsBut");

        Assert.Equal(2, Diamonds);
        Assert.False(Shown(UI.m_CurrencyUI, "m_addDiamondsObj"));
    }

    [Fact]
    public void ADiamondBuysMoreGoldAtAHigherGoldLevel()
    {
        PlayerPrefs.SetInt("m_Diamonds", 1);
        // A static gold level of 10 raises one diamond's worth from the 303 seen at the default
        // level to 345.
        StartUI.m_Gold1Level = 10;

        Click("CurrencyUI", "Gold");

        Assert.Equal("345", Text(UI.m_CurrencyUI, "m_textList", 1));
    }

    [Fact]
    public void CombatPowerFollowsBothUpgradeLevels()
    {
        // Upgrade levels 2 and 10 on the first weapon give 5.1K combat power in both the shop
        // panel and its icon, while the untouched second weapon shows 2.4K.
        PlayerPrefs.SetInt("WeaponLeve_101_0", 2);
        PlayerPrefs.SetInt("WeaponLeve_101_1", 10);

        OpenArsenal();

        Assert.Equal("战斗力：5.1K", Text(Arsenal, "m_combatEffectiveness"));
        Assert.Equal("战斗力：5.1K", Text(Object.FindObjectsOfType<WeaponIcon>()[0], "m_combatEffectiveness"));
        Assert.Equal("战斗力：2.4K", Text(Object.FindObjectsOfType<WeaponIcon>()[1], "m_combatEffectiveness"));
    }
}
