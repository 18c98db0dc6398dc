// Stand-in for the engine's camera-follow script: keeps its camera behind and above the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;

	// Behind the target, turned by the camera's own yaw, and height above it.
	void LateUpdate()
	{
		if (target == null) return;
		Quaternion yaw = Quaternion.Euler(0, transform.eulerAngles.y, 0);
		transform.position = target.position - yaw * Vector3.forward * distance + Vector3.up * height;
	}
}
