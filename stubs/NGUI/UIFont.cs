// Small replacement of NGUI: UIFont, a bitmap font reference (holds nothing).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
