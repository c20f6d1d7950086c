/*
 * Area used by GetRandomPlace, made of a centre plus half-extents on X and Z.
 */
using System;
using UnityEngine;

[Serializable]
public class ClassTarget
{
	public int index;
	public Vector3 _position;
	public Vector2 size;
}
