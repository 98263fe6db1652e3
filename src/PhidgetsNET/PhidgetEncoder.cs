using System;
using System.ComponentModel;
using System.Threading;

namespace PhidgetsNET
{
	/**
	 * This class represents an encoder phidget.  It provides multiplexed access to multiple
	 * inputs.  It extends the Phidget class.
	 */
	public class PhidgetEncoder: Phidget
	{
		private int numEncoders = 0;
		private int numInputs = 0;
		
		/// <summary>
		/// Sized for four, the largest encoder and input counts among the encoder rows of
		/// Phid_Device_Def.
		/// </summary>
		private bool[] physicalState = new bool[4];
		/**
		 * the position of the encoders.  Since the encoder doens't have hardware 
		 * position detection, and it only has software, it cannot get a global
		 * position.
		 */
		private int[] encoderPosition = new int[4];
		/**
		 * The time since the last encoder occurence on the given index.
		 */
		private int[] encoderTimeStamp = new int[4];
		
		public event InputChangeEventHandler InputChange;
		protected virtual void OnInputChange(InputChangeEventArgs e)
		{
			if (InputChange != null)
			{
				InputChangeEventHandler inputChangeHandler;
				foreach (Delegate del in InputChange.GetInvocationList())
				{
					inputChangeHandler = (InputChangeEventHandler)del;
					ISynchronizeInvoke syncer = inputChangeHandler.Target as ISynchronizeInvoke;
					try
					{
						if (null != syncer && syncer.InvokeRequired)
							syncer.Invoke(inputChangeHandler, new object[] {this, e});
						else
							inputChangeHandler(this, e);
					}
					catch {} // user handler code threw an exception;!
				}
			}
		}
		public event PositionChangeEventHandler PositionChange;
		protected virtual void OnPositionChange(PositionChangeEventArgs e)
		{
			if (PositionChange != null)
			{
				PositionChangeEventHandler positionChangeHandler;
				foreach (Delegate del in PositionChange.GetInvocationList())
				{
					positionChangeHandler = (PositionChangeEventHandler)del;
					ISynchronizeInvoke syncer = positionChangeHandler.Target as ISynchronizeInvoke;
					try
					{
						if (null != syncer && syncer.InvokeRequired)
							syncer.Invoke(positionChangeHandler, new object[] {this, e});
						else
							positionChangeHandler(this, e);
					}
					catch {} // user handler code threw an exception;!
				}
			}
		}
		
		
		/**
		 * Sets up the encoder object to be used.
		 */
		public PhidgetEncoder()
		{
			//normally this would take care of itself.  But, we need this to happen before we attach.
			for (int i = 0; i < 4; i++)
			{
				physicalState[i] = false;
				encoderPosition[i] = 0;
				encoderTimeStamp[i] = 0;
			}
		}
		/**
		 * This method will open an encoder phidget on a remote server.
		 * 
		 * @param serverSerial The serial number of the server to which you wish to connect.
		 * @param port The port to connect to.
		 * @param serialNumber The serial number of the device you want to connect to.  Specify -1 to connect to whatever device was discovered.
		 */
		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			password = pass;
			if (OpenRemote(serverSerial, port) != 0)
				return 1;
			// Sends "1,14,serial". The password is stored first because run() needs it for
			// authentication.
			sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_ENCODER + "," + serialNumber);
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();
			return 0;
		}
		
		/**
		 * This method will open an encoder phidget on a remote server.
		 * 
		 * @param ip  The ip address of the server you wish to connect to.
		 * @param port The port to connect to.
		 * @param serialNumber The serial number of the device you want to connect to.  Specify -1 to connect to whatever device was discovered.
		 */
		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			password = pass;
			if (OpenRemoteIP(ip, port) != 0)
				return 1;
			sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_ENCODER + "," + serialNumber);
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();
			return 0;
		}
		
		/**
		 * Returns the number of inputs on the phidget.
		 * 
		 * @return The number of possible input indexes.
		 */
		public int GetNumInputs()
		{
			return this.numInputs;
		}
		
		/**
		 * Returns the number of encoders the phidget has.
		 * 
		 * @return The number of possible encoder indexes.
		 */
		public int GetNumEncoders()
		{
			return this.numEncoders;
		}
		
		/**
		 * Returns the position of the encoder at the input index.
		 * Range is from MIN_INT to  MAX_INT.  Starts off at 0
		 * 
		 * @param Index The index of the encoder you wish to read from.
		 * @return The position of the position is 'absolute' units.
		 */
		public long GetEncoderPosition(int Index)
		{
			return encoderPosition[Index];
		}
		
		/**
		 * Returns the state of the input at the corresponding index.
		 * Determines if a sensor is plugged in, or if a button is pressed.
		 *
		 * @param Index The index of the input you wish to check.
		 * @return true if the button is pressed or if a sensor is plugged into the corresponding index.
		 */
		public bool GetInputState(int Index)
		{			
			return physicalState[Index];
		}
		
		/**
		 * Does nothing; the position cannot be set.
		 * @param Index ignored
		 * @param newVal ignored
		 */
		public void SetEncoderPosition(int Index, int newVal)
		{
		}
		
		protected override void init(string[] dataArray)
		{
			int index = int.Parse(dataArray[2]);
			// Column 3 is the encoder count and column 4 the input count; e.g. PHIDSPEC_ENCODER_4
			// gives 4 and 4.
			this.numEncoders = Constants.Phid_Device_Def[index, 3];
			this.numInputs = Constants.Phid_Device_Def[index, 4];
		}
		
		protected override void gotData(string[] dataArray)
		{
			// Fields 1 to numInputs are input states, followed by a time stamp and then a position
			// for each encoder. E.g. with one input and two encoders: the input is in field 1,
			// encoder 0 uses fields 2 and 3, and encoder 1 uses fields 4 and 5. Inputs are handled
			// first, so InputChange events precede PositionChange events from the same line.
			bool inputState;
			int newPos;
			int newTimeStamp;
			//inputs first
			for (int k = 0; k < numInputs; k++)
			{
				inputState = getBoolean(dataArray[k + 1]);
				// Compared with the stored state, which starts false.
				bool changed = inputState != physicalState[k];
				physicalState[k] = inputState;
				if (changed)
					OnInputChange(new InputChangeEventArgs(k, inputState));
			}
			
			//encoders next
			for (int kk = 0; kk < numEncoders; kk++)
			{
				newPos = int.Parse(dataArray[numInputs + (kk * 2) + 2]);
				newTimeStamp = int.Parse(dataArray[numInputs + (kk * 2) + 1]);
				
				//this should always generate an event.
				//it really should be in response to data.
				bool changed = (newPos != encoderPosition[kk]) ||
					( /*approach time wraparound*/newTimeStamp > encoderTimeStamp[kk] ||
						((encoderTimeStamp[kk] - newTimeStamp) <= 10000));
				// The test above raises an event for every update except one where the position is
				// unchanged and the time stamp dropped by more than 10000; e.g. stored 50000, new
				// 100, same position gives no event. Position and time are stored either way.
				encoderPosition[kk] = newPos;
				encoderTimeStamp[kk] = newTimeStamp;
				if (changed)
				{
					// Time is passed before position, matching the PositionChangeEventArgs
					// parameter order.
					OnPositionChange(new PositionChangeEventArgs(kk, newTimeStamp, newPos));
				}
			}
			
		}
	}
}
