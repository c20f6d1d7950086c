/*
 * Serializable path node with a position, a radius and indices of near points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClassPathPoint
{
	public int index;
	public Vector3 _position;
	public float radius;
	public List<int> near_point = new List<int>();
}
