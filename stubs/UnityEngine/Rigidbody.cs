// Stand-in for the Unity engine's Rigidbody and ForceMode (no Unity code; written for this project's callers).
// No physics runs: a torque changes the angular velocity at once, as one physics step would for a body of unit
// mass and inertia, capped at maxAngularVelocity; nothing turns the body.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; private set; }

        public float maxAngularVelocity { get; set; } = 7f;

        /// <summary>The torque is in the body's own axes; force and acceleration act over one physics step.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + transform.TransformDirection(torque) * step, maxAngularVelocity);
        }
    }
}
