/*
 * Serializable record of one world-map unit or castle, with its ownership, army limits, buildings'
 * gate and towers, and the list of soldier stacks. ColculateSolders sums the stack counts into
 * unit_count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClassGlobalMapUnit
{
	/// <summary>
	/// Set by sc_info.CreateUnits to this unit's position in global_unit; the save keys use it.
	/// </summary>
	public int index;
	public int clan;
	public int old_clan;
	public int type_clan;
	public string name;
	public int type;//0-unit 1-castle
	public int type_castle;
	
	public int friend = 1;
	public int scale = 1;
	public int min_units = 10;
	public int max_units = 30;
	public int icon;
	
	public int recruit;
	public int home;
	public int profit = 5000;
	
	public int owner=0;
	public int king = 0;
	public int gate = 1;
	public int[] tower = new int[4];
	public List<ClassGlobalTypeUnit> unit = new List<ClassGlobalTypeUnit>();
	
	public List<int> siege = new List<int>();
	
	public int point;
	public int unit_count;
	public bool attack = true;
	
	public int horses;
	
	public int lord_death;
	
	public ClassGlobalTypeUnit commander;
	
	public void ColculateSolders ()
	{
		// The total is reset before summing, so repeated calls do not add up.
		unit_count = 0;
		for (int a=0;a<unit.Count;a++)
		{
			unit_count += unit[a].count;
		}
	}
}
