// Stand-in for GroupLab.Phidgets.Interop's PhidgetDevice: one Phidget on the simulated USB bus (see PhidgetManager.cs),
// with what it is and the state of its inputs, outputs, sensors, motors, encoders and display.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GroupLab.Phidgets.Interop
{
	public class PhidgetDevice
	{
		#region state
		internal Input[] Inputs;
		internal Output[] Outputs;
		internal Sensor[] Sensors;
		internal ServoMotor[] Servos;
		internal EncoderChannel[] Encoders;
		internal Motor[] Motors;
		internal string Display;
		internal bool Backlight;
		internal bool CursorBlink;
		internal int Rows;
		internal int Columns;
		private List<PhidgetBase> bound = new List<PhidgetBase>();
		#endregion

		#region what it is
		public string Name { get; }
		public int SerialNumber { get; }
		public bool Attached { get; internal set; }
		public float Version { get; }
		#endregion

		#region plugging in
		/// <summary>
		/// A device plugged in, from an attach line: attach name serial version [count=N ...]; every input, output,
		/// sensor, position and speed starts at false or 0, the display empty.
		/// </summary>
		internal PhidgetDevice(string[] words)
		{
			int inputs = 0, outputs = 0, sensors = 0, motors = 0, encoders = 0, rows = 0, columns = 0;
			for (int i = 4; i < words.Length; i++)
			{
				string[] pair = words[i].Split('=');
				int n = int.Parse(pair[1]);
				switch (pair[0])
				{
					case "inputs": inputs = n; break;
					case "outputs": outputs = n; break;
					case "sensors": sensors = n; break;
					case "motors": motors = n; break;
					case "encoders": encoders = n; break;
					case "rows": rows = n; break;
					case "columns": columns = n; break;
					default: throw new InvalidOperationException("unknown count " + pair[0]);
				}
			}
			Name = words[1];
			SerialNumber = int.Parse(words[2]);
			Version = float.Parse(words[3], CultureInfo.InvariantCulture);
			Inputs = Make(inputs, i => new Input());
			Outputs = Make(outputs, i => new Output(this, i));
			Sensors = Make(sensors, i => new Sensor());
			Servos = Make(motors, i => new ServoMotor(this, i));
			Motors = Make(motors, i => new Motor());
			Encoders = Make(encoders, i => new EncoderChannel());
			Rows = rows;
			Columns = columns;
			Display = "";
			Attached = true;
		}

		private static T[] Make<T>(int count, Func<int, T> make)
		{
			T[] items = new T[count];
			for (int i = 0; i < count; i++)
				items[i] = make(i);
			return items;
		}
		#endregion

		#region the objects bound to it
		internal void Bind(PhidgetBase phidget)
		{
			lock (bound)
				bound.Add(phidget);
		}

		internal void Unbind(PhidgetBase phidget)
		{
			lock (bound)
				bound.Remove(phidget);
		}

		/// <summary>Raises an event on every object bound to this device.</summary>
		internal void Raise(Action<PhidgetBase> raise)
		{
			PhidgetBase[] phidgets;
			lock (bound)
				phidgets = bound.ToArray();
			foreach (PhidgetBase phidget in phidgets)
				raise(phidget);
		}

		/// <summary>Shows an actuator call on the console.</summary>
		internal void Print(string what)
		{
			Console.WriteLine("GroupLab.Phidgets: " + Name + " " + SerialNumber + " " + what);
		}
		#endregion
	}
}
