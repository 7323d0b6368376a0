using System;

namespace GaldaRa.Network
{
	[Flags]
	public enum NetworkSynchronizedItems
	{
		Position = 1,
		Rotation = 2,
		Velocity = 4,
		AngulatVelocity = 8
	}
}
