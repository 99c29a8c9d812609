using UnityEngine;

public class Arena : MonoBehaviour
{
    [Header("Injections")]
    public Transform RadiusSource;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public float GetRadius() {
        // Treats the x scale as the diameter: scale 10 gives radius 5.
        return RadiusSource.localScale.x / 2;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
