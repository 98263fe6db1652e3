using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------

/**
 * This class reperesents a Phidget LED. All methods to control and operate a Phidget LED after it has
 * been opened and initialized are in this class.
 */
public class PhidgetLED : Phidget
{
	private int numLEDs;
	/// <summary>
	/// Capacity is 64 regardless of numLEDs. After construction only SetDiscreteLED writes this
	/// cache, so GetDiscreteLED returns the last value sent from this object, not one read back
	/// from the device.
	/// </summary>
	private int[] LED_Power = new int[64];

	public PhidgetLED()
	{
		for(int i = 0; i<this.numLEDs; i++)
			LED_Power[i] = 0;
	}

	/// <summary>
	/// This function will open the Phidget for access from other machines. 
	/// The Phidget will then behave as if it is connected to this machine.
	/// This must be called before anything else is done with the Phidget.
	/// </summary>
	/// <param name="serverSerial">The serial number of the server with the Phidget attached that we are trying to connect to.</param>
	/// <param name="port">The port of the server we are trying to connect to.  This is a minimum of 5001.</param>
	/// <param name="serialNumber">The serial number of the Phidget we are trying to connect to, or -1 for any Phidget.</param>
	/// <param name="pass">The password for the server</param>
	/// <returns>Returns 0 on success, 1 on failure.</returns>
	public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
	{
		this.password = pass;
		if(this.OpenRemote(serverSerial, port) == 0)
		{
			// The open packet is sent before the reader thread starts, so the request goes out
			// before any reply is read.
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_LED + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// This function will open the Phidget for access from other machines. 
	/// The Phidget will then behave as if it is connected to this machine.
	/// This must be called before anything else is done with the Phidget.
	/// </summary>
	/// <param name="ip">The IP Address of the server we are trying to connect to.  Can be a hostname or fully qualified domain name.</param>
	/// <param name="port">The port of the server we are trying to connect to.  This is a minimum of 5001.</param>
	/// <param name="serialNumber">The serial number of the Phidget we are trying to connect to, or -1 for any Phidget.</param>
	/// <param name="pass">The password for the server</param>
	/// <returns>Returns 0 on success, 1 on failure.</returns>
	public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
	{
		this.password = pass;
		if(this.OpenRemoteIP(ip, port) == 0)
		{
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_LED + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Gets the number of LEDs.
	/// </summary>
	/// <returns>The number of LEDs.</returns>
	public int GetNumLEDs()
	{
		return numLEDs;
	}

	/// <summary>
	/// Gets the state of the discrete LED at the given index
	/// </summary>
	/// <param name="Index">Index of the discrete LED to get</param>
	/// <returns>The state of the discrete LED. (0-100 intensity)</returns>
	public int GetDiscreteLED(int Index)
	{
		return LED_Power[Index];
	}

	/// <summary>
	/// Sets the state of the LED at the given index
	/// </summary>
	/// <param name="Index">Index of the LED to change</param>
	/// <param name="newVal">New LED state. (0-100 intensity)</param>
	public void SetDiscreteLED(int Index, int newVal)
	{

		// The value is sent as given, with no clamping to the documented 0-100 range. It is cached
		// only after the write.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + Index + "," + newVal);
		LED_Power[Index] = newVal;
	}


	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);

		// dataArray[2] selects the device row, and column 3 holds the LED count. numLEDs stays 0
		// until this runs.
		numLEDs = Constants.Phid_Device_Def[devType, 3];
	}
}

}
