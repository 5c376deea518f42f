/*
 * Tests build game objects by hand, add the components under test and check them after running
 * engine frames or sending messages. Every test calls Fresh first to load an empty level and clear
 * Engine.Quit. Button wires a BN_SendMessageWithString to a target, and Back releases Escape and
 * runs one frame so the BackKeyMgr reacts.
 */
using UnityEngine;
using Xunit;

// Scripts that no scene of the host holds, on objects built as a scene would.
public class ScriptTests
{
    // Hears a back button's message with its string, and the state it came in.
    class Receiver : MonoBehaviour
    {
        public string _got;
        /// <summary>
        /// Reads the manager's static state when the message arrives, so _got records both which
        /// button fired and the state at that moment.
        /// </summary>
        void Got(string value) => _got = value + " in " + BackKeyMgr._backKeyMgr._gameState;
    }

    static void Fresh()
    {
        Application.LoadLevel("Empty");
        Engine.Frame();
        // Only the title state sets Quit, so it starts false in every test.
        Engine.Quit = false;
    }

    static GameObject Button(GameObject target, string message, string value)
    {
        var button = new GameObject("Bk").AddComponent<BN_SendMessageWithString>();
        button._sendMessageTarget = target;
        button._message = message;
        button._value = value;
        return button.gameObject;
    }

    static void Back()
    {
        Engine.KeyUp(KeyCode.Escape);
        // The frame is what lets per-frame scripts see the key release.
        Engine.Frame();
    }

    [Fact]
    public void BackKeyClicksTheScreensBackButton()
    {
        Fresh();
        var manager = new GameObject("BackKeyMgr").AddComponent<BackKeyMgr>();
        var receiver = new GameObject("Receiver").AddComponent<Receiver>();
        manager._shopBk = Button(receiver.gameObject, "Got", "shop");
        // Both buttons reach one receiver, so the value in _got tells which one the back key
        // clicked.
        manager._selectHeroBk = Button(receiver.gameObject, "Got", "hero");
        manager.GameStateChangeShop();
        Back();
        Assert.Equal("shop in Shop", receiver._got);
        manager.GameStateChangeSelectHero();
        Back();
        // The select-hero screen reports its state as Item.
        Assert.Equal("hero in Item", receiver._got);
        manager.GameStateChangeTitle();
        Back();
        // On the title, the back key quits instead of clicking a button.
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void CameraGetsSixteenByNine()
    {
        Fresh();
        var rig = new GameObject("CardboardMain");
        rig.AddComponent<Camera_Resolution>();
        var camera = new GameObject("Camera");
        camera.transform.parent = rig.transform;
        camera.AddComponent<Camera>();
        Engine.Frame();
        // 16/9 to four places is 1.7778.
        Assert.Equal(16f / 9f, camera.GetComponent<Camera>().aspect, 4);
    }

    [Fact]
    public void ZTestKeepsTheScreenOnAndShowsAClick()
    {
        Fresh();
        var label = new GameObject("Label").AddComponent<UILabel>();
        var test = new GameObject("ZTest").AddComponent<ZTest>();
        test._text = label;
        Engine.Frame();
        Assert.Equal(-1, Screen.sleepTimeout);
        test.SendMessage("OnMouseDown");
        Assert.Equal("Button Clicked!!", label.text);
        // After 101 frames the click text has been cleared.
        for (int i = 0; i < 101; i++) Engine.Frame();
        Assert.Equal("", label.text);
    }

    [Fact]
    public void CopyComponentCopiesThePublicFields()
    {
        Fresh();
        var original = new GameObject("A").AddComponent<Bullet>();
        original._speed = 3;
        var destination = new GameObject("B");
        var copy = SystemMgr.CopyComponent(original, destination);
        Assert.Same(copy, destination.GetComponent<Bullet>());
        Assert.NotSame(original, copy);
        // The copy is a new component on the destination with _speed carried over.
        Assert.Equal(3f, copy._speed);
    }
}
