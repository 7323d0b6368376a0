/*
 * Static helpers that apply, blend and send over the network a body's position, rotation, velocity
 * and angular velocity, each part gated by a NetworkSynchronizedItems bit in flag. StreamWrite on
 * the sender and StreamRead on the receiver must use the same flag so the values line up in
 * sequence. Position and rotation go to the Transform; the velocity parts are applied only when a
 * Rigidbody is given.
 */
using UnityEngine;

namespace GaldaRa.Network
{
	public class NetworkSynchronizeHelper
	{
		public NetworkSynchronizeHelper()
		{
		}

		/// <summary>
		/// Snaps the flagged parts straight to the given values without blending.
		/// </summary>
		public static void InterpolateNone(
			NetworkSynchronizedItems flag,
			Transform transform, Rigidbody rigidbody,
			Vector3 position, Quaternion rotation,
			Vector3 velocity, Vector3 angularVelocity)
		{
			if ((NetworkSynchronizedItems.Position & flag) != 0)
			{
				transform.position = position;
			}

			if ((NetworkSynchronizedItems.Rotation & flag) != 0)
			{
				transform.rotation = rotation;
			}

			if (rigidbody == null)
				return;

			if ((NetworkSynchronizedItems.Velocity & flag) != 0)
			{
				rigidbody.velocity = velocity;
			}

			if ((NetworkSynchronizedItems.AngulatVelocity & flag) != 0)
			{
				rigidbody.angularVelocity = angularVelocity;
			}
		}

		/// <summary>
		/// Blends from the object's current pose toward one target, so repeated calls with a fixed
		/// t close a share of the remaining gap each frame. Without a Rigidbody the start
		/// velocities are zero, and the two-state overload returns before using them.
		/// </summary>
		public static void InterpolateLerp(
			NetworkSynchronizedItems flag,
			Transform transform, Rigidbody rigidbody,
			Vector3 position, Quaternion rotation,
			Vector3 velocity, Vector3 angularVelocity, float t)
		{
			NetworkSynchronizeHelper.InterpolateLerp(
				flag,
				transform, rigidbody,
				transform.position, position,
				transform.rotation, rotation,
				rigidbody != null ? rigidbody.velocity : Vector3.zero, velocity,
				rigidbody != null ? rigidbody.angularVelocity :
					Vector3.zero, angularVelocity,
				t);
		}

		/// <summary>
		/// Blends each flagged part between two states at t, where 0 gives the first state and 1
		/// the second; rotation uses Slerp rather than Lerp.
		/// </summary>
		public static void InterpolateLerp(
			NetworkSynchronizedItems flag,
			Transform transform, Rigidbody rigidbody,
			Vector3 position0, Vector3 position1,
			Quaternion rotation0, Quaternion rotation1,
			Vector3 velocity0, Vector3 velocity1,
			Vector3 angularVelocity0, Vector3 angularVelocity1, float t)
		{
			if ((NetworkSynchronizedItems.Position & flag) != 0)
			{
				transform.position = Vector3.Lerp(position0, position1, t);
			}

			if ((NetworkSynchronizedItems.Rotation & flag) != 0)
			{
				transform.rotation = Quaternion.Slerp(rotation0, rotation1, t);
			}
			
			if (rigidbody == null)
				return;

			if ((NetworkSynchronizedItems.Velocity & flag) != 0)
			{
				rigidbody.velocity = Vector3.Lerp(velocity0, velocity1, t);
			}

			if ((NetworkSynchronizedItems.AngulatVelocity & flag) != 0)
			{
				rigidbody.angularVelocity = Vector3.Lerp(
					angularVelocity0, angularVelocity1, t);
			}
		}

		/// <summary>
		/// Field order must match the readers: position, rotation, velocity, angular velocity.
		/// Without a Rigidbody, zero velocities are sent so the readers stay in step.
		/// </summary>
		public static void StreamWrite(ref PhotonStream stream,
			NetworkSynchronizedItems flag, Transform transform, Rigidbody rigidbody)
		{
			if ((NetworkSynchronizedItems.Position & flag) != 0)
			{
				 stream.SendNext(transform.position);
			}

			if ((NetworkSynchronizedItems.Rotation & flag) != 0)
			{
				stream.SendNext(transform.rotation);
			}

			if ((NetworkSynchronizedItems.Velocity & flag) != 0)
			{
				stream.SendNext(rigidbody != null ? rigidbody.velocity : Vector3.zero);
			}

			if ((NetworkSynchronizedItems.AngulatVelocity & flag) != 0)
			{
				stream.SendNext(rigidbody != null ? rigidbody.angularVelocity : Vector3.zero);
			}
		}

		public static void StreamRead(ref PhotonStream stream,
			NetworkSynchronizedItems flag,
			out Vector3 position, out Quaternion rotation,
			out Vector3 velocity, out Vector3 angularVelocity)
		{
			// Parts the flag leaves out come back as zero or identity. Each ReceiveNext cast
			// assumes the sender wrote that type in this slot; otherwise the unboxing throws
			// InvalidCastException.
			position = Vector3.zero;
			rotation = Quaternion.identity;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;

			if ((NetworkSynchronizedItems.Position & flag) != 0)
			{
				position = (Vector3) stream.ReceiveNext();
			}

			if ((NetworkSynchronizedItems.Rotation & flag) != 0)
			{
				rotation = (Quaternion) stream.ReceiveNext();
			}

			if ((NetworkSynchronizedItems.Velocity & flag) != 0)
			{
				velocity = (Vector3) stream.ReceiveNext();
			}

			if ((NetworkSynchronizedItems.AngulatVelocity & flag) != 0)
			{
				angularVelocity = (Vector3) stream.ReceiveNext();
			}
		}
	}
}
