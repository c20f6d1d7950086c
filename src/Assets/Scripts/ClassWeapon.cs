/*
 * Weapon kind (0 swings, other values shoot) plus its object data.
 */
using System;

[Serializable]
public class ClassWeapon
{
	public int type;
	public ClassObject info;
}
