/*
 * Each test runs PhidgetsNET's device classes against a Phidget web service Server listening on a
 * free loopback port. The device events and the lines the service prints all go into one queue, so
 * a test can assert the exact order in which they happen. A test attaches devices with
 * server.Command, opens them with OpenRemoteIP, and then either sends readings with "send" or
 * calls setters. Each setter must be answered by a line from the service.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using PhidgetWebService;
using Xunit;

namespace PhidgetsNET.Tests
{
	/** PhidgetsNET's classes against the stand-in Phidget web service on a free loopback port. */
	public class PhidgetsNETTests : IDisposable
	{
		/** What a test sees, in order: the phidgets' events and the lines that the service prints. */
		private BlockingCollection<string> seen = new BlockingCollection<string>();
		/// <summary>
		/// Every test gets a new instance, so each test has a service of its own that holds only
		/// the devices that test attaches.
		/// </summary>
		private Server server;

		#region public PhidgetsNETTests()
		public PhidgetsNETTests()
		{
			// Port 0 makes the server take a free port, which the tests read back from
			// server.Port. Clients must give "pw" to be authorised. The Lines writer turns each
			// line the service prints into an entry in seen.
			server = new Server(IPAddress.Loopback, 0, "pw", 1, new Lines(seen));
		}
		#endregion

		#region public void Dispose()
		public void Dispose()
		{
			// Stops the service when each test ends, so open clients lose their connection and the
			// port is released.
			server.Stop();
		}
		#endregion

		#region public void ManagerListsDevicesAndRaisesAttachAndDetach()
		[Fact]
		public void ManagerListsDevicesAndRaisesAttachAndDetach()
		{
			server.Command("attach PhidgetInterfaceKit 3 2 1234 825");
			PhidgetManager manager = new PhidgetManager();
			Watch(manager);
			// The manager is watched before it is opened, so the Attach for the device that is
			// already attached is not missed. A return value of 0 means the open succeeded.
			Assert.Equal(0, manager.OpenRemoteIP("127.0.0.1", server.Port, "pw"));
			Assert.Equal("Attach PhidgetInterfaceKit 1234", Next());
			server.Command("attach PhidgetServo 4 0 77 300");
			Assert.Equal("Attach PhidgetServo 77", Next());
			server.Command("detach 1234");
			Assert.Equal("Detach PhidgetInterfaceKit 1234", Next());
			// After 1234 detaches, the servo (serial 77) is the only device left, so it is at
			// index 0.
			Assert.Equal(77, ((Phidget)manager.getPhidgets()[0]).GetSerialNumber());
			// The attach line for serial 77 ended in 300, and that value appears in the manager's
			// text.
			Assert.Equal("PhidgetServo - 300\n", manager.ToString());
			manager.Close();
			// Closing the manager raises a Detach on the manager itself, which Name reports as
			// "manager".
			Assert.Equal("Detach manager", Next());
		}
		#endregion

		#region public void WrongPasswordAndMissingDeviceRaiseError()
		[Fact]
		public void WrongPasswordAndMissingDeviceRaiseError()
		{
			server.Command("attach PhidgetInterfaceKit 3 2 1234 825");
			PhidgetInterfaceKit kit = new PhidgetInterfaceKit();
			Watch(kit);
			kit.OpenRemoteIP("127.0.0.1", server.Port, 1234, "wrong");
			// Both failures come back as Error events with a code and a message, not as
			// exceptions, and each open call's return value is ignored.
			Assert.Equal("Error 10 Authorization Failed.", Next());
			PhidgetInterfaceKit other = new PhidgetInterfaceKit();
			Watch(other);
			other.OpenRemoteIP("127.0.0.1", server.Port, 99, "pw");
			Assert.Equal("Error 1 A phidget matching the type and or serial number could not be found.", Next());
		}
		#endregion

		#region public void InterfaceKitRaisesChangesAndSetsOutputs()
		[Fact]
		public void InterfaceKitRaisesChangesAndSetsOutputs()
		{
			PhidgetInterfaceKit kit = new PhidgetInterfaceKit();
			Open(kit, kit.OpenRemoteIP, "PhidgetInterfaceKit 3 2 1234 825");
			Assert.Equal(new int[] {8, 8, 8}, new int[] {kit.GetNumInputs(), kit.GetNumOutputs(), kit.GetNumSensors()});
			server.Command("send 1234 0000000001000000500000000000000000000000");
			// The test expects this one reading to raise these events, in this order: input 1 on,
			// sensor 0 at 500, then sensors 1 to 7 at 0.
			Assert.Equal("Input 1 True", Next());
			Assert.Equal("Sensor 0 500", Next());
			for (int i = 1; i < 8; i++)
				Assert.Equal("Sensor " + i + " 0", Next());
			kit.SetOutputState(0, true);
			// An output setter raises no event. The only sign of it is the command line that the
			// service prints, prefixed with the device's serial number.
			Assert.Equal("1234: 3,0,1", Next());
			kit.SetRatiometric(true);
			Assert.Equal("1234: 3,99,1", Next());
		}
		#endregion

		#region public void OtherDevicesRaiseChangesAndTakeCommands()
		[Fact]
		public void OtherDevicesRaiseChangesAndTakeCommands()
		{
			PhidgetServo servo = new PhidgetServo();
			Open(servo, servo.OpenRemoteIP, "PhidgetServo 4 0 1 300");
			servo.SetMotorPosition(3, 90.5);
			Assert.Equal("1: 3,3,90.5", Next());
			PhidgetLED led = new PhidgetLED();
			Open(led, led.OpenRemoteIP, "PhidgetLED 13 12 2 300");
			led.SetDiscreteLED(63, 80);
			Assert.Equal("2: 3,63,80", Next());
			PhidgetMotorControl motor = new PhidgetMotorControl();
			Open(motor, motor.OpenRemoteIP, "PhidgetMotorControl 11 14 3 300");
			server.Command("send 3 0001,50,-20");
			// C# evaluates the operands of + from left to right, so joining the Next calls keeps
			// their order and makes one failure message show all three.
			Assert.Equal("Input 3 True|Motor 0 50|Motor 1 -20", Next() + "|" + Next() + "|" + Next());
			motor.SetMotorSpeed(1, 30);
			motor.SetAcceleration(0, 20);
			Assert.Equal("3: 3,1,0,30|3: 3,0,1,20", Next() + "|" + Next());
			PhidgetRFID rfid = new PhidgetRFID();
			Open(rfid, rfid.OpenRemoteIP, "PhidgetRFID 7 26 4 300");
			server.Command("send 4 0100,0102abcd");
			Assert.Equal("Tag 0102abcd", Next());
			Assert.True(rfid.GetOutputState(1));
			rfid.SetOutputState(2, true);
			Assert.Equal("4: 3,2,1", Next());
			PhidgetPHSensor ph = new PhidgetPHSensor();
			Open(ph, ph.OpenRemoteIP, "PhidgetPHSensor 19 23 5 300");
			server.Command("send 5 7.5");
			Assert.Equal("PH 7.5", Next());
			PhidgetTemperatureSensor temperature = new PhidgetTemperatureSensor();
			Open(temperature, temperature.OpenRemoteIP, "PhidgetTemperatureSensor 16 15 6 300");
			server.Command("send 6 20,30.5");
			Assert.Equal("Temperature 0 20|Temperature 1 30.5", Next() + "|" + Next());
			PhidgetAccelerometer accelerometer = new PhidgetAccelerometer();
			Open(accelerometer, accelerometer.OpenRemoteIP, "PhidgetAccelerometer 17 7 7 300");
			server.Command("send 7 0.5,-0.25");
			Assert.Equal("Acceleration 0 0.5|Acceleration 1 -0.25", Next() + "|" + Next());
			PhidgetEncoder encoder = new PhidgetEncoder();
			Open(encoder, encoder.OpenRemoteIP, "PhidgetEncoder 14 17 8 300");
			server.Command("send 8 1,100,5");
			Assert.Equal("Input 0 True|Position 0 100 5", Next() + "|" + Next());
		}
		#endregion

		#region public void DecimalPointsAreReadInAnyCulture()
		[Fact]
		public void DecimalPointsAreReadInAnyCulture()
		{
			// de-DE uses a comma as its decimal separator. Setting the default culture makes
			// threads that start afterwards parse with it. The readings "0.5" and "7.5" are then
			// read correctly only if the parser does not depend on the culture.
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
			try
			{
				PhidgetAccelerometer accelerometer = new PhidgetAccelerometer();
				Open(accelerometer, accelerometer.OpenRemoteIP, "PhidgetAccelerometer 17 7 7 300");
				server.Command("send 7 0.5,-0.25");
				// The events are taken only to wait until the reading has arrived, so the getter
				// below sees it.
				Next();
				Next();
				Assert.Equal(-0.25, accelerometer.GetAcceleration(1));
				PhidgetPHSensor ph = new PhidgetPHSensor();
				Open(ph, ph.OpenRemoteIP, "PhidgetPHSensor 19 23 5 300");
				server.Command("send 5 7.5");
				Next();
				Assert.Equal(7.5, ph.GetPH());
				PhidgetTemperatureSensor temperature = new PhidgetTemperatureSensor();
				Open(temperature, temperature.OpenRemoteIP, "PhidgetTemperatureSensor 16 15 6 300");
				server.Command("send 6 20,30.5");
				Next();
				Next();
				Assert.Equal(30.5, temperature.GetTemperature(1));
			}
			finally
			{
				// Setting null restores the default culture, even when an assertion fails.
				CultureInfo.DefaultThreadCurrentCulture = null;
			}
		}
		#endregion

		#region public void SensorValuesAreNormalisedAndClamped(int raw, int normalised)
		/// <summary>
		/// The readings are scaled from the range 100 to 600 onto 0 to 1000 and clamped. For
		/// example, 350 gives (350 − 100) / 500 × 1000 = 500. A reading of 50 is below the range
		/// and gives 0. A reading of 900 is above it and gives 1000.
		/// </summary>
		[Theory]
		[InlineData(350, 500)]
		[InlineData(50, 0)]
		[InlineData(900, 1000)]
		public void SensorValuesAreNormalisedAndClamped(int raw, int normalised)
		{
			PhidgetInterfaceKit kit = new PhidgetInterfaceKit();
			Open(kit, kit.OpenRemoteIP, "PhidgetInterfaceKit 3 28 1234 825");
			kit.SetSensorNormalizeMinimum(0, 100);
			kit.SetSensorNormalizeMaximum(0, 600);
			// raw.ToString("000") pads the number to three digits, so 50 is sent as "00050".
			server.Command("send 1234 00" + raw.ToString("000"));
			Assert.Equal("Sensor 0 " + normalised, Next());
		}
		#endregion

		#region public void ChangesAreRaisedOnlyPastTheirTrigger()
		[Fact]
		public void ChangesAreRaisedOnlyPastTheirTrigger()
		{
			PhidgetInterfaceKit kit = new PhidgetInterfaceKit();
			Open(kit, kit.OpenRemoteIP, "PhidgetInterfaceKit 3 28 1234 825");
			server.Command("send 1234 00500");
			server.Command("send 1234 10509");
			server.Command("send 1234 10510");
			// Sensor 0 moving from 500 to 509 raises no event, but moving to 510 does. In the same
			// message as 509, input 0 turns on and is raised on its own.
			Assert.Equal("Sensor 0 500|Input 0 True|Sensor 0 510", Next() + "|" + Next() + "|" + Next());
			PhidgetPHSensor ph = new PhidgetPHSensor();
			Open(ph, ph.OpenRemoteIP, "PhidgetPHSensor 19 23 5 300");
			server.Command("send 5 7");
			server.Command("send 5 7.4");
			server.Command("send 5 6.5");
			// The change from 7 to 7.4 stays within the trigger, so no event is raised. The change
			// from 7 to 6.5 goes past it.
			Assert.Equal("PH 7|PH 6.5", Next() + "|" + Next());
			PhidgetTemperatureSensor temperature = new PhidgetTemperatureSensor();
			Open(temperature, temperature.OpenRemoteIP, "PhidgetTemperatureSensor 16 15 6 300");
			server.Command("send 6 20,0");
			server.Command("send 6 24,0");
			server.Command("send 6 25,0");
			// The first reading on each sensor is always raised. After that, 20 to 24 raises
			// nothing and 20 to 25 is raised.
			Assert.Equal("Temperature 0 20|Temperature 1 0|Temperature 0 25", Next() + "|" + Next() + "|" + Next());
		}
		#endregion

		#region public void ImperialGivesFahrenheitWithTheTriggerInCelsius()
		[Fact]
		public void ImperialGivesFahrenheitWithTheTriggerInCelsius()
		{
			PhidgetTemperatureSensor temperature = new PhidgetTemperatureSensor();
			Open(temperature, temperature.OpenRemoteIP, "PhidgetTemperatureSensor 16 15 6 300");
			temperature.SetUseImperial(true);
			server.Command("send 6 20,100");
			server.Command("send 6 24,100");
			server.Command("send 6 25,110");
			// The values are converted to Fahrenheit: 20 °C becomes 68, 100 °C becomes 212, 25 °C
			// becomes 77, and 110 °C becomes 230. The step from 20 to 24 °C is 7.2 degrees
			// Fahrenheit, yet it raises nothing, because the trigger is compared in Celsius.
			Assert.Equal("Temperature 0 68|Temperature 1 212|Temperature 0 77|Temperature 1 230", Next() + "|" + Next() + "|" + Next() + "|" + Next());
			// The getter returns Fahrenheit as well.
			Assert.Equal(77, temperature.GetTemperature(0));
		}
		#endregion

		#region private void Open(Phidget p, Func<string, int, int, string, int> open, string device)
		/** Attaches "<name> <type> <row> <serial> <version>" at the service, opens it and waits for its Attach. */
		private void Open(Phidget p, Func<string, int, int, string, int> open, string device)
		{
			// The fields are split on spaces, and w[3] is the serial number. For example,
			// "PhidgetServo 4 0 1 300" gives serial 1, so the expected event is "Attach
			// PhidgetServo 1".
			string[] w = device.Split(' ');
			server.Command("attach " + device);
			// Handlers are attached before the open, so the Attach raised during or right after
			// opening reaches seen.
			Watch(p);
			Assert.Equal(0, open("127.0.0.1", server.Port, int.Parse(w[3]), "pw"));
			Assert.Equal("Attach " + w[0] + " " + w[3], Next());
		}
		#endregion

		#region private void Watch(Phidget p)
		/** Puts the events of p into seen. */
		private void Watch(Phidget p)
		{
			p.Attach += (s, e) => Add("Attach", Name(e.getPhidget()));
			p.Detach += (s, e) => Add("Detach", Name(e.getPhidget()));
			p.Error += (s, e) => Add("Error", e.getCode(), e.getError());
			// One handler is shared by the three device types that have inputs. Each type exposes
			// InputChange separately, so the handler is added to each one.
			InputChangeEventHandler input = (s, e) => Add("Input", e.getIndex(), e.getState());
			if (p is PhidgetInterfaceKit kit)
			{
				kit.InputChange += input;
				kit.SensorChange += (s, e) => Add("Sensor", e.getIndex(), e.getSensorValue());
			}
			if (p is PhidgetMotorControl motor)
			{
				motor.InputChange += input;
				motor.MotorChange += (s, e) => Add("Motor", e.getIndex(), e.getPWM());
			}
			if (p is PhidgetEncoder encoder)
			{
				encoder.InputChange += input;
				encoder.PositionChange += (s, e) => Add("Position", e.getIndex(), e.getTime(), e.getEncoderDisplacement());
			}
			if (p is PhidgetRFID rfid)
				rfid.Tag += (s, e) => Add("Tag", e.getTag());
			if (p is PhidgetPHSensor ph)
				ph.PHChange += (s, e) => Add("PH", e.getPH());
			if (p is PhidgetTemperatureSensor temperature)
				temperature.TemperatureChange += (s, e) => Add("Temperature", e.getIndex(), e.getTemperature());
			if (p is PhidgetAccelerometer accelerometer)
				accelerometer.AccelerationChange += (s, e) => Add("Acceleration", e.getIndex(), e.getAcceleration());
		}
		#endregion

		#region private static string Name(Phidget p)
		private static string Name(Phidget p)
		{
			// The manager has no single device, so its events are named "manager". Any other
			// phidget is named by its device type and serial number.
			return p is PhidgetManager ? "manager" : p.GetDeviceType() + " " + p.GetSerialNumber();
		}
		#endregion

		#region private void Add(params object[] parts)
		private void Add(params object[] parts)
		{
			// string.Join calls ToString on each part, so Add("Input", 1, true) becomes "Input 1
			// True".
			seen.Add(string.Join(" ", parts));
		}
		#endregion

		#region private string Next()
		/** The next thing seen, waiting up to 5 seconds. */
		private string Next()
		{
			string next;
			// If nothing arrives within 5000 ms, the test fails with "nothing came" instead of
			// blocking forever.
			Assert.True(seen.TryTake(out next, 5000), "nothing came");
			return next;
		}
		#endregion
	}

	/** A writer that puts each line into a queue. */
	class Lines : TextWriter
	{
		/// <summary>
		/// This is the same queue as the test's seen field, so printed lines and events are
		/// interleaved in the order they arrive.
		/// </summary>
		private BlockingCollection<string> queue;

		#region public Lines(BlockingCollection<string> queue)
		public Lines(BlockingCollection<string> queue)
		{
			this.queue = queue;
		}
		#endregion

		#region public override Encoding Encoding
		public override Encoding Encoding
		{
			// TextWriter requires an Encoding. The lines never become bytes here.
			get { return Encoding.ASCII; }
		}
		#endregion

		#region public override void WriteLine(string line)
		public override void WriteLine(string line)
		{
			// Only lines that reach WriteLine(string) are queued.
			queue.Add(line);
		}
		#endregion
	}
}
