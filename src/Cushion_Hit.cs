/*
 * Cushion friction tracks the static spinspeed each frame, and hits from objects named with "Ball"
 * play a speed-scaled sound.
 */
using UnityEngine;
using System;

[Serializable]
public class Cushion_Hit : MonoBehaviour
{
    static public float spinspeed = 0.0f;

    public void LateUpdate()
    {
        gameObject.collider.material.staticFriction = spinspeed;
        gameObject.collider.material.dynamicFriction = spinspeed;
    }

    public void OnCollisionEnter(Collision collision)
    {
        float ballvelocity = collision.relativeVelocity.magnitude;
        if (collision.gameObject.name.IndexOf("Ball") > -1)
        {
            // At relative speed 15 the volume is volumeFX × (0.3 + 0.2) = 0.5 × volumeFX.
            audio.volume = (GUISettingss.volumeFX * (0.3F + (ballvelocity / 75)));
            audio.Play();
        }
    }
}
