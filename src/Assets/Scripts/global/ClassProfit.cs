/*
 * One weekly income line: type 0 is building income and type 1 is troop upkeep.
 */
using System;

[Serializable]
public class ClassProfit
{
	public int type;
	public int money;
}
