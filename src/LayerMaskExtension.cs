/*
 * Tests whether a layer mask has the bit for a layer; layer 3 checks value 8.
 */
using UnityEngine;


public static class LayerMaskExtension
{

    public static bool HasLayer(this LayerMask lm, int targetLayer)
    {
        int s = 1 << targetLayer;
        return ((lm.value & s) == s);
    }

}
