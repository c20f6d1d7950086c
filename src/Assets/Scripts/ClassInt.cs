/*
 * Serializable wrapper for an int array, so arrays of arrays can be serialized.
 */
using System;

[Serializable]
public class ClassInt
{
	public int[] value;
}
