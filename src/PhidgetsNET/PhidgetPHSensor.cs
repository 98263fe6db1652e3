using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------

/**
 * This class reperesents a Phidget PH Sensor. All methods to control and operate a Phidget PH Sensor after it has
 * been opened and initialized are in this class.
 * @learnmore PhidgetPHSensor.htm More about the PhidgetPHSensor class
 * @usedwith When a change event occurs as defined by the ChangeTrigger this class will raise the PHChange event.
 */
public class PhidgetPHSensor : Phidget
{
	/// <summary>
	/// Handlers are called one at a time, marshalled onto an ISynchronizeInvoke target's thread
	/// when required. Exceptions are swallowed so later handlers still run.
	/// </summary>
	public event PHChangeEventHandler PHChange;
	protected virtual void OnPHChange(PHChangeEventArgs e) {
		if(PHChange!=null) 
        {
            foreach(PHChangeEventHandler d in PHChange.GetInvocationList()) {
                var syncer = d.Target as ISynchronizeInvoke;
                try {
                    if(syncer!=null && syncer.InvokeRequired)
                        syncer.Invoke(d, new object[]{this, e});
                    else    d(this,e);
                } catch {
                }
            }
        }
	}

    /*
	 * This class represents a PH Sensor.
	 * All methods to control and operate a PH Sensor after it has
	 * been obtained from the manager are in this class.
	 */

	private int numTempInputs;

	private double PH;
	private double lastPH;
	private double PHChangeTrigger;
	public PhidgetPHSensor()
	{
		// -20 lies well outside the 0-14 pH range, so the first reading always differs by more
		// than the default 0.5 trigger and raises PHChange.
		PH						= -20;
		lastPH 					= -20;
		PHChangeTrigger			= 0.5;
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
			// The open packet is sent before the reader thread starts.
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_PHSENSOR + "," + serialNumber);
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
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_PHSENSOR + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Gets the current PH Reading
	/// </summary>
	/// <returns>The PH Reading in PH which ranges from 0.00 to 14.00</returns>
	public double GetPH()
	{
		return PH;
	}

	/// <summary>
	/// Gets the PH ChangeTrigger
	/// </summary>
	/// <returns>The PH ChangeTrigger in PH.</returns>
	public double GetPHChangeTrigger()
	{
		return PHChangeTrigger;
	}

	/// <summary>
	/// Sets the Change trigger for the current Phidget.
	/// </summary>
	/// <param name="newVal">The new trigger in PH.</param>
	public void SetPHChangeTrigger(double newVal)
	{
		// Local only; the new trigger applies from the next reading.
		PHChangeTrigger = newVal;
	}

	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);
		// dataArray[2] selects the device row, and column 3 holds the temperature input count.
		numTempInputs = Constants.Phid_Device_Def[devType, 3];
	}

	protected override void gotData(string[] dataArray)
	{
		double phVal 	= 0;
		// InvariantCulture makes "7.25" parse the same way on machines that use a decimal comma. A
		// malformed value throws out of gotData and leaves PH unchanged.
		phVal = double.Parse(dataArray[1], CultureInfo.InvariantCulture);
		PH = phVal;

		// Fires only after the reading moves at least the trigger away from the last reported pH.
		// With last 7.0 and trigger 0.5, a reading of 7.4 is silent and 7.5 fires. lastPH moves
		// only when an event fires, while PH always holds the latest reading.
		if(phVal <= (lastPH - PHChangeTrigger) || phVal >= lastPH + PHChangeTrigger) 
		{
			OnPHChange(new PHChangeEventArgs(phVal));
			lastPH = phVal;
		}	
	}
}

}
