/*
 * Tests start the host's title scene with chosen PlayerPrefs and drive it through Host.Do commands
 * that return screen text. Title wipes the prefs, writes the given ints and starts the host. Find
 * fetches a component from a named object, and tests check labels, sprites and saved prefs after
 * each command. Each Title call starts over from fresh prefs.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The title scene as the host builds it, with the PlayerPrefs each sets first.
public class TitleTests
{
    internal static string Title(params (string key, int value)[] prefs)
    {
        // Clearing first keeps keys from an earlier test from leaking in, and keys left unset read
        // as 0.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        return Host.Start();
    }

    internal static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void TitleShowsGoldTownsAndMusic()
    {
        string screen = Title(("UserGold", 12345), ("GameMod", 0), ("MapUnlock", 3));
        // 12345 gold shows with a thousands separator.
        Assert.Contains("Tx_GoldCount: 12,345", screen);
        Assert.Contains("play: clip0", screen);
        Assert.True(Find<AudioSource>("BGM").loop);
        Assert.False(Find<Cardboard>("CardboardMain").VRModeEnabled);
        Assert.Equal("Idle", Find<Animator>("SimpleZombies_RiotCop_Skin").state);
        Assert.True(Find<BoxCollider>("Bn_Town_3").enabled);
        Assert.Null(GameObject.Find("LockIcon_3"));
        // MapUnlock 3 opens towns up to 3, so only the fourth still shows its lock.
        Assert.NotNull(GameObject.Find("LockIcon_4"));
        // A locked town can't be tapped.
        Assert.StartsWith("error", Host.Do("tap Bn_Town_4"));
        // The failed tap saves no map.
        Assert.Equal(0, PlayerPrefs.GetInt("MapNumber"));
    }

    [Fact]
    public void UpgradePaysRaisesAndSavesTheLevel()
    {
        Title(("UserGold", 1000), ("WeaponState1", 3), ("WeaponState3", 10));
        // Level 3 gives a fill of 0.3, a count of 6 and a price of 900.
        Assert.Equal(0.3f, Find<UISprite>("Gauge_Damage").fillAmount, 4);
        Assert.Equal("6", Find<UILabel>("Tx_CountDamage").text);
        Assert.Equal("900", Find<UILabel>("Tx_UpgradeGoldDamage").text);
        // 1000 gold minus the 900 price leaves 100.
        Assert.Contains("Tx_GoldCount: 100", Host.Do("tap Bn_UpgradeDamage"));
        Assert.Equal((100, 4), (PlayerPrefs.GetInt("UserGold"), PlayerPrefs.GetInt("WeaponState1")));
        // Level 4 shows a count of 8.
        Assert.Equal("8", Find<UILabel>("Tx_CountDamage").text);
        // 1600 is above the 100 left.
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), Find<UISprite>("Bn_UpgradeDamage").color);
        Assert.Equal(new Color(1, 0, 0), Find<UILabel>("Tx_UpgradeGoldDamage").color);
        Assert.StartsWith("error", Host.Do("tap Bn_UpgradeDamage"));
        // Level 10 shows MAX.
        Assert.Equal("MAX", Find<UILabel>("Tx_UpgradeGoldRange").text);
        Assert.Null(GameObject.Find("Bn_UpgradeRange"));
    }

    [Fact]
    public void LeavingTheTitle()
    {
        Title(("MapUnlock", 2));
        Assert.Contains("[PreLoading_TG]", Host.Do("tap Bn_Town_2"));
        // Choosing town 2 saves it as both map and difficulty.
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("MapNumber"), PlayerPrefs.GetInt("MapDifficult")));
        Title(("MapNumber", 1));
        Assert.Contains("[PreLoading_TG]", Host.Do("tap Bn_GotoVr"));
        Title();
        Assert.Contains("[NormalScene]", Host.Do("tap Bn_GotoNormal"));
        // Going to the normal scene ends the host.
        Assert.True(Host.Ended);
        Title(("UserGold", 5));
        // The back key on the title leads to the intro.
        Assert.Contains("[Intro]", Host.Do("back"));
        Title(("UserGold", 5));
        Host.Do("tap Bn_PlayerPrefsDeleteAll");
        // The delete-all button wipes the saved gold.
        Assert.Equal(0, PlayerPrefs.GetInt("UserGold"));
    }
}
