using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------

/**
 * This class reperesents a Phidget Temperature Sensor. All methods to control and operate a Phidget Temperature Sensor after it has
 * been opened and initialized are in this class.
 * @learnmore PhidgetTemperatureSensor.htm More about the PhidgetTemperatureSensor class
 * @usedwith When a change event occurs as defined by the ChangeTrigger this class will raise the TemperatureChange event.
 */
public class PhidgetTemperatureSensor : Phidget
{
    public event TemperatureChangeEventHandler TemperatureChange;
    /// <summary>
    /// Handlers are called one at a time. Those on an ISynchronizeInvoke target needing marshalling
    /// run through the blocking Invoke. Exceptions are swallowed, so one failing handler does not
    /// stop the rest.
    /// </summary>
    protected virtual void OnTemperatureChange(TemperatureChangeEventArgs e) {
        if(TemperatureChange!=null) 
        {
            foreach(TemperatureChangeEventHandler d in TemperatureChange.GetInvocationList()) {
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
	 * This class represents a Phidget Temperature Sensor.
	 * All methods to control and operate a Phidget Temperature Sensor after it has
	 * been obtained from the manager are in this class.
	 */

	private int numTempInputs;

	/// <summary>
	/// Readings are stored in Celsius whatever stateImperial says, and conversion happens only on
	/// the way out.
	/// </summary>
	private double[] Temperature				= new double[8];
	/// <summary>
	/// Starting at -500 makes the first reading always fire an event. With the default trigger of
	/// 5, any reading of -495 or more passes the upper test, so 22.0 fires and becomes the new
	/// reference.
	/// </summary>
	private double[] lastTrigger				= new double[8];
	/// <summary>
	/// Trigger widths are in Celsius, and the default is 5 degrees.
	/// </summary>
	private double[] TempChangeTrigger 			= new double[8];
	bool stateImperial = false;

	public PhidgetTemperatureSensor()
	{
		for(int i = 0; i<8; i++)
		{
			Temperature[i] 					= -500;
			lastTrigger[i]					= -500;
			TempChangeTrigger[i]			= 5;
		}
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
		// The open packet and reader thread follow only a successful base connection, which
		// returns 0. Failure returns 1 with nothing sent.
		if(this.OpenRemote(serverSerial, port) == 0)
		{
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_TEMPERATURESENSOR + "," + serialNumber);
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
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_TEMPERATURESENSOR + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Gets the number of Temperature Inputs.
	/// </summary>
	/// <returns>The number of Temperature Inputs.</returns>
	public int GetNumTemperatureInputs()
	{
		return numTempInputs;
	}

	/// <summary>
	/// Gets the temperature at the given index.
	/// </summary>
	/// <param name="Index">The index of the sensor to get.</param>
	/// <returns>The temperature in degrees Celsius or Farenheit (depending on useImperial flag)</returns>
	public double GetTemperature(int Index)
	{
		double ret = Temperature[Index];
		// Celsius to Fahrenheit, for example 25 * 1.8 + 32 = 77.
		if(stateImperial)
			ret = (ret*1.8)+32;
		return ret;
	}

	/// <summary>
	/// Gets the temperature change trigger at the given index.
	/// </summary>
	/// <param name="Index">The index of the change trigger to get.</param>
	/// <returns>The change trigger in Celsuis</returns>
	public double GetTemperatureChangeTrigger(int Index) 
	{
		return TempChangeTrigger[Index];
	}

	/// <summary>
	/// Sets the Change trigger for the current Phidget.
	/// </summary>
	/// <param name="Index">The index of the change trigger to set.</param>
	/// <param name="newVal">The new trigger in Celsius</param>
	public void SetTemperatureChangeTrigger(int Index, double newVal) 
	{
		// The trigger stays in Celsius even in imperial mode, because gotData compares it against
		// the stored Celsius readings.
		TempChangeTrigger[Index] = newVal;
	}

	/// <summary>
	/// Sets whether all temperatures will be returned in imperial (farenheit) instead of Celsius.
	/// </summary>
	/// <param name="newVal">set to true to use imperial (farenheit)</param>
	public void SetUseImperial(bool newVal) 
	{
		this.stateImperial = newVal;
	}

	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);

		numTempInputs = Constants.Phid_Device_Def[devType, 3];
	}

	protected override void gotData(string[] dataArray)
	{
		for(int i = 0; i<numTempInputs; i++) 
		{
			double temperature 	= 0;
			// Fields 1 to numTempInputs hold one reading per input. Invariant culture makes '.'
			// the decimal separator regardless of the machine's locale.
			temperature = double.Parse(dataArray[i+1], CultureInfo.InvariantCulture);
			Temperature[i] = temperature;

			// Both bounds are inclusive. With a reference of 20 and a trigger of 5, an event fires
			// at 15 or below, or at 25 or above. A trigger of 0 fires on every reading.
			if(temperature <= (lastTrigger[i] - TempChangeTrigger[i]) || temperature >= lastTrigger[i] + TempChangeTrigger[i]) 
			{
				// Only the event value is converted. Temperature and lastTrigger keep Celsius so
				// later comparisons stay in one unit.
				double temptemp = temperature;
				if(stateImperial)
					temptemp = (temperature*1.8)+32;
					
				OnTemperatureChange(new TemperatureChangeEventArgs(i, temptemp));
				// The reference moves to the reading that fired, so a jump from 20 to 26 recentres
				// the band on 26, giving 21 to 31.
				lastTrigger[i] = temperature;
			}	
		}
	}
}

}
