// Stand-in for NGUI (the Unity UI package): UIRect, the base of widgets, with the anchors the scripts copy
// between sprites. Nothing is laid out.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    /// <summary>Where one edge of a widget is pinned; copied whole between widgets.</summary>
    public class AnchorPoint
    {
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
}
