/*
 * Changes only a transform's local y, keeping its local x and z.
 */
using UnityEngine;

public static class MyTransform
{
	public static void SetLocalPositionY(Transform trans, float y)
	{
		Vector3 pos = trans.localPosition;
		pos.y = y;
		trans.localPosition = pos;
	}
}
