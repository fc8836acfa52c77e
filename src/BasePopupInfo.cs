/*
 * Serializable pairing of a BASE_POPUP identifier with a display name.
 */
using UnityEngine;
using System;

using VelraRia;

[System.Serializable]
public class BasePopupInfo
{
    public BASE_POPUP ID;
    public string Name;
}
