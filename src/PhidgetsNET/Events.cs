using System;
namespace PhidgetsNET
{
	/**
	 * This class is the base Phidget Attach Event Argument Class. 
	 */
	public class AttachEventArgs: EventArgs
	{		
		private Phidget phidget;

		/// <summary>
		/// The phidget is the object that raised the event, the same one passed as sender.
		/// </summary>
		public AttachEventArgs(Phidget phidget)
		{
			this.phidget = phidget;
		}
		/**
		 * Retrieves the phidget that this event belongs to.
		 * @return The Phidget that generated the attachment event
		 */
		public Phidget getPhidget()
		{
			return phidget;
		}
	}
	
	/**
	 * This class is the base Phidget Detach Event Argument Class. 
	 */
	public class DetachEventArgs: EventArgs
	{
		private Phidget phidget;

		public DetachEventArgs(Phidget phidget)
		{
			this.phidget = phidget;
		}
		
		/**
		 * Retrieves the phidget that this event belongs to.
		 * @return The Phidget that generated the detach event.
		 */
		public Phidget getPhidget()
		{
			return phidget;
		}
	}

	/**
	 * This class is the base Phidget Error Event Argument Class. 
	 */
	public class ErrorEventArgs : EventArgs 
	{
		private string desc;
		private int code;

		/// <summary>
		/// Phidget.run passes an EPHIDGET code together with its Phid_ErrorDescriptions entry.
		/// </summary>
		public ErrorEventArgs(string description, int errorCode)
		{
			desc = description;
			code = errorCode;
		}
		
		/**
		 * Returns the Error String of the Error Event.
		 * @return Error String.
		 */
		public string getError()
		{
			return desc;
		}
		
		/**
		 * Returns the Error Code of the Error Event.
		 * @return Error Code.
		 */
		public int getCode()
		{
			return code;
		}
	}

	/**
	 * This class is the Phidget Sensor Change Event Argument Class. 
	 */
	public class SensorChangeEventArgs: EventArgs
	{
		private int Index;
		private int SensorValue;

		public SensorChangeEventArgs(int Index, int SensorValue)
		{
			this.Index = Index;
			this.SensorValue = SensorValue;
		}
		
		/**
		 * Returns the index of the input that changed.
		 * @return index of sensor
		 */
		public int getIndex()
		{
			return Index;
		}
		
		/**
		 * Returns the value of the sensor
		 * @return sensor value
		 */
		public int getSensorValue()
		{
			return SensorValue;
		}
	}

	/**
	 * This class is the Phidget input Change Event Argument Class. 
	 */
	public class InputChangeEventArgs: EventArgs
	{
		private int Index;
		private bool newState;

		/// <summary>
		/// PhidgetEncoder raises this only when the state differs from the last one stored, so a
		/// first report of true fires but a first false does not.
		/// </summary>
		public InputChangeEventArgs(int Index, bool newState)
		{
			this.Index = Index;
			this.newState = newState;
		}
		
		/**
		 * Returns the index of the input that changed.
		 * @return index of input
		 */
		public int getIndex()
		{
			return Index;
		}

		/**
		 * Returns the new state of the input.
		 * @return new input state
		 */
		public bool getState()
		{
			return newState;
		}
	}

	/**
	 * This class is the Phidget position change Event Argument Class. 
	 */
	public class PositionChangeEventArgs: EventArgs
	{
		private int Index;
		private int EncoderDisplacement;
		private int Time;

		/// <summary>
		/// Note the parameter order: time comes before displacement. PhidgetEncoder passes the
		/// position as received from the server, not a difference from the previous one.
		/// </summary>
		public PositionChangeEventArgs(int Index, int Time, int EncoderDisplacement)
		{
			this.Index = Index;
			this.Time = Time;
			this.EncoderDisplacement = EncoderDisplacement;
		}
		
		/**
		 * Returns the index of the encoder that changed.
		 * @return index of encoder
		 */
		public int getIndex()
		{
			return Index;
		}

