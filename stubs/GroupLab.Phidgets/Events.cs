// Stand-in for GroupLab.Phidgets' event handlers and event arguments: those that the connector's handlers take.
using System;
using System.ComponentModel;

namespace GroupLab.Phidgets
{
	#region handlers
	public delegate void PhidgetManagerEventHandler(object sender, PhidgetManagerEventArgs e);
	public delegate void PhidgetErrorEventHandler(object sender, PhidgetErrorEventArgs e);
	public delegate void BitStateChangeEventHandler(object sender, BitStateChangeEventArgs e);
	public delegate void IndexSensorChangeEventHandler(object sender, IndexSensorChangeEventArgs e);
	public delegate void RFIDTagEventHandler(object sender, RFIDTagEventArgs e);
	public delegate void ServoEventHandler(object sender, ServoEventArgs e);
	public delegate void EncoderPositionChangeEventHandler(object sender, EncoderPositionChangeEventArgs e);
	#endregion

	#region arguments
	public class PhidgetManagerEventArgs : EventArgs
	{
		internal PhidgetManagerEventArgs(Interop.PhidgetDevice phidgetDevice) { PhidgetDevice = phidgetDevice; }
		public Interop.PhidgetDevice PhidgetDevice { get; }
	}

	public class PhidgetErrorEventArgs : EventArgs
	{
		internal PhidgetErrorEventArgs(string description) { Description = description; }
		public string Description { get; }
	}

	public class BitStateChangeEventArgs : EventArgs
	{
		internal BitStateChangeEventArgs(int index, bool state) { Index = index; State = state; }
		public int Index { get; }
		public bool State { get; }
	}

	public class IndexSensorChangeEventArgs : EventArgs
	{
		internal IndexSensorChangeEventArgs(int index, int value) { Index = index; Value = value; }
		public int Index { get; }
		public int Value { get; }
	}

	public class RFIDTagEventArgs : EventArgs
	{
		internal RFIDTagEventArgs(string tag) { Tag = tag; }
		public string Tag { get; }
	}

	public class ServoEventArgs : EventArgs
	{
		internal ServoEventArgs(int index, float position) { Index = index; Position = position; }
		public int Index { get; }
		public float Position { get; }
	}

	public class EncoderPositionChangeEventArgs : EventArgs
	{
		internal EncoderPositionChangeEventArgs(int index, int encoderDisplacement, int time)
		{
			Index = index;
			EncoderDisplacement = encoderDisplacement;
			Time = time;
		}
		public int Index { get; }
		/// <summary>The change of position since the last event.</summary>
		public int EncoderDisplacement { get; }
		/// <summary>Milliseconds since the last change of this encoder (or since the device attached).</summary>
		public int Time { get; }
	}
	#endregion

	#region raising
	internal static class Events
	{
		/// <summary>
		/// Calls each handler of an event; a handler whose target is a control that needs it is called on the
		/// control's thread, as PhidgetsNET's Phidget does. A handler that throws is reported on the console.
		/// </summary>
		internal static void Raise(Delegate handlers, object sender, EventArgs e)
		{
			if (handlers == null)
				return;
			foreach (Delegate handler in handlers.GetInvocationList())
			{
				ISynchronizeInvoke syncer = handler.Target as ISynchronizeInvoke;
				try
				{
					if (syncer != null && syncer.InvokeRequired)
						syncer.Invoke(handler, new object[] {sender, e});
					else
						handler.DynamicInvoke(sender, e);
				}
				catch (Exception ex)
				{
					Console.WriteLine("GroupLab.Phidgets: an event handler threw " + ex.GetBaseException());
				}
			}
		}
	}
	#endregion
}
