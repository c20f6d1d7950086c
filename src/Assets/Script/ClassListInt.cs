/*
 * Serializable wrapper holding a growable list of integers.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ClassListInt
{
	public List<int> value = new List<int>();
}
