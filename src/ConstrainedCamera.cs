/*
 * Moves the camera toward a target plus offset, with the position clamped per axis to min and max,
 * and eases fieldOfView toward targetZoom. LateUpdate smooths each frame and sets atGoalPoint when
 * the camera is within one unit of the goal. Start and UpdateImmediately snap straight to the
 * goal, without tempOffset.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ConstrainedCamera : MonoBehaviour
{
	public Transform target;
	public float smoothing = 5f;
	public float targetZoom = 8f;
	public float zoomMin = 5f;
	public float zoomMax = 9f;
	public float zoomStep = 1f;

	public Vector3 offset;
	public Vector3 min;
	public Vector3 max;

	private Camera theCamera;
	[HideInInspector]
	public bool atGoalPoint;
	public Vector3 tempOffset = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		theCamera = GetComponent<Camera>();
		var goalPos = target.position + offset;
		goalPos.x = Mathf.Clamp(goalPos.x, min.x, max.x);
		goalPos.y = Mathf.Clamp(goalPos.y, min.y, max.y);
		goalPos.z = Mathf.Clamp(goalPos.z, min.z, max.z);
		transform.position = goalPos;
		theCamera.fieldOfView = targetZoom;
	}

	// Update is called once per frame
	void Update()
	{
		float zoom = 0;
		if (zoom >= 1f)
		{
			targetZoom -= zoomStep;
		}
		else if (zoom <= -1f)
		{
			targetZoom += zoomStep;
		}
		// Keeps targetZoom inside zoomMin to zoomMax, for example 8 stays 8 and 10 becomes 9.
		targetZoom = Mathf.Clamp(targetZoom, zoomMin, zoomMax);
	}

	void LateUpdate()
	{
		var goalPos = target.position + offset;
		goalPos.x = Mathf.Clamp(goalPos.x, min.x, max.x);
		goalPos.y = Mathf.Clamp(goalPos.y, min.y, max.y);
		goalPos.z = Mathf.Clamp(goalPos.z, min.z, max.z);
		// Added after clamping, so tempOffset can push the goal outside min and max.
		goalPos += tempOffset;
		// At smoothing 5 and a 0.02 s frame the camera covers 10% of the remaining distance;
		// factors of 1 or more snap.
		transform.position = Vector3.Lerp(transform.position, goalPos, smoothing * Time.deltaTime);
		theCamera.fieldOfView = Mathf.Lerp(theCamera.fieldOfView, targetZoom, zoomStep * Time.deltaTime);
		if (Vector3.Distance(transform.position, goalPos) < 1f)
		{
			atGoalPoint = true;
		}
		else
		{
			atGoalPoint = false;
		}
	}

	public void UpdateImmediately()
	{
		var goalPos = target.position + offset;
		goalPos.x = Mathf.Clamp(goalPos.x, min.x, max.x);
		goalPos.y = Mathf.Clamp(goalPos.y, min.y, max.y);
		goalPos.z = Mathf.Clamp(goalPos.z, min.z, max.z);
		transform.position = goalPos;
		theCamera.fieldOfView = targetZoom;
	}
}
