/*
 * Serializable unit stats, where each armor slot lists object ids.
 */
using System;

[Serializable]
public class ClassGlobalUnit
{
	public string name;
	public int health;
	public int level;
	public int power;
	public int accuracy;
	public ClassInt[] armor;
}
