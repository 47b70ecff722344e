/*
 * Serializable group of audio references: one source, two result clips and two sound objects.
 */
using UnityEngine;
using System;

[Serializable]
public class SFX_Objects
{
	public GameObject Background_SFX;
	public AudioSource FXAudioSource;
	public AudioClip LevelCompleteSFX;
	public AudioClip LevelFailedSFX;   
	public GameObject CoundDownSFX;
}
