/*
 * Follows a target each frame, keeping the camera's starting world position as a fixed offset, and
 * switches to the bonus offset and rotation while the next level is flagged as a bonus.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public Transform TargetToFollow;
    [Range(0f, 1f)]
    public float smoothing = 1f;
    public Vector3 Offset;
    private Vector3 _baseRotation;
    
    [Header("Camera Bonus Level Setting")]
    public Vector3 BonusRotation;
    public Vector3 BonusOffset;
    [Space]
    public Vector3 BonusRotation2;
    public Vector3 BonusOffset2;

    private void Start()
    {
        // This overwrites any inspector Offset with the camera's starting position, which is then
        // added to the target's position each frame.
        Offset = transform.position;
        _baseRotation = transform.rotation.eulerAngles;
    }

    private void Update()
    {
        if(TargetToFollow == null)
        {
            return;
        }

        Vector3 newPosition = TargetToFollow.position;

        // The flag is read every frame, so the view changes as soon as BonusLevelUI sets or clears
        // it.
        if (BonusLevelUI.isNextLevelBonus)
        {
            newPosition += BonusOffset;
            transform.rotation = Quaternion.Euler(BonusRotation);
        }
        else
        {
            newPosition += Offset;
            transform.rotation = Quaternion.Euler(_baseRotation);
        }
        
        
        // With smoothing 1 the camera snaps to the goal; with 0.5 it closes half the remaining gap
        // each frame; with 0 it never moves.
        transform.position = Vector3.Lerp(transform.position, newPosition, smoothing);
    }
}
