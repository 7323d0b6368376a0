namespace GaldaRa.Network
{
	public enum NetworkControllerEventType
	{
		Instantiate,
		AfterSynchronized
	}
}
