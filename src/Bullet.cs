/*
 * Moves a fired bullet forward each physics step and removes it after about one second. When it
 * collides with anything, it tells a hit zombie and the Controller singleton, then destroys
 * itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    // 移動スピード
    public float _speed;

    // 生存時間
    private float _lifeTime;

	void Start () {

        // 発射直後は生存時間0
        _lifeTime = 0;

	}
	
	/// <summary>
	/// _speed is added per physics step and is not scaled by time. Inside FixedUpdate, deltaTime is
	/// the fixed step, so at 0.02 s the lifetime ends after about 50 steps.
	/// </summary>
	void FixedUpdate () {

        // 移動処理
        gameObject.transform.position += _speed * gameObject.transform.forward;

        // 生存時間が経過したら弾オブジェクトを破棄
        _lifeTime += Time.deltaTime;
        if (_lifeTime > 1.0f)
        {
            Destroy(gameObject);
        }

    }

    // 弾が何かにあたったら
    void OnCollisionEnter(Collision collision)
    {
        // ゾンビにあたったら
        if (collision.gameObject.tag == "Zombie")
        {
            // 攻撃を受けたゾンビのメソッドを呼び出す
            collision.gameObject.SendMessage("Hit");

            // 弾が命中したら、Controllerクラスに"HitEvent"というメソッドで伝達する。
            Controller._controller.SendMessage("HitEvent", collision.gameObject);
        }

        // アイテムにあたったら
        if (collision.gameObject.tag == "Item")
        {

            // 弾がアイテムにあたったら、Controllerクラスに"GetItem"というメソッドで伝達する。
            Controller._controller.SendMessage("GetItem", collision.gameObject);
        }

        // 弾を破棄
        Destroy(gameObject);
    }
}
