/*
 * Pickup that, when a trigger contact's object carries a Collector, adds its value, spawns an
 * optional effect at its own position and destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Collectable : MonoBehaviour 
{
    public int value = 1;

    public GameObject CollectFX;

    private void OnTriggerEnter(Collider other)
    {
        Collector otherCollector = other.GetComponent<Collector>();
        // Colliders without a Collector on the same object are ignored, and the pickup stays in
        // place.
        if(otherCollector == null)
        {
            return;
        }
        otherCollector.Collect(value);

        if(CollectFX != null)
        {
            Instantiate(CollectFX, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }
}
