// Stand-in for the camera follow script of Unity's standard assets: each LateUpdate it keeps its
// camera distance behind and height above the target, if there is one.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;

	public void LateUpdate () {
		if (!target)
			return;
		transform.position = target.position - target.rotation * Vector3.forward * distance + Vector3.up * height;
	}
}
