/*
 * Keeps a UI element pinned over a 3D ball by projecting the ball's world position to screen space
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop9BallScreen : MonoBehaviour
{
    public Camera camFrom;

    public GameObject BallToFollow;

    private RectTransform basePos;

    public float OffsetY;

    public float yMod;

    public float OffsetX;


    // Use this for initialization
    void Start ()
    {
        basePos = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Skips updating when the ball's z is not below the camera's z, leaving the element where
        // it was.
        if (BallToFollow.transform.position.z < camFrom.transform.position.z)
        {
            Vector3 pos = camFrom.WorldToScreenPoint(BallToFollow.transform.position);
        
            Vector3 newPos = basePos.anchoredPosition;

            newPos.x = pos.x + OffsetX;
            // yMod must be nonzero, since it divides the screen height before OffsetY is added.
            newPos.y = pos.y / yMod + OffsetY;

            basePos.anchoredPosition = newPos;
        }
    }
}
