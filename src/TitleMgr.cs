/*
 * Runs the title screen. Awake publishes the shared instance and loads the saved gold. Start turns
 * Cardboard VR mode off when GameMod is 0, shows the gold, unlocks maps, plays the police idle
 * animation and starts looping music. Gold is written back to PlayerPrefs on every spend, and
 * UpgradeMgr reaches GoldUsed by SendMessage.
 */
using UnityEngine;

public class TitleMgr : MonoBehaviour {

    public static TitleMgr _titleMgr;

    bool _isVr;

    Animator _police;
    UILabel _goldCountLabel;


    public int _goldCount;
    
    
    
    
	/// <summary>
	/// Awake runs before any Start, so UpgradeMgr.Start can already read _titleMgr and _goldCount.
	/// A missing UserGold key reads as 0.
	/// </summary>
	void Awake () {
        _titleMgr = this;
        _goldCount = PlayerPrefs.GetInt("UserGold");
	}

	void Start () {
        Cardboard _mainCam = GameObject.Find("CardboardMain").GetComponent<Cardboard>();
        if (PlayerPrefs.GetInt("GameMod") == 0)
        {
            _mainCam.VRModeEnabled = false;
        }
        _goldCountLabel = GameObject.Find("Tx_GoldCount").GetComponent<UILabel>();
        // Groups thousands, so 12345 shows as 12,345 and no gold as 0.
        _goldCountLabel.text = _goldCount.ToString("#,##0");
        _isVr = true;
        if (PlayerPrefs.GetInt("GameMod") == 0)
        {
            _isVr = false;
        }
        
        MapUnlockCheck();
        _police = GameObject.Find("SimpleZombies_RiotCop_Skin").GetComponent<Animator>();
        _police.Play("Idle");
        BgmCall ();    
        
        
        
	}

    void Update()
    {
        // On Android the Escape key is the back button, which returns to the Intro scene.
        if(Input.GetKeyUp(KeyCode.Escape) == true && Application.platform == RuntimePlatform.Android)
        {
            Application.LoadLevel("Intro");
        }
    }

    /// <summary>
    /// Saves the new balance at once and redraws the label. For example, 1,500 gold minus 400 shows
    /// 1,100.
    /// </summary>
    void GoldUsed(int _UseGoldCount)
    {
        _goldCount -= _UseGoldCount;
        PlayerPrefs.SetInt("UserGold", _goldCount);
        _goldCountLabel = GameObject.Find("Tx_GoldCount").GetComponent<UILabel>();
        _goldCountLabel.text = _goldCount.ToString("#,##0");
    }

    void GotoVr()
    {
        Application.LoadLevel("PreLoading_TG");
    }

    void GotoNormal()
    {
        Application.LoadLevel("NormalScene");
    }

    void MapSelect(int _mapNum)
    {
        PlayerPrefs.SetInt("MapNumber", _mapNum);
        PlayerPrefs.SetInt("MapDifficult", 2);
        Application.LoadLevel("PreLoading_TG");
    }

    void MapUnlockCheck()
    {
        int _haveMap = PlayerPrefs.GetInt("MapUnlock");

        // Towns 2 to 5 unlock when MapUnlock is at least their number. MapUnlock 3 enables the
        // colliders of towns 2 and 3 and hides their lock icons. Town 1 is never touched here.
        for (int i = 2; i < 6; i++)
        {
            if (_haveMap >= i)
            {
                GameObject.Find("Bn_Town_" + i.ToString()).GetComponent<BoxCollider>().enabled = true;
                GameObject.Find("LockIcon_" + i.ToString()).SetActive(false);
            }
        }
    }

        void BgmCall()
    {
        GameObject _bgmPlayer = new GameObject("BGM");
        _bgmPlayer.AddComponent<AudioSource>();
        _bgmPlayer.GetComponent<AudioSource>().loop = true;
        _bgmPlayer.GetComponent<AudioSource>().clip = SoundDataAssetLink._soundDataAssetLink._soundDataAsset[0];
        // Switching the object off and on re-enables the AudioSource, which plays on enable by
        // default, now that its clip is set.
        _bgmPlayer.SetActive(false);
        _bgmPlayer.SetActive(true);
    }

        void PlayerPrefsDeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
}
