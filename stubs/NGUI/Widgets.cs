// Stand-in for the NGUI kit's widgets: UIWidget (size, colour, left anchor), UI2DSprite,
// UITexture and UILabel. They hold what the scripts set; the start prints them with `show`.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public AnchorPoint leftAnchor = new AnchorPoint();

    public UIWidget() { leftAnchor.widget = this; }

    public float alpha { get => color.a; set => color.a = value; }

    public Vector2 localSize => new Vector2(width, height);

    /// <summary>The widget's x follows the anchor's offset.</summary>
    [Serializable]
    public class AnchorPoint
    {
        public UIWidget widget;
        int offset;

        public int absolute
        {
            get => offset;
            set
            {
                offset = value;
                var p = widget.transform.localPosition;
                widget.transform.localPosition = new Vector3(value, p.y, p.z);
            }
        }
    }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UILabel : UIWidget
{
    public string text = "";
}
