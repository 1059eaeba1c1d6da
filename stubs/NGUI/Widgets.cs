// Stand-in for the NGUI widgets the game uses. Nothing is drawn: a widget keeps the values the game
// sets (sprite name, text, colour, alpha) for the host to read. Not NGUI's code.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>Sizes the widget to its art; there is no art here, so the size stays.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";

    /// <summary>The printed size in line heights: the longest line's characters wide, one per line high.</summary>
    public Vector2 relativeSize
    {
        get
        {
            var lines = (text ?? "").Split('\n');
            return new Vector2(lines.Max(l => l.Length), lines.Length);
        }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public Vector4 clipRange;
}

public class UIImageButton : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UISpriteAnimation : MonoBehaviour { }

/// <summary>Lays its active children out in one line of cells, in child order.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int cell = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * cell, 0, t.localPosition.z)
                : new Vector3(0, -cellHeight * cell, t.localPosition.z);
            ++cell;
        }
    }
}

/// <summary>A scrolled list; ResetPosition scrolls back to where it started.</summary>
public class UIDraggablePanel : MonoBehaviour
{
    Vector3 startPosition;
    bool started;

    void Awake()
    {
        startPosition = transform.localPosition;
        started = true;
    }

    public void ResetPosition()
    {
        if (started) transform.localPosition = startPosition;
    }
}

public static class NGUITools
{
    public static void DestroyImmediate(Object obj) { Object.DestroyImmediate(obj); }
}
