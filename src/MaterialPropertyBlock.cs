/*
 * Gives its object a Unity property block, created in Awake, which Zone fills during its
 * environment fade.
 */
using UnityEngine;

public class MaterialPropertyBlock : MonoBehaviour
{
    public UnityEngine.MaterialPropertyBlock propBlock;

    private void Awake()
    {
        propBlock = new();
    }
}
