/*
 * Spins the object by adding half a degree to its yaw on every physics step, rebuilding the
 * rotation from Euler angles, and sets yaw to zero when it reads exactly 360.
 */
using System;
using UnityEngine;

[Serializable]
public class MianCameraScript : MonoBehaviour
{
	public virtual void FixedUpdate()
	{
		float y = transform.rotation.eulerAngles.y + 0.5f;
		Quaternion rotation = transform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		eulerAngles.y = y;
		rotation.eulerAngles = eulerAngles;
		transform.rotation = rotation;
		if (transform.rotation.eulerAngles.y == 360f)
		{
			Quaternion rotation2 = transform.rotation;
			Vector3 eulerAngles2 = rotation2.eulerAngles;
			eulerAngles2.y = 0;
			rotation2.eulerAngles = eulerAngles2;
			transform.rotation = rotation2;
		}
	}
}
