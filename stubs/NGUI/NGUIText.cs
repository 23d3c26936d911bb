// Small replacement of NGUI: NGUIText (only its Alignment enum is used).
public static class NGUIText
{
    public enum Alignment { Automatic, Center }
}
