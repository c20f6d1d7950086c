using System;

/// <summary>
/// One stack: clan[clan].units[type] soldiers, count of them.
/// </summary>
[Serializable]
public class ClassGlobalTypeUnit
{
	public int clan;
	public int type;
	public int count;
	public int experience;
	public int experience_max;
	public bool lord;
}
