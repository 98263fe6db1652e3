// Stand-in for GroupLab.Phidgets' device classes (InterfaceKit, RFID, Servo, TextLCD, Encoder, MotorControl) and their
// inputs, outputs, sensors, motors and encoders. Setting PhidgetDevice binds an object to a device of the simulated USB
// bus (see PhidgetManager.cs); the device's changes raise the object's events, and what the object sets (outputs, servo
// positions, the display) changes the device and is printed on the console.
using System;
using System.Collections.ObjectModel;

namespace GroupLab.Phidgets
{
	#region base
	/// <summary>What every device class has: its device, Attach and Attached.</summary>
	public abstract class PhidgetBase
	{
		private Interop.PhidgetDevice phidgetDevice;

		public event EventHandler Attach;

		public Interop.PhidgetDevice PhidgetDevice
		{
			get { return phidgetDevice; }
			set
			{
				if (phidgetDevice != null)
					phidgetDevice.Unbind(this);
				phidgetDevice = value;
				value.Bind(this);
			}
		}

		public bool Attached
		{
			get { return phidgetDevice != null && phidgetDevice.Attached; }
		}

		internal void OnAttach() { Events.Raise(Attach, this, EventArgs.Empty); }
		internal virtual void OnInputChange(int index, bool state) {}
		internal virtual void OnOutputChange(int index, bool state) {}
		internal virtual void OnSensorChange(int index, int value) {}
		internal virtual void OnTag(string tag) {}
		internal virtual void OnPositionChange(int index, float position) {}
		internal virtual void OnEncoderChange(int index, int displacement, int time) {}
		internal virtual void OnMotorChange(int index, int speed) {}
	}
	#endregion

	#region inputs, outputs, sensors, motors, encoders
	public class Input
	{
		internal bool state;
		public bool State { get { return state; } }
	}

	public class Output
	{
		private Interop.PhidgetDevice device;
		private int index;
		private bool state;

		internal Output(Interop.PhidgetDevice device, int index)
		{
			this.device = device;
			this.index = index;
		}

		public bool State
		{
			get { return state; }
			set
			{
				device.Print("output " + index + " = " + value);
				if (state == value)
					return;
				state = value;
				device.Raise(p => p.OnOutputChange(index, value));
			}
		}
	}

	public class Sensor
	{
		internal int value;
		public int Value { get { return value; } }
	}

	public class ServoMotor
	{
		private Interop.PhidgetDevice device;
		private int index;
		private float position;

		internal ServoMotor(Interop.PhidgetDevice device, int index)
		{
			this.device = device;
			this.index = index;
		}

		public float Position
		{
			get { return position; }
			set
			{
				device.Print("servo " + index + " = " + value);
				Move(value);
			}
		}

		/// <summary>The servo reaches a position: PositionChange if it moved.</summary>
		internal void Move(float value)
		{
			if (position == value)
				return;
			position = value;
			device.Raise(p => p.OnPositionChange(index, value));
		}
	}

	public class EncoderChannel
	{
		internal int position;
		internal DateTime changed = DateTime.Now;
		public int Position { get { return position; } }
	}

	public class Motor
	{
		internal int speed;
		internal int acceleration;
		public int Speed { get { return speed; } }
		public int Acceleration { get { return acceleration; } }
	}
	#endregion

	#region devices
	public class InterfaceKit : PhidgetBase
	{
		public event BitStateChangeEventHandler InputChange;
		public event BitStateChangeEventHandler OutputChange;
		public event IndexSensorChangeEventHandler SensorChange;

		public ReadOnlyCollection<Input> Inputs { get { return Array.AsReadOnly(PhidgetDevice.Inputs); } }
		public ReadOnlyCollection<Output> Outputs { get { return Array.AsReadOnly(PhidgetDevice.Outputs); } }
		public ReadOnlyCollection<Sensor> Sensors { get { return Array.AsReadOnly(PhidgetDevice.Sensors); } }

