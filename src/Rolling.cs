using UnityEngine;

public class Rolling : MonoBehaviour {

    public Vector3 Direction = Vector3.right;
   
    public float RotationSpeed;

    // Use this for initialization
    void Start ()
    {
     
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Scaling by targetFrameRate makes RotationSpeed degrees per frame at the target rate; if
        // targetFrameRate is left at -1 the rotation runs backwards.
        transform.Rotate(Direction, RotationSpeed * Time.deltaTime * Application.targetFrameRate);
    }
}
