/*
 * Builds single components or small groups of them in an empty scene through Spawn and Template,
 * runs simulated time, and checks positions, counts of active objects by tag, and bar widths.
 * Pools, spawners and guns are wired by hand in each setup delegate, so each test shows which
 * fields a scene must fill for that part to work. Some expected values are computed from
 * GameManager.speed or Engine.frameTime rather than written as constants, so they follow any
 * change to those values.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Spawners, pools, motion, scenery and the HUD, each built as a scene would hold it.
/// </summary>
public class PartsTests : Play
{
    /// <summary>
    /// Only active objects count, so objects still waiting in a pool are left out.
    /// </summary>
    static int Count(string tag) { return Engine.FindAll<Transform>().Count(t => t.tag == tag && t.gameObject.activeSelf); }

    [Fact]
    public void EnemySpawner_copies_prefabs_with_complications_and_a_boss_every_bossesFrequency()
    {
        GameObject enemy = Template("Enemy"), cloud = Template("Cloud"), boss = Template("Boss");
        Spawn<EnemySpawner>(setup: s =>
        {
            s.spawnEverySec = 1;
            s.enemies = new[] { enemy };
            s.complications = new[] { cloud };
            s.bosses = new[] { boss };
            s.bossesFrequency = 3;
            s.complicationsFrequency = 2;
        });
        // With bossesFrequency 3 and complicationsFrequency 2, spawning once a second for 8.1 s
        // leaves 3 enemies, 2 clouds and 1 boss active.
        Engine.Run(8.1f);
        Assert.Equal(new[] { 3, 2, 1 }, new[] { Count("Enemy"), Count("Cloud"), Count("Boss") });
    }

    [Fact]
    public void IndividualEnemySpawner_sends_its_pool_at_random_heights_then_deactivates()
    {
        GameObject enemy = Template("Enemy");
        IndividualEnemySpawner spawner = Spawn<IndividualEnemySpawner>(setup: s =>
        {
            s.pooledObject = new[] { enemy };
            s.pooledAmmount = 3;
            s.spawnEverySec = 1;
            s.Ymin = -2;
            s.Ymax = 2;
        });
        // The first enemy leaves within 0.1 s, without waiting a full interval.
        Engine.Run(0.1f);
        Assert.Equal(1, Count("Enemy"));
        Engine.Run(3);
        float[] heights = spawner.getPool().Select(e => e.transform.position.y).ToArray();
        Assert.Equal(3, Count("Enemy"));
        // All three heights differ and lie within Ymin..Ymax, and once its pool is used up the
        // spawner deactivates itself.
        Assert.Equal(3, heights.Distinct().Count());
        Assert.All(heights, y => Assert.InRange(y, -2, 2));
        Assert.False(spawner.gameObject.activeSelf);
    }

    [Fact]
    public void PoolSpawner_spawns_every_x_within_each_period_and_skips_between()
    {
        GameObject tile = Template("Tile");
        Pool pool = Spawn<Pool>(setup: p => { p.pooledObject = new[] { tile }; p.pooledAmmount = 10; });
        Spawn<PoolSpawner>(setup: s =>
        {
            s.pool = pool;
            s.spawnEveryX = 2;
            s.period = 5;
            s.skip = 5;
            s.Ymin = s.Ymax = 1;
            // Mooving carries the spawner 10 units a second, so each tile's x shows how far the
            // spawner had travelled when it spawned.
            s.gameObject.AddComponent<Mooving>().speedX = 10;
        });
        Engine.Run(2);
        float[] xs = pool.getPool().Where(t => t.activeSelf).Select(t => t.transform.position.x).ToArray();
        Assert.Equal(2, xs.Count(x => x < 5));
        Assert.Equal(3, xs.Count(x => x > 10 && x < 15.5f));
        // In 2 s the spawner travels 20 units. A tile every 2 units within each 5-unit period,
        // then 5 units skipped, leaves two tiles below x 5, three between 10 and 15.5, and none
        // elsewhere.
        Assert.Equal(5, xs.Length);
        // Setting Ymin equal to Ymax fixes every tile at y 1.
        Assert.All(pool.getPool().Where(t => t.activeSelf), t => Assert.Equal(1f, t.transform.position.y));
    }

    [Fact]
    public void Pools_hand_out_in_order_in_series_at_random_and_grow()
    {
        GameObject a = Template("A"), b = Template("B");
        Pool pool = Spawn<Pool>(setup: p => { p.pooledObject = new[] { a, b }; p.pooledAmmount = 2; });
        Engine.Frame();
        Transform here = pool.transform;
        // getObject hands out the prefabs in order and returns null once all are active, because
        // willGrow is off.
        Assert.Equal(new[] { "A", "B" }, new[] { pool.getObject(here).tag, pool.getObject(here).tag });
        Assert.Null(pool.getObject(here));
        // getObjectInSeries keeps cycling A, B, A even though every object is already active.
        Assert.Equal(new[] { "A", "B", "A" }, new[] { pool.getObjectInSeries(here).tag, pool.getObjectInSeries(here).tag, pool.getObjectInSeries(here).tag });
        pool.getPool().ForEach(o => o.SetActive(false));
        // Two random picks from the cleared pool are different objects.
        Assert.NotEqual(pool.getRandomObject(here), pool.getRandomObject(here));

        pool.willGrow = true;
        // With willGrow on, an exhausted pool adds a third object and hands it out active.
        GameObject grown = pool.getObject(here);
        Assert.True(grown.activeSelf);
        Assert.Equal(3, pool.getPool().Count);
        // A picked-up pickup destroys itself; the pool hands out a live one instead.
        pool.getPool().ForEach(Object.Destroy);
        Engine.Frame();
        // Every pooled object has been destroyed, yet after a frame getRandomObject still returns
        // a live one.
        Assert.True(pool.getRandomObject(here));

        // A random pool of a single prefab still fills up.
        Pool single = Spawn<Pool>(setup: p => { p.pooledObject = new[] { a }; p.pooledAmmount = 2; p.random = true; });
        // The frame runs on a background thread with a 5-second limit, so filling a random pool of
        // one prefab cannot hang the test run; Join returns false if the frame has not finished in
        // time.
        Thread start = new Thread(Engine.Frame) { IsBackground = true };
        start.Start();
        Assert.True(start.Join(5000));
        Assert.Equal(2, single.getPool().Count);

        PoolPositioned positioned = Spawn<PoolPositioned>(setup: p => { p.pooledObject = new[] { a }; p.y = 4; });
        Engine.Frame();
        // PoolPositioned places what it hands out at its y of 4.
        Assert.Equal(4f, positioned.getObject(here).transform.position.y);

        PoolArray array = Spawn<PoolArray>(setup: p => p.pooledObjects = new[] { a, b });
        Engine.Frame();
        // PoolArray cycles through its prefabs in order.
        Assert.Equal(new[] { "A", "B", "A" }, new[] { array.getObject(here).tag, array.getObject(here).tag, array.getObject(here).tag });
    }

    [Fact]
    public void Guns_fire_from_their_pools_and_a_turret_fires_only_with_the_player_in_its_angles()
    {
        GameObject shell = Template("Shell");
        Pool shells = Spawn<Pool>(setup: p => { p.pooledObject = new[] { shell }; p.pooledAmmount = 10; });
        Animator animator = Spawn<Animator>();
        BigGunShoot bigGun = Spawn<BigGunShoot>(setup: g => { g.shootingRate = 2; g.shelsPool = shells; g.gun = animator; g.gameObject.AddComponent<Animator>(); });
        // OnEnable starts the loop before Start sets the interval, so the first shell comes at once.
        Engine.Run(1.1f);
        // At rate 2, with the first shell fired at once, 1.1 s give 3 shells, and each shell also
        // triggers the gun animator.
        Assert.Equal(3, Active(shells));
        Assert.Equal(3, animator.triggers.Count);

        bigGun.gameObject.SetActive(false);
        shells.getPool().ForEach(s => s.SetActive(false));
        // The turret aims at GameManager.player, a bare object placed at (-5, 0).
        GameManager.player = Spawn<Transform>(-5, 0).gameObject;
        RotateToPlayer turret = Spawn<RotateToPlayer>(setup: r =>
        {
            r.RotationSpeed = 100;
            r.minAngle = -10;
            r.maxAngle = 10;
            r.defAngle = 45;
            GameObject gun = new GameObject("gun", typeof(shoot));
            gun.transform.SetParent(r.transform, false);
            gun.GetComponent<shoot>().shelsPool = shells;
            gun.GetComponent<shoot>().shootingRate = 2;
        });
        Engine.Run(1.1f);
        // With the player directly to its left, the turret turns to 90° and its child gun fires
        // two shells in 1.1 s.
        Assert.Equal(90f, turret.transform.rotation.eulerAngles.z, 1);
        Assert.Equal(2, Active(shells));

        GameManager.player.transform.position = new Vector3(-5, 5, 0);
        Engine.Run(1.1f);
        // Moved to (-5, 5), the player lies at 135°; the turret follows but does not fire, so the
        // count stays at 2.
        Assert.Equal(135f, turret.transform.rotation.eulerAngles.z, 1);
        Assert.Equal(2, Active(shells));
    }

    [Fact]
    public void Enemies_and_scenery_move_as_their_scripts_say()
    {
        Spawn<Camera>(setup: c => c.tag = "MainCamera");
        BossMovement boss = Spawn<BossMovement>(8);
        FlyForward fly = Spawn<FlyForward>(setup: f => { f.Velocity = 2; f.transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward); });
        Mooving moving = Spawn<Mooving>(setup: m => { m.speedX = 1; m.speedY = -1; });
        RotateDown down = Spawn<RotateDown>();
        RotateRedDown red = Spawn<RotateRedDown>(setup: r => r.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward));
        SetAltitude altitude = Spawn<SetAltitude>(0, 3, a => a.y = 2);
        vibration vibrating = Spawn<vibration>(5, 5);
        Engine.Run(1);
        // BossMovement holds x 8 while the camera stays at the origin, FlyForward turned -90°
        // covers Velocity 2 along x, and vibration stays within 0.1 of x 5 without resting on it.
        Assert.Equal(8f, boss.transform.position.x);
        Assert.Equal(2f, fly.transform.position.x, 1);
        Assert.Equal(1f, moving.transform.position.x, 4);
        Assert.Equal(-1f, moving.transform.position.y, 4);
        Assert.InRange(System.Math.Abs(180 - down.transform.rotation.eulerAngles.z), 90, 179);
        Assert.InRange(red.transform.rotation.eulerAngles.z, 1, 89);
        Assert.InRange(altitude.transform.position.y, 1.9f, 2);
        Assert.InRange(vibrating.transform.position.x, 4.9f, 5.1f);
        Assert.NotEqual(5f, vibrating.transform.position.x);

        Camera.main.transform.position = new Vector3(4, 0, 0);
        Engine.Run(1);
        // Once the camera sits at x 4, the boss moves by GameManager.speed over one second less
        // one frame.
        Assert.Equal(8 + GameManager.speed * (1 - Engine.frameTime), boss.transform.position.x, 0.05);
    }

    [Fact]
    public void The_background_loops_what_else_leaves_is_put_away_and_the_camera_keeps_its_range()
    {
        Spawn<BGLooper>(setup: z => { z.bgWidth = 40; z.gameObject.AddComponent<Collider2D>().size = new Vector2(10, 10); });
        Mooving tile = Spawn<Mooving>(setup: m => { m.speedX = -10; m.tag = "BackGround"; m.gameObject.AddComponent<Collider2D>().isTrigger = true; });
        Mooving other = Spawn<Mooving>(setup: m => { m.speedX = -10; m.gameObject.AddComponent<Collider2D>().isTrigger = true; });
        Engine.Run(1);
        // The tagged tile, moved -10 in a second, has been pushed forward by about bgWidth 40 and
        // ends between 29 and 35; the untagged one that touched the same trigger is deactivated
        // instead.
        Assert.InRange(tile.transform.position.x, 29, 35);
        Assert.True(tile.gameObject.activeSelf);
        Assert.False(other.gameObject.activeSelf);

        GameManager.player = Spawn<Rigidbody2D>(0, 5, r => r.velocity = new Vector2(4, 0)).gameObject;
        GroundMover ground = Spawn<GroundMover>(setup: g => g.speedFactor = 0.5f);
        CameraScript camera = Spawn<CameraScript>(setup: c => { c.cameraMinY = -2; c.cameraMaxY = 2; });
        Engine.Run(1);
        // The ground moves at half the player's x velocity of 4, so 2 units in a second.
        Assert.Equal(2f, ground.transform.position.x, 1);
        camera.moveDy(1.5f);
        camera.moveDy(1);
        // The second move would reach 2.5, above cameraMaxY 2; it is refused rather than clamped,
        // so y stays at 1.5.
        Assert.Equal(1.5f, camera.transform.position.y);
        camera.trackPlayer();
        Assert.Equal(1.5f + 0.5f * 3 * Engine.frameTime, camera.transform.position.y, 4);
    }

    [Fact]
    public void HUD_bars_clamp_and_the_level_list_widens_once_a_chapter_is_done()
    {
        HPbar hp = Spawn<HPbar>(setup: b => ((RectTransform)b.transform).sizeDelta = new Vector2(300, 30));
        AmmoBar ammo = Spawn<AmmoBar>();
        GUI_hp_bar gui = Spawn<GUI_hp_bar>();
        // A saved 2_9 marks a chapter as done, and panelList reads it when it starts on the next
        // frame.
        PlayerPrefs.SetString("2_9", "2_9");
        PlayerPrefs.SetInt("coins", 120);
        PlayerPrefs.SetInt("totalScore", 500);
        panelList list = Spawn<panelList>(setup: l => { l.widthPerOne = 100; ((RectTransform)l.transform).sizeDelta = new Vector2(500, 30); });
        CoinsLabel coins = Spawn<CoinsLabel>(setup: c => c.gameObject.AddComponent<Text>());
        Engine.Frame();
        hp.SetHealth(1.5f);
        Assert.Equal(300f, Width(hp));
        hp.SetHealth(-1);
        // SetHealth clamps its fraction, so 1.5 fills the full 300 and -1 gives 0; the ammo bar's
        // 0.25 of 240 is 60.
        Assert.Equal(0f, Width(hp));
        ammo.SetAmmmo(0.25f);
        Assert.Equal(60f, Width(ammo));
        gui.SendMessage("SetHealth", -0.5f);
        Engine.Frame();
        Assert.Equal(0f, gui.transform.localScale.x);
        // With the chapter done, the list grows from 500 to 700.
        Assert.Equal(700f, Width(list));
        coins.load();
        // The label shows the plain coins pref followed by " $".
        Assert.Equal("120 $", coins.GetComponent<Text>().text);
    }

    [Fact]
    public void The_level_panels_hand_themselves_to_UImanager_and_hide()
    {
        Load("1_1");
        UImanager ui = UImanager.current;
        // At start only the main panel shows, and the end and death panels are hidden.
        Assert.True(ui.PanelMain.gameObject.activeSelf);
        Assert.False(ui.EndLevelPanel.gameObject.activeSelf);
        Assert.False(ui.DeadPlayerlPanel.gameObject.activeSelf);
        Assert.NotNull(ui.TotalScore);
        Assert.Equal(300f, Width(ui.hpBar));
    }

    [Fact]
    public void enableOnIOS_hides_its_object_and_testScript_logs_the_rotation()
    {
        // enableOnIOS hides its object as soon as it is created on this platform, which is not an
        // iPhone.
        Assert.False(Spawn<enableOnIOS>().gameObject.activeSelf);
        Spawn<testScript>(setup: t => t.transform.rotation = Quaternion.AngleAxis(30, Vector3.forward));
        Engine.Frame();
        // testScript writes the z rotation, 30, to the log.
        Assert.StartsWith("30", log.ToString().Trim());
    }
}
