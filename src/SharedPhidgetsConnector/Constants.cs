using System;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Phidget device names as the connector uses them: the lowercased device name of each Phidget,
	/// compared with PhidgetDevice.Name.ToLower() and with the device part of the shared dictionary paths.
	/// </summary>
	public class Constants
	{
		#region device names
		public const string PHIDGET_IF				= "phidgetinterfacekit";
		public const string PHIDGET_RFID			= "phidgetrfid";
		public const string PHIDGET_SERVO			= "phidgetservo";
		public const string PHIDGET_TEXTLCD			= "phidgettextlcd";
		public const string PHIDGET_ENCODER			= "phidgetencoder";
		public const string PHIDGET_MOTORCONTROL	= "phidgetmotorcontrol";
		#endregion
	}
}
