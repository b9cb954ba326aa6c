using UnityEngine;

/// <summary>
/// The camera rig: follows the bike along the level's spline.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    public Spline _CameraSpline;

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        if (_CameraSpline && Motorcycle_Controller.Instance)
        {
            transform.position = _CameraSpline.GetClosestPoint(Motorcycle_Controller.Instance.transform.position);
        }
    }
}
