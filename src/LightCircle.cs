/*
 * Spins two light transforms in opposite directions around their local z axis, the front one at -8
 * degrees per second and the back one at +4. Both rotations restart from zero each time the object
 * is enabled.
 */
using UnityEngine;

public class LightCircle : MonoBehaviour
{
    public Transform Tf_LightFront;
    public Transform Tf_LightBack;

    void OnEnable()
    {
        Tf_LightFront.localEulerAngles = Vector3.zero;
        Tf_LightBack.localEulerAngles = Vector3.zero;
    }

    void FixedUpdate()
    {
        Tf_LightFront.Rotate(Vector3.forward * Time.deltaTime * -8.0f);
        Tf_LightBack.Rotate(Vector3.forward * Time.deltaTime * 4.0f);
    }
}
