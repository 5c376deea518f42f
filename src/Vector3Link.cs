/*
 * Component holding an inspector-set array of Vector3 values.
 */
using UnityEngine;

public class Vector3Link : MonoBehaviour {

    public Vector3[] _vecter3;
}
