using UnityEngine;

/// <summary>
/// The level's following camera and the distance and target offset it keeps to the ball.
/// </summary>
public static class GCamera
{
    public const float kDefaultDistance = 10f;

    public static Vector3 cameraTargetOffset = Vector3.zero;
    public static float cameraDistance = kDefaultDistance;

    public static MarbelousCamera marbelousCamera
    {
        get { return Object.FindObjectOfType(typeof(MarbelousCamera)) as MarbelousCamera; }
    }

    public static void SetDesiredCameraDistance(float _distance, Vector2 _targetOffset)
    {
        cameraDistance = _distance;
        cameraTargetOffset = _targetOffset;
    }
}
