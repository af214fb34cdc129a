using UnityEngine;

/// <summary>
/// The plane's speed and its attitude in degrees: the axes pitch and roll it, the turn yaws it.
/// </summary>
public class FlightSystem : MonoBehaviour
{
    public float Speed = 20;
    public float SpeedMax = 60;
    public float Acceleration = 1;
    public float Pitch;
    public float Yaw;
    public float Roll;
    public float Sensitivity = 2;
    public float TurnSpeed = 1;

    public WeaponController WeaponControl
    {
        get { return GetComponent<WeaponController>(); }
    }

    public void AxisControl(Vector2 axis)
    {
        Pitch += axis.y * Sensitivity;
        Roll += axis.x * Sensitivity;
    }

    public void TurnControl(float direction)
    {
        Yaw += direction * TurnSpeed;
    }

    public void SpeedUp()
    {
        Speed += Acceleration;
        if (Speed > SpeedMax)
            Speed = SpeedMax;
    }
}
