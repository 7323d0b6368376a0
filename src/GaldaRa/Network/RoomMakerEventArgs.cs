/*
 * Carries a RoomMakerEventType in an EventArgs so handlers can tell which event occurred.
 */
using System;

namespace GaldaRa.Network
{
	public class RoomMakerEventArgs : EventArgs
	{
		public RoomMakerEventType Type { get; set; }

		public RoomMakerEventArgs(RoomMakerEventType type)
		{
			Type = type;
		}

		public static RoomMakerEventArgs Factory(RoomMakerEventType type)
		{
			return new RoomMakerEventArgs(type);
		}
	}
}
