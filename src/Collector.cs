/*
 * Keeps a running total of collected value and raises onCollected after each addition, so
 * listeners such as CollectorText and GameManager can react.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class Collector : MonoBehaviour 
{
    public class UnityBoolEvent : UnityEvent<bool> { }; 

    public int collected;

    public UnityBoolEvent onCollected = new UnityBoolEvent();

    public void Collect (int value)
    {
        // No clamping is applied, so a negative value lowers the total.
        collected += value;
        onCollected.Invoke(true);
    }

    /// <summary>
    /// Same as the single-argument overload, but the caller picks the flag passed to listeners
    /// instead of true.
    /// </summary>
    public void Collect(int value, bool state)
    {
        collected += value;
        onCollected.Invoke(state);
    }
}
