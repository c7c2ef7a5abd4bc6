using UnityEngine;

/// <summary>
/// The level's following camera and the distance and target offset it keeps to the ball.
/// </summary>
public static class GCamera
{
    public const float kDefaultDistance = 10f;

    public static Vector3 cameraTargetOffset = Vector3.zero;
    public static float cameraDistance = kDefaultDistance;

    static MarbelousCamera s_camera;

    public static MarbelousCamera marbelousCamera
    {
        get
        {
            if (s_camera == null)
            {
                s_camera = Object.FindObjectOfType(typeof(MarbelousCamera)) as MarbelousCamera;
            }
            return s_camera;
        }
    }

    public static void SetDesiredCameraDistance(float _distance, Vector2 _targetOffset)
    {
        cameraDistance = _distance;
        cameraTargetOffset = _targetOffset;
    }
}
