/*
 * Holds an inspector-filled array of game objects that other scripts read.
 */
using UnityEngine;

public class ObjectLink : MonoBehaviour {

	public GameObject[] _object; // 오브젝트배열선언
}
