// Stand-in for NGUI (the Unity UI package): UIButton. Its OnClick message (sent when the button is
// tapped) runs the onClick delegates in order while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (!enabled)
            return;
        foreach (EventDelegate del in new List<EventDelegate>(onClick))
            del.Execute();
    }
}
