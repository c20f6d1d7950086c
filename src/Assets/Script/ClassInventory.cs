/*
 * Serializable data holders with no logic of their own: an armor piece with left and right
 * transforms, a defence value and a linked inventory entry, an inventory item, and a generic
 * object with parallel arrays of parts and values.
 */
using System;
using UnityEngine;

[Serializable]
public class ClassArmor
{
	public string name;
	public Transform left_ob, right_ob;
	public int defence;
	public ClassInventory inventory;
	public bool head = true;
}

[Serializable]
public class ClassInventory
{
	public string name;
	public int price;
	public Texture2D image;
	public int type;
	public int index;
}

[Serializable]
public class ClassObject
{
	public string name;
	public int name_index;
	public int price;
	public Texture2D image;
	public int type;
	public int type2;
	public int physic_material;
	public Transform [] objects;
	public string [] objects_name;
	/// <summary>
	/// CalculateArmor in sc_info sums info[0] of the objects the player's armor slots point to.
	/// </summary>
	public float [] info;
	public bool [] value;
}
