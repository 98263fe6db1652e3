using System;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
namespace PhidgetsNET
{
	/**
	 * This class represents a Phidget Accelerometer It extends Phidget and allows for the reading the accelerometer axis. 	 *
	 * It provides multiplexed access to multiple accelerometer at once.
	 */
	public class PhidgetAccelerometer : Phidget
	{
		private int numAxis = 0;
		/// <summary>
		/// Sized for two axes, the count Phid_Device_Def gives for PHIDSPEC_ACCELEROMETER; gotData
		/// writes numAxis entries.
		/// </summary>
		private double[] axis = new double[2];
		private double[] axisChangeTrigger = new double[2];
		private double[] axisLastTrigger = new double[2];
		
		public event AccelerationChangeEventHandler AccelerationChange;
		protected virtual void OnAccelerationChange(AccelerationChangeEventArgs e)
		{
			if (AccelerationChange != null)
			{
				AccelerationChangeEventHandler accelerationChangeHandler;
				foreach (Delegate del in AccelerationChange.GetInvocationList())
				{
					accelerationChangeHandler = (AccelerationChangeEventHandler)del;
					ISynchronizeInvoke syncer = accelerationChangeHandler.Target as ISynchronizeInvoke;
					try
					{
						if (null != syncer && syncer.InvokeRequired)
							syncer.Invoke(accelerationChangeHandler, new object[] {this, e});
						else
							accelerationChangeHandler(this, e);
					}
					catch {} // user handler code threw an exception;!
				}
			}
		}
	
		/**
		 * Sets up the object to receive data from accelerometers.
		 */
		public PhidgetAccelerometer()
		{
			for (int i = 0; i < 2; i++)
			{
				axis[i] = 0.0;
				axisChangeTrigger[i] = 0.0;
				axisLastTrigger[i] = 0.0;
			}
		}
		
		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			// Stored before connecting because run() uses it to answer the server's authentication
			// request. The open line sent is "1,17,serial".
			password = pass;
			if (OpenRemote(serverSerial, port) != 0)
				return 1;
			sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_ACCELEROMETER + "," + serialNumber);
			// One foreground reader thread per open; it keeps the process alive until the
			// connection ends.
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();
			return 0;
		}
		
		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			password = pass;
			if (OpenRemoteIP(ip, port) != 0)
				return 1;
			sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_ACCELEROMETER + "," + serialNumber);
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();
			return 0;
		}
		
		public int GetNumAxis()
		{
			return numAxis;
		}
		
		/**
		 * Returns the most recently recorded position for the selected axis.
		 * 
		 * @param Index of which axis to read from.
		 * @return The most recently recorded position in g's.
		 */
		public double GetAcceleration(int Index)
		{
			return axis[Index];
		}
		
		/**
		 * Returns the change trigger currently set for the selected axis.
		 *
		 * @param Index of which axis to set.
		 * @return The current change trigger
		 */
		public double GetAccelerationChangeTrigger(int Index)
		{
			return axisChangeTrigger[Index];
		}
		
		/**
		 * Sets the selected axis to a new change trigger. AccelerationChange
		 * events will only be fired when the axis being listened has changed by
		 * the amount specified since the last event.
		 * 
		 * @param Index of which axis to set.
		 * @param newVal The new accelerometer change trigger value.
		 */
		public void SetAccelerationChangeTrigger(int Index, double newVal)
		{
			axisChangeTrigger[Index] = newVal;
		}
		
		protected override void init(string[] dataArray)
		{
			// Field 2 is the PHIDSPEC row; column 3 holds the axis count.
			int index = int.Parse(dataArray[2]);
			numAxis = Constants.Phid_Device_Def[index, 3];
		}
		
		protected override void gotData(string[] dataArray)
		{
			double newVal;
			for (int i = 0; i < numAxis; i++)
			{
				// Fields 1 to numAxis hold the axis values, parsed with the invariant culture so
				// '.' is the decimal point in any locale.
				newVal = double.Parse(dataArray[1 + i], CultureInfo.InvariantCulture);
				axis[i] = newVal;
				// Fires when the value is at least the trigger away from the last reported one.
				// E.g. with last 0.50 and trigger 0.10, 0.58 is silent and 0.65 fires. A trigger
				// of 0 fires on every update, and the last reported value starts at 0.0.
				if (newVal <= (axisLastTrigger[i] - axisChangeTrigger[i]) || newVal >= (axisLastTrigger[i] + axisChangeTrigger[i]))
				{
					OnAccelerationChange(new AccelerationChangeEventArgs(i, newVal));
					axisLastTrigger[i] = newVal;
				}
			}
		}
	}
}
