using System;
using UnityEngine;

[Serializable]
public class MianCameraScript : MonoBehaviour
{
	public virtual void FixedUpdate()
	{
		// Adds half a degree per physics step; at Unity's default 0.02 s step that is 25 degrees
		// per second.
		float y = transform.rotation.eulerAngles.y + 0.5f;
		Quaternion rotation = transform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		float num;
		eulerAngles.y = num = y;
		Vector3 vector;
		rotation.eulerAngles = vector = eulerAngles;
		Quaternion quaternion;
		transform.rotation = quaternion = rotation;
		// Unity returns eulerAngles.y within 0 to 360 and float sums rarely hit exactly 360, so
		// this reset seldom runs; the rotation wraps by itself.
		if (transform.rotation.eulerAngles.y == 360f)
		{
			int num2 = 0;
			Quaternion rotation2 = transform.rotation;
			Vector3 eulerAngles2 = rotation2.eulerAngles;
			float num3;
			eulerAngles2.y = num3 = num2;
			Vector3 vector2;
			rotation2.eulerAngles = vector2 = eulerAngles2;
			Quaternion quaternion2;
			transform.rotation = quaternion2 = rotation2;
		}
	}

	public virtual void Main()
	{
	}
}
