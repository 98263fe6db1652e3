/*
 * Tests how the connector publishes locally attached Phidgets and how it takes actuator commands.
 * Each test starts the form through a Harness, opens a peer client and attaches simulated boards
 * with Sim lines, each of which must be answered "ok". It then either waits through Seen for
 * entries under P to reach expected values, or sets command entries directly on the server and
 * checks the board objects and the form's actuator counter. The simulated bus is reached through
 * the Harness's static connection and outlives each Harness. For that reason every attach is
 * matched by a detach, mostly in a finally block, and each test uses serial numbers of its own.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using GroupLab.Networking;
using GroupLab.Phidgets;
using Xunit;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>
	/// Local Phidgets published in the shared dictionary, and actuator commands taken from it. Another
	/// client of the dictionary server (the peer) watches the entries; commands are set on the server as another
	/// client's would be. Serial numbers 2000-2999.
	/// </summary>
	public class LocalPhidgetsTests
	{
		/// <summary>
		/// Root of every entry the connector writes; the paths in these tests are relative to it.
		/// </summary>
		const string P = "/sharedphidgets/";

		#region helpers
		/// <summary>
		/// Polls for up to ten seconds until the peer's entry equals the value. Because
		/// value.Equals compares boxed values, the type must match too: 825f matches a published
		/// float, but 825 (an int) would not. On failure, the message shows the entry's current
		/// value.
		/// </summary>
		private static void Seen(SharedDictionary peer, string path, object value)
		{
			Assert.True(Harness.WaitFor(delegate { return value.Equals(peer[P + path]); }), path + " is " + peer[P + path]);
		}

		/// <summary>
		/// An answer other than "ok" fails the test at the line that caused it, so a bad command is
		/// never mistaken for a slow publish.
		/// </summary>
		private static void Sim(params string[] lines)
		{
			foreach (string line in lines)
				Assert.Equal("ok", Harness.Sim(line));
		}

		/// <summary>
		/// Finds the row of listViewLocalPhidgets whose second column is the serial and returns
		/// "type/serial attached". For serial 2011 this gives "phidgetinterfacekit/2011 True". It
		/// returns null when there is no such row.
		/// </summary>
		private static string LocalRow(Harness h, string serial)
		{
			foreach (ListViewItem item in ((ListView) h.Get("listViewLocalPhidgets")).Items)
				if (item.SubItems[1].Text == serial) return item.Text + "/" + serial + " " + item.SubItems[2].Text;
			return null;
		}

		/// <summary>Waits for the form's actuator counter to reach a value, and checks that it stays there.</summary>
		private static void Counted(Harness h, long calls)
		{
			// The WaitFor result is ignored on purpose: the Assert after the pause decides. calls
			// is a long, so Equals is true only if the form's counter is a boxed long. The 300 ms
			// pause catches any late command that would push the count past the expected value.
			Harness.WaitFor(delegate { return calls.Equals(h.Get("counterActuatorControlCalls")); });
			System.Threading.Thread.Sleep(300);
			Assert.Equal(calls, h.Get("counterActuatorControlCalls"));
		}

		private static void Check(Harness h, string box)
		{
			Harness.UI(delegate { ((CheckBox) h.Get(box)).Checked = true; });
		}
		#endregion

		#region publishing
		[Fact]
		public void AttachedPhidgetsArePublishedAndFollowTheirChanges()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				SharedDictionary peer = h.Peer();
				// Entries are named "type/serial" with the type in lower case; Split('/')[1]
				// recovers the serial that LocalRow looks up.
				string[] devices = { "phidgetinterfacekit/2011", "phidgetrfid/2111", "phidgetservo/2211", "phidgettextlcd/2311", "phidgetencoder/2411", "phidgetmotorcontrol/2511" };
				try
				{
					// The fields after the type are the serial and the version, followed by the
					// board's counts; the version 825 reappears below as the published float 825f.
					Sim("attach PhidgetInterfaceKit 2011 825 inputs=2 outputs=3 sensors=4", "attach PhidgetRFID 2111 103 outputs=2",
						"attach PhidgetServo 2211 313 motors=2", "attach PhidgetTextLCD 2311 123 rows=2 columns=16",
						"attach PhidgetEncoder 2411 110 inputs=1 encoders=2", "attach PhidgetMotorControl 2511 105 inputs=1 motors=2");
					foreach (string device in devices)
					{
						Seen(peer, device + "/attached", true);
						Assert.IsType<DateTime>(peer[P + device + "/attacheddate"]);
						Assert.Equal(device + " True", LocalRow(h, device.Split('/')[1]));
					}
					// Version is published as a float and counts as ints; the literals here carry
					// those exact types because Seen compares with Equals.
					Seen(peer, "phidgetinterfacekit/2011/version", 825f);
					Seen(peer, "phidgetinterfacekit/2011/sensorcount", 4);
					// With outputs=3, index 2 is the last output, and it starts out false.
					Seen(peer, "phidgetinterfacekit/2011/output/2", false);
					Seen(peer, "phidgetrfid/2111/tag", "");
					Seen(peer, "phidgetservo/2211/motorscount", 2);
					Seen(peer, "phidgettextlcd/2311/rowcount", 2);
					Seen(peer, "phidgetencoder/2411/encoderscount", 2);
					Seen(peer, "phidgetmotorcontrol/2511/motor/1/speed", 0);

					// Six input-side events, one per line: input, sensor, tag, servo, encoder and
					// the motor control's input. The notification counter is expected to count
					// each one.
					Sim("input 2011 1 true", "sensor 2011 3 512", "tag 2111 0104a5", "servo 2211 1 45.5", "encoder 2411 1 -7", "input 2511 0 true");
					Seen(peer, "phidgetinterfacekit/2011/input/1", true);
					Seen(peer, "phidgetinterfacekit/2011/sensor/3", 512);
					Seen(peer, "phidgetrfid/2111/tag", "0104a5");
					Seen(peer, "phidgetservo/2211/servoposition/1", 45.5f);
					Seen(peer, "phidgetencoder/2411/encoder/1/displacement", -7);
					Seen(peer, "phidgetmotorcontrol/2511/input/0", true);
					Assert.Equal(6L, h.Get("counterSensorNotifications"));
				}
				finally
				{
					// Runs even when an assert fails, so that later tests do not find these boards
					// still attached on the shared bus.
					Sim("detach 2011", "detach 2111", "detach 2211", "detach 2311", "detach 2411", "detach 2511");
				}
				// Without checkBoxRemoveEntries, a detach only turns attached to false. The other
				// entries stay, which is why inputcount is still 2 afterwards.
				foreach (string device in devices)
				{
					Seen(peer, device + "/attached", false);
					Assert.EndsWith(" False", LocalRow(h, device.Split('/')[1]));
				}
				Assert.Equal(2, peer[P + "phidgetinterfacekit/2011/inputcount"]);
			}
		}
		#endregion

		#region commands
		/// <summary>
		/// Command entries set on the server are carried out on the boards. Servo and LCD results
		/// come back as published entries, while output states are read from the board objects. The
		/// counter must reach exactly 4, one call per command.
		/// </summary>
		[Fact]
		public void ActuatorCommandsFromTheDictionaryDriveTheLocalBoards()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				SharedDictionary peer = h.Peer();
				try
				{
					Sim("attach PhidgetInterfaceKit 2021 825 outputs=4", "attach PhidgetRFID 2121 103 outputs=2",
						"attach PhidgetServo 2221 313 motors=2", "attach PhidgetTextLCD 2321 123 rows=2 columns=16");
					// Waits until the last board in the attach list is published before any
					// command is set, since only a change to an existing entry counts as a
					// command.
					Seen(peer, "phidgettextlcd/2321/attached", true);
					h.Server.Set(P + "phidgetinterfacekit/2021/output/3", true);
					h.Server.Set(P + "phidgetrfid/2121/output/1", true);
					h.Server.Set(P + "phidgetservo/2221/setservoposition/1", 90f);
					h.Server.Set(P + "phidgettextlcd/2321/display/set", "Hello");
					Seen(peer, "phidgetservo/2221/servoposition/1", 90f);
					Seen(peer, "phidgettextlcd/2321/display", "Hello");
					// Keys of this table are the type and serial run together with no slash, for
					// example "phidgetinterfacekit2021".
					Hashtable boards = (Hashtable) h.Get("localPhidgetDeviceHashtable");
					Assert.True(((InterfaceKit) boards["phidgetinterfacekit2021"]).Outputs[3].State);
					Assert.True(((RFID) boards["phidgetrfid2121"]).Outputs[1].State);
					Counted(h, 4);
				}
				finally
				{
					Sim("detach 2021", "detach 2121", "detach 2221", "detach 2321");
				}
			}
		}
		#endregion

		#region rules of the commands
		/// <summary>
		/// Traces the accepted range: 180.5 and -0.5 are rejected and 180 is accepted, so 0 to 180
		/// inclusive is valid. Motor 5 does not exist with motors=2. Of the five Sets, only the
		/// last reaches a board, which gives a count of 1, while motor 0 keeps its initial 0f.
		/// </summary>
		[Fact]
		public void ServoCommandsOutside0To180OrPastTheMotorsAreIgnored()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				SharedDictionary peer = h.Peer();
				try
				{
					Sim("attach PhidgetServo 2231 313 motors=2");
					Seen(peer, "phidgetservo/2231/attached", true);
					h.Server.Set(P + "phidgetservo/2231/setservoposition/0", 180.5f);
					h.Server.Set(P + "phidgetservo/2231/setservoposition/0", -0.5f);
					h.Server.Set(P + "phidgetservo/2231/setservoposition/5", 10f); // a new entry: not a command
					h.Server.Set(P + "phidgetservo/2231/setservoposition/5", 20f); // no motor 5: the worker goes on
					h.Server.Set(P + "phidgetservo/2231/setservoposition/1", 180f);
					Seen(peer, "phidgetservo/2231/servoposition/1", 180f);
					Assert.Equal(0f, peer[P + "phidgetservo/2231/servoposition/0"]);
					Counted(h, 1);
				}
				finally
				{
					Sim("detach 2231");
				}
			}
		}

		/// <summary>
		/// Traces the order of Sets. Both output/5 writes fall outside outputs=2. The string "on"
		/// is not a boolean. The later false equals the output's current state, so it changes
		/// nothing. Only output/1 set to true drives the board, which gives a count of 1.
		/// </summary>
		[Fact]
		public void OutputCommandsPastTheCountOrNotChangingTheOutputAreIgnored()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				SharedDictionary peer = h.Peer();
				try
				{
					Sim("attach PhidgetInterfaceKit 2041 825 outputs=2");
					Seen(peer, "phidgetinterfacekit/2041/attached", true);
					h.Server.Set(P + "phidgetinterfacekit/2041/output/5", true);
					h.Server.Set(P + "phidgetinterfacekit/2041/output/5", true);
					h.Server.Set(P + "phidgetinterfacekit/2041/output/0", "on");
					h.Server.Set(P + "phidgetinterfacekit/2041/output/0", false);
					h.Server.Set(P + "phidgetinterfacekit/2041/output/1", true);
					InterfaceKit board = (InterfaceKit) ((Hashtable) h.Get("localPhidgetDeviceHashtable"))["phidgetinterfacekit2041"];
					Assert.True(Harness.WaitFor(delegate { return board.Outputs[1].State; }));
					Assert.False(board.Outputs[0].State);
					Counted(h, 1);
				}
				finally
				{
					Sim("detach 2041");
				}
			}
		}
		#endregion

		#region rules of the publishing
		/// <summary>
		/// Metadata comes from the form's text boxes at the time a board attaches. Board 2351,
		/// attached before the box is checked, gets no location entry. Board 2352, attached after
		/// the box is checked, gets location, owner and the IP shown in textBoxLocalIP.
		/// </summary>
		[Fact]
		public void MetadataDefaultsArePublishedOnlyWhenAddMetadataIsChecked()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				SharedDictionary peer = h.Peer();
				try
				{
					Sim("attach PhidgetTextLCD 2351 123 rows=2 columns=16");
					Seen(peer, "phidgettextlcd/2351/attached", true);
					Assert.False(peer.Contains(P + "phidgettextlcd/2351/location"));
					Check(h, "checkBoxAddMetadata");
					Harness.UI(delegate { ((TextBox) h.Get("textBoxLocalLocation")).Text = "Lab 101"; ((TextBox) h.Get("textBoxLocalOwner")).Text = "GroupLab"; });
					Sim("attach PhidgetTextLCD 2352 123 rows=2 columns=16");
					Seen(peer, "phidgettextlcd/2352/attached", true);
					Seen(peer, "phidgettextlcd/2352/location", "Lab 101");
					Seen(peer, "phidgettextlcd/2352/owner", "GroupLab");
					Seen(peer, "phidgettextlcd/2352/ip", ((TextBox) h.Get("textBoxLocalIP")).Text);
				}
				finally
				{
					Sim("detach 2351", "detach 2352");
				}
			}
		}

		/// <summary>
		/// With checkBoxRemoveEntries checked, a detach leaves attached at false but removes the
		/// board's other entries. Attaching the same serial again republishes them, and the
		/// displacement of 5 shows that reading events are published once more. The local row
		/// returns to True.
		/// </summary>
		[Fact]
		public void WithRemoveEntriesADetachRemovesTheEntriesAndAnAttachRepublishesThem()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				SharedDictionary peer = h.Peer();
				Check(h, "checkBoxRemoveEntries");
				Sim("attach PhidgetEncoder 2461 110 inputs=1 encoders=1");
				Seen(peer, "phidgetencoder/2461/attached", true);
				Sim("detach 2461");
				Seen(peer, "phidgetencoder/2461/attached", false);
				Assert.False(peer.Contains(P + "phidgetencoder/2461/encoderscount"));
				Assert.False(peer.Contains(P + "phidgetencoder/2461/encoder/0/displacement"));
				try
				{
					Sim("attach PhidgetEncoder 2461 110 inputs=1 encoders=1", "encoder 2461 0 5");
					Seen(peer, "phidgetencoder/2461/attached", true);
					Seen(peer, "phidgetencoder/2461/encoder/0/displacement", 5);
					Assert.Equal("phidgetencoder/2461 True", LocalRow(h, "2461"));
				}
				finally
				{
					Sim("detach 2461");
				}
			}
		}
		#endregion
	}
}
