/*
 * Test component. Clicking its collider logs a line and shows a message on the label, which clears
 * after two seconds.
 */
using UnityEngine;
using System.Collections;

public class ZTest : MonoBehaviour
{
    public UILabel _text;
    void Start()
    {
        // Keeps the screen on.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void OnMouseDown()
    {
        Debug.Log("Mouse Down");
        StartCoroutine(Message());
    }

    IEnumerator Message()
    {
        _text.text = "Button Clicked!!";
        yield return new WaitForSeconds(2);

        _text.text = string.Empty;
    }
}
