using UnityEngine;

/// <summary>
/// ボタンコントローラー
/// </summary>
public class BN_SendMessageWithString : MonoBehaviour
{
    /// <summary>
    /// 送信先オブジェクト
    /// </summary>
    public GameObject _sendMessageTarget;
    /// <summary>
    /// 送信するメッセージ
    /// </summary>
    public string _message;
    // 追加分
    public string _value;

    /// <summary>
    /// Private, but reachable through SendMessage("OnClick"), which is how BackKeyMgr presses this
    /// button.
    /// </summary>
    private void OnClick()
    {
        // 指定したオブジェクトにメッセージを送信 文字列付き
        _sendMessageTarget.SendMessage(_message, _value);
    }
}
