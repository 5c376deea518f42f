// Stand-in for NGUI's widgets and the Cardboard SDK's main script: the members the game's scripts set.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1, 1, 1);
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
    public Color color = new Color(1, 1, 1);
}

public class Cardboard : MonoBehaviour
{
    public bool VRModeEnabled = true;
}
