// Stand-in for NGUI (the Unity UI package): EventDelegate, a method on a behaviour picked in the editor
// (the way NGUI buttons are wired), called with no arguments.
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public readonly MonoBehaviour target;
    public readonly string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    /// <summary>Calls the method on the target, public or not; nothing when the target is gone.</summary>
    public void Execute()
    {
        if (target == null)
            return;
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
            return;
        }
        method.Invoke(target, null);
    }
}
