/*
 * Serializable holder pairing sound entries with a cinematic camera index that defaults to -1.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PVPCinematicStuff {
	public SoundStuff[] Snd;
	public int CinematicCameraIndex = -1;
}
