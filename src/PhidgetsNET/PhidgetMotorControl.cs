using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------
/**
 * This class reperesents a Phidget Motor Control Board. All methods to control and operate a Phidget Motor Control Board after it has
 * been opened and initialized are in this class.
 * @learnmore PhidgetMotorControl.htm More about the PhidgetMotorControl class
 * @usedwith When a change event occurs as defined by the ChangeTrigger this class will raise the InputChange event.
 */
public class PhidgetMotorControl : Phidget
{
	/// <summary>
	/// Handlers are called one at a time. Those whose ISynchronizeInvoke target requires it are
	/// invoked synchronously on that target's thread. Exceptions are swallowed so later handlers
	/// still run.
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
	/// Same dispatch as InputChange.
	/// </summary>
	public event MotorChangeEventHandler MotorChange;
	protected virtual void OnMotorChange(MotorChangeEventArgs e) {
		if(MotorChange!=null) 
        {
            foreach(MotorChangeEventHandler d in MotorChange.GetInvocationList()) {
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
	 * This class represents a Phidget Motor Control.
	 * All methods to control and operate a Phidget Motor Control after it has
	 * been obtained from the manager are in this class.
	 */
	
	private int numMotors;
	private int numInputs;
	
	/// <summary>
	/// Capacity is 4 inputs and 2 motors. Counts from init above that make gotData index past the
	/// end.
	/// </summary>
	private bool[] inputStates			= new bool[4];
	private int[] motorPWMCurrent		= new int[2];
	private int[] motorAcceleration		= new int[2];

	public PhidgetMotorControl()
	{
		// Both motors start with acceleration 10 locally. Nothing is sent until SetAcceleration is
		// called.
		for(int i = 0; i<2; i++)
		{
			motorAcceleration[i]	= 10;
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
			// The open packet is sent before the reader thread starts.
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_MOTORCONTROL + "," + serialNumber);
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
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_MOTORCONTROL + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Gets the number of motors.
	/// </summary>
	/// <returns>The number of motors.</returns>
	public int GetNumMotors()
	{
		return numMotors;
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
	/// Gets the input state at the given index.
	/// </summary>
	/// <param name="Index">The index of the input to get.</param>
	/// <returns>The input state</returns>
	public bool GetInputState(int Index)
	{
		return inputStates[Index];
	}

	/// <summary>
	/// Gets the Acceleration of the motor at the given index.
	/// </summary>
	/// <param name="Index">The index of the motor to get.</param>
	/// <returns>The value.</returns>
	public int GetAcceleration(int Index)
	{
		return motorAcceleration[Index];
	}

	/// <summary>
	/// Gets the Speed that the motor at the given index is currently set to
	/// </summary>
	/// <param name="Index">The index of the motor to get.</param>
	/// <returns>The value.</returns>
	public int GetMotorSpeed(int Index)
	{
		// This is the speed last reported by the device, not the one last passed to SetMotorSpeed.
		return motorPWMCurrent[Index];
	}


	/// <summary>
	/// Sets the Acceleration of the motor at the given index.
	/// </summary>
	/// <param name="Index">The index of the motor to set.</param>
	/// <param name="newVal">The int new value</param>
	public void SetAcceleration(int Index, int newVal)
	{
		// The third field selects the setting: 1 for acceleration here, 0 for speed in
		// SetMotorSpeed.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + Index + ",1," + newVal);
		motorAcceleration[Index] = newVal;
	}

	/// <summary>
	/// Sets the Speed of the motor at the given index.  Any value between -100 and 100 is legal with 0 being stopped.
	/// A negative value will set the motor to go in reverse.
	/// </summary>
	/// <param name="Index">The index of the motor to set.</param>
	/// <param name="newVal">The int new value</param>
	public void SetMotorSpeed(int Index, int newVal)
	{
		// Speed is not cached, so GetMotorSpeed changes only when the device reports back.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + Index + ",0," + newVal);
	}

	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);

		// Column 3 of the device row is the motor count, and column 4 the input count.
		numMotors = Constants.Phid_Device_Def[devType, 3];
		numInputs = Constants.Phid_Device_Def[devType, 4];
	}

	/// <summary>
	/// dataArray[1] holds one character per input, starting at position 0. Motor i's reported speed
	/// is field 2+i, so with two motors the speeds sit in dataArray[2] and dataArray[3]. A
	/// malformed speed throws out of this method.
	/// </summary>
	protected override void gotData(string[] dataArray)
	{
		for(int i = 0; i<numInputs; i++) 
		{
			bool inputState = getBoolean(dataArray[1].Substring(i, 1));
			// The arrays start at false and 0, so the first report of an input as true or of a
			// nonzero speed raises an event.
			bool changed = inputState != inputStates[i];
			inputStates[i] = inputState;
			if(changed)
				OnInputChange(new InputChangeEventArgs(i, inputState));
		}

		for(int i = 0; i<numMotors; i++)
		{
			int motorCurrent = int.Parse(dataArray[2+i]);
			bool changed = motorCurrent != motorPWMCurrent[i];
			motorPWMCurrent[i] = motorCurrent;
			if(changed)
			{
				OnMotorChange(new MotorChangeEventArgs(i, motorCurrent));
			}
		}
	}
}

}
