/*
 * Serializable data holders for a clan, with its name, colour, index, unit definitions, int lists
 * and arrays per category, and per-type arrays of unit and lord values.
 */
using System;

[Serializable]
public class ClassClan
{
	public string name;
	public UnityEngine.Color color;
	public int index;
	public ClassGlobalUnit[] units;
	public System.Collections.Generic.List<int> global_unit = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> building = new System.Collections.Generic.List<int>();
	public int[] swordsmans;
	public int[] archers;
	public int[] horses;
	public int[] infantryman;
	public int[] respect;
	public ClassInt[] booty;
	public ClassClanType[] type;
	public int clan_ai;
}

[Serializable]
public class ClassClanType
{
	public int[] unit;
	public int[] lord;
}
