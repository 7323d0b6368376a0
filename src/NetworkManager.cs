using UnityEngine;

public class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// Where the player's car was, to put it back after reconnecting.
	/// </summary>
	public class ReconnectData
	{
		public Vector3 position;
		public Quaternion rotation;

		public ReconnectData(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}
	}

	public ReconnectData lastPositionAndRotation;

	public bool offline
	{
		get { return PhotonNetwork.offlineMode; }
	}

	// Offline mode counts as connected.
	public bool connected
	{
		get { return PhotonNetwork.connected; }
	}
}
