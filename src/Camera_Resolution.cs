/*
 * Forces the child camera's aspect ratio to 16:9 at start.
 */
using UnityEngine;

public class Camera_Resolution : MonoBehaviour {

    void Start()
    {
        Camera baseCamera = gameObject.GetComponentInChildren<Camera>();

        baseCamera.aspect = 16.0f / 9.0f;
    }
}
