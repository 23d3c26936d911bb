// Small replacement of NGUI: UI2DSprite, a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;

    public void MakePixelPerfect()
    {
        if (sprite2D != null && sprite2D.width > 0 && sprite2D.height > 0)
        {
            width = sprite2D.width;
            height = sprite2D.height;
        }
    }
}
