/*
 * Keeps the object upright in world space while its parents rotate. LateUpdate runs after every
 * Update, so it overrides rotation changes inherited that frame.
 */
using UnityEngine;

public class RotationFreezer : MonoBehaviour
{
    private Quaternion iniRot;
    void Start()
    {
        iniRot = transform.rotation;
    }

    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;

    }
}
