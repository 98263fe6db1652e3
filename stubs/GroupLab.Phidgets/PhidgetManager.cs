// Stand-in for GroupLab.Phidgets' PhidgetManager, which reports the Phidgets that come and go on this machine's USB
// bus. The bus is simulated: the first Enabled = true in a process starts it listening on 127.0.0.1, port
// PHIDGETS_SIM_PORT (default 5051; 0 takes a free port, printed on the console), for one command a line, each answered
// with "ok" or "error: <reason>":
//   attach <name> <serial> <version> [inputs=N] [outputs=N] [sensors=N] [motors=N] [encoders=N] [rows=N] [columns=N]
//   detach <serial>
//   input <serial> <index> true|false        sensor <serial> <index> <value>      tag <serial> <tag>
//   servo <serial> <index> <position>        encoder <serial> <index> <position>  motor <serial> <index> <speed>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GroupLab.Phidgets
{
	public class PhidgetManager
	{
		#region events
		public event PhidgetManagerEventHandler Attach;
		public event PhidgetManagerEventHandler Detach;
		public event PhidgetErrorEventHandler Error;

		internal void OnAttach(Interop.PhidgetDevice device) { Events.Raise(Attach, this, new PhidgetManagerEventArgs(device)); }
		internal void OnDetach(Interop.PhidgetDevice device) { Events.Raise(Detach, this, new PhidgetManagerEventArgs(device)); }
		internal void OnError(string description) { Events.Raise(Error, this, new PhidgetErrorEventArgs(description)); }
		#endregion

		#region enabling
		private bool enabled;

		/// <summary>true: Attach for each device on the bus, then Attach and Detach as they come and go.</summary>
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				if (value)
					Bus.Add(this);
				else
					Bus.Remove(this);
			}
		}
		#endregion
	}

	/// <summary>The simulated USB bus: its devices, the enabled managers, and the TCP port that drives it.</summary>
	internal static class Bus
	{
		#region state
		private static readonly object sync = new object();
		private static List<Interop.PhidgetDevice> devices = new List<Interop.PhidgetDevice>();
		private static List<PhidgetManager> managers = new List<PhidgetManager>();
		private static TcpListener listener;
		#endregion

		#region managers
		internal static void Add(PhidgetManager manager)
		{
			string error = null;
			Interop.PhidgetDevice[] attached;
			lock (sync)
			{
				if (listener == null)
					error = Listen();
				managers.Add(manager);
				attached = devices.ToArray();
			}
			if (error != null)
				manager.OnError(error);
			foreach (Interop.PhidgetDevice device in attached)
				manager.OnAttach(device);
		}

		internal static void Remove(PhidgetManager manager)
		{
			lock (sync)
				managers.Remove(manager);
		}

		private static PhidgetManager[] Managers()
		{
			lock (sync)
				return managers.ToArray();
		}
		#endregion

		#region the port
		private static string Listen()
		{
			string port = Environment.GetEnvironmentVariable("PHIDGETS_SIM_PORT") ?? "5051";
			try
			{
				TcpListener l = new TcpListener(IPAddress.Loopback, int.Parse(port));
				l.Start();
				listener = l;
			}
			catch (Exception e)
			{
				return "simulated USB bus: cannot listen on 127.0.0.1:" + port + ": " + e.Message;
			}
			Console.WriteLine("GroupLab.Phidgets: simulated USB bus on 127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port);
			new Thread(Accept) { IsBackground = true }.Start();
			return null;
		}

		private static void Accept()
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		private static void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					StreamReader reader = new StreamReader(client.GetStream());
					StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
					string line;
					while ((line = reader.ReadLine()) != null)
						writer.WriteLine(Execute(line));
				}
				catch (IOException)
				{
					// the script went away
				}
			}
		}
		#endregion

		#region commands
		private static string Execute(string line)
		{
			string[] w = line.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (w[0])
				{
					case "attach": Plug(w); break;
					case "detach": Unplug(Find(w[1])); break;
					case "input": ChangeInput(Find(w[1]), int.Parse(w[2]), bool.Parse(w[3])); break;
					case "sensor": ChangeSensor(Find(w[1]), int.Parse(w[2]), int.Parse(w[3])); break;
					case "tag": Find(w[1]).Raise(p => p.OnTag(w[2])); break;
					case "servo": Find(w[1]).Servos[int.Parse(w[2])].Move(float.Parse(w[3], CultureInfo.InvariantCulture)); break;
					case "encoder": ChangeEncoder(Find(w[1]), int.Parse(w[2]), int.Parse(w[3])); break;
					case "motor": ChangeMotor(Find(w[1]), int.Parse(w[2]), int.Parse(w[3])); break;
					default: return "error: unknown command " + w[0];
				}
				return "ok";
			}
			catch (Exception e)
			{
				return "error: " + e.Message;
			}
		}

		/// <summary>The attached device with this serial number.</summary>
		private static Interop.PhidgetDevice Find(string serial)
		{
			int serialNumber = int.Parse(serial);
			lock (sync)
			{
				Interop.PhidgetDevice device = devices.Find(d => d.SerialNumber == serialNumber);
				if (device == null)
					throw new InvalidOperationException("no attached device " + serialNumber);
				return device;
			}
		}

		/// <summary>
		/// Plugs a device in: Attach on the managers, then on the objects that their handlers bound to it. A device
		/// plugged in again is a new PhidgetDevice; the objects bound to the old one stay detached.
		/// </summary>
		private static void Plug(string[] w)
		{
			Interop.PhidgetDevice device = new Interop.PhidgetDevice(w);
			lock (sync)
			{
				if (devices.Exists(d => d.SerialNumber == device.SerialNumber))
					throw new InvalidOperationException(device.SerialNumber + " is attached already");
				devices.Add(device);
			}
			foreach (PhidgetManager manager in Managers())
				manager.OnAttach(device);
			device.Raise(p => p.OnAttach());
		}

		private static void Unplug(Interop.PhidgetDevice device)
		{
			lock (sync)
				devices.Remove(device);
			device.Attached = false;
			foreach (PhidgetManager manager in Managers())
				manager.OnDetach(device);
		}

		private static void ChangeInput(Interop.PhidgetDevice device, int index, bool state)
		{
			if (device.Inputs[index].state == state)
				return;
			device.Inputs[index].state = state;
			device.Raise(p => p.OnInputChange(index, state));
		}

		private static void ChangeSensor(Interop.PhidgetDevice device, int index, int value)
		{
			if (device.Sensors[index].value == value)
				return;
			device.Sensors[index].value = value;
			device.Raise(p => p.OnSensorChange(index, value));
		}

		private static void ChangeEncoder(Interop.PhidgetDevice device, int index, int position)
		{
			EncoderChannel encoder = device.Encoders[index];
			if (encoder.position == position)
				return;
			int displacement = position - encoder.position;
			int time = (int) (DateTime.Now - encoder.changed).TotalMilliseconds;
			encoder.position = position;
			encoder.changed = DateTime.Now;
			device.Raise(p => p.OnEncoderChange(index, displacement, time));
		}

		private static void ChangeMotor(Interop.PhidgetDevice device, int index, int speed)
		{
			if (device.Motors[index].speed == speed)
				return;
			device.Motors[index].speed = speed;
			device.Raise(p => p.OnMotorChange(index, speed));
		}
		#endregion
	}
}
