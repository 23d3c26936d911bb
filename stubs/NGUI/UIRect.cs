// Small replacement of NGUI: UIRect, the base of widgets and panels (only the alpha the game fades).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public float alpha = 1f;
}
