/*
 * Drives farming, the shop, money, storage and the fruit gun through typed commands on the Game
 * scene, then checks fields, active objects and logged text. Many tests first set costs, balances
 * or fruit counts, so the asserted numbers follow from those values.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmAndGunTests : GameTest
{
    [Fact]
    public void MenuStartLoadsTheGameAndExitQuits()
    {
        Program.Load("Menu");
        Run("start");
        Assert.NotNull(Program.Find("Player"));
        Assert.Null(Program.Find("Menu"));

        bool quit = false;
        // Application.quitting is static and outlives the test, so the handler is removed once
        // exit has run.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Run("press H", "exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void HotbarKeysShowOnlyTheChosenSlotAndItem()
    {
        PlayerInventory inventory = Get<PlayerInventory>("Player");
        Run("press Alpha2");

        // Alpha2 picks the second of three slots, so only index 1 of both arrays stays active.
        Assert.Equal(PlayerInventory.ToolType.WateringCan, inventory.currentTool);
        Assert.Equal(new[] { false, true, false }, inventory.hotbarSlots.Select(s => s.activeSelf));
        Assert.Equal(new[] { false, true, false }, inventory.hotbarItems.Select(i => i.activeSelf));
    }

    [Fact]
    public void ShopSellsSeedsNearbyAndRefusesWhenCoinsAreShort()
    {
        Shop shop = Get<Shop>("Shop");
        PlayerMoney money = Get<PlayerMoney>("Player");
        PlayerInventory inventory = Get<PlayerInventory>("Player");
        // With a cost of 4 and 6 coins, the first F buys and leaves 2 coins; the second finds 2
        // below 4 and changes nothing.
        shop.seedCost = 4;
        money.currentMoney = 6;

        Run("goto Shop");
        Assert.True(shop.shopMenuUI.activeSelf);
        Run("press F");
        Assert.Equal((11, 2, "Coins: 2"), (inventory.seedCount, money.currentMoney, money.moneyText.text));
        Run("press F");
        Assert.Equal((11, 2), (inventory.seedCount, money.currentMoney));

        Run("goto 0 0");
        Assert.False(shop.shopMenuUI.activeSelf);
    }

    [Fact]
    public void IncomeIsMultipliedAndSpendingIsNot()
    {
        PlayerMoney money = Get<PlayerMoney>("Player");
        // The 3 earned doubles to 6 but the 4 spent is not multiplied, so the asserted 12 means a
        // starting balance of 10.
        money.moneyMultiplier = 2;
        money.AddMoney(3);
        money.SpendMoney(4);
        Assert.Equal(12, money.currentMoney);
    }

    [Fact]
    public void PlantedCropGrowsOnTimeOnceWateredAndHarvestsItsYieldIntoStorage()
    {
        Crop crop = Get<Crop>("TomatoPlot");
        Storage storage = Get<Storage>("Player");
        crop.cropYield = 3;
        // This is the index of the first active growth stage, or -1 when none is shown.
        Func<int> stage = () => Array.FindIndex(crop.growthStages, s => s.activeSelf);

        // Planting uses one seed, but six seconds without water leave the crop at stage 0.
        Run("goto TomatoPlot", "press Alpha3", "click", "wait 6");
        Assert.Equal(0, stage());
        Assert.Equal(9, Get<PlayerInventory>("Player").seedCount);
        // The second click waters it, and stage 1 comes between 4.9 and 5.1 seconds later.
        Run("click", "wait 4.9");
        Assert.Equal(0, stage());
        Run("wait 0.2");
        Assert.Equal(1, stage());
        // Five more seconds ripen it, and F moves the yield of 3 into storage and hides every
        // stage.
        Run("wait 5", "press F");
        Assert.Equal((3, "3", -1), (storage.tomatoCount, storage.TomatoAmmo.text, stage()));
    }

    [Fact]
    public void ClickWithoutSeedsOrWithAnotherSlotPlantsNothing()
    {
        Crop crop = Get<Crop>("TomatoPlot");
        PlayerInventory inventory = Get<PlayerInventory>("Player");

        Assert.Contains("No seeds to plant!", Log("goto TomatoPlot", "click"));
        inventory.seedCount = 0;
        Assert.Contains("No seeds to plant!", Log("press Alpha3", "click"));
        Assert.DoesNotContain(crop.growthStages, s => s.activeSelf);
    }

    [Fact]
    public void StorageMatchesFruitNamesInAnyCaseAndNeverGoesBelowZero()
    {
        Storage storage = Get<Storage>("Player");
        // Names match in any case, the second consume leaves the count at 0, and an unknown fruit
        // adds nothing.
        storage.AddFruit("tOMATO");
        storage.ConsumeFruit("Tomato");
        storage.ConsumeFruit("tomato");
        storage.AddFruit("Kiwi");
        Assert.Equal(0, storage.tomatoCount);
        Assert.False(storage.HasFruit("Kiwi"));
    }

    [Fact]
    public void GunFiresOneFruitOfAmmoAndSaysWhenNoneIsLeft()
    {
        Storage storage = Get<Storage>("Player");
        Assert.Contains("No more Tomato to shoot!", Log("click"));
        Assert.Empty(All<FruitProjectile>());

        // A failed shot leaves the gun ready.
        storage.tomatoCount = 1;
        Run("click");
        Assert.Single(All<FruitProjectile>());
        Assert.Equal(0, storage.tomatoCount);
    }

    [Fact]
    public void QAndECycleTheFruitAndTheSelectionUiFollows()
    {
        ShootGun gun = Get<ShootGun>("Player");
        // Across these tests the fruits run pumpkin, tomato, apple, grape, banana; Q steps back
        // and E forward from the starting tomato.
        Run("press Q");
        Assert.Equal((false, true), (gun.tomatoUI.activeSelf, gun.pumpkinUI.activeSelf));
        Run("press E", "press E");
        Assert.Equal((false, true), (gun.pumpkinUI.activeSelf, gun.appleUI.activeSelf));
    }

    [Fact]
    public void GrapeFiresWhileHeldAndTomatoOnceAClick()
    {
        Storage storage = Get<Storage>("Player");
        storage.tomatoCount = storage.grapeCount = 20;
        // Tomato fires only on the press, taking 20 to 19, while grape repeats and uses 4 to 6
        // fruit in the same half second.
        Run("hold 0.5");
        Assert.Equal(19, storage.tomatoCount);
        Run("press E", "press E", "hold 0.5");
        Assert.InRange(storage.grapeCount, 14, 16);
    }

    [Fact]
    public void ChargedBananaFliesFasterAndHitsHarder()
    {
        Get<Storage>("Player").bananaCount = 1;
        string log = Log("press E", "press E", "press E", "charge 1.5");

        FruitProjectile banana = Assert.Single(All<FruitProjectile>());
        // A hold of 1.5 seconds is logged as a charge of 0.5, and gives about 20 damage and a
        // speed of about 15.
        Assert.Contains("Charge amount: 0.5", log);
        Assert.InRange(banana.damage, 19.9f, 20.5f);
        Assert.InRange(banana.GetComponent<Rigidbody>().linearVelocity.magnitude, 14.9f, 15.3f);
    }
}
