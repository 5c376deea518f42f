/*
 * Drives the weapon upgrade panel for damage, fire rate and range. Each stat has a level saved in
 * PlayerPrefs as WeaponState1 to 3. Start finds the widgets and runs the three display steps:
 * ApplyGauge, GoldCountCheck, MaxCheck. Each upgrade spends gold through TitleMgr, raises the
 * level, saves it, and reruns the same steps in the same order. MaxCheck must come last so its
 * "MAX" text replaces the cost. TitleMgr._titleMgr must already be set, which its Awake does.
 */
using UnityEngine;

public class UpgradeMgr : MonoBehaviour
{

    UISprite _gaugeDamage;
    UISprite _gaugeFirerate;
    UISprite _gaugeRange;


    UILabel _labelDamage;
    UILabel _labelFirerate;
    UILabel _labelRange;

    /// <summary>
    /// Upgrade levels. A missing key reads as 0.
    /// </summary>
    int _stateDamage;
    int _stateFirerate;
    int _stateRange;

    UILabel _glodCountDamage;
    UILabel _glodCountFirerate;
    UILabel _glodCountRange;

    /// <summary>
    /// Cost of the next level of each stat, filled by GoldCountCheck.
    /// </summary>
    int _goldDamage;
    int _goldFirerate;
    int _glodRange;

    UISprite _bnDamage;
    UISprite _bnFireRate;
    UISprite _bnRange;

    void Start()
    {
        _stateDamage = PlayerPrefs.GetInt("WeaponState1");
        _stateFirerate = PlayerPrefs.GetInt("WeaponState2");
        _stateRange = PlayerPrefs.GetInt("WeaponState3");

        _gaugeDamage = GameObject.Find("Gauge_Damage").GetComponent<UISprite>();
        _gaugeFirerate = GameObject.Find("Gauge_FireRate").GetComponent<UISprite>();
        _gaugeRange = GameObject.Find("Gauge_Range").GetComponent<UISprite>();

        _labelDamage = GameObject.Find("Tx_CountDamage").GetComponent<UILabel>();
        _labelFirerate = GameObject.Find("Tx_CountFireRate").GetComponent<UILabel>();
        _labelRange = GameObject.Find("Tx_CountRange").GetComponent<UILabel>();

        _glodCountDamage = GameObject.Find("Tx_UpgradeGoldDamage").GetComponent<UILabel>();
        _glodCountFirerate = GameObject.Find("Tx_UpgradeGoldFireRate").GetComponent<UILabel>();
        _glodCountRange = GameObject.Find("Tx_UpgradeGoldRange").GetComponent<UILabel>();

        _bnDamage = GameObject.Find("Bn_UpgradeDamage").GetComponent<UISprite>();
        _bnFireRate = GameObject.Find("Bn_UpgradeFireRate").GetComponent<UISprite>();
        _bnRange = GameObject.Find("Bn_UpgradeRange").GetComponent<UISprite>();

        ApplyGauge();
        GoldCountCheck();
        MaxCheck();
    }

    /// <summary>
    /// Each level fills a tenth of the gauge, so level 10 fills it completely. The label shows
    /// twice the level: level 3 gives 30% fill and "6".
    /// </summary>
    void ApplyGauge()
    {
        _gaugeDamage.fillAmount = _stateDamage * 0.1f;
        _gaugeFirerate.fillAmount = _stateFirerate * 0.1f;
        _gaugeRange.fillAmount = _stateRange * 0.1f;

        _labelDamage.text = (_stateDamage*2).ToString();
        _labelFirerate.text = (_stateFirerate*2).ToString();
        _labelRange.text = (_stateRange*2).ToString();
    }

    /// <summary>
    /// Cost is the level squared times 100. Level 0 costs 0, level 3 costs 900, level 9 costs
    /// 8,100. This method only greys out buttons, disables their colliders and reddens their cost.
    /// Nothing here restores them.
    /// </summary>
    void GoldCountCheck()
    {
        _goldDamage = _stateDamage*_stateDamage*100;
        _goldFirerate = _stateFirerate*_stateFirerate*100;
        _glodRange = _stateRange*_stateRange*100;

        _glodCountDamage.text = _goldDamage.ToString();
        _glodCountFirerate.text = _goldFirerate.ToString();
        _glodCountRange.text = _glodRange.ToString();

        // A cost exactly equal to the current gold still counts as affordable.
        if (_goldDamage > TitleMgr._titleMgr._goldCount)
        {
            _bnDamage.color = new Color(0.7f, 0.7f, 0.7f);
            _bnDamage.gameObject.GetComponent<BoxCollider>().enabled = false;
            _glodCountDamage.color = Color.red;
        }
        if (_goldFirerate > TitleMgr._titleMgr._goldCount)
        {
            _bnFireRate.color = new Color(0.7f, 0.7f, 0.7f);
            _bnFireRate.gameObject.GetComponent<BoxCollider>().enabled = false;
            _glodCountFirerate.color = Color.red;
        }
        if (_glodRange > TitleMgr._titleMgr._goldCount)
        {
            _bnRange.color = new Color(0.7f, 0.7f, 0.7f);
            _bnRange.gameObject.GetComponent<BoxCollider>().enabled = false;
            _glodCountRange.color = Color.red;
        }

    }

    /// <summary>
    /// Pays at the old level's price before raising the level. A level 2 upgrade costs 400, and the
    /// next then costs 900. SendMessage runs GoldUsed at once, so GoldCountCheck already sees the
    /// lowered balance.
    /// </summary>
    void UpgradeDamage()
    {
        TitleMgr._titleMgr.SendMessage("GoldUsed", _goldDamage);
        _stateDamage++;
        PlayerPrefs.SetInt("WeaponState1", _stateDamage);
        ApplyGauge();
        GoldCountCheck();
        MaxCheck();
    }

    /// <summary>
    /// Follows the same order as UpgradeDamage, using WeaponState2.
    /// </summary>
    void UpgradeFirerate()
    {
        TitleMgr._titleMgr.SendMessage("GoldUsed", _goldFirerate);
        _stateFirerate++;
        PlayerPrefs.SetInt("WeaponState2", _stateFirerate);
        ApplyGauge();
        GoldCountCheck();
        MaxCheck();
    }

    /// <summary>
    /// Follows the same order as UpgradeDamage, using WeaponState3.
    /// </summary>
    void UpgradeRange()
    {
        TitleMgr._titleMgr.SendMessage("GoldUsed", _glodRange);
        _stateRange++;
        PlayerPrefs.SetInt("WeaponState3", _stateRange);
        ApplyGauge();
        GoldCountCheck();
        MaxCheck();
    }

    /// <summary>
    /// At level 10 or above, the cost text reads "MAX" and the whole button object is hidden.
    /// </summary>
    void MaxCheck()
    {
        if (_stateDamage >= 10)
        {
            _glodCountDamage.text = "MAX";
            _bnDamage.gameObject.SetActive(false);
        }
        if (_stateFirerate >= 10)
        {
            _glodCountFirerate.text = "MAX";
            _bnFireRate.gameObject.SetActive(false);
        }
        if (_stateRange >= 10)
        {
            _glodCountRange.text = "MAX";
            _bnRange.gameObject.SetActive(false);
        }
    }
}
