using System;
using PhidgetsNET;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// A connection to one Phidget web service: the server's description and the PhidgetsNET
	/// PhidgetManager that reports the Phidgets attached to it.
	/// </summary>
	public class WSConnections
	{
		#region fields
		public string ServerID;
		public string ServerIP;
		public int ServerPort;
		public string ServerPassword;
		public string ServerLocation;
		public string ServerOwner;
		public string ServerKeywords;
		public bool IsConnected = false;
		private PhidgetManager phidgetManager = new PhidgetManager();
		#endregion

		#region public PhidgetManager getPhidgetManager()
		/// <summary>
		/// Returns the PhidgetManager of this connection, so that its events can be hooked before connecting.
		/// </summary>
		public PhidgetManager getPhidgetManager()
		{
			return phidgetManager;
		}
		#endregion

		#region public void connect()
		/// <summary>
		/// Opens the PhidgetManager on the web service at ServerIP:ServerPort with ServerPassword.
		/// </summary>
		public void connect()
		{
			IsConnected = (phidgetManager.OpenRemoteIP(ServerIP, ServerPort, ServerPassword) == 0);
		}
		#endregion

		#region public void disconnect()
		/// <summary>
		/// Closes the connection to the web service.
		/// </summary>
		public void disconnect()
		{
			phidgetManager.Close();
			IsConnected = false;
		}
		#endregion
	}
}
