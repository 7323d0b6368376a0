/*
 * Defines a box-shaped checkpoint placed relative to its transform and tests whether a point,
 * padded by a radius, overlaps it. Awake finds the CheckpointMaster in the parents. Start
 * optionally takes the master's default size and offset, then caches the half size and the center,
 * so CheckIn is only meaningful after Start. Show and Hide toggle the object, and gizmos draw the
 * box.
 */
using UnityEngine;

public class CheckpointScript : MonoBehaviour
{
	public bool useMasterDefaults = true;

	public Vector3 size = Vector3.one;

	public Vector3 offset = new Vector3(0f, 0.5f, 0f);

	public bool enableOnDebugBuild = true;

	[HideInInspector]
	public Vector3 halfSize = Vector3.one;

	public bool isGoal;

	[HideInInspector]
	public bool done;

	[HideInInspector]
	public CheckpointMaster checkpointMaster;

	[HideInInspector]
	public bool isCurrent;

	private Vector3 _center;

	private void Awake()
	{
		checkpointMaster = GetComponentInParent<CheckpointMaster>();
	}

	private void Start()
	{
		if (useMasterDefaults)
		{
			size = checkpointMaster.defaultCheckpointSize;
			offset = checkpointMaster.defaultCheckpointOffset;
		}
		halfSize = size * 0.5f;
		// The offset is scaled per axis by the size. For example, offset (0, 0.5, 0) with size (2,
		// 4, 2) puts the center 2 units above the pivot, so the box's bottom sits at the pivot.
		_center = base.transform.position + new Vector3(offset.x * size.x, offset.y * size.y, offset.z * size.z);
	}

	public bool CheckIn(Vector3 position, float radius)
	{
		// Each axis passes when the distance to the center, minus the radius, is within the half
		// extent. For example, with halfSize.x 1 and radius 0.5, a point 1.4 from the center
		// passes, since 0.9 ≤ 1.
		return Mathf.Abs(position.x - _center.x) - radius <= halfSize.x && Mathf.Abs(position.y - _center.y) - radius <= halfSize.y && Mathf.Abs(position.z - _center.z) - radius <= halfSize.z;
	}

	public bool CheckIn(Vector3 position, Vector3 radius)
	{
		return Mathf.Abs(position.x - _center.x) - radius.x <= halfSize.x && Mathf.Abs(position.y - _center.y) - radius.y <= halfSize.y && Mathf.Abs(position.z - _center.z) - radius.z <= halfSize.z;
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void OnDrawGizmos()
	{
		// Awake and Start do not run outside play mode, so they are called here to fill in the
		// master, the half size and the center before drawing. With useMasterDefaults set, a
		// parent CheckpointMaster must exist.
		if (!Application.isPlaying)
		{
			Awake();
			Start();
		}
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube(_center, size);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(_center, 0.5f);
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(_center, _center + halfSize);
		Gizmos.DrawLine(_center, _center - halfSize);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(base.transform.position, 0.25f);
	}
}
