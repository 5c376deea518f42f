/*
 * Drives the game scene through the host's text commands and checks each battle rule against what
 * the scene reports. Every test first enters the game through Game with chosen saved prefs. It
 * then moves time on with "wait", aims with "look", or sends messages straight to the manager.
 * Last it reads back the screen text, the manager's fields and PlayerPrefs. All tests share the
 * engine's static objects, the static manager instance and the PlayerPrefs file, so each test's
 * state comes only from the level its own Game call built.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TitleTests;

// The game scene, entered from the title through GotoVr with the map saved first.
public class GameTests
{
    /// <summary>
    /// Read at each use, so it is the manager of whichever game scene was built last, and a second
    /// Game call in one test moves it to the new scene.
    /// </summary>
    static SystemMgr System => SystemMgr._systemMgr;

    /// <summary>
    /// The tap's one-frame step builds the game level and runs one frame more, so the returned
    /// screen already shows what the scene's Start calls set.
    /// </summary>
    static string Game(params (string key, int value)[] prefs)
    {
        Title(prefs);
        return Host.Do("tap Bn_GotoVr");
    }

    static Zombies[] AllZombies() => UnityEngine.Object.FindObjectsOfType<Zombies>();

    /// <summary>
    /// Aims at the first zombie found; with no active zombie the index throws, so callers wait
    /// first until the first wave has come.
    /// </summary>
    static string LookAtAZombie() => Host.Do("look " + AllZombies()[0].gameObject.name);

    [Fact]
    public void MapSetup()
    {
        // Map 3 takes entries 4 and 5 of the link, which the host fills as (400, 0, 0) for an even
        // index and (0, 150, 0) for an odd one.
        string screen = Game(("MapNumber", 3), ("UserGold", 70), ("GameMod", 0), ("WeaponState1", 4), ("WeaponState2", 5), ("WeaponState3", 6));
        Assert.Equal((4, 5, 6), (System._stateDamage, System._stateFirerate, System._stateRange));
        Assert.Contains("Tx_GoldCount: 70", screen);
        Assert.Contains("Tx_BulletCount: 20", screen);
        Assert.Contains("play: clip1", screen);
        Assert.True(Find<AudioSource>("BGM").loop);
        Assert.Equal(System._vector3Link._vecter3[4], System._mapGroup.transform.position);
        Assert.Equal(System._vector3Link._vecter3[5], System._mapGroup.transform.eulerAngles);
        Assert.Equal((14, 6), (System._zombiesCount, System._zombieHp));
        Assert.Equal(0.006f, System._zombieSpeed, 5);
        Assert.Equal(0.2f, System._skyboxMaterial.mainTextureOffset.x, 5);
        Assert.Equal(0.7f, Find<Light>("Directional light").intensity, 5);
        Assert.False(Find<Cardboard>("CardboardMain").VRModeEnabled);
    }

    [Fact]
    public void ZombiesComeInWaves()
    {
        Game(("MapNumber", 5));
        // 0.3 s is Round(0.3 / 0.02) = 15 frames, enough for the first zombie but not a second.
        Host.Do("wait 0.3");
        var zombie = Assert.Single(AllZombies());
        Assert.Same(GameObject.Find("Zombies").transform, zombie.transform.parent);
        Assert.Same(zombie.transform, zombie._zombieObj.transform.parent);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), zombie._zombieObj.transform.localScale);
        Assert.Equal((12, 0.010f), (zombie._hp, zombie._speed));
        var spine = GameObject.Find("PlayerSpine").transform;
        float distance = (zombie.transform.position - spine.position).magnitude;
        // 300 frames; the zombie walks toward the player, and the wave has grown to 18 by then.
        Host.Do("wait 6");
        Assert.True((zombie.transform.position - spine.position).magnitude < distance);
        Assert.Equal(18, AllZombies().Length);
        // Each kill brings one more, but never more than 50 in a level.
        for (int i = 0; i < 40; i++) System.SendMessage("ZombiesRespawn");
        Host.Do("wait 1.1");
        Assert.Equal(50, AllZombies().Length);
    }

    [Fact]
    public void LookingAtAZombieShootsIt()
    {
        Game(("MapNumber", 1), ("WeaponState1", 1), ("WeaponState2", 10), ("WeaponState3", 10));
        // 4.5 s is 225 frames, time for zombies to come but with no look sent yet.
        Host.Do("wait 4.5");
        // Zombies coming fire no shot.
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.Equal(20, System._bulletCount);
        var zombie = AllZombies()[0];
        int bullets = System._bulletCount;
        Host.Do("look " + zombie.gameObject.name);
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(GameObject.Find("Muzzle").transform.eulerAngles, bullet.transform.eulerAngles);
        // Range 10 gives 0.2 + 10 × 0.02 = 0.4 a frame.
        Assert.Equal(0.4f, bullet.GetComponent<Bullet>()._speed, 4);
        // Fire rate 10 shoots again 0.1 s later.
        Host.Do("wait 0.1");
        // Two shots, one per look, leave the count two below where it started.
        Assert.Contains("Tx_BulletCount: " + (bullets - 2), Host.Do("look " + zombie.gameObject.name));
        // At 0.4 a frame the bullet covers the distance within 50 frames and the hit sound clip2
        // plays.
        Assert.Contains("play: clip2", Host.Do("wait 1"));
        Assert.True(zombie._hp < 3);
        Assert.Equal("Zombie_Hit", zombie._zombieObj.state);
    }

    [Fact]
    public void BulletCountStaysInRangeAndLimitsShots()
    {
        Game(("MapNumber", 1));
        var label = Find<UILabel>("Tx_BulletCount");
        // 20 + 5 stops at the full 20.
        System.SendMessage("BulletCountUp", 5);
        Assert.Equal("20", label.text);
        // 20 − 15 = 5 left, and the label turns red.
        System.SendMessage("BulletCountUp", -15);
        Assert.Equal(new Color(1f, 0.2f, 0.2f), label.color);
        // 5 − 30 stops at 0 rather than going negative.
        System.SendMessage("BulletCountUp", -30);
        Assert.Equal("0", label.text);
        Host.Do("wait 4");
        // With no bullets left the gaze fires nothing, so no clone appears and the label stays at
        // 0.
        LookAtAZombie();
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.Equal("0", label.text);
    }

    [Fact]
    public void AKillCountsPaysAndRemovesTheZombie()
    {
        Game(("MapNumber", 2), ("WeaponState1", 10), ("UserGold", 100));
        Host.Do("wait 5");
        var zombie = AllZombies()[0].gameObject;
        // The look's screen and the second's screen are joined, so the gold label and the death
        // sound are found in whichever frame they came.
        string screen = Host.Do("look " + zombie.name) + Host.Do("wait 1");
        int kills = int.Parse(Find<UILabel>("Tx_KillCount").text);
        Assert.True(kills >= 1);
        Assert.Equal("SCORE " + kills, Find<UILabel>("Tx_Score").text);
        // Each kill pays 10 gold on top of the saved 100 and is saved at once.
        Assert.Equal(100 + 10 * kills, PlayerPrefs.GetInt("UserGold"));
        Assert.Contains("Tx_GoldCount: " + (100 + 10 * kills), screen);
        Assert.Contains("play: clip3", screen);
        Assert.False(zombie.activeInHierarchy);
        // A zombie hit again in its 0.2 s death wait counts and pays once.
        var next = AllZombies()[0];
        // Two hits in one frame: the second lands during the 0.2 s death wait.
        next.SendMessage("Hit");
        next.SendMessage("Hit");
        Host.Do("wait 1");
        Assert.Equal((kills + 1).ToString(), Find<UILabel>("Tx_KillCount").text);
        Assert.Equal(100 + 10 * (kills + 1), PlayerPrefs.GetInt("UserGold"));
    }

    [Fact]
    public void TheAmmoItemRefillsTheBullets()
    {
        Game(("MapNumber", 1));
        // Find sees only active objects, and the item starts inactive.
        Assert.Null(GameObject.Find("Item"));
        // 7.1 s is 355 frames, just past the 7 s respawn.
        Host.Do("wait 7.1");
        Assert.NotNull(GameObject.Find("Item"));
        LookAtAZombie();
        // Spends one bullet; 0.6 s is past fire rate 0's 0.5 s interval, so the gaze at the item
        // can fire again.
        Host.Do("wait 0.6");
        // Looking at the item shoots it.
        Host.Do("look Item");
        // Looking at the item fires one more shot, so the count is below 20 until the refill.
        Assert.True(System._bulletCount < 20);
        Host.Do("wait 1");
        Assert.Null(GameObject.Find("Item"));
        // The refill tops up a partly used clip and stops at 20.
        Assert.Equal(20, System._bulletCount);
        // Collecting the item starts its 7 s respawn again.
        Host.Do("wait 7");
        Assert.NotNull(GameObject.Find("Item"));
    }

    [Fact]
    public void FiftyKillsClearTheMap()
    {
        Game(("MapNumber", 2), ("MapUnlock", 2), ("WeaponState1", 10));
        // 49 kills counted without zombies, so the single shot kill that follows makes 50.
        for (int i = 0; i < 49; i++) System.SendMessage("KillCountUp");
        Host.Do("wait 5");
        LookAtAZombie();
        string screen = Host.Do("wait 3");
        // Map 2 was the newest unlocked, so clearing it raises MapUnlock from 2 to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("MapUnlock"));
        Assert.Contains("play: clip17", screen);
        Assert.Contains("play: clip18", screen);
        Assert.Contains("Tx_GameClear: GAME CLEAR", screen);
        // After the clear the game returns to the title level on its own.
        Assert.Contains("[PreLoading_GT]", Host.Do("wait 6"));
        // Clearing an older map unlocks nothing.
        Game(("MapNumber", 1), ("MapUnlock", 3));
        // Map 1 is below MapUnlock 3, so 50 kills leave it at 3.
        for (int i = 0; i < 50; i++) System.SendMessage("KillCountUp");
        Assert.Equal(3, PlayerPrefs.GetInt("MapUnlock"));
    }

    [Fact]
    public void AZombieThatReachesThePlayerEndsTheGame()
    {
        Game(("MapNumber", 5), ("UserGold", 40));
        string screen = "";
        // Waits in 0.5 s steps, at most 40 of them (20 s), until the attack sound clip10 is heard.
        for (int i = 0; i < 40 && !screen.Contains("play: clip10"); i++) screen = Host.Do("wait 0.5");
        // The zombie that reached the player is disabled, so it stops.
        Assert.Contains(AllZombies(), zombie => !zombie.enabled);
        Host.Do("wait 1");
        Assert.Equal(SystemMgr.GameState.Dead, System._gameState);
        int bullets = System._bulletCount;
        Assert.Contains("Tx_GameOver: GAME OVER", LookAtAZombie());
        // In the Dead state a gaze fires nothing, so the count is unchanged.
        Assert.Equal(bullets, System._bulletCount);
        Assert.Contains("play: clip19", Host.Do("wait 2"));
        Assert.Null(GameObject.Find("Zombies"));
        // The title shows the gold as saved before the game, 40: dying paid nothing.
        Assert.Contains("Tx_GoldCount: 40", Host.Do("wait 6"));
    }
}
