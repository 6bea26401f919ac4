/*
 * Keeps a big barrier's extra visual layers at their authored depth relative to the main visual.
 * On first init it records each layer's world offset from selfTransform. On every init, after the
 * base initialization, it restores only the z of each layer from that offset and leaves x and y
 * untouched.
 */
using UnityEngine;

public class BigBarrierVisual : Cmp_VisualBase
{
    [SerializeField]
    Transform[] otherVisualLayers;
    Vector3[] otherLayersOffsets;

    private void InitOffsets()
    {
        // An empty array is treated like null, so later code only needs to check
        // otherLayersOffsets.
        if (otherVisualLayers == null || otherVisualLayers.Length < 1)
        {
            otherVisualLayers = null;
            otherLayersOffsets = null;
            return;
        }

        otherLayersOffsets = new Vector3[otherVisualLayers.Length];
        Vector3 pos = selfTransform.position;
        for (int i = 0; i < otherVisualLayers.Length; i++)
        {
            otherLayersOffsets[i] = otherVisualLayers[i].position - pos;
        }
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            InitOffsets();
        }

        base.Initialize(firstInit);

        if (otherLayersOffsets != null)
        {
            Vector3 pos = selfTransform.position;
            for (int i = 0; i < otherVisualLayers.Length; i++)
            {
                Vector3 framePos = otherVisualLayers[i].position;
                framePos.z = otherLayersOffsets[i].z + pos.z;
                otherVisualLayers[i].position = framePos;
            }
        }
    }
}
