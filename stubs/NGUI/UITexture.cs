// Small replacement of NGUI: UITexture, a widget showing a texture through its material.
public class UITexture : UIBasicSprite
{
}
