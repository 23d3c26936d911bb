// Small replacement of NGUI: UIDragScrollView, marks a widget that drags its scroll view (no behaviour here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
