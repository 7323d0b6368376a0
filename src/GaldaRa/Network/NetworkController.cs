using System;
using UnityEngine;

namespace GaldaRa.Network
{
	/// <summary>
	/// Synchronizes its object over its PhotonView: the owner writes its transform and rigidbody,
	/// the others read them and are moved by a NetworkInterpolateAgent every frame.
	/// </summary>
	[RequireComponent(typeof(PhotonView))]
	public class NetworkController : MonoBehaviour
	{
		public NetworkSynchronizedItems synchronizedItems = NetworkSynchronizedItems.Position | NetworkSynchronizedItems.Rotation |
			NetworkSynchronizedItems.Velocity | NetworkSynchronizedItems.AngulatVelocity;

		public event EventHandler<NetworkControllerEventArgs> OnEventHandler;

		private PhotonView _photonView;
		private NetworkInterpolateAgent _agent = new NetworkInterpolateAgent();

		void Awake()
		{
			_photonView = GetComponent<PhotonView>();
		}

		void Update()
		{
			if (!_photonView.isMine)
				_agent.Interpolate(synchronizedItems, transform, rigidbody);
		}

		void OnPhotonInstantiate(PhotonMessageInfo info)
		{
			Raise(NetworkControllerEventType.Instantiate, _photonView.instantiationData);
		}

		void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
			if (stream.isWriting)
				NetworkSynchronizeHelper.StreamWrite(ref stream, synchronizedItems, transform, rigidbody);
			else
			{
				_agent.StreamRead(ref stream, synchronizedItems, info.timestamp);
				Raise(NetworkControllerEventType.AfterSynchronized, null);
			}
		}

		private void Raise(NetworkControllerEventType type, object[] data)
		{
			if (OnEventHandler != null)
				OnEventHandler(this, NetworkControllerEventArgs.Factory(type, data));
		}
	}
}
