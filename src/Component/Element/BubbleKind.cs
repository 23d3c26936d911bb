namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// What a bubble is: a colour, a special bubble, or a prop. Null is an empty cell.
    /// </summary>
    public enum BubbleKind
    {
        Null = 0,
        Red,
        Yellow,
        Blue,
        Green,
        Dark,
        Purple,
        Orange,
        LightBlue,
        LightRed,
        Special,
        Air,
        Wood,
        Ice,
        Stone,
        Sponge,
        Money,
        Bomb,
        IronBall,
        ElectricEffect,
        SameRemove,
        AutoShoot,
        ToxicPlus,
        PlusShootBubble,
        ProBom,
        ProSep,
        PropAdd,
        PropIronBall,
        PropLightning,
        PropSameRemove
    }
}