		/**
		 * Returns the displacement of the encoder.
		 * @return displacement in arbitrary units
		 */
		public int getEncoderDisplacement()
		{
			return EncoderDisplacement;
		}
		
		/**
		 * Returns the time stamp of the position change.
		 * @return time
		 */
		public int getTime()
		{
			// Passed through as received; PhidgetEncoder treats this value as one that can wrap
			// around.
			return Time;
		}
	}

	/**
	 * This class is the Phidget Accelerometer Change Event Argument Class. 
	 */
	public class AccelerationChangeEventArgs: EventArgs
	{
		private int Index;
		private double Acceleration;

		/// <summary>
		/// PhidgetAccelerometer raises this only when the value has moved by at least that axis's
		/// change trigger since the last event.
		/// </summary>
		public AccelerationChangeEventArgs(int Index, double Acceleration)
		{
			this.Index = Index;
			this.Acceleration = Acceleration;
		}
		
		/**
		 * Returns the index of the accelerometer that changed.
		 * @return index of accelerometer
		 */
		public int getIndex()
		{
			return Index;
		}
		
		/**
		 * Returns the new acceleration of the accelerometer axis in g's.
		 * @return acceleration in g's
		 */
		public double getAcceleration()
		{
			return Acceleration;
		}
	}
	
	/**
	 * This class is the Phidget MotorChange Event Argument Class. 
	 */
	public class MotorChangeEventArgs: EventArgs
	{
		private int Index;
		private int newVal;

		public MotorChangeEventArgs(int Index, int newVal)
		{
			this.Index = Index;
			this.newVal = newVal;
		}
		
		/**
		 * returns the index of the motor that changed.
		 * @return index of motor
		 */
		public int getIndex()
		{
			return Index;
		}
		
		/**
		 * Returns the new PWM duty cycle of the motor. This is between -100 and 100.
		 * @return new PWM duty cycle of the motor
		 */
		public int getPWM()
		{
			return newVal;
		}
	}

	/**
	 * This class is the Phidget PHSensor Change Event Argument Class. 
	 */
	public class PHChangeEventArgs: EventArgs
	{
		private double newVal;

		public PHChangeEventArgs(double newVal)
		{
			this.newVal = newVal;
		}
		
		/**
		 * Returns the new PH value of the PH sensor.
		 * @return PH value for the sensor
		 */
		public double getPH()
		{
			return newVal;
		}
	}

	/**
	 * This class is the Phidget RFID Tag Event Argument Class.  
	 */
	public class TagEventArgs: EventArgs
	{
		private string tag;

		public TagEventArgs(string tag)
		{
			this.tag = tag;
		}
		
		/**
		 * Return the tag read by the RFID phidget
		 * @return Tag read by the RFID phidget
		 */
		public string getTag()
		{
			return tag;
		}
	}

	/**
	 * This class is the Phidget Temperature Change Event Argument Class. 
	 */
	public class TemperatureChangeEventArgs: EventArgs
	{
		private int Index;
		private double newVal;

		public TemperatureChangeEventArgs(int Index, double newVal)
		{
			this.newVal = newVal;
			this.Index = Index;
		}
		
		/**
		 * Returns the new temperature read by the sensor.
		 * @return temperature in degrees celsius.
		 */
		public double getTemperature()
		{
			return newVal;
		}

		/**
		 * Returns the index of the temperature sensor changed
		 * @return The index of the temperature sensor changed
		 */
		public int getIndex()
		{
			return Index;
		}
	}

	/**
	 * This class is the Phidget Weight Change Event Argument Class. 
	 */
	public class WeightChangeEventArgs: EventArgs
	{
		private double newVal;

		public WeightChangeEventArgs(double newVal)
		{
			this.newVal = newVal;
		}
		
		/**
		 * Returns the new weight value read by the weight sensor
		 * @return The new weight value read by the weight sensor
		 */
		public double getWeight()
		{
			return newVal;
		}
	}
}
