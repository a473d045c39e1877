/*
 * Builds the two scenes as live objects: BuildMenu makes one menu with its label, and Build makes
 * the player with its UI, shop, crop plots, bosses, zombie spawner and waves, the win and lose
 * screens and the progression manager, then assigns every reference between them. Objects come
 * from Make switched off and queued in toActivate, and Activate switches the queue on only after
 * all fields are set. Prefabs from Host.Prefab stay out of the queue and reach the scene only as
 * copies. Many arrays are matched by index to fruits and farmCrops, so their orders must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;
using Unity.Cinemachine;

/// <summary>
/// Builds the Menu and Game scenes in code, as the Unity scenes would hold them, with every public
/// reference assigned. Art and sound are blank placeholders; labels are plain text.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Index i here lines up with ammo[i], selection[i] and fruitPrefabs[i] in Build, and each name
    /// must parse as a FruitProjectile.FruitType in Fruit, where Enum.Parse throws otherwise.
    /// </summary>
    static readonly string[] fruits = { "Tomato", "Apple", "Grape", "Banana", "Carrot", "Pumpkin" };
    /// <summary>
    /// Filled by Make during one Build or BuildMenu call and emptied by Activate at its end;
    /// objects made with active false never enter it and stay off.
    /// </summary>
    static readonly List<GameObject> toActivate = new List<GameObject>();

    // Objects are made inactive and switched on once the scene is wired, so that Awake sees the
    // assigned references as it does in Unity.
    static GameObject Make(string name, float x = 0f, float z = 0f, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        // x and z are set as world coordinates after parenting, so a plot made at 60, 25 under a
        // farm at 60, 25 gets a local offset of zero.
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.position = new Vector3(x, 0f, z);
        if (active) toActivate.Add(g);
        return g;
    }

    static void Activate()
    {
        // Objects switch on in creation order, parents before their children, so an Awake that
        // searches the scene finds only objects switched on before its own.
        foreach (GameObject g in toActivate) g.SetActive(true);
        toActivate.Clear();
    }

    static TMP_Text Label(string name, string text, GameObject parent, bool active = true)
    {
        TMP_Text label = Make(name, parent: parent, active: active).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    static void Collider(GameObject g, float radius, bool isTrigger = false)
    {
        // Every collider here is a sphere; triggers mark zones such as the shop, the plots and the
        // boss AOE.
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = isTrigger;
    }

    public static void BuildMenu()
    {
        GameObject menu = Make("Menu");
        menu.AddComponent<MenuButtons>();
        Label("MenuText", "Type start to play or exit to quit", menu);
        Activate();
    }

    public static void Build()
    {
        GameObject playerUI = Make("PlayerUI");
        // Slot order is hotbar order and matches items below; the last two slots start hidden.
        GameObject[] slots =
        {
            Label("GunSlot", "[1] Gun", playerUI).gameObject,
            Label("WateringCanSlot", "[2] Watering can", playerUI, false).gameObject,
            Label("SeedsSlot", "[3] Seeds", playerUI, false).gameObject,
        };
        TMP_Text seedLabel = Label("Seeds", "", playerUI);
        TMP_Text coinLabel = Label("Coins", "", playerUI);
        Slider healthBar = Make("Health", parent: playerUI).AddComponent<Slider>();

        GameObject playerUI2 = Make("PlayerUI2");
        TMP_Text[] ammo = fruits.Select(f => Label(f + "Ammo", "0", playerUI2)).ToArray();
        GameObject[] selection = fruits.Select(f => Label(f + "Selected", f, playerUI2).gameObject).ToArray();

        GameObject player = Make("Player");
        // Zombies and Program.Find locate the player by this tag.
        player.tag = "Player";
        Collider(player, 0.5f);
        // With the player at the origin, this puts the fire point one unit ahead along z.
        GameObject firePoint = Make("FirePoint", 0f, 1f, player);
        GameObject playerCamera = Make("PlayerCamera", parent: player);
        playerCamera.tag = "MainCamera";
        playerCamera.AddComponent<Camera>();
        GameObject[] items = { Make("Gun", parent: player), Make("WateringCan", parent: player, active: false), Make("SeedBag", parent: player, active: false) };

        Storage storage = player.AddComponent<Storage>();
        storage.TomatoAmmo = ammo[0];
        storage.appleAmmo = ammo[1];
        storage.grapeAmmo = ammo[2];
        storage.bananaAmmo = ammo[3];
        storage.carrotAmmo = ammo[4];
        storage.pumpkinAmmo = ammo[5];
        PlayerInventory inventory = player.AddComponent<PlayerInventory>();
        inventory.storage = storage;
        inventory.hotbarSlots = slots;
        inventory.hotbarItems = items;
        inventory.seedCountText = seedLabel;
        PlayerMoney money = player.AddComponent<PlayerMoney>();
        money.moneyText = coinLabel;
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.healthSlider = healthBar;
        ShootGun gun = player.AddComponent<ShootGun>();
        gun.firePoint = firePoint.transform;
        gun.playerInventory = inventory;
        gun.fruitPrefabs = fruits.Select(Fruit).ToArray();
        gun.tomatoUI = selection[0];
        gun.appleUI = selection[1];
        gun.grapeUI = selection[2];
        gun.bananaUI = selection[3];
        gun.carrotUI = selection[4];
        gun.pumpkinUI = selection[5];
        PlayerController controller = player.AddComponent<PlayerController>();

        // The shop trigger has radius 3 and the player collider 0.5, so the player is inside it
        // when closer than 3.5 units to x 10, z 0.
        GameObject shopObject = Make("Shop", 10f, 0f);
        Collider(shopObject, 3f, true);
        Shop shop = shopObject.AddComponent<Shop>();
        shop.playerMoney = money;
        shop.playerInventory = inventory;
        shop.shopMenuUI = Make("ShopMenu");
        // seedCost is read right after AddComponent, while the shop is still off and before its
        // Awake, so the text shows the value it has on creation.
        Label("ShopMenuText", "Press F to buy a seed for " + shop.seedCost + " coin", shop.shopMenuUI);

        // The tomato plot stands alone with no farm, so it is in play from the start; the other
        // plots are children of farms.
        Plot(Crop.CropType.Tomato, -10f, 0f, null, storage, inventory);
        Crop.CropType[] farmCrops = { Crop.CropType.Apple, Crop.CropType.Grape, Crop.CropType.Banana, Crop.CropType.Carrot, Crop.CropType.Pumpkin };
        // Farms sit 60 units apart along x at z 25, Apple at 0 through Pumpkin at 240, and
        // farms[i], bosses[i] and farmCrops[i] share an index.
        GameObject[] farms = farmCrops.Select((crop, i) => Make(crop + "Farm", 60f * i, 25f)).ToArray();
        for (int i = 0; i < farms.Length; i++) Plot(farmCrops[i], 60f * i, 25f, farms[i], storage, inventory);

        // One AOE prefab, made before any boss and shared by all of them; as a prefab it never
        // runs itself.
        GameObject aoe = Host.Prefab("BossAOE");
        aoe.AddComponent<BossAOE>();
        Collider(aoe, 3f, true);
        // Each farm's boss stands at its farm's x at z 60; the final boss is alone at 0, -60.
        GameObject[] bosses = farmCrops.Select((crop, i) => Boss(crop + "Boss", 60f * i, 60f, player.transform, aoe)).ToArray();
        GameObject finalBoss = Boss("FinalBoss", 0f, -60f, player.transform, aoe);

        // Components added to a prefab do not wake, since a prefab is never active; each spawned
        // copy runs Awake on Instantiate.
        GameObject zombie = Host.Prefab("Zombie");
        zombie.tag = "Zombie";
        Collider(zombie, 0.5f);
        zombie.AddComponent<Rigidbody>();
        zombie.AddComponent<NavMeshAgent>();
        zombie.AddComponent<Animator>();
        zombie.AddComponent<ZombieAI>();
        zombie.AddComponent<ZombieHealth>();
        zombie.AddComponent<ZombieRagdollActivator>();
        GameObject spawnerObject = Make("ZombieSpawner", 0f, -20f);
        ZombieSpawner spawner = spawnerObject.AddComponent<ZombieSpawner>();
        spawner.zombiePrefab = zombie;
        // SpawnZombies walks these in turn, so zombie i appears at x -40 when i is even and at 40
        // when it is odd.
        spawner.spawnPoints = new[] { Make("SpawnPoint1", -40f, -20f).transform, Make("SpawnPoint2", 40f, -20f).transform };
        WaveManager waves = spawnerObject.AddComponent<WaveManager>();
        waves.zombieSpawner = spawner;
        // A gentler start than the defaults, for a short game.
        waves.zombiesPerWave = 2;
        waves.extraIdleZombiesPerWave = 1;
        waves.waveTimeMax = 30f;
        waves.timeBetweenWaves = 60f;

        GameObject winUI = Make("WinUI");
        winUI.AddComponent<MenuButtons>();
        Label("WinText", "YOU WIN! Type start to play again or exit to quit", winUI);
        GameObject loseUI = Make("LoseUI");
        loseUI.AddComponent<MenuButtons>();
        Label("LoseText", "YOU LOSE! Type start to play again or exit to quit", loseUI);

        WinLoseManager outcome = Make("WinLoseManager").AddComponent<WinLoseManager>();
        outcome.winUI = winUI;
        outcome.loseUI = loseUI;
        outcome.timeText = Label("WinTime", "", winUI);
        outcome.timeText2 = Label("LoseTime", "", loseUI);
        // Both time labels start disabled, so Hud leaves them out until something enables them.
        outcome.timeText.enabled = outcome.timeText2.enabled = false;
        outcome.audioSource = Make("SoundFX").AddComponent<AudioSource>();
        outcome.musicAudioSource = Make("Music").AddComponent<AudioSource>();
        outcome.winSound = new AudioClip { name = "WinSound" };
        outcome.winMusic = new AudioClip { name = "WinMusic" };
        outcome.loseSound = new AudioClip { name = "LoseSound" };
        outcome.loseMusic = new AudioClip { name = "LoseMusic" };
        outcome.transitionCamera = Make("TransitionCamera").AddComponent<CinemachineCamera>();
        outcome.winCamera = Make("WinCamera").AddComponent<CinemachineCamera>();
        outcome.loseCamera = Make("LoseCamera").AddComponent<CinemachineCamera>();
        outcome.gameplayCameraObject = playerCamera;
        outcome.firstPersonControllerScript = controller;
        outcome.playerUI = playerUI;
        outcome.playerUI2 = playerUI2;
        outcome.playerItem1 = items[0];
        outcome.playerItem2 = items[1];
        outcome.playerItem3 = items[2];
        outcome.zombieSpawner = spawnerObject;
        health.man = outcome;

        GameProgressionManager progression = Make("GameProgression").AddComponent<GameProgressionManager>();
        progression.appleBosses = new[] { bosses[0] };
        progression.grapeBosses = new[] { bosses[1] };
        progression.bananaBosses = new[] { bosses[2] };
        progression.carrotBosses = new[] { bosses[3] };
        progression.pumpkinBosses = new[] { bosses[4] };
        progression.appleFarm = farms[0];
        progression.grapeFarm = farms[1];
        progression.bananaFarm = farms[2];
        progression.carrotFarm = farms[3];
        progression.pumpkinFarm = farms[4];
        progression.finalBosses = new[] { finalBoss };
        progression.man = outcome;

        Activate();
    }

    /// <summary>
    /// The name gives the prefab both its name and its FruitType; only Pumpkin also gets an
    /// explosion prefab.
    /// </summary>
    static GameObject Fruit(string name)
    {
        GameObject fruit = Host.Prefab(name);
        FruitProjectile projectile = fruit.AddComponent<FruitProjectile>();
        projectile.fruitType = Enum.Parse<FruitProjectile.FruitType>(name);
        if (projectile.fruitType == FruitProjectile.FruitType.Pumpkin)
            projectile.explosionFXPrefab = Host.Prefab("Explosion");
        fruit.AddComponent<Rigidbody>();
        Collider(fruit, 0.2f);
        return fruit;
    }

    static void Plot(Crop.CropType type, float x, float z, GameObject farm, Storage storage, PlayerInventory inventory)
    {
        GameObject plot = Make(type + "Plot", x, z, farm);
        Collider(plot, 2f, true);
        Crop crop = plot.AddComponent<Crop>();
        crop.cropType = type;
        crop.storage = storage;
        crop.playerInventory = inventory;
        crop.cropYield = 10;
        // Three stage objects per plot, named like AppleSeedling, all at the plot's position and
        // parented to it.
        crop.growthStages = new[] { "Seedling", "Sprout", "Ripe" }.Select(stage => Make(type + stage, x, z, plot)).ToArray();
    }

    static GameObject Boss(string name, float x, float z, Transform player, GameObject aoe)
    {
        // The outpost is a separate object rather than a child, so it keeps the boss's starting
        // spot after the boss moves.
        GameObject outpost = Make(name + "Outpost", x, z);
        GameObject boss = Make(name, x, z);
        boss.tag = "Boss";
        Collider(boss, 1f);
        boss.AddComponent<Rigidbody>();
        boss.AddComponent<NavMeshAgent>();
        boss.AddComponent<Animator>();
        BossHealth health = boss.AddComponent<BossHealth>();
        health.health = health.maxHealth = 100f;
        health.stars = Make(name + "Stars", x, z, boss);
        health.stars.AddComponent<Rotate>();
        health.healthText = Label(name + "Health", "", boss);
        BossAI ai = boss.AddComponent<BossAI>();
        ai.outpostPosition = outpost.transform;
        ai.playerTransform = player;
        ai.aoePrefab = aoe;
        boss.AddComponent<ZombieRagdollActivator>();
        return boss;
    }
}
