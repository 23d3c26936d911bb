// Small replacement of NGUI: UIEventTrigger, the lists of callbacks run when UICamera delivers a touch to its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();
}
