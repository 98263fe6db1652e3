/*
 * Holds the numeric codes and lookup tables shared by the network Phidget classes. Phidget.run
 * matches the first comma-separated field of each server line against the PNET codes, and for
 * error replies it picks the text from Phid_ErrorDescriptions by EPHIDGET code. On an open
 * message, run maps the spec number the server sends to a row of Phid_Device_Def and uses that
 * row's first column to look up Phid_DeviceName. The init overrides in the device classes then
 * read their input and axis counts from the same row.
 */
using System;
namespace PhidgetsNET
{
//	/**
//	 * This class holds a bunch of constants as well as more general Phidget Functions.
//	 */
	internal class Constants
	{
		/// <summary>
		/// The EPHIDGET codes index Phid_ErrorDescriptions. run raises errors with
		/// EPHIDGET_NOTFOUND (1) and EPHIDGET_BADPASSWORD (10), each with the description stored at
		/// that index.
		/// </summary>
		public const int EPHIDGET_OK = 0;
		public const int EPHIDGET_NOTFOUND = 1;
		public const int EPHIDGET_NOMEMORY = 2;
		public const int EPHIDGET_UNEXPECTED = 3;
		public const int EPHIDGET_INVALIDARG = 4;
		public const int EPHIDGET_NOTATTACHED = 5;
		public const int EPHIDGET_INTERRUPTED = 6;
		public const int EPHIDGET_INVALIDERROR = 7;
		public const int EPHIDGET_NETWORKERROR = 8;
		public const int EPHIDGET_UNKNOWNVAL = 9;
		public const int EPHIDGET_BADPASSWORD = 10;
		public const int PFALSE = 0;
		public const int PTRUE = 1;
		public const int PUNK = 2;
		public const int MAXDEVICETYPELENGTH = 50;
		// Device type constants +++++++++++
		public const int PHIDDEF_INTERFACEKIT = 3;
		/// <summary>
		/// PHIDDEF values are device-type codes. The open packet sends one, for example 17 for the
		/// accelerometer. Column 0 of Phid_Device_Def holds the same codes, and they index
		/// Phid_DeviceName.
		/// </summary>
		public const int PHIDDEF_SERVO = 4;
		public const int PHIDDEF_HUMIDITYSENSOR = 5;
		public const int PHIDDEF_RFID = 7;
		public const int PHIDDEF_WEIGHTSENSOR = 8;
		public const int PHIDDEF_TEXTLCD = 10;
		public const int PHIDDEF_MOTORCONTROL = 11;
		public const int PHIDDEF_LED = 13;
		public const int PHIDDEF_ENCODER = 14;
		public const int PHIDDEF_STEPPER = 15;
		public const int PHIDDEF_TEMPERATURESENSOR = 16;
		public const int PHIDDEF_ACCELEROMETER = 17;
		public const int PHIDDEF_TEXTLED = 18;
		public const int PHIDDEF_PHSENSOR = 19;
		public const int PHIDDEF_GYROSCOPE = 20;
		public const int PHIDDEF_ADVANCEDSERVO = 21;
		/// <summary>
		/// This equals the number of rows in Phid_Device_Def (31), so the PHIDSPEC values 0 to 30
		/// are exactly its row indices.
		/// </summary>
		public const int PHIDGET_DEVICE_COUNT = 31;
		/// <summary>
		/// A PHIDSPEC value is a row index into Phid_Device_Def and arrives in field 2 of the open
		/// message. For example, PHIDSPEC_ENCODER 17 selects {14,1730,75,1,1,0}: type 14
		/// (PhidgetEncoder), one encoder and one input.
		/// </summary>
		public const int PHIDSPEC_SERVO_4MOTOR = 0;
		public const int PHIDSPEC_SERVO_1MOTOR = 1;
		public const int PHIDSPEC_INTERFACEKIT_8_8_8 = 2;
		public const int PHIDSPEC_INTERFACEKIT_0_0_4 = 3;
		public const int PHIDSPEC_INTERFACEKIT_0_16_16 = 4;
		public const int PHIDSPEC_INTERFACEKIT_0_5_7 = 5;
		public const int PHIDSPEC_INTERFACEKIT_0_8_8 = 6;
		public const int PHIDSPEC_ACCELEROMETER = 7;
		public const int PHIDSPEC_TEXTLCD_2_20 = 8;
		public const int PHIDSPEC_TEXTLCD_2_20_CUSTOM = 9;
		public const int PHIDSPEC_TEXTLCD_2_20_COMP1 = 10;
		public const int PHIDSPEC_RFID = 11;
		public const int PHIDSPEC_LED = 12;
		public const int PHIDSPEC_TEXTLED = 13;
		public const int PHIDSPEC_MOTORCONTROL = 14;
		public const int PHIDSPEC_TEMPERATURESENSOR = 15;
		public const int PHIDSPEC_STEPPER = 16;
		public const int PHIDSPEC_ENCODER = 17;
		public const int PHIDSPEC_INTERFACEKIT_4_8_8 = 18;
		public const int PHIDSPEC_SERVO_4MOTOR_OLD = 19;
		public const int PHIDSPEC_SERVO_1MOTOR_OLD = 20;
		public const int PHIDSPEC_WEIGHTSENSOR = 21;
		public const int PHIDSPEC_HUMIDITYSENSOR = 22;
		public const int PHIDSPEC_PHSENSOR = 23;
		public const int PHIDSPEC_GYROSCOPE = 24;
		public const int PHIDSPEC_ADVANCEDSERVO8 = 25;
		public const int PHIDSPEC_RFIDB = 26;
		public const int PHIDSPEC_TEXTLED2 = 27;
		public const int PHIDSPEC_LINEAR_TOUCH = 28;
		public const int PHIDSPEC_ROTARY_TOUCH = 29;
		public const int PHIDSPEC_ENCODER_4 = 30;
		public const int SERVICE_PORT = 5001;
		/// <summary>
		/// Values repeat because they are compared in different fields. PNET_OPEN and PNET_NODEVICE
		/// are both 1 but are matched against the second field under different first-field codes.
		/// Each _ASCII value is the character code of its digit; for example, 49 is '1'.
		/// </summary>
		public const int PNET_OPENPACKET = 1,
			PNET_OPENPACKET_ASCII = 49,
			PNET_OPENPM = 5,
			PNET_OPENPM_ASCII = 53,
			PNET_ERROR = 15,
			PNET_NODEVICE = 1,
			PNET_AUTHFAILED = 2,
			PNET_AUTHREQUEST = 14,
			PNET_AUTHREPLY = 8,
			PNET_AUTHREPLYASCII = 56,
			PNET_DEVICESTATE = 10,
			PNET_OPEN = 1,
			PNET_CLOSED = 2,
			PNET_ATTACH = 3,
			PNET_DETACH = 4,
			PNET_PMOPEN = 5,
			PNET_DATAOUT = 3,
			PNET_DATAOUT_ASCII = 51,
			PNET_DATAIN = 16,
			PNET_UDPPACKET = 32;
		/// <summary>
		/// ' ' is character 32, the same as PNET_UDPPACKET. OpenRemote starts its broadcast request
		/// with it. It then accepts a reply only if the first byte equals PNET_UDPPACKETREPLY, 33,
		/// which is '!'.
		/// </summary>
		public const char PNET_UDPPACKETASCII = ' ';
		public const int PNET_UDPPACKETREPLY = 33;
		public const char PNET_UDPPACKETREPLYSCII = '!';
		// Other misc declarations
		public static string[] Phid_ErrorDescriptions = {
			"Function completed successfully.",
			"A phidget matching the type and or serial number could not be found.",
			"Memory could not be allocated",
			"Unexpected Error.  Contact Phidgets Inc. for support.",
			"Invalid argument passed to function.",
			"Phidget no longer physically attached.",
			"Read/Write operation was interrupted",
			"The Error Code is not defined.",
			"Unknown Error Code.",
			"Unknown Error Code.",
			"Authorization Failed.",
			"Unknown Error Code.",
			"Unknown Error Code."};
		/// <summary>
		/// This table is indexed by device-type code. Codes with no device name hold empty strings,
		/// and the 22 entries cover codes 0 to 21.
		/// </summary>
		public static string[] Phid_DeviceName = {
			"",
			"",
			"",
			"PhidgetInterfaceKit",
			"PhidgetServo",
			"PhidgetHumiditySensor",
			"",
			"PhidgetRFID",
			"PhidgetWeightSensor",
			"",
			"PhidgetTextLCD",
			"PhidgetMotorControl",
			"",
			"PhidgetLED",
			"PhidgetEncoder",
			"PhidgetStepper",
			"PhidgetTemperatureSensor",
			"PhidgetAccelerometer",
			"PhidgetTextLED",
			"PhidgetPHSensor",
			"PhidgetGyroscope",
			"PhidgetAdvancedServo"};
		/// <summary>
		/// Column 0 is the device type. The init overrides read column 3 as the axis or encoder
		/// count and column 4 as the input count. For example, row 7, {17,1730,113,2,0,0}, gives
		/// the accelerometer two axes, which fits its two-element arrays.
		/// </summary>
		public static int[,] Phid_Device_Def = {
			{4,1730,56,4,0,0},
			{4,1730,57,1,0,0},
			{3,1730,69,8,8,8},
			{3,1730,64,0,0,4},
			{3,1730,68,0,16,16},
			{3,1730,81,0,5,7},
			{3,1730,83,0,8,8},
			{17,1730,113,2,0,0},
			{10,1730,81,2,20,0},
			{10,1730,82,2,20,0},
			{10,1730,83,2,20,0},
			{7,1730,48,0,0,0},
			{13,1730,74,64,0,0},
			{18,1730,73,1,8,0},
			{11,1730,88,2,4,0},
			{16,1730,112,2,0,0},
			{15,1730,71,0,4,2},
			{14,1730,75,1,1,0},
			{3,2341,33281,4,8,8},
			{4,2341,33025,4,0,0},
			{4,2341,33028,1,0,0},
			{8,1730,114,0,0,0},
			{5,1730,115,0,0,0},
			{19,1730,116,0,0,0},
			{20,1730,117,1,0,0},
			{21,1730,58,8,0,0},
			{7,1730,49,4,0,0},
			{18,1730,72,4,8,0},
			{3,1730,118,1,2,0},
			{3,1730,119,1,2,0},
			{14,1730,120,4,4,0}
		};
	}
}
