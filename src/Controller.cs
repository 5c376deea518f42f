using UnityEngine;

/// <summary>
/// The player's gun. Zombies call Fire when gazed at; bullets report hits and items here.
/// Its object holds the player's collider.
/// </summary>
public class Controller : MonoBehaviour {

	public static Controller _controller; // 인스턴스

	public GameObject _bulletPrefab; // 총알프리팹, inactive in the scene
	public Transform _muzzle; // 총구, turns with the player's head

	private float _lastFireTime = -1f; // 마지막발사시간
	private bool _attacked; // 공격당함

	private void Awake () {
		_controller = this; // 인스턴스화
	}

	/// <summary>
	/// Shoots a bullet the way the player looks, while the battle goes on and bullets are left.
	/// </summary>
	public void Fire () {
		SystemMgr _system = SystemMgr._systemMgr;
		// Level 0 waits 0.5 s between shots, level 10 waits 0.1 s.
		float _interval = 0.5f - (_system._stateFirerate * 0.04f);
		if(_system._gameState != SystemMgr.GameState.Battle || _system._bulletCount <= 0 || Time.time - _lastFireTime < _interval) {
			return;
		}
		_lastFireTime = Time.time;

		GameObject _bullet = Instantiate(_bulletPrefab);
		_bullet.transform.position = _muzzle.position;
		_bullet.transform.eulerAngles = _muzzle.eulerAngles;
		// A bullet lives 1 s: level 0 flies 10 units, level 10 flies 20.
		_bullet.GetComponent<Bullet>()._speed = 0.2f + (_system._stateRange * 0.02f);
		_bullet.SetActive(true);

		_system.SendMessage("BulletCountUp", -1); // 총알감소
	}

	/// <summary>
	/// A full clip; the count stops at 20. The item comes back 7 s later.
	/// </summary>
	private void GetItem (GameObject _item) {
		_item.SetActive(false);
		SystemMgr._systemMgr.SendMessage("BulletCountUp", 20);
		SystemMgr._systemMgr.SendMessage("ItemRespawn");
	}

	private void HitEvent (GameObject _zombie) {
		SoundCall(2);
	}

	private void DeathEvent (GameObject _zombie) {
		SoundCall(3);
	}

	private void SoundCall (int _soundNum) { // 사운드콜
		gameObject.GetComponent<AudioSource>().PlayOneShot(SoundDataAssetLink._soundDataAssetLink._soundDataAsset[_soundNum]);
	}

	/// <summary>
	/// A zombie that reaches the player stops and ends the game, once.
	/// </summary>
	private void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.tag == "Zombie" && !_attacked) {
			_attacked = true;
			collision.gameObject.SendMessage("ZombieAttack");
			SystemMgr._systemMgr.SendMessage("GameOver");
		}
	}
}
