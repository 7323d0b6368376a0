using UnityEngine;

/// <summary>
/// Parent of a track's checkpoints; gives the size and offset those that use the defaults take.
/// </summary>
public class CheckpointMaster : MonoBehaviour
{
	public Vector3 defaultCheckpointSize = Vector3.one;

	public Vector3 defaultCheckpointOffset = new Vector3(0f, 0.5f, 0f);
}
