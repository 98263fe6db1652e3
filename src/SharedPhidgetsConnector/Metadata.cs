using System;
using System.Collections;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// The user's metadata of the devices, written to and read from connector-metadata.xml through XStream.
	/// </summary>
	public class Metadata
	{
		#region fields
		/// <summary>
		/// MetadataEntry of each device, by type and serial concatenated.
		/// </summary>
		public Hashtable DeviceEntries = new Hashtable();
		#endregion
	}

	/// <summary>
	/// The metadata of one device.
	/// </summary>
	public class MetadataEntry
	{
		#region fields
		public string Type;
		public string Serial;
		/// <summary>
		/// The device's MetadataPairs.
		/// </summary>
		public ArrayList MetadataEntries = new ArrayList();
		#endregion

		#region public MetadataEntry(string type, string serial)
		public MetadataEntry(string type, string serial)
		{
			this.Type = type;
			this.Serial = serial;
		}
		#endregion
	}

	/// <summary>
	/// One metadata key and its value.
	/// </summary>
	public class MetadataPair
	{
		#region fields
		public string key;
		public string val;
		#endregion
	}
}
