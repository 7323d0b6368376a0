namespace GaldaRa.Network
{
	public enum ConnectionEventType
	{
		Success,
		PingRejection,
		Fail,
		MaxClientsRejection,
		Disconnection
	}
}
