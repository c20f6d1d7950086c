/*
 * Angle helpers that wrap degrees into (-180, 180]. For example, 370 gives 10 and 200 gives -160.
 */
using UnityEngine;

public static class Functions
{
	public static float AngleSingle180 (float _angle)
	{
		_angle %= 360f;
		if (_angle > 180f)
		{
			_angle -= 360f;
		}
		else if (_angle <= -180f)
		{
			_angle += 360f;
		}
		return _angle;
	}

	public static float AngleSingle180Abs (float _angle)
	{
		return Mathf.Abs (AngleSingle180 (_angle));
	}
}
