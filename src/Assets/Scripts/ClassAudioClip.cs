using System;
using UnityEngine;

[Serializable]
public class ClassAudioClip
{
	public AudioClip[] clip;
}
