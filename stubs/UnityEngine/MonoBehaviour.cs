// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of game scripts.
namespace UnityEngine
{
    /// <summary>
    /// Its messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, ...) are found
    /// by name, private ones too, and called by EngineHost.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        /// <summary>OnEnable has run and OnDisable has not since: the script is ticked.</summary>
        internal bool live;
    }
}
