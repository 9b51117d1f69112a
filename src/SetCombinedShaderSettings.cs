/*
 * Pushes one tint color and one intensity into the materials of every MeshRenderer under this
 * object, skipping renderers tagged Ignore, and the context-menu entries let this run from the
 * editor. Because sharedMaterial is edited, every renderer using the same material changes too,
 * including renderers outside this hierarchy.
 */
using UnityEngine;

public class SetCombinedShaderSettings : MonoBehaviour {

    public Color editorTintColor;
    public float editorIntensity;
    public bool autoUpdate;

    public void SetIntensity(float intensity)
    {
        // GetComponentsInChildren includes this object's own Transform and, by default, leaves out
        // inactive children.
        Transform[] allChilds = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChilds)
        {
            MeshRenderer mr = child.GetComponent<MeshRenderer>();
            if (mr != null && !mr.CompareTag("Ignore"))
            {
                mr.sharedMaterial.SetFloat("_intensity", intensity);
            }
        }
    }

    public void SetColor(Color color)
    {
        Transform[] allChilds = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChilds)
        {
            MeshRenderer mr = child.GetComponent<MeshRenderer>();
            if (mr != null && !mr.CompareTag("Ignore"))
            {
                mr.sharedMaterial.SetColor("_Color", color);
            }
        }
    }


    [ContextMenu("Apply Settings")]
    public void ApplySettingsEditor()
    {
        SetColor(editorTintColor);
        SetIntensity(editorIntensity);
    }


    /// <summary>
    /// Assigns the named shader to the material of every renderer in the hierarchy; unlike the
    /// setters above, it does not skip renderers tagged Ignore.
    /// </summary>
    [ContextMenu("SetShader")]
    void SetShader()
    {
        Transform[] allChilds = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChilds)
        {
            MeshRenderer mr = child.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                mr.sharedMaterial.shader = Shader.Find("Ixsavik/LightmapSurfaceTint");
            }
        }
    }
}
