/*
 * Animates one shop ball preview, sliding its parent object toward a target, optionally
 * teleporting it afterwards, and reporting ground contacts to ShopCamera.
 */
using UnityEngine;

public class ShopBallPreview : MonoBehaviour
{
    public Rigidbody _rigidbody;

    public Vector3 impulse;

    public ShopCamera cam;

    public GameObject parent;

    public TrailRenderer trail;

    /// <summary>
    /// Vector3.zero here means no move is pending, so a target exactly at the origin is never
    /// travelled to.
    /// </summary>
    private Vector3 MovePosition;

    private Vector3 TeleportPos;

    private bool _isOnPosition;

    void Awake()
    {
        parent = transform.parent.gameObject;
    }

    /// <summary>
    /// Fires every physics step while touching, pushing the ball back up by half the impulse and
    /// letting the camera decide whether to swap balls.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        _rigidbody.AddForce(impulse / 2, ForceMode.VelocityChange);
        cam.OnCurrentBallHit(this);
    }

    /// <summary>
    /// Lifts this object to height 1.6 and clears its velocity, then queues a slide of the parent
    /// to pos. _isOnPosition stays false until the slide ends.
    /// </summary>
    public void MoveIn(Vector3 pos)
    {
        Vector3 newpos = transform.position;
        newpos.y = 1.6f;
        transform.position = newpos;

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        MovePosition = pos;
        TeleportPos = Vector3.zero;
        _isOnPosition = false;
    }

    public void MoveOut(Vector3 pos, Vector3 tp)
    {
        MovePosition = pos;
        TeleportPos = tp;
    }

    void FixedUpdate()
    {
        // Moves the parent, not this object, by up to 0.05 per axis per fixed step.
        if (MovePosition != Vector3.zero)
        {
            Vector3 pos = parent.transform.position;
        
            pos = (MoveTo(pos, MovePosition, 0.05f));
            parent.transform.position = pos;

            if (Vector3.Distance(pos, MovePosition) < 0.01f)
            {
                if (TeleportPos != Vector3.zero)
                {
                    // The trail is switched off around the jump so no streak is drawn across the
                    // teleport.
                    if (trail != null)
                    trail.enabled = false;
                    parent.transform.position = TeleportPos;
                    if(trail != null)
                    trail.enabled = true;
                }
                _isOnPosition = true;
                TeleportPos = Vector3.zero;
                MovePosition = Vector3.zero;
            }
        }
    }

    public void TpTo(Vector3 pos)
    {
        parent.transform.position = pos;
    }

    public void SetOnPosition()
    {
        _isOnPosition = true;
    }

    /// <summary>
    /// Ignored while a slide is in progress, so only a settled ball can be knocked down.
    /// </summary>
    public void ImpulseDown()
    {
        if (_isOnPosition)
        {
            GetComponent<Rigidbody>().AddForce(Vector3.down * 8, ForceMode.Impulse);
        }
    }


    Vector3 MoveTo(Vector3 from, Vector3 to, float speed)
    {
        Vector3 result = from;

        result.x = Mathf.MoveTowards(from.x, to.x, speed);
        result.y = Mathf.MoveTowards(from.y, to.y, speed);
        result.z = Mathf.MoveTowards(from.z, to.z, speed);

        return result;
    }

}
