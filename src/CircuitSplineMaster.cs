/*
 * Runs a camera fly-through in which one spline controller moves the camera and another moves its
 * target. Play starts both controllers and, at the end of the frame, swaps the given camera for
 * the spline camera. Stop restores the given camera, so Play must have run first. Update raises
 * finishCallbackEvent on every frame while both controllers report being finalized, not just once.
 */
using System.Collections;
using UnityEngine;

public class CircuitSplineMaster : MonoBehaviour
{
	public CurvyFollowSplineController cameraSplineController;

	public CurvyFollowSplineController cameraTargetSplineController;

	private Camera _camera;

	private Camera _cameraToSwitch;

	public event FinishCallback finishCallbackEvent;

	private void OnEnable()
	{
		// The spline camera is switched off on each enable and stays off until Play turns it on.
		_camera = cameraSplineController.GetComponent<Camera>();
		_camera.enabled = false;
	}

	private void Update()
	{
		if (cameraSplineController.IsFinalized() && cameraTargetSplineController.IsFinalized() && this.finishCallbackEvent != null)
		{
			this.finishCallbackEvent();
		}
	}

	public void Play(Camera cameraToSwitch)
	{
		_cameraToSwitch = cameraToSwitch;
		cameraSplineController.Play();
		cameraTargetSplineController.Play();
		StartCoroutine(SwitchToCircuitCamera());
	}

	private IEnumerator SwitchToCircuitCamera()
	{
		// Deferring the swap until the end of the frame lets the current frame finish rendering
		// through the old camera.
		yield return new WaitForEndOfFrame();
		_cameraToSwitch.enabled = false;
		_camera.enabled = true;
	}

	public void Stop()
	{
		_cameraToSwitch.enabled = true;
		_camera.enabled = false;
		cameraSplineController.Stop();
		cameraTargetSplineController.Stop();
	}

	public void DestroyAll()
	{
		Object.Destroy(_camera.gameObject);
		Object.Destroy(cameraSplineController.gameObject);
		Object.Destroy(cameraTargetSplineController.gameObject);
	}

	public void SetEnableAll(bool enable)
	{
		cameraSplineController.Restart();
		cameraTargetSplineController.Restart();
		_camera.gameObject.SetActive(enable);
		cameraSplineController.gameObject.SetActive(enable);
		cameraTargetSplineController.gameObject.SetActive(enable);
	}
}
