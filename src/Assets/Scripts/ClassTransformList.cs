/*
 * Serializable Transform list wrapper; sc_game keeps one per team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClassTransformList
{
	public List<Transform> _transform = new List<Transform>();
}
