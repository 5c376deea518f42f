/*
 * Runs one battle scene: it loads saved weapon stats, map choice and gold, sets up the map,
 * lighting and zombie stats from the map number, then spawns zombies and a bullet item through
 * coroutines. A static instance gives other code access, and the kill, gold and bullet counters
 * keep their UI labels in step. The fiftieth kill starts the clear sequence, which may unlock the
 * next map, plays sounds and loads the loading scene; the game-over sequence follows the same
 * timed pattern. Each sound gets a temporary audio object that is destroyed after a set delay.
 */
using UnityEngine;
using System.Collections;

public class SystemMgr : MonoBehaviour {

#region 전역
	public static SystemMgr _systemMgr; // 인스턴스

	public GameState _gameState;
	/// <summary>
	/// Battle is the field's default value; GameOver and GameClear switch it to Dead.
	/// </summary>
	public enum GameState // 게임스테이트  
	{
		Battle,
		Dead
	}

	//맵상태
	public int _mapNumber; // 맵번호
	public int _mapDifficult; // 맵난이도
	public float _zombieSpeed; // 좀비스피드
	public int _zombieHp; // 좀비체력

	public GameObject _mapGroup; // 맵그룹

	//스폰
	public int _zombiesCount; // 좀비생성수
	public GameObject _zombieBox;
	public GameObject _bulletItem;

	public UILabel _scoreLabel;

	public Vector3Link _vector3Link;

	public GameObject _gameoverUi;
	public GameObject _gameclearUi;

	public Material _skyboxMaterial;

	/// <summary>
	/// Counts zombies created in this scene by both the first wave and respawns; ZombiesSpawn stops
	/// creating them once this reaches 50.
	/// </summary>
	private int _zombieAppearCount; //좀비생성갯수

	private GameObject[] _zombiesObj; // 좀비백터
	private GameObject[] _spawnPostion; // 스폰장소
	private Transform _zombiesGroup; // 좀비그룹

	//킬
	private UILabel _killCountLabel;
	private int _killCount; // KillCount

	//총알
	private UILabel _bulletCountLabel;
	public int _bulletCount; // 총알수

	//골드
	private UILabel _goldCountLabel;
	private int _goldCount;
	private int _killGold; // 킬골드

	//스테이트참조
	public int _stateDamage;
	public int _stateFirerate;
	public int _stateRange;
	#endregion
	
