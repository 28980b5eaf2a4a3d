/*
 * Spins a Rigidbody about its local X axis while the Up or Down arrow is held and passes its spin
 * to a material each frame. Start must run first, because Update uses the Rigidbody that Start
 * caches.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // With the cap of 100 set in Start, an X spin of -30 rad/s gives 0.3, which the clamp
        // below cuts to 0.25.
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

        // Feed the velocity into the shader
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }
}
