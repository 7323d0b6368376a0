/*
 * Event data for connection events, holding only the connection event type; the static Factory
 * wraps the constructor.
 */
using System;

namespace GaldaRa.Network
{
	public class ConnectionEventArgs : EventArgs {

	  public ConnectionEventArgs(ConnectionEventType type) {
	    Type = type;
	  }

	  public ConnectionEventType Type { get; set; }

	  public static ConnectionEventArgs Factory(ConnectionEventType type) {
	    return new ConnectionEventArgs(type);
	  }

	}
}
