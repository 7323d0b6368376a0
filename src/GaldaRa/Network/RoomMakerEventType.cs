namespace GaldaRa.Network
{
	public enum RoomMakerEventType
	{
		Joined,
		Fail,
		Leave
	}
}
