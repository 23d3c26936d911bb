// Small replacement of NGUI: UIBasicSprite, the sprite settings shared by UI2DSprite and UITexture.
public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Filled }
    public enum FillDirection { Vertical, Radial360 }
    public enum Flip { Nothing, Vertically }

    public Type type = Type.Simple;
    public float fillAmount = 1f;
    public FillDirection fillDirection = FillDirection.Radial360;
    public Flip flip = Flip.Nothing;
}
