/*
 * Event data for network controller events, pairing a NetworkControllerEventType with an object
 * array payload; the static Factory builds the same object as the constructor.
 */
using System;

namespace GaldaRa.Network
{
	public class NetworkControllerEventArgs : EventArgs {

	  public NetworkControllerEventArgs(NetworkControllerEventType type, object[] data) {
	    Type = type;
	    Data = data;
	  }

	  public NetworkControllerEventType Type { get; set; }
	  public object[] Data;

	  public static NetworkControllerEventArgs Factory(NetworkControllerEventType type, object[] data) {
	    return new NetworkControllerEventArgs(type, data);
	  }
	}
}
