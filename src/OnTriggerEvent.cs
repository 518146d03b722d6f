/*
 * Forwards Unity's trigger enter, stay and exit messages to inspector-assigned events, passing
 * along the other collider so listeners can react without writing their own component.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class OnTriggerEvent : MonoBehaviour
{
    /// <summary>
    /// A concrete non-generic subclass is needed so Unity can serialize the event and show it in
    /// the inspector.
    /// </summary>
    [Serializable]
    public class TriggerEvent : UnityEvent<Collider> { }

    public TriggerEvent onTriggerEnter;
    public TriggerEvent onTriggerStay;
    public TriggerEvent onTriggerExit;

    private void OnTriggerEnter(Collider col)
    {
        onTriggerEnter.Invoke(col);
    }

    private void OnTriggerStay(Collider col)
    {
        onTriggerStay.Invoke(col);
    }

    private void OnTriggerExit(Collider col)
    {
        onTriggerExit.Invoke(col);
    }
}
