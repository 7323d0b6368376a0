/*
 * Keeps a newest-first buffer of received, timestamped snapshots and uses it each frame to pose a
 * Transform and an optional Rigidbody. StreamRead pushes each incoming update to the front of the
 * buffer. Interpolate renders at PhotonNetwork.time minus a back time, blending the two snapshots
 * that bracket that moment through NetworkSynchronizeHelper. When no snapshot is newer than that
 * moment, it eases toward the newest one instead.
 */
using UnityEngine;

namespace GaldaRa.Network
{
	public class NetworkInterpolateAgent
	{
		class SyncState
		{
			public double timestamp;
			public Vector3 position;
			public Quaternion rotation;
			public Vector3 velocity;
			public Vector3 angularVelocity;

			public SyncState()
			{
				timestamp = 0.0;
				position = Vector3.zero;
				rotation = Quaternion.identity;
				velocity = Vector3.zero;
				angularVelocity = Vector3.zero;
			}
		}

		/// <summary>
		/// Scales Time.deltaTime into the blend step used when the buffer holds nothing newer than
		/// the render moment; with a delta of 0.016 s and a factor of 20, that step is 0.32.
		/// </summary>
		float _extrapolateFactor;
		double _backTime;
		SyncState[] _bufferSyncStates;
		/// <summary>
		/// Number of filled slots, capped at the buffer length; slots 0 up to this count minus one
		/// are non-null.
		/// </summary>
		int _timestampCount;

		public NetworkInterpolateAgent()
			: this(20, 20.0f, 0.15f)
		{
		}

		public NetworkInterpolateAgent(
			int bufferSize, float extrapolateFactor, double backTime)
		{
			_bufferSyncStates = new SyncState[bufferSize];
			_extrapolateFactor = extrapolateFactor;
            _backTime = backTime;
		}

        public void SetBackTime(double backTime)
        {
            _backTime = backTime;
        }

		public void Interpolate(NetworkSynchronizedItems flag,
			Transform transform, Rigidbody rigidbody)
		{
			double time = PhotonNetwork.time;
			double clientBackTime = time - _backTime;
			
			if (_bufferSyncStates[0] == null)
			{
				return;
			}
			
			if (_bufferSyncStates[0].timestamp > clientBackTime)
			{
				// The scan stops at the first snapshot no later than the render moment and pairs
				// it with the next newer one. For example, old 10.0, new 10.1 and render 10.04
				// give lerp 0.4. At i 0 both are the same state, so length is 0 and lerp stays 0.
				for (int i = 0; i < _timestampCount; ++i)
				{
					if (_bufferSyncStates[i].timestamp <= clientBackTime ||
							i == _timestampCount - 1)
					{
						SyncState newState =
							_bufferSyncStates[Mathf.Max(i - 1, 0)];
						SyncState oldState = _bufferSyncStates[i];
						
						double length =
							newState.timestamp - oldState.timestamp;
						float lerp = 0.0f;
						if (length > 0.0001f)
							lerp = (float)(
								(clientBackTime - oldState.timestamp) /
								length);
						
						NetworkSynchronizeHelper.InterpolateLerp(
							flag, transform, rigidbody,
							oldState.position, newState.position,
							oldState.rotation, newState.rotation,
							oldState.velocity, newState.velocity,
							oldState.angularVelocity, newState.angularVelocity,
							lerp);

						break;
					}
				}
			}
			else
			{
				SyncState state = _bufferSyncStates[0];
				float t = Time.deltaTime * _extrapolateFactor;
				
				NetworkSynchronizeHelper.InterpolateLerp(
					flag, transform, rigidbody,
					state.position, state.rotation,
					state.velocity, state.angularVelocity,
					t);
			}
		}

		// Receiver 側は、stream 読み込み後、タイムスタンプを追加
		public void StreamRead(ref PhotonStream stream,
			NetworkSynchronizedItems flag, double timestamp)
		{
			SyncState state = new SyncState();

			// 時刻の新しい順に配列を作成する
			//
			// 末尾からコピーするのが重要
			for (int i = _bufferSyncStates.Length - 1; i >= 1; --i)
			{
				_bufferSyncStates[i] = _bufferSyncStates[i - 1];
			}

			// Parts the flag leaves out keep the constructor's zero or identity values.
			if ((NetworkSynchronizedItems.Position & flag) != 0)
			{
				stream.Serialize(ref state.position);
			}

			if ((NetworkSynchronizedItems.Rotation & flag) != 0)
			{
				stream.Serialize(ref state.rotation);
			}

			if ((NetworkSynchronizedItems.Velocity & flag) != 0)
			{
				stream.Serialize(ref state.velocity);
			}

			if ((NetworkSynchronizedItems.AngulatVelocity & flag) != 0)
			{
				stream.Serialize(ref state.angularVelocity);
			}

			state.timestamp = timestamp;

			// 配列の先頭に追加
			_bufferSyncStates[0] = state;

			// 配列に記録されているタイムスタンプの数
			_timestampCount =
				Mathf.Min(_timestampCount + 1, _bufferSyncStates.Length);
			
			// debug
			for (int i = 0; i < _timestampCount - 1; ++i)
			{
				if (_bufferSyncStates[i].timestamp <
						_bufferSyncStates[i + 1].timestamp)
				{
					Debug.Log("State inconsistent");
				}
			}
		}
	}
}
