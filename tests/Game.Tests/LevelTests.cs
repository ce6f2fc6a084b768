/*
 * Loads scenes by name and drives them through the Engine helper, feeding touches, frames and
 * simulated time, then checks the game's state through its static handles such as GameManager,
 * UImanager, the pools and the saved prefs. Each test starts from a fresh Load, so prefs written
 * before loading, such as bought upgrade levels, reach the scripts as they start. Waits like
 * Run(30.1f) are simulated and take no real time. Bar widths are compared as fractions of their
 * full size, which turns health and ammo into plain numbers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A campaign level and Survival as the scenes join the scripts: flying, shooting, hitting, being hit
/// and the end of the level.
/// </summary>
public class LevelTests : Play
{
    [Fact]
    public void A_finger_drags_the_plane_keeping_its_offset_within_the_screen()
    {
        Load("1_1");
        Transform plane = Player.transform;
        // The finger starts 40 px right of and 50 px below the plane, so the test can tell whether
        // the plane keeps that offset or jumps under the finger.
        Vector3 finger = Camera.main.WorldToScreenPoint(plane.position) + new Vector3(40, -50);
        Engine.Touch(finger);
        // This frame registers the touch at its starting point, and the drag is measured from
        // there.
        Engine.Frame();
        Engine.Touch(finger + new Vector3(0, 108));
        Engine.Run(0.5f);
        // Moving the finger 108 px up lifts the plane by exactly one unit, so 108 px make one unit
        // here; x does not change because the finger only moved in y.
        Assert.Equal(1f, plane.localPosition.y, 2);
        Assert.Equal(-5f, plane.localPosition.x, 2);

        Engine.Touch(finger + new Vector3(5000, 0));
        Engine.Run(0.5f);
        // A finger 5000 px to the right would carry the plane far off screen, but the plane stops
        // at 5 * 16 / 9 * 0.9 = 8 units.
        Assert.Equal(5 * 16 / 9f * 0.9f, plane.localPosition.x, 2);
    }

    [Fact]
    public void A_second_finger_does_not_pull_the_plane()
    {
        Load("1_1");
        Vector3 finger = Camera.main.WorldToScreenPoint(Player.transform.position);
        Engine.Touch(finger, 0);
        Engine.Frame();
        // Finger 1 lands while finger 0 is still down, and then finger 0 lifts; moving finger 1 up
        // 300 px must leave the plane at y 0.
        Engine.Touch(finger, 1);
        Engine.Release(0);
        Engine.Touch(finger + new Vector3(0, 300), 1);
        Engine.Run(0.5f);
        Assert.Equal(0f, Player.transform.localPosition.y, 2);
    }

    [Fact]
    public void A_held_finger_fires_the_active_weapon_from_its_pool_and_spends_ammo()
    {
        Load("1_1");
        Hold(1);
        int shots = Controller.MachineGun.GetComponent<Animator>().triggers.Count;
        Assert.InRange(shots, 4, 5);
        Assert.True(Active(BulletsPool.current) > 0);
        // Each shot takes one of 100 rounds off a bar 240 wide, so 5 shots leave 240 * 95 / 100 =
        // 228.
        Assert.Equal(240 * (100 - shots) / 100f, Width(UImanager.current.ammoBar), 2);
        // The second machine gun belongs to loadout 2 and must stay silent in loadout 1.
        Assert.Empty(Controller.SecondMachineGun.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void An_empty_weapon_falls_back_to_loadout_one()
    {
        Load("1_1");
        // Two rounds run out well within the two-second hold, which forces the fallback.
        Controller.Gun.maxAmmo = 2;
        Controller.SetWeapon(3);
        Assert.False(Controller.MachineGun.isActiveAndEnabled);
        Hold(2);
        Assert.False(Controller.Gun.isActiveAndEnabled);
        Assert.True(Controller.MachineGun.isActiveAndEnabled);
    }

    [Fact]
    public void Loadouts_two_to_six_set_their_weapons()
    {
        Load("1_1");
        PlayerController c = Controller;
        c.SetWeapon(2);
        Assert.True(c.MachineGun.isActiveAndEnabled && c.SecondMachineGun.isActiveAndEnabled && !c.Gun.isActiveAndEnabled);
        c.SetWeapon(4);
        Assert.True(c.BomberGFX.activeSelf && UImanager.current.btnBomb.activeSelf && c.MachineGun.isActiveAndEnabled);
        c.SetWeapon(5);
        Assert.True(c.alias1Machinegun.isActiveAndEnabled && c.alias2Machinegun.isActiveAndEnabled);
        c.SetWeapon(6);
        Assert.True(c.rokets.isActiveAndEnabled && !c.MachineGun.isActiveAndEnabled && !c.SecondMachineGun.isActiveAndEnabled);
    }

    [Fact]
    public void Pickups_reach_the_player()
    {
        Load("1_1");
        Hold(1);
        Assert.True(Width(UImanager.current.ammoBar) < 240);
        GameObject[] bonuses = bonusesPool.current.pooledObject;
        GameObject ammo = (GameObject)Object.Instantiate(bonuses[0], Player.transform.position, Quaternion.identity);
        Engine.Frame();
        Engine.Frame();
        // The first pickup refills the bar to its full 240 and is destroyed, and a destroyed
        // engine object compares as false.
        Assert.False(ammo);
        Assert.Equal(240f, Width(UImanager.current.ammoBar), 0);
        Object.Instantiate(bonuses[1], Player.transform.position, Quaternion.identity);
        Object.Instantiate(bonuses[2], Player.transform.position, Quaternion.identity);
        Engine.Frame();
        Assert.True(Controller.BomberGFX.activeSelf);
        Animator gun = Controller.MachineGun.GetComponent<Animator>();
        gun.triggers.Clear();
        Hold(1);
        // After the other two pickups, the same one-second hold fires 7 or 8 times instead of 4 or
        // 5, and the bomber graphics show.
        Assert.InRange(gun.triggers.Count, 7, 8);
    }

    [Fact]
    public void A_bullet_damages_by_the_bought_multiplier_and_a_kill_scores_and_may_drop_a_bonus()
    {
        // This is stored under its secure key before Load, so the level reads damage level 10 as
        // it starts.
        SecurePlayerPrefs.SetInt(Purchaser.kProductIDDamage, 10);
        Load("1_1");
        GameObject enemy = Engine.Find<CampainEnemy>().enemyPool.getPool().First(e => e.GetComponent<Health>().maxHealth == 30);
        enemy.transform.position = new Vector3(5, -3, 0);
        enemy.SetActive(true);
        // The bullet is taken from the pool at the enemy's own position, so it hits in the next
        // frame.
        BulletsPool.current.getObject(enemy.transform);
        Engine.Frame();
        // One bullet at damage level 10 brings the 30-health enemy to its half-health look but
        // does not kill it.
        Assert.True(enemy.GetComponent<Health>().health_50.activeSelf);
        Assert.False(enemy.GetComponent<Health>().health_100.activeSelf);

        // Luck is set as a plain float, not through SecurePlayerPrefs, just before the killing
        // shot, and with it the kill drops exactly one bonus.
        PlayerPrefs.SetFloat(Purchaser.kProductIDLuck, 40);
        BulletsPool.current.getObject(enemy.transform);
        Engine.Frame();
        Assert.False(enemy.activeSelf);
        Assert.Equal("270", UImanager.current.scoreLabel.GetComponent<Text>().text);
        Assert.Equal(1, Active(enemy.GetComponent<Health>().crush));
        Assert.Equal(1, Active(bonusesPool.current));
    }

    [Fact]
    public void Hits_hurt_the_player_by_the_bought_health_and_armour_takes_a_point_for_30_seconds()
    {
        SecurePlayerPrefs.SetInt(Purchaser.kProductIDHealth, 5);
        Load("1_1");
        Engine.Find<CampainEnemy>().gameObject.SetActive(false);
        Engine.Find<CampainEnemy>().complicationsPool.getObject(Player.transform);
        Engine.Frame();
        // The bar is 300 wide for 750 health at health level 5, and 730 left means the
        // complication took 20.
        Assert.Equal(300 * 730 / 750f, Width(UImanager.current.hpBar), 2);

        Player.GetComponent<PlayerHealth>().activateArmor();
        Assert.True(UImanager.current.armorBar.activeSelf);
        Player.SendMessage("Damage", 50);
        // While armour is on, 50 damage takes 49 (730 to 681), one point less.
        Assert.Equal(300 * 681 / 750f, Width(UImanager.current.hpBar), 2);
        Engine.Run(30.1f);
        Assert.False(UImanager.current.armorBar.activeSelf);
        Player.SendMessage("Damage", 50);
        // After 30 seconds the armour bar is hidden and 50 damage takes the full 50 (681 to 631).
        Assert.Equal(300 * 631 / 750f, Width(UImanager.current.hpBar), 2);
    }

    [Fact]
    public void Death_shows_the_dead_player_panel_and_the_timer_does_not_finish_the_level()
    {
        Load("1_1");
        GameObject player = Player;
        GameObject shell = Engine.Find<BigGunShoot>().shelsPool.getObject(player.transform);
        shell.GetComponent<Damage>().damage = 500;
        Engine.Frame();
        Assert.True(GameManager.dead);
        Assert.True(UImanager.current.DeadPlayerlPanel.gameObject.activeSelf);
        Assert.False(player);
        // Death writes a line containing "Rewarded" to the log, as the end of a level does in the
        // save test.
        Assert.Contains("Rewarded", log.ToString());
        // A full minute passes, longer than the campaign timer in the next test, yet the end panel
        // stays hidden and the saved level is still 1_1.
        Engine.Run(60);
        Assert.False(UImanager.current.EndLevelPanel.gameObject.activeSelf);
        Assert.Equal("1_1", PlayerPrefs.GetString("level"));
    }

    [Fact]
    public void The_campaign_sends_swarms_and_complications_then_the_boss_and_the_timer_ends_the_level_once()
    {
        Load("1_1");
        Player.transform.localPosition = new Vector3(-5, 4, 0);
        CampainEnemy campaign = Engine.Find<CampainEnemy>();
        Engine.Run(5.1f);
        // At 5.1 s one swarm enemy is out and no complication yet; by 13.1 s one complication has
        // followed.
        Assert.Equal(1, Active(campaign.enemyPool));
        Assert.Equal(0, Active(campaign.complicationsPool));
        Engine.Run(8);
        Assert.Equal(1, Active(campaign.complicationsPool));
        Engine.Run(32);
        // At 45.1 s the boss is active, but the level is still running.
        Assert.True(campaign.boss.activeSelf);
        Assert.False(GameManager.current.levelFinished);

        UImanager.current.scoreLabel.addScore(300);
        Engine.Run(16);
        // By 61.1 s the timer has ended the level: the end panel shows, "level" moves on to 1_2,
        // and key 1_1 records the finished level.
        Assert.True(GameManager.current.levelFinished);
        Assert.True(UImanager.current.EndLevelPanel.gameObject.activeSelf);
        Assert.Equal("1_2", PlayerPrefs.GetString("level"));
        Assert.Equal("1_1", PlayerPrefs.GetString("1_1"));
        Engine.Run(15);
        // Fifteen seconds later time is frozen, with the airport shown and the plane below the
        // landing latitude.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Player.GetComponent<Landing>().airport.activeSelf);
        Assert.True(Player.transform.position.y < Landing.latitude);

        int total = SecurePlayerPrefs.GetInt("TotalScore");
        Application.LoadLevel("intro_fly");
        Engine.Frame();
        // Leaving for the menu must not add the level's score to TotalScore a second time.
        Assert.Equal(total, SecurePlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void Every_landing_of_a_run_rebounds_before_time_stops()
    {
        // Two loaded runs in a row, so nothing left over from the first landing may keep the
        // second from rebounding.
        for (int flight = 0; flight < 2; flight++)
        {
            Load("1_1");
            GameManager.current.endLevel();
            // Steps one frame at a time until the plane first drops below the landing latitude,
            // with a cap of 1000 frames so the loop always ends.
            for (int frame = 0; frame < 1000 && Player.transform.position.y >= Landing.latitude; frame++) Engine.Frame();
            Engine.Frame();
            // One frame after touchdown the game still runs at normal speed; only 15 s later is
            // time stopped.
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(15);
            Assert.Equal(0f, Time.timeScale);
        }
    }

    [Fact]
    public void The_end_of_a_level_saves_score_best_total_and_coins_encrypted()
    {
        // The best score is saved under password 2, high enough that this level's 2700 does not
        // beat it.
        SecurePlayerPrefs.SetInt("BestScore", 99999, 2);
        SecurePlayerPrefs.SetInt("TotalScore", 1000);
        SecurePlayerPrefs.SetInt("Coins", 7);
        Load("1_1");
        UImanager.current.scoreLabel.addScore(300);
        GameManager.current.endLevel();
        // The 300 added points show as 2700, the total becomes 1000 + 2700 = 3700, the best stays
        // 99999, and the level pays 2 coins (7 to 9).
        Assert.Equal(new[] { "2700", "99999", "3700", " + 2" }, new[] { UImanager.current.Score, UImanager.current.BestScore,
            UImanager.current.TotalScore, UImanager.current.CoinsForLevel }.Select(t => t.GetComponent<Text>().text));
        Assert.Equal(9, SecurePlayerPrefs.GetInt("Coins"));
        Assert.Contains("Rewarded", log.ToString());
        Assert.Equal(3700, SecurePlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void Killing_the_boss_ends_the_level_with_its_score_but_not_after_the_players_death_or_on_leaving()
    {
        Load("1_1");
        GameObject boss = Engine.Find<CampainEnemy>().boss;
        boss.SetActive(true);
        // 120 damage takes the boss to its half-health look, and 180 more kill it, 300 in all.
        boss.GetComponent<BossHealth>().DamageScore(120);
        Assert.True(boss.GetComponent<BossHealth>().health_50.activeSelf);
        boss.GetComponent<BossHealth>().DamageScore(180);
        Assert.True(GameManager.current.levelFinished);
        Assert.True(CampainEnemy.stop);
        Assert.Equal("2700", UImanager.current.Score.GetComponent<Text>().text);

        Load("1_1");
        // The player dies first, so the boss's later death must not finish the level.
        Player.SendMessage("Damage", 1000);
        boss = Engine.Find<CampainEnemy>().boss;
        boss.SetActive(true);
        boss.GetComponent<BossHealth>().DamageScore(300);
        Assert.False(GameManager.current.levelFinished);

        Load("1_1");
        Engine.Find<CampainEnemy>().boss.SetActive(true);
        // Leaving during the boss fight keeps the saved level at 1_1, so no finish was recorded.
        Application.LoadLevel("intro_fly");
        Engine.Frame();
        Assert.Equal("1_1", PlayerPrefs.GetString("level"));
    }

    [Fact]
    public void Survival_unlocks_pools_sends_complications_every_5_and_a_boss_every_30_until_play_stops()
    {
        Load("Survival");
        Player.transform.localPosition = new Vector3(-5, 4, 0);
        EnemySpawnerByLevels spawner = Engine.Find<EnemySpawnerByLevels>();
        // Spawning every 0.5 s shortens the timeline; the runs below count these intervals after
        // the first 5.1 s.
        spawner.spawnEverySec = 0.5f;
        Engine.Run(5.1f + 4 * 0.5f);
        // After four intervals one complication is out, and the second enemy pool is still locked.
        Assert.Equal(1, Active(spawner.complicationsPool));
        Assert.Equal(0, Active(spawner.enemyPools[1]));
        Engine.Run(26 * 0.5f);
        // Twenty-six intervals later the second pool has enemies and one boss is active, yet
        // Survival has not finished the level on its own.
        Assert.True(Active(spawner.enemyPools[1]) > 0);
        Assert.Equal(1, Active(spawner.bossesPool));
        Assert.False(GameManager.current.levelFinished);

        // With play stopped and every enemy cleared, two more seconds must spawn nothing.
        GameManager.playing = false;
        foreach (Pool pool in spawner.enemyPools) pool.getPool().ForEach(e => e.SetActive(false));
        Engine.Run(2);
        Assert.Equal(0, spawner.enemyPools.Sum(Active));
    }
}
