using System;
using System.Collections;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// The connector's settings, written to and read from connector-config.xml through XStream.
	/// </summary>
	public class Configuration
	{
		#region fields
		public bool AddMetadata;
		public bool RemoveEntriesDetached;
		public bool RemoveEntriesExit;
		public string MetadataKeywords;
		public string MetadataLocation;
		public string MetadataOwner;
		public string SharedDictionaryURL;
		public bool UseLocalPM;
		/// <summary>
		/// WSDescription of each web service connection, by ServerID.
		/// </summary>
		public Hashtable WSDescriptions;
		#endregion
	}

	/// <summary>
	/// The saved description of a web service connection (see WSConnections).
	/// </summary>
	public class WSDescription
	{
		#region fields
		public string ServerID;
		public string ServerIP;
		public int ServerPort;
		public string ServerPassword;
		public string ServerLocation;
		public string ServerOwner;
		public string ServerKeywords;
		#endregion
	}
}
