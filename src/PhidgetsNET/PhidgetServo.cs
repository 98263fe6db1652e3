using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------
/**
 * This class reperesents a Phidget Servo Control Board. All methods to control and operate a Phidget Servo Control Board after it has
 * been opened and initialized are in this class.
 */
public class PhidgetServo : Phidget 
{
	/*
	 * This class represents a Phidget Servo.
	 * All methods to control and operate a Phidget Servo after it has
	 * been obtained from the manager are in this class.
	 */
	
	private int numMotors;
	/// <summary>
	/// Eight slots, each starting at 10 until a position is set. The motor count read in init must
	/// not exceed eight.
	/// </summary>
	private double[] servoPosition		= new double[8];

	public PhidgetServo()
	{
		for(int i = 0; i<8; i++)
			servoPosition[i]		= 10;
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
		// The open packet is sent and the reader thread started only after the base connection
		// returned 0. Otherwise 1 is returned and nothing else happens.
		if(this.OpenRemote(serverSerial, port) == 0)
		{
			// Comma-separated open request of packet kind, device class and serial number, where
			// -1 asks for any servo board.
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_SERVO + "," + serialNumber);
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
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_SERVO + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Gets the position of the motor at the given index.
	/// </summary>
	/// <param name="Index">The index of the motor to get.</param>
	/// <returns>The value.</returns>
	public double GetMotorPosition(int Index)
	{
		return servoPosition[Index];
	}

	/// <summary>
	/// Sets the position of the motor at the given index.  This must be a value between 0 and 180 as a double and in 
	/// degrees.
	/// </summary>
	/// <param name="Index">The index of the motor to set.</param>
	/// <param name="Position">The double new value</param>
	public void SetMotorPosition(int Index, double Position)
	{
		// The command is sent before the cache is updated. This class handles no incoming position
		// data, so GetMotorPosition returns the last value requested here, or 10 if none was.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + Index + "," + Position);
		servoPosition[Index] = Position;
	}

	/// <summary>
	/// Gets the number of motors.
	/// </summary>
	/// <returns>The number of motors.</returns>
	public int GetNumMotors()
	{
		return numMotors;
	}

	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);
		// Column 3 of the device definition row for this type gives the motor count.
		numMotors = Constants.Phid_Device_Def[devType, 3];
	}
}

}
