/*
 * Two color correction modes, Simple as 0 and Advanced as 1.
 */
using System.Security.Permissions;
using UnityEngine;

[AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Curves, Saturation)")]
[ExecuteInEditMode]
public enum ColorCorrectionMode
{
    Simple = 0,
    Advanced = 1
}
