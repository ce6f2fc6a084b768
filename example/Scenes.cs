/*
 * Builds every scene in code: Register maps each scene name to a builder, and the engine runs that
 * builder when the scene loads. The helpers at the bottom create objects, labels, boxes and pools
 * and wire their fields. Objects passed through Prefab leave the scene and serve only as templates
 * for the pools. Fields are set while the engine is still loading, so every script's Awake and
 * Start already see them. Objects made inactive here wake only when a script activates them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the scripts load, built in code from the project's components with the fields a scene
/// sets, since the engine's scene files are not here. The tests build them the same way.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The workshop scene gets a null panel, so its labels and rows are root objects instead of
        // children of a menu panel.
        Engine.RegisterScene("intro_fly", Intro);
        Engine.RegisterScene("Workshop", () => Workshop(null));
        // Campaign level 1_1 names 1_2 as the level that follows; Survival has no next level.
        Engine.RegisterScene("1_1", () => Level("1_2", false));
        Engine.RegisterScene("Survival", () => Level(null, true));
    }

    static void Intro()
    {
        GameObject menu = Make("Menu");
        IntroUI ui = menu.AddComponent<IntroUI>();
        ui.audio1 = Make("Music").AddComponent<AudioSource>();
        ui.audio2 = Make("Engine").AddComponent<AudioSource>();
        ui.panelMain = Make("PanelMain", menu);
        // The coin label sits on the main panel, which stays active, so CoinsLabel wakes with the
        // menu.
        Label("CoinsLabel", ui.panelMain).gameObject.AddComponent<CoinsLabel>();
        ui.panelList = Make("PanelList", menu, typeof(RectTransform));
        ((RectTransform)ui.panelList.transform).sizeDelta = new Vector2(1200, 400);
        // The list is 1200 wide and widthPerOne is 400, so it spans three of those widths.
        ui.panelList.AddComponent<panelList>().widthPerOne = 400;
        // Inactive panels are skipped when the scene activates its roots, so their scripts get no
        // Awake until the menu shows them.
        ui.panelList.SetActive(false);
        ui.panelWorkShop = Make("PanelWorkShop", menu);
        // The shop's labels and rows go under the workshop panel, but the Purchaser itself is a
        // root object and stays active. Program reaches it through Engine.Find, which also
        // searches inactive objects.
        Workshop(ui.panelWorkShop);
        ui.panelWorkShop.SetActive(false);
        Make("LeaderBoard").AddComponent<LeaderBoard>();
    }

    // The Purchaser stays active, since it sets the bought multipliers that a level reads.
    static void Workshop(GameObject panel)
    {
        Purchaser shop = Make("Purchaser").AddComponent<Purchaser>();
        shop.coinsLbl = Label("Coins", panel);
        shop.noAdsBtn = Row("noAds", panel, false);
        shop.coins1Btn = Row("coins1", panel, true);
        shop.coins2Btn = Row("coins2", panel, true);
        shop.coins3Btn = Row("coins3", panel, true);
        shop.FireRateBtn = Row("fireRate", panel, true);
        shop.AmmoBtn = Row("ammo", panel, true);
        shop.HealthBtn = Row("health", panel, true);
        shop.DamageBtn = Row("damage", panel, true);
        shop.LuckBtn = Row("luck", panel, true);
    }

    /// <summary>
    /// Builds one shop row: a title label set to the row's name, price and description labels,
    /// Buttons on those labels and on three more children, and a tick. In Workshop, consumable is
    /// false only for noAds.
    /// </summary>
    static PurchaseItemPannel Row(string name, GameObject panel, bool consumable)
    {
        GameObject go = Make(name, panel);
        PurchaseItemPannel row = go.AddComponent<PurchaseItemPannel>();
        row.Consumable = consumable;
        row.title = Label("Title", go);
        row.title.text = name;
        row.price = Label("Price", go);
        row.Description = Label("Description", go);
        row.btnImage = Make("Image", go).AddComponent<Button>();
        row.btnTitle = row.title.gameObject.AddComponent<Button>();
        row.btnPrice = row.price.gameObject.AddComponent<Button>();
        row.btnDescription = row.Description.gameObject.AddComponent<Button>();
        row.btnPercent = Make("Percent", go).AddComponent<Button>();
        row.coinsImage = Make("CoinsImage", go).AddComponent<Button>();
        row.YesImage = Make("Yes", go);
        // The tick starts hidden.
        row.YesImage.SetActive(false);
        return row;
    }

    /// <summary>
    /// Builds either kind of level. nextLevel is the scene that follows a won level, or null.
    /// survival selects the wave spawner and a LevelLengthSec of 0; otherwise the level is a
    /// 60-second campaign with a scene-placed boss.
    /// </summary>
    static void Level(string nextLevel, bool survival)
    {
        // The HUD comes first: the weapons' OnEnable already reads UImanager.current.
        GameObject hud = Make("UI");
        UImanager ui = hud.AddComponent<UImanager>();
        ui.CoinsForLevel = Label("CoinsForLevel", hud).gameObject;
        PanelMain main = Make("PanelMain", hud).AddComponent<PanelMain>();
        main.hpBar = Bar("HPbar", main.gameObject, 300).AddComponent<HPbar>();
        main.ammoBar = Bar("AmmoBar", main.gameObject, 240).AddComponent<AmmoBar>();
        main.armorBar = Make("ArmorBar", main.gameObject);
        main.armorBar.SetActive(false);
        main.scoreLabel = Label("Score", main.gameObject).gameObject.AddComponent<ScoreLabel>();
        main.btnBomb = Make("BtnBomb", main.gameObject);
        main.btnBomb.SetActive(false);
        PanelEndLevel end = Make("PanelEndLevel", hud).AddComponent<PanelEndLevel>();
        end.TotalScore = Label("TotalScore", end.gameObject).gameObject;
        end.Score = Label("Score", end.gameObject).gameObject;
        end.BestScore = Label("BestScore", end.gameObject).gameObject;
        Make("PanelDeadPlayer", hud).AddComponent<PanelDeadPlayer>();
        Make("Ads").AddComponent<Ads>().bonus = Make("AdBonus");

        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.nextLevel = nextLevel;
        manager.LevelLengthSec = survival ? 0 : 60;

        GameObject rig = Make("CameraRig");
        // GameManager.speed is read at build time, before any Awake; the player's body gets the
        // same speed in Player.
        rig.AddComponent<Mooving>().speedX = GameManager.speed;
        GameObject camera = Make("Main Camera", rig);
        camera.tag = "MainCamera";
        // The camera hangs under the rig at z -10, so it travels with it; cameraMinY and
        // cameraMaxY bound its height to -2..2.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraScript cameraScript = camera.AddComponent<CameraScript>();
        cameraScript.gameManager = manager;
        cameraScript.cameraMinY = -2;
        cameraScript.cameraMaxY = 2;
        GameObject zone = Make("BGLooper", rig);
        // The looper's 24x14 trigger zone rides with the rig; bgWidth 40 is the span of the two
        // 20-wide tiles below.
        zone.AddComponent<BGLooper>().bgWidth = 40;
        Box(zone, 24, 14, true);
        for (int i = 0; i < 2; i++)
        {
            // The tiles are root objects at x 0 and 20. Their boxes are not triggers, so they meet
            // the looper's trigger box but not each other.
            GameObject tile = Make("Background", null);
            tile.tag = "BackGround";
            tile.transform.position = new Vector3(i * 20, 0, 5);
            Box(tile, 20, 10, false);
        }

        // Each pool is made before the spawner or weapon that takes it.
        Pool explosions = MakePool<Pool>("Explosions", 4, Prefab("Explosion"));
        Player(rig, MakePool<BulletsPool>("BulletsPool", 20, Bullet()));
        Pool clouds = MakePool<Pool>("Clouds", 2, Cloud());
        if (survival)
        {
            EnemySpawnerByLevels spawner = Make("EnemySpawner", rig).AddComponent<EnemySpawnerByLevels>();
            spawner.transform.localPosition = new Vector3(12, 0, 0);
            spawner.spawnEverySec = 8;
            // Fighters come out at y 0 and bombers at y 1, with base health 30 and 60.
            spawner.enemyPools = new[] { Enemies("Fighters", 0, explosions, 30), Enemies("Bombers", 1, explosions, 60) };
            spawner.complicationsPool = clouds;
            // The survival boss is a template in a pool of one, while the campaign boss below is a
            // scene object that is built inactive and ends the level when it dies.
            spawner.bossesPool = MakePool<Pool>("Bosses", 1, Engine.Prefab(Boss(explosions)));
        }
        else
        {
            CampainEnemy campaign = Make("CampainEnemy", rig).AddComponent<CampainEnemy>();
            campaign.transform.localPosition = new Vector3(12, 0, 0);
            campaign.enemyPool = Enemies("Enemies", 0, explosions, 30);
            campaign.complicationsPool = clouds;
            // Both intervals are 8 s; the final phase starts at 40 s and spawning stops at 55 s,
            // inside the 60-second LevelLengthSec.
            campaign.spawnEverySec = campaign.spawnEverySecFinal = 8;
            campaign.startFinalAtSec = 40;
            campaign.StopSec = 55;
            campaign.boss = Boss(explosions);
            campaign.boss.AddComponent<EndLevelWhenDie>();
            campaign.boss.SetActive(false);
        }
        // Three pickup templates, drawn at random since random is true.
        bonusesPool bonuses = MakePool<bonusesPool>("Bonuses", 3, Pickup<AmmoReload>("AmmoBonus"), Pickup<BombReload>("BombBonus"), Pickup<FireRate>("FireRateBonus"));
        bonuses.random = true;
        // Index 2 is the FireRate pickup, the third in the argument list.
        bonuses.pooledObject[2].GetComponent<FireRate>().firerate = 8;
    }

    static void Player(GameObject rig, Pool bullets)
    {
        GameObject player = Make("Player", rig);
        player.tag = "Player";
        // The player sits 5 units left of the rig's centre as its child, with a body also moving
        // at GameManager.speed.
        player.transform.localPosition = new Vector3(-5, 0, 0);
        Box(player, 1.5f, 0.8f, false);
        player.AddComponent<Rigidbody2D>().velocity = new Vector2(GameManager.speed, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.health_100 = Make("Plane100", player);
        health.health_50 = Make("Plane50", player);
        // Only the full-health model is visible at the start; the half-health, armour and crash
        // models are built hidden.
        health.health_50.SetActive(false);
        health.health_armor = Make("Armor", player);
        health.health_armor.SetActive(false);
        health.crush = Make("PlaneCrush", player);
        health.crush.SetActive(false);
        // The airport is a separate root object, built hidden.
        player.AddComponent<Landing>().airport = Make("Airport");
        player.GetComponent<Landing>().airport.SetActive(false);
        // Only MachineGun starts active. The numbers are max ammo and initial fire rate: 100 and 5
        // for the machine guns, 30 and 2 for the gun, 20 and 1 for the rockets.
        controller.MachineGun = Weapon("MachineGun", player, bullets, 100, 5, true);
        controller.SecondMachineGun = Weapon("SecondMachineGun", player, bullets, 100, 5, false);
        controller.Gun = Weapon("Gun", player, bullets, 30, 2, false);
        controller.rokets = Weapon("Rockets", player, bullets, 20, 1, false);
        controller.BomberGFX = Make("Bomber", player);
        controller.BomberGFX.SetActive(false);
        controller.alias1 = Make("Wingman1", player);
        // The wingmen's guns are active themselves but sit under inactive wingmen, so they wake
        // only when a wingman is shown.
        controller.alias1Machinegun = Weapon("Wingman1Gun", controller.alias1, bullets, 100, 5, true);
        controller.alias1.SetActive(false);
        controller.alias2 = Make("Wingman2", player);
        controller.alias2Machinegun = Weapon("Wingman2Gun", controller.alias2, bullets, 100, 5, true);
        controller.alias2.SetActive(false);
    }

    // Bullets fly along their own up, so a gun turned a quarter clockwise fires forward.
    static PlayerShoot Weapon(string name, GameObject parent, Pool bullets, int maxAmmo, float rate, bool active)
    {
        GameObject go = Make(name, parent);
        go.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
        go.AddComponent<Animator>();
        PlayerShoot weapon = go.AddComponent<PlayerShoot>();
        weapon.maxAmmo = maxAmmo;
        weapon.initialFIRERATE = rate;
        weapon.bulletsPool = bullets;
        // An inactive weapon gets no Awake or OnEnable until it is activated.
        go.SetActive(active);
        return weapon;
    }

    static GameObject Bullet()
    {
        GameObject bullet = Prefab("Bullet");
        Box(bullet, 0.3f, 0.3f, true);
        // Player bullets hit objects, not the player; each deals 10 and is removed on hit.
        Damage damage = bullet.AddComponent<Damage>();
        damage.damage = 10;
        damage.destroyObject = true;
        damage.damageToPlayer = false;
        damage.damageToObjects = true;
        bullet.AddComponent<FlyForward>().Velocity = 20;
        return bullet;
    }

    static GameObject Cloud()
    {
        GameObject cloud = Prefab("BlackCloud");
        Box(cloud, 3, 2, true);
        cloud.AddComponent<Animator>();
        // Clouds are trigger boxes that deal 20.
        cloud.AddComponent<BlackCloud>().damage = 20;
        return cloud;
    }

    static PoolPositioned Enemies(string name, float y, Pool explosions, int maxHealth)
    {
        GameObject[] planes = new GameObject[2];
        for (int i = 0; i < planes.Length; i++)
        {
            planes[i] = Prefab("Enemy" + i);
            planes[i].tag = "Object";
            Box(planes[i], 1.5f, 1, true);
            Health health = planes[i].AddComponent<Health>();
            // Base health times model number: with 30, Enemy0 gets 30 and Enemy1 gets 60; with 60,
            // they get 60 and 120.
            health.maxHealth = maxHealth * (i + 1);
            health.crush = explosions;
            health.health_100 = Make("Model100", planes[i]);
            health.health_50 = Make("Model50", planes[i]);
            // Every enemy deals 50 through its Damage.
            planes[i].AddComponent<Damage>().damage = 50;
            planes[i].AddComponent<Mooving>().speedX = -2;
        }
        // Both models share one pool with an amount of 6, drawn at random, at the given y.
        PoolPositioned pool = MakePool<PoolPositioned>(name, 6, planes);
        pool.random = true;
        pool.y = y;
        return pool;
    }

    // Its shells keep their own rotation, which points them back at the player.
    static GameObject Boss(Pool explosions)
    {
        GameObject boss = Make("Boss");
        boss.tag = "Boss";
        Box(boss, 3, 3, true);
        BossHealth health = boss.AddComponent<BossHealth>();
        health.maxHealth = 300;
        // The crash object is a root, not a child of the boss.
        health.crush = Make("BossCrush");
        health.health_100 = Make("Boss100", boss);
        health.health_50 = Make("Boss50", boss);
        boss.AddComponent<BossMovement>();
        boss.AddComponent<Animator>();
        GameObject shell = Prefab("Shell");
        // A quarter turn anticlockwise points the shell's up along -x, toward the player on the
        // left.
        shell.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
        Box(shell, 0.4f, 0.4f, true);
        Damage damage = shell.AddComponent<Damage>();
        damage.damage = 30;
        damage.destroyObject = true;
        // Shells fly at 6, against 20 for the player's bullets, and deal 30.
        shell.AddComponent<FlyForward>().Velocity = 6;
        BigGunShoot gun = boss.AddComponent<BigGunShoot>();
        gun.shelsPool = MakePool<Pool>("Shells", 4, shell);
        // Off so the shells keep the 90-degree rotation set above instead of taking the boss's.
        gun.shelsPool.rotateAsParent = false;
        return boss;
    }

    static GameObject Pickup<T>(string name) where T : Component
    {
        GameObject pickup = Prefab(name);
        Box(pickup, 1, 1, true);
        pickup.AddComponent<T>();
        return pickup;
    }

    static T MakePool<T>(string name, int amount, params GameObject[] prefabs) where T : Pool
    {
        T pool = Make(name).AddComponent<T>();
        pool.pooledObject = prefabs;
        pool.pooledAmmount = amount;
        pool.willGrow = true;
        return pool;
    }

    /// <summary>
    /// The object is made in the scene and then taken out, children included, so it never wakes and
    /// serves only as a template.
    /// </summary>
    static GameObject Prefab(string name) { return Engine.Prefab(Make(name)); }

    static GameObject Make(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Passing false keeps the local position, rotation and scale instead of the world ones.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        // The RectTransform is given at construction, so the label has one from the start.
        return Make(name, parent, typeof(RectTransform)).AddComponent<Text>();
    }

    static GameObject Bar(string name, GameObject parent, float width)
    {
        GameObject bar = Make(name, parent, typeof(RectTransform));
        ((RectTransform)bar.transform).sizeDelta = new Vector2(width, 30);
        return bar;
    }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        // The engine's overlap test treats this as an axis-aligned box of this size centred on the
        // object's position.
        Collider2D box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        // A contact needs at least one trigger in the pair, so two non-trigger boxes never meet.
        box.isTrigger = trigger;
    }
}
