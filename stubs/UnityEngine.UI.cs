// Stand-in for Unity's UI: a button, and an image with its colour, fill and sprite.
namespace UnityEngine.UI;

/// <summary>
/// This button has no onClick, unlike Unity's Button.
/// </summary>
public class Button : Behaviour { }

public class Image : Behaviour {
    public Color color = new Color(1, 1, 1);
    public float fillAmount = 1;
    public Sprite sprite;
}
