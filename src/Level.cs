using UnityEngine;

/// <summary>
/// Builds the level's platforms ahead of the ball, sets the ball going and tells when it has fallen
/// or reached the end.
/// </summary>
public class Level : MonoBehaviour
{
    [Header("Prefabs")]
    public Platform PlatformPrefab;
    public Collectable CollectablePrefab;

    [Header("Player")]
    public Player Player;
    public float ForwardSpeed;

    [Header("Layout")]
    public int BasePlatformCount = 5;
    public int MaxPlatformCount = 30;
    public int BonusPlatformCount = 12;
    public float PlatformDistance = 10;
    public float OffsetXPerLevel = 0.3f;
    public float MaxOffsetX = 3;
    [Range(0, 1)]
    public float CollectableChance = 0.5f;
    public float FallMargin = 5;

    [Header("Finish")]
    public SlowMotion FinishZone;

    [Header("Runtime")]
    public Platform LastLandedPlatform;

    private float LastPlatformZ;

    /// <summary>
    /// The same number always gives the same level: more platforms and wider steps as it grows.
    /// </summary>
    public void CreateLevel(int levelNumber)
    {
        System.Random random = new System.Random(levelNumber);
        int count = Mathf.Min(BasePlatformCount + levelNumber, MaxPlatformCount);
        float offsetX = Mathf.Min(levelNumber * OffsetXPerLevel, MaxOffsetX);
        for (int i = 0; i < count; i++)
        {
            // The first platform lies under the ball.
            float x = i == 0 ? 0 : ((float)random.NextDouble() * 2 - 1) * offsetX;
            Platform platform = AddPlatform(i, x);
            if (i > 0 && random.NextDouble() < CollectableChance)
            {
                AddCollectable(platform);
            }
        }
    }

    /// <summary>
    /// A straight run within PlayerMotor's borders, a crystal on each platform that follows the
    /// ball's x.
    /// </summary>
    public void CreateBonusLevel(int levelNumber)
    {
        for (int i = 0; i < BonusPlatformCount; i++)
        {
            Platform platform = AddPlatform(i, 0);
            if (i > 0)
            {
                AddCollectable(platform).gameObject.AddComponent<CollectableFollowPlayer>();
            }
        }
    }

    private Platform AddPlatform(int index, float x)
    {
        Vector3 position = transform.position + new Vector3(x, 0, index * PlatformDistance);
        Platform platform = Instantiate(PlatformPrefab, position, Quaternion.identity);
        platform.transform.SetParent(transform);
        LastPlatformZ = position.z;
        FinishZone.transform.position = position;
        return platform;
    }

    private Collectable AddCollectable(Platform platform)
    {
        Collectable collectable = Instantiate(CollectablePrefab, platform.CollectableSpawn.position, Quaternion.identity);
        collectable.transform.SetParent(platform.transform);
        return collectable;
    }

    public void StartGameplay()
    {
        // On the title the ball stands still; play sets it going.
        Player.motor.HandleForwardSpeed(ForwardSpeed);
    }

    public bool IsFall(Vector3 position)
    {
        return position.y < transform.position.y - FallMargin;
    }

    public bool IsComplete(Vector3 position)
    {
        return position.z >= LastPlatformZ;
    }
}
