using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------

/**
 * This class reperesents a Phidget Interface Board. All methods to control and operate a Phidget Interface Board after it has
 * been opened and initialized are in this class.
 * @learnmore PhidgetInterfaceKit.htm More about the PhidgetInterfaceKit class
 * @usedwith When a change event occurs as defined by the ChangeTrigger this class will raise the InputChange event.
 * @usedwith When a change event occurs as defined by the ChangeTrigger this class will raise the SensorChange event.
 */
public class PhidgetInterfaceKit : Phidget
{
    /// <summary>
    /// Each handler is called on its own. A handler whose target is an ISynchronizeInvoke needing
    /// marshalling, such as a WinForms control, runs synchronously on that object's thread. Other
    /// handlers run on the calling thread. An exception from one handler is swallowed, so the
    /// remaining handlers still run and the caller carries on.
    /// </summary>
    public event InputChangeEventHandler InputChange;
    protected virtual void OnInputChange(InputChangeEventArgs e) {
        if(InputChange!=null) 
        {
            foreach(InputChangeEventHandler d in InputChange.GetInvocationList()) {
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

    /// <summary>
    /// Dispatched like InputChange: one handler at a time, marshalled when needed, with exceptions
    /// swallowed.
    /// </summary>
    public event SensorChangeEventHandler SensorChange;
    protected virtual void OnSensorChange(SensorChangeEventArgs e) {
        if(SensorChange!=null)
        {
            foreach(SensorChangeEventHandler d in SensorChange.GetInvocationList()) {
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
     * This class represents a Phidget InterfaceKit.
     * All methods to control and operate a Phidget InterfaceKit after it has
     * been obtained from the manager are in this class.
     */
    private int numSensors;
	private int numInputs;
	private int numOutputs;
    private bool ratiometric;

	/// <summary>
	/// Fixed capacities are 32 outputs, 32 inputs and 8 sensors. The counts read in init must not
	/// exceed them, or gotData indexes past the end. Getters index these arrays directly, so an
	/// index past the device count but within capacity returns a default value instead of throwing.
	/// </summary>
	private bool[] outputStates			= new bool[32];
	private bool[] inputStates  		= new bool[32];
	private int[] sensorValue			= new int[8];
	private int[] sensorLastValue		= new int[8];
	private int[] sensorNormMin			= new int[8];
	private int[] sensorNormMax			= new int[8];
	private int[] sensorChangeTrigger	= new int[8];

	public PhidgetInterfaceKit()
	{
		// A trigger of 10 and a range of 0..1000 make normalization pass raw readings in 0..1000
		// through unchanged. The starting value 65535 lies outside that range, so the first
		// reading of each sensor always raises SensorChange.
		for(int i = 0; i<8; i++)
		{
			sensorChangeTrigger[i]	= 10;
			sensorNormMax[i]		= 1000;
			sensorNormMin[i]		= 0;
			sensorValue[i]			= 65535;
			sensorLastValue[i]		= 65535;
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
		if(this.OpenRemote(serverSerial, port) == 0)
		{
			// The open packet is sent before the reader thread starts, so the request reaches the
			// server before any reply is read. The method returns 1 only when the base open fails.
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_INTERFACEKIT + "," + serialNumber);
			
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
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_INTERFACEKIT + "," + serialNumber);

			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Gets the number of outputs.
	/// </summary>
	/// <returns>The number of outputs.</returns>
	public int GetNumOutputs()
	{
		return numOutputs;
	}

	/// <summary>
	/// Gets the number of inputs.
	/// </summary>
	/// <returns>The number of inputs.</returns>
	public int GetNumInputs()
	{
		return numInputs;
	}

	/// <summary>
	/// Gets the number of sensors.
	/// </summary>
	/// <returns>The number of sensors.</returns>
	public int GetNumSensors()
	{
		return numSensors;
	}

	/// <summary>
	/// Gets the input state at the given index.
	/// </summary>
	/// <param name="Index">The index of the input to get.</param>
	/// <returns>The input state</returns>
	public bool GetInputState(int Index)
	{
		return inputStates[Index];
	}

	/// <summary>
	/// Gets the output state at the given index.
	/// </summary>
	/// <param name="Index">The index of the output to get.</param>
	/// <returns>The output state</returns>
	public bool GetOutputState(int Index)
	{
		return outputStates[Index];
	}

	/// <summary>
	/// Gets the sensor's value at the given index.
	/// </summary>
	/// <param name="Index">The index of the sensor to get.</param>
	/// <returns>The value.</returns>
	public int GetSensorValue(int Index)
	{
		return sensorValue[Index];
	}

	/// <summary>
	/// Gets the sensor's normalize minimum at the given index.
	/// </summary>
	/// <param name="Index">The index of the sensor to get.</param>
	/// <returns>The value.</returns>
	public int GetSensorNormalizeMinimum(int Index)
	{
		return sensorNormMin[Index];
	}

	/// <summary>
	/// Gets the sensor's normalize maximum at the given index.
	/// </summary>
	/// <param name="Index">The index of the sensor to get.</param>
	/// <returns>The value.</returns>
	public int GetSensorNormalizeMaximum(int Index)
	{
		return sensorNormMax[Index];
	}

	public int GetSensorChangeTrigger(int Index) 
	{
		return sensorChangeTrigger[Index];
	}


	/// <summary>
	/// Sets the output state at the given index.
	/// </summary>
	/// <param name="Index">The index of the output to set.</param>
	/// <param name="newVal">The boolean new value</param>
	public void SetOutputState(int Index, bool newVal)
	{
		int val = 0;
		if(newVal)
			val = 1;

		// The packet is sent first and the cache updated after. The next data packet overwrites
		// outputStates with the state the device reports.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + Index + "," + val);
		outputStates[Index] = newVal;
	}    

	/// <summary>
	/// Sets the normalize minimum at the given index.
	/// </summary>
	/// <param name="Index">The index of the sensor to set.</param>
	/// <param name="newVal">The int new value</param>
	public void SetSensorNormalizeMinimum(int Index, int newVal)
	{
		// Normalize limits and the change trigger are local only: nothing is sent to the device,
		// and they take effect from the next data packet.
		sensorNormMin[Index] = newVal;
	}

	/// <summary>
	/// Sets the normalize maximum at the given index.
	/// </summary>
	/// <param name="Index">The index of the sensor to set.</param>
	/// <param name="newVal">The int new value</param>
	public void SetSensorNormalizeMaximum(int Index, int newVal)
	{
		sensorNormMax[Index] = newVal;
	}

	public void SetSensorChangeTrigger(int Index, int newVal) 
	{
		sensorChangeTrigger[Index] = newVal;
	}

	public void SetRatiometric(bool newVal)
	{
		int val = 0;
		if(newVal)
			val = 1;

		// Sent in the same DATAOUT format as an output change, with 99 in the index field.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + 99 + "," + val);
		ratiometric = newVal;
	}


	/// <summary>
	/// Gets the ratiometric flag.
	/// </summary>
	/// <returns>The ratiometric.</returns>
	public bool GetRatiometric()
	{
		return ratiometric;
	}

	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);
		// dataArray[2] selects the device row in Phid_Device_Def. Column 3 gives the sensor count,
		// column 4 the inputs and column 5 the outputs.
		numInputs = Constants.Phid_Device_Def[devType, 4];
		numOutputs = Constants.Phid_Device_Def[devType, 5];
		numSensors = Constants.Phid_Device_Def[devType, 3];
	}

	/// <summary>
	/// dataArray[1] packs all state: one character per output, then one per input, then a
	/// three-character field per sensor. With 8 outputs, 8 inputs and 8 sensors it is 40 characters
	/// long, and sensor 2 starts at position 22.
	/// </summary>
	protected override void gotData(string[] dataArray)
	{
		// output states
		int currentpos = 0;

		for(int i = 0; i<numOutputs; i++) 
		{
			// Output states are refreshed without raising any event.
			outputStates[i] = getBoolean(dataArray[1].Substring(currentpos, 1));
			currentpos++;
		} 

		// input states
		for(int i = 0; i<numInputs; i++) 
		{
			bool inputState = getBoolean(dataArray[1].Substring(currentpos, 1));
			// inputStates starts all false, so an input first reported as true raises InputChange.
			bool changed = inputState != inputStates[i];
			inputStates[i] = inputState;
			if(changed)
				OnInputChange(new InputChangeEventArgs(i, inputState));
			currentpos++;
		}

		// sensor values
		for(int i = 0; i<numSensors; i++) 
		{
			int sensorState = 32768;
			int normalized = 32768;

			// An unparsable or too-short field reads as 1000 instead of aborting the rest of the
			// packet.
			try { sensorState = Int32.Parse(dataArray[1].Substring(currentpos, 3).Trim()); } 
			catch (System.Exception e) 	{ sensorState = 1000; }

			// Integer scaling of the raw value from [min, max] onto 0..1000, truncated. For
			// example, min 200, max 700 and raw 450 give 250*1000/500 = 500. Max must differ from
			// min, or the division throws.
			normalized = (sensorState - sensorNormMin[i]) * (1000)	/ (sensorNormMax[i] - sensorNormMin[i]);
			if(normalized < 0)
				normalized = 0;
			if(normalized > 1000)
				normalized = 1000;
			sensorValue[i] = normalized;

			// Fires only when the value has moved at least the trigger away from the last reported
			// value. With trigger 10 and last 500, a reading of 509 is silent and 510 fires.
			// sensorLastValue moves only when an event fires, so slow drift still adds up to a
			// report, while sensorValue always holds the latest reading.
			if(normalized <= (sensorLastValue[i] - sensorChangeTrigger[i]) 
				|| normalized >= sensorLastValue[i] + sensorChangeTrigger[i]) 
			{
				OnSensorChange(new SensorChangeEventArgs(i, normalized));
				sensorLastValue[i] = normalized;
			}
				
			currentpos += 3;
		}
	}
}

}
