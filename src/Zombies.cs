using UnityEngine;
using System.Collections;


public class Zombies : MonoBehaviour
{
    public float _speed;
    public int _hp;
    public Animator _zombieObj;
    int _damage;
	GameObject _playerSpine;
    void Start ()
    {
		_playerSpine = GameObject.Find("PlayerSpine");
        
        SetGazedAt(false);
        // Damage is read once, so later upgrades don't reach zombies already spawned.
        _damage = SystemMgr._systemMgr._stateDamage;
    }
	
	void FixedUpdate () 
    {
        if (SystemMgr._systemMgr._gameState != SystemMgr.GameState.Dead)
        {
            transform.LookAt(_playerSpine.transform);
            // The step isn't scaled by time: with the default 0.02 s fixed step, _speed 0.05 moves
            // 2.5 units per second.
            gameObject.transform.position += _speed * gameObject.transform.forward;
        }
    }

    public void SetGazedAt(bool gazedAt)
    {
        // Only the gaze landing on the zombie fires; spawning and looking away don't.
        if (gazedAt)
        {
            Controller._controller.Fire();
        }
    }

    IEnumerator Hit()
    {
        _hp -= _damage;
        _zombieObj.Play("Zombie_Hit");
        
        // Counters and respawn are signalled at once, by the hit that takes the HP to 0 alone. The
        // object is removed 0.2 s later.
        if(_hp <= 0 && _hp + _damage > 0)
        {
            SystemMgr._systemMgr.SendMessage("KillCountUp");
            SystemMgr._systemMgr.SendMessage("GoldCountUp");
            SystemMgr._systemMgr.SendMessage("ZombiesRespawn");
            yield return new WaitForSeconds(0.2f);
            Controller._controller.SendMessage("DeathEvent", gameObject);
            Destroy(gameObject);
        }
    }


    void ZombieAttack()
    {
        gameObject.GetComponent<Zombies>().enabled = false;
    }
}