	#region Awake Start
	/// <summary>
	/// Awakes this instance.
	/// </summary>
	private void Awake () { // 시스템매니저어웨이크
		_systemMgr = this; // 인스턴스화

		// Weapon stats and the map choice come from saved preferences, and a missing key reads as
		// 0.
		_stateDamage = PlayerPrefs.GetInt("WeaponState1");
		_stateFirerate = PlayerPrefs.GetInt("WeaponState2");
		_stateRange = PlayerPrefs.GetInt("WeaponState3");

		_mapNumber = PlayerPrefs.GetInt("MapNumber"); // 맵번호불러옴
		_mapDifficult = PlayerPrefs.GetInt("MapDifficult"); // 맵듀티컬티불러옴
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () { // 시스템매니저스타트
		// Counters reset for each scene, while gold carries over from saved preferences and
		// bullets start at the cap of 20 that BulletCountUp enforces.
		_zombieAppearCount = 0; // 좀비생산초기화
		_killCount = 0; // 킬카운트초기화
		_killCountLabel = GameObject.Find("Tx_KillCount").GetComponent<UILabel>(); // 킬카운트라벨바인딩
		
		_goldCount = PlayerPrefs.GetInt("UserGold"); // 유저골드불러옴
		_goldCountLabel = GameObject.Find("Tx_GoldCount").GetComponent<UILabel>(); // 골드라벨바인딩
		_goldCountLabel.text = _goldCount.ToString();
		
		_bulletCount = 20; // 총알수초기화
		_bulletCountLabel = GameObject.Find("Tx_BulletCount").GetComponent<UILabel>(); // 총알카운트바인딩
		_bulletCountLabel.text = _bulletCount.ToString();
		
		// MapSetting must run before spawning because it sets the zombie count, speed and HP that
		// the spawn code reads.
		MapSetting(); // 맵세팅

		// The prefab and spawn-point arrays are bound before StartGame, because both spawn
		// coroutines pick random indices into them.
		_zombiesObj = GameObject.Find("ZombiesObjectLink").GetComponent<ObjectLink>()._object; // 좀비오브젝트링크오브젝트연결
		_spawnPostion = GameObject.Find("SpawnPostionLink").GetComponent<ObjectLink>()._object; // 스폰포인트연결
		_zombiesGroup = GameObject.Find("Zombies").transform; // 좀비그룹연결

		BgmCall();

		StartGame(); // 게임시작
	}

	/// <summary>
	/// Starts the game.
	/// </summary>
	private void StartGame () {
		StartCoroutine( FirstZombiesSpawn() );
		StartCoroutine( ItemRespawn() );
	}
#endregion

#region UI
	/// <summary>
	/// Kills the count up.
	/// </summary>
	private void KillCountUp () { // 킬카운트업
		_killCount++;
		_killCountLabel.text = _killCount.ToString();
		_scoreLabel.text = "SCORE " + _killCount.ToString();

		// The equality test starts the clear sequence once, on the fiftieth kill, even if later
		// kills are counted.
		if(_killCount == 50) {
			StartCoroutine( GameClear() );
		}
	}

	/// <summary>
	/// Golds the count up.
	/// </summary>
	private void GoldCountUp () {
		// Gold is saved on every kill, so it is kept even if the round is lost; each kill adds
		// _killGold, for example 15 on map 3.
		_goldCount += _killGold;
		PlayerPrefs.SetInt("UserGold", _goldCount);
		_goldCountLabel.text = _goldCount.ToString();
	}

	/// <summary>
	/// Bullets the count up.
	/// </summary>
	/// <param name="_count">Count.</param>
	private void BulletCountUp(int _count) { // 총알카운트업
		// The sum is clamped to 0–20 after adding, so 10 left plus a refill of 15 gives 20, and a
		// total below zero becomes 0.
		_bulletCount += _count;
		
		// The label goes back to grey on every call and turns red only while fewer than 6 bullets
		// remain.
		_bulletCountLabel.color = new Color(0.7f, 0.7f, 0.7f);
		
		if(_bulletCount > 20) { // 20 초과방지
			_bulletCount = 20;
		}
		
		if(_bulletCount < 0) { // 0 미만방지
			_bulletCount = 0;
		}
		
		if(_bulletCount < 6) { // 6보다적을때
			_bulletCountLabel.color = new Color(1f, 0.2f, 0.2f); // 총알카운트레드계열로경고표시
		}
		
		_bulletCountLabel.text = _bulletCount.ToString();
	}
#endregion 
#region Respawn
	/// <summary>
	/// Firsts the zombies spawn.
	/// </summary>
	/// <returns>The zombies spawn.</returns>
	private IEnumerator FirstZombiesSpawn () {
		int i = 0;
		// Spawns _zombiesCount zombies one at a time, 0.3 seconds apart, each a random prefab at a
		// random spawn point; map 3 gives 14 zombies over about 4.2 seconds.
		while(i < _zombiesCount) { // 최대_zombiesCount마리생산
			yield return new WaitForSeconds(0.3f); // 좀비생산
			
			int _zombiNum = Random.Range(0, _zombiesObj.Length); // 랜덤좀비
			int _spwanPosNum = Random.Range(0, _spawnPostion.Length); // 스폰포인트
			
			ZombiesSpawn(_zombiNum, _spwanPosNum);

			i++;
		}
	}

	/// <summary>
	/// Zombieses the respawn.
	/// </summary>
	/// <returns>The respawn.</returns>
	private IEnumerator ZombiesRespawn () {
		// Replaces a single zombie after one second, picked at random in the same way as the first
		// wave.
		yield return new WaitForSeconds(1); // 리스폰대기
		
		int _zombiNum = Random.Range(0, _zombiesObj.Length); // 랜덤좀비
		int _spwanPosNum = Random.Range(0, _spawnPostion.Length); // 스폰포인트
		
		ZombiesSpawn(_zombiNum, _spwanPosNum);
	}

	/// <summary>
	/// Zombieses the spawn.
	/// </summary>
	/// <param name="_zombiNum">Zombi number.</param>
	/// <param name="_spwanPosNum">Spwan position number.</param>
	private void ZombiesSpawn (int _zombiNum, int _spwanPosNum) {
		// Creates nothing once 50 zombies have appeared, the same number as the kill target in
		// KillCountUp.
		if(_zombieAppearCount < 50) {
			// Each zombie is a _zombieBox shell holding the Zombies component, with a half-scale
			// copy of the chosen model parented under it and the model index in its name.
			GameObject _thisZombi = Instantiate(_zombieBox);
			_thisZombi.name = "Zombie" + _zombiNum;

			GameObject _thisZombieObj = Instantiate(_zombiesObj[_zombiNum]);
			_thisZombieObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			_thisZombieObj.transform.parent = _thisZombi.transform;
			
			_thisZombi.transform.parent = _zombiesGroup.transform;
			_thisZombi.transform.position = _spawnPostion[_spwanPosNum].transform.position;
			
			// HP and speed from MapSetting and the model's Animator go to the Zombies component
			// before the shell is activated.
			_thisZombi.GetComponent<Zombies>()._hp = _zombieHp;
			_thisZombi.GetComponent<Zombies>()._speed = _zombieSpeed;
			_thisZombi.GetComponent<Zombies>()._zombieObj = _thisZombieObj.GetComponent<Animator>();
			
			_thisZombi.SetActive(true);

			_zombieAppearCount++;
		}
	}

	/// <summary>
	/// Activates the bullet item once, seven seconds after the game starts.
	/// </summary>
	private IEnumerator ItemRespawn () {
		yield return new WaitForSeconds(7);

		_bulletItem.SetActive(true);
	}
#endregion
#region Resuilt
	/// <summary>
	/// Games the over.
	/// </summary>
	/// <returns>The over.</returns>
	private IEnumerator GameOver () {
		// Sound 10 plays for 2 seconds; after 1 second the state becomes Dead and the game-over UI
		// shows; 2 seconds later sound 19 plays and all zombies are hidden; 6 seconds after that
		// the loading scene loads.
		StartCoroutine( SoundCall(10, 2) );
		yield return new WaitForSeconds(1);
		_gameState = GameState.Dead;
		_gameoverUi.SetActive(true);
		yield return new WaitForSeconds(2);
		StartCoroutine( SoundCall(19, 6) );
		_zombiesGroup.gameObject.SetActive(false);
		yield return new WaitForSeconds(6);
		Application.LoadLevel("PreLoading_GT");
	}

	/// <summary>
	/// Games the clear.
	/// </summary>
	/// <returns>The clear.</returns>
	private IEnumerator GameClear () {
		// The next map unlocks only when the cleared map equals the saved unlock value, so
		// replaying an earlier map does not raise it.
		int _unlock = PlayerPrefs.GetInt("MapUnlock");

		if(_mapNumber == _unlock) {
			PlayerPrefs.SetInt("MapUnlock", (_unlock+1));
		}

		// Sound 17 starts after 1 second and sound 18 after 2, when the state turns Dead and the
		// clear UI appears; the loading scene loads 6 seconds later.
		yield return new WaitForSeconds(1);
		StartCoroutine( SoundCall(17, 2) );
		yield return new WaitForSeconds(1);
		StartCoroutine( SoundCall(18, 6) );
		_gameState = GameState.Dead;
		_gameclearUi.SetActive(true);
		yield return new WaitForSeconds(6);
		Application.LoadLevel("PreLoading_GT");
	}
#endregion

#region Else
	/// <summary>
	/// Maps the setting.
	/// </summary>
	private void MapSetting () {
		Cardboard _cardboard = GameObject.Find("CardboardMain").GetComponent<Cardboard>();
		// A saved GameMod of 0 turns off Cardboard's VR mode.
		if(PlayerPrefs.GetInt("GameMod") == 0) {
			_cardboard.VRModeEnabled = false;
		}

		// The Vector3 list holds two entries per map, position then rotation, so map 3 uses index
		// 4 and index 5; map numbers are expected to start at 1.
		int _mapNum = _mapNumber * 2;
		_mapGroup.transform.position = _vector3Link._vecter3[_mapNum - 2]; // 위치
		_mapGroup.transform.eulerAngles = _vector3Link._vecter3[_mapNum - 1]; // 로테이션

		// Count and speed grow with the map number: map 3 gives 8 + 6 = 14 zombies and speed 0.003
		// + 0.003 = 0.006.
		_zombiesCount = 8 + (_mapNumber * 2);
		_zombieSpeed = 0.003f + (_mapNumber * 0.001f);

		// HP is set for maps 1 to 5, and map 5 also replaces the scaled speed with 0.010; any
		// other number leaves _zombieHp at its existing value.
		if(_mapNumber == 1) {
			_zombieHp = 3;
		} else if(_mapNumber == 2) {
			_zombieHp = 4;
		} else if(_mapNumber == 3) {
			_zombieHp = 6;
		} else if(_mapNumber == 4) {
			_zombieHp = 8;
		} else if(_mapNumber == 5) {
			_zombieHp = 12;
			_zombieSpeed = 0.010f;
		}

		// Each map shifts the skybox texture by 0.1 and dims the light by 0.1, so map 1 gets
		// offset 0 and intensity 0.9.
		_skyboxMaterial.mainTextureOffset = new Vector2((_mapNumber*0.1f)-0.1f, 0);

		Light _light = GameObject.Find("Directional light").GetComponent<Light>();
		_light.intensity = 1-(_mapNumber*0.1f);

		// Gold per kill is five times the map number.
		_killGold = _mapNumber * 5;
	}

	private void BgmCall () { // 환경사운드콜
		// A looping background sound uses clip 1 at half volume; disabling and re-enabling the
		// object after the clip is set lets the AudioSource's default play-on-awake start it.
		GameObject _bgm = new GameObject("BGM");
		_bgm.AddComponent<AudioSource>();
		_bgm.GetComponent<AudioSource>().loop = true;
		_bgm.GetComponent<AudioSource>().clip = SoundDataAssetLink._soundDataAssetLink._soundDataAsset[1];
		_bgm.GetComponent<AudioSource>().volume = 0.5f;
		_bgm.SetActive(false);
		_bgm.SetActive(true);
	}

	private IEnumerator SoundCall (int _soundNum, float _destrouTime) { // 사운드콜
		// Plays one clip at full volume on a temporary object and destroys the object after
		// _destrouTime seconds, so a delay shorter than the clip cuts the sound off.
		GameObject _sound = new GameObject("SoundTemp");
		_sound.AddComponent<AudioSource>();
		_sound.GetComponent<AudioSource>().clip = SoundDataAssetLink._soundDataAssetLink._soundDataAsset[_soundNum];
		_sound.GetComponent<AudioSource>().volume = 1f;
		_sound.SetActive(false);
		_sound.SetActive(true);

		yield return new WaitForSeconds(_destrouTime);

		Destroy(_sound);
	}

	/// <summary>
	/// Copies the component.
	/// </summary>
	/// <returns>The component.</returns>
	/// <param name="original">Original.</param>
	/// <param name="destination">Destination.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component { // 컴포넌트카피
		// Adds a component of original's runtime type, which may be a subclass of T, and copies
		// each public field by reflection; properties and non-public fields are not copied.
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			field.SetValue(copy, field.GetValue(original));
		}
		return copy as T;
	}
#endregion
}
