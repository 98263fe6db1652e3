// Example for PhidgetsNET: opens a remote PhidgetInterfaceKit through a Phidget web service, prints its Attach, input
// and sensor changes and switches output 0 on once attached; Enter closes it.
// Usage: RemoteInterfaceKit <host> <port> <serial or -1> <password>
using System;
using PhidgetsNET;

namespace RemoteInterfaceKit
{
	class Program
	{
		/// <summary>
		/// The one kit that Main and every event handler use, so the handlers can query the device
		/// that raised the event.
		/// </summary>
		private static PhidgetInterfaceKit kit = new PhidgetInterfaceKit();

		#region static void Main(string[] args)
		static void Main(string[] args)
		{
			// Handlers are hooked before OpenRemoteIP, so they are in place for any event raised
			// once the open succeeds.
			kit.Attach += new AttachEventHandler(kit_Attach);
			kit.Detach += new DetachEventHandler(kit_Detach);
			kit.Error += new ErrorEventHandler(kit_Error);
			kit.InputChange += new InputChangeEventHandler(kit_InputChange);
			kit.SensorChange += new SensorChangeEventHandler(kit_SensorChange);
			// args[0] is the host, args[1] the port, args[2] the serial (-1 in the usage line) and
			// args[3] the password. A nonzero result ends Main at once, without waiting or calling
			// Close.
			if (kit.OpenRemoteIP(args[0], int.Parse(args[1]), int.Parse(args[2]), args[3]) != 0)
				return;
			// Main blocks here until Enter while the handlers print events; Close runs only after
			// that.
			Console.ReadLine();
			kit.Close();
		}
		#endregion

		#region private static void kit_Attach(object sender, AttachEventArgs e)
		private static void kit_Attach(object sender, AttachEventArgs e)
		{
			Console.WriteLine("Attach: " + kit.GetDeviceType() + " serial " + kit.GetSerialNumber() + ", " + kit.GetNumInputs()
				+ " inputs, " + kit.GetNumOutputs() + " outputs, " + kit.GetNumSensors() + " sensors");
			// Runs on every Attach, so output 0 is switched on again after a detach and reattach.
			kit.SetOutputState(0, true);
		}
		#endregion

		#region private static void kit_Detach(object sender, DetachEventArgs e)
		private static void kit_Detach(object sender, DetachEventArgs e)
		{
			Console.WriteLine("Detach");
		}
		#endregion

		#region private static void kit_Error(object sender, ErrorEventArgs e)
		private static void kit_Error(object sender, ErrorEventArgs e)
		{
			Console.WriteLine("Error " + e.getCode() + ": " + e.getError());
		}
		#endregion

		#region private static void kit_InputChange(object sender, InputChangeEventArgs e)
		private static void kit_InputChange(object sender, InputChangeEventArgs e)
		{
			Console.WriteLine("Input " + e.getIndex() + ": " + e.getState());
		}
		#endregion

		#region private static void kit_SensorChange(object sender, SensorChangeEventArgs e)
		private static void kit_SensorChange(object sender, SensorChangeEventArgs e)
		{
			Console.WriteLine("Sensor " + e.getIndex() + ": " + e.getSensorValue());
		}
		#endregion
	}
}
