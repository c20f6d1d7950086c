/*
 * Calendar advanced by TimerHour, where day1 counts days toward the weekly profit.
 */
using System;

[Serializable]
public class ClassTime
{
	public int hour;
	public int day;
	public int day1;
	public int mounth;
	public int year;
}