		internal override void OnInputChange(int index, bool state) { Events.Raise(InputChange, this, new BitStateChangeEventArgs(index, state)); }
		internal override void OnOutputChange(int index, bool state) { Events.Raise(OutputChange, this, new BitStateChangeEventArgs(index, state)); }
		internal override void OnSensorChange(int index, int value) { Events.Raise(SensorChange, this, new IndexSensorChangeEventArgs(index, value)); }
	}

	public class RFID : PhidgetBase
	{
		public event RFIDTagEventHandler Tag;
		public event BitStateChangeEventHandler OutputChange;

		public ReadOnlyCollection<Output> Outputs { get { return Array.AsReadOnly(PhidgetDevice.Outputs); } }

		internal override void OnTag(string tag) { Events.Raise(Tag, this, new RFIDTagEventArgs(tag)); }
		internal override void OnOutputChange(int index, bool state) { Events.Raise(OutputChange, this, new BitStateChangeEventArgs(index, state)); }
	}

	public class Servo : PhidgetBase
	{
		public event ServoEventHandler PositionChange;

		public ReadOnlyCollection<ServoMotor> Motors { get { return Array.AsReadOnly(PhidgetDevice.Servos); } }

		internal override void OnPositionChange(int index, float position) { Events.Raise(PositionChange, this, new ServoEventArgs(index, position)); }
	}

	public class TextLCD : PhidgetBase
	{
		public string Display
		{
			get { return PhidgetDevice.Display; }
			set
			{
				PhidgetDevice.Display = value;
				PhidgetDevice.Print("display = " + value);
			}
		}

		public bool Backlight
		{
			get { return PhidgetDevice.Backlight; }
			set
			{
				PhidgetDevice.Backlight = value;
				PhidgetDevice.Print("backlight = " + value);
			}
		}

		public bool CursorBlink
		{
			get { return PhidgetDevice.CursorBlink; }
			set
			{
				PhidgetDevice.CursorBlink = value;
				PhidgetDevice.Print("cursorblink = " + value);
			}
		}

		public int NumColumns { get { return PhidgetDevice.Columns; } }
		public int NumRows { get { return PhidgetDevice.Rows; } }
	}

	public class Encoder : PhidgetBase
	{
		public event BitStateChangeEventHandler InputChange;
		public event EncoderPositionChangeEventHandler PositionChange;

		public ReadOnlyCollection<Input> Inputs { get { return Array.AsReadOnly(PhidgetDevice.Inputs); } }
		public ReadOnlyCollection<EncoderChannel> Encoders { get { return Array.AsReadOnly(PhidgetDevice.Encoders); } }

		internal override void OnInputChange(int index, bool state) { Events.Raise(InputChange, this, new BitStateChangeEventArgs(index, state)); }
		internal override void OnEncoderChange(int index, int displacement, int time) { Events.Raise(PositionChange, this, new EncoderPositionChangeEventArgs(index, displacement, time)); }
	}

	public class MotorControl : PhidgetBase
	{
		public event BitStateChangeEventHandler InputChange;
		public event IndexSensorChangeEventHandler MotorChange;

		/// <summary>The simulated motors report no torque: this event is never raised.</summary>
		public event IndexSensorChangeEventHandler TorqueChange { add {} remove {} }

		public ReadOnlyCollection<Input> Inputs { get { return Array.AsReadOnly(PhidgetDevice.Inputs); } }
		public ReadOnlyCollection<Motor> Motors { get { return Array.AsReadOnly(PhidgetDevice.Motors); } }

		internal override void OnInputChange(int index, bool state) { Events.Raise(InputChange, this, new BitStateChangeEventArgs(index, state)); }
		internal override void OnMotorChange(int index, int speed) { Events.Raise(MotorChange, this, new IndexSensorChangeEventArgs(index, speed)); }
	}
	#endregion
}
