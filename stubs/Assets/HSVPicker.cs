// Stand-in for the HSVPicker third-party asset (a colour picker widget). The user's pick arrives
// through AssignColor (called by the start program or a test) and is raised on onValueChanged.
using System;
using UnityEngine;
using UnityEngine.Events;

public class HSVPicker : MonoBehaviour
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color>
    {
    }

    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    public void AssignColor(Color color)
    {
        onValueChanged.Invoke(color);
    }
}
