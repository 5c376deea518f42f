/*
 * Routes the Android back key to whichever screen is currently open. Other objects record the
 * current screen by calling one of the public setters, which store it in one enum field. Update
 * polls for the Escape key being released, only on Android, and then dispatches on that field. On
 * the title screen the app quits. In every other state the matching back-button object is sent an
 * OnClick message, so that field must be assigned for the state to work. Awake publishes the
 * instance in a static field so other classes can reach it.
 */
using UnityEngine;

/// <summary>
/// バックキー(Androidの戻るボタン)を管理するClass
/// </summary>
public class BackKeyMgr : MonoBehaviour {

    // ゲームの状態
    public enum GameState
    {
        Title,
        Dungeon,
        HeroState,
        BossBattle,
        Pvp,
        Item,
        Shop,
        DailyAchieve,
        Option,
        Ranking,
        Achieve,
        DailyGold,
        SelectHero
    }

    // ゲームの状態
    public GameState _gameState;

	// シングルトン
	public static BackKeyMgr _backKeyMgr;

	public GameObject _dungeonBk;

	public GameObject _heroStateBk;

	public GameObject _bossBattleBk;

	public GameObject _pvpBk;

	public GameObject _itemBk;

	public GameObject _shopBk;

	public GameObject _optionBk;

	public GameObject _dailyAchieveBk;

	public GameObject _rankingBk;

	public GameObject _achieveBk;

	public GameObject _dailyGoldBk;

	public GameObject _selectHeroBk;


	/// <summary>
	/// Awake
	/// </summary>
	void Awake () {

        // シングルトン
        _backKeyMgr = this;

    }

    /// <summary>
    /// Start
    /// </summary>
    void Start () {

    }
	
	/// <summary>
	/// Update
	/// </summary>
	void Update () {

        // バックキー(Android)
        if (Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            // GetKeyUp is true only on the frame the key comes up, so each press dispatches once.
            GameStateChange();
        }

    }

    /// <summary>
    /// ゲームの状態による処理
    /// </summary>
    private void GameStateChange()
    {

        // Title
        if (_gameState == GameState.Title)
        {
            // アプリケーションを終了する
            Application.Quit();
            return;
        }

		// Dungeon
		if (_gameState == GameState.Dungeon) {
			// Sending OnClick imitates a tap on that screen's back button, so whatever the button
			// does when clicked also runs here.
			_dungeonBk.SendMessage ("OnClick");
			return;
		}

		// HeroState
		if (_gameState == GameState.HeroState) {
			_heroStateBk.SendMessage ("OnClick");
			return;
		}

		// BossBattle
		if (_gameState == GameState.BossBattle) {
			_bossBattleBk.SendMessage ("OnClick");
			return;
		}

		// Pvp
		if (_gameState == GameState.Pvp) {
			_pvpBk.SendMessage ("OnClick");
			return;
		}

		// Item
		if (_gameState == GameState.Item) {
			_itemBk.SendMessage ("OnClick");
			return;
		}

		// Shop
		if (_gameState == GameState.Shop) {
			_shopBk.SendMessage ("OnClick");
			return;
		}

		// DailyAchieve
		if (_gameState == GameState.DailyAchieve) {
			_dailyAchieveBk.SendMessage ("OnClick");
			return;
		}

		// Option
		if (_gameState == GameState.Option) {
			_optionBk.SendMessage ("OnClick");
			return;
		}

		// Ranking
		if (_gameState == GameState.Ranking) {
			_rankingBk.SendMessage ("OnClick");
			return;
		}

		// Achieve
		if (_gameState == GameState.Achieve) {
			_achieveBk.SendMessage ("OnClick");
			return;
		}

		// DailyGold
		if (_gameState == GameState.DailyGold) {
			_dailyGoldBk.SendMessage ("OnClick");
			return;
		}

		// SelectHero
		if (_gameState == GameState.SelectHero) {
			// The state becomes Item before the message is sent, so leaving the select-hero screen
			// counts as returning to the item screen. SendMessage runs the receiver at once, so
			// anything its OnClick sets overrides this value.
			_gameState = BackKeyMgr.GameState.Item;
			_selectHeroBk.SendMessage ("OnClick");
			return;
		}

	}

    /// <summary>
    /// ゲームの状態を切り替える
    /// </summary>
    public void GameStateChangeTitle()
    {
        _gameState = GameState.Title;
    }

	// 他のクラスからゲームの状態を切り替えるメソッド
	public void GameStateChangeDungeon()
	{
		// Each setter only stores the state. This class changes the state by itself only in the
		// SelectHero case, so going back to an earlier screen needs that screen's setter called
		// again.
		_gameState = GameState.Dungeon;
	}

	public void GameStateChangeHeroState()
	{
		_gameState = GameState.HeroState;
	}

	public void GameStateChangeBossBattle()
	{
		_gameState = GameState.BossBattle;
	}

	public void GameStateChangePvp()
	{
		_gameState = GameState.Pvp;
	}

	public void GameStateChangeItem()
	{
		_gameState = GameState.Item;
	}

	public void GameStateChangeShop()
	{
		_gameState = GameState.Shop;
	}

	public void GameStateChangeDailyAchieve()
	{
		_gameState = GameState.DailyAchieve;
	}

	public void GameStateChangeOption()
	{
		_gameState = GameState.Option;
	}

	public void GameStateChangeRanking()
	{
		_gameState = GameState.Ranking;
	}

	public void GameStateChangeAchieve()
	{
		_gameState = GameState.Achieve;
	}

	public void GameStateChangeDailyGold()
	{
		_gameState = GameState.DailyGold;
	}

	public void GameStateChangeSelectHero()
	{
		_gameState = GameState.SelectHero;
	}

}
