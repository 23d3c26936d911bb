// Small replacement of NGUI: UIDrawCall (only its Clipping enum is used).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, SoftClip }
}
