using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class Cushion_Hit : MonoBehaviour
{
    static public float spinspeed = 0.0f;

    public void LateUpdate()
    {
        float value = Cushion_Hit.spinspeed;
        object target = RuntimeServices.GetProperty(((Component)(gameObject.collider)), "material");
        RuntimeServices.SetProperty(target, "staticFriction", value);
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(((Component)(gameObject.collider)), "material", target) });
        float value2 = Cushion_Hit.spinspeed;
        object target2 = RuntimeServices.GetProperty(((Component)(gameObject.collider)), "material");
        RuntimeServices.SetProperty(target2, "dynamicFriction", value2);
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(((Component)(gameObject.collider)), "material", target2) });
    }

    public void OnCollisionEnter(Collision collision)
    {
        float ballvelocity = collision.relativeVelocity.magnitude;
        if (collision.gameObject.name.IndexOf("Ball") > -1)
        {
            audio.volume = (GUISettingss.volumeFX * (0.3F + (ballvelocity / 75)));
            audio.Play();
        }
    }
    public void Main() { }
}
