/*
 * Deforms and orients the skin holder each frame from the player's motion. The squash amount is
 * speed times VelocityFactor, which is nonzero only for skin 0 with no trial or rental active. The
 * transform is stretched along z and thinned on x and y, and the trail's start width shrinks in
 * step. Skin 0 faces its velocity. Other skins roll about x by forward speed, and they also spin
 * about z when their SkinRotation flag is set.
 */
using UnityEngine;

public class Squasher : MonoBehaviour
{
    [Range(0.0f, 0.9999f)]
    public float SquashFactor;
    public Player TargetPlayer;
    public float VelocityFactor;
    public TrailRenderer trail;
    [HideInInspector]
    public float StartTrailWidth;
    [Range(0.0f, 1000.0f)]
    public float RotationModificator;

    void Start()
    {
        if (trail != null)
        {
            StartTrailWidth = trail.startWidth;
        }
    }

    void Update()
    {
        if (SkinManager.instance.currentSkinID == 0 && !TryNewSkin.IsCustomSkinSelected())
        {
            VelocityFactor = 0.035f;
        }
        else
        {
            VelocityFactor = 0.0f;
        }
        Vector3 playerVelocity = TargetPlayer.Body.Rigidbody.velocity;
        // The x component comes from steering direction times DirectionSpeed rather than from the
        // rigidbody.
        playerVelocity.x = TargetPlayer.Direction.x * TargetPlayer.motor.DirectionSpeed;
        SquashFactor = playerVelocity.magnitude * VelocityFactor;
        if (playerVelocity.Equals(Vector3.zero))
        {
            this.transform.rotation = Quaternion.identity;
        }
        else
        {
            Vector3 axleSpin = Vector3.zero;
            bool isSpecialSkin = SkinManager.instance.IsCurrentSkinRotate() || (TryNewSkin.IsCustomSkinSelected() && SkinManager.instance.IsCurrentSkinRotate(TryNewSkin.state_skin_id));
            if (isSpecialSkin)
            {
                axleSpin = Vector3.back * playerVelocity.x * RotationModificator;
            }

            if (SkinManager.instance.currentSkinID > 0|| TryNewSkin.IsCustomSkinSelected())
            {
                this.transform.Rotate(Vector3.right * playerVelocity.z * RotationModificator * Time.deltaTime + (axleSpin * Time.deltaTime), Space.Self);
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(playerVelocity);
            }
            
        }
        Vector3 tempScale = transform.localScale;
        // For example, a speed of 20 gives a SquashFactor of 0.7 and a scale of 0.65, 0.65 and
        // 1.7.
        tempScale.x = tempScale.y = 1.0f - (SquashFactor / 2.0f);
        tempScale.z = 1.0f + SquashFactor;
        transform.localScale = tempScale;

        if (trail != null)
        {
            trail.startWidth = StartTrailWidth * (1.0f - (SquashFactor / 2.0f));
        }
    }
}
