// Small replacement of NGUI: UILabel, a text widget keeping its text and style (nothing is drawn).
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public UIFont bitmapFont;
    public Font trueTypeFont;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public int spacingX;
    public int spacingY;
}
