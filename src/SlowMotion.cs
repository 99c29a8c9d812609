/*
 * Raises onCollide when a collider carrying a Collector enters the trigger. Once SetSlowMo is
 * called, it holds time at 0.35 scale every frame and scales the physics step to match.
 */
using UnityEngine;
using UnityEngine.Events;
public class SlowMotion : MonoBehaviour
{
    public UnityEvent onCollide = new UnityEvent();

    private bool NeedToSlowMo;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collector>() == null)
        {
            return;
        }
        onCollide.Invoke();
    }

    public void SetSlowMo()
    {
        NeedToSlowMo = true;
    }

    private void Update()
    {
        if (NeedToSlowMo)
        {
            Time.timeScale = 0.35f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
    }
}
