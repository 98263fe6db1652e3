/*
 * Tests the Web Services tab against in-process services on free loopback ports. Entries are added
 * by ID, their address, password and location are typed and applied, and then they are connected
 * one at a time or all together. Their devices are checked as rows on the remote tab and as
 * entries under P, which a peer watches. Unlike local boards, these entry paths keep the service's
 * mixed-case type names, such as "PhidgetInterfaceKit".
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using GroupLab.Networking;
using Xunit;
using Service = PhidgetWebService.Server;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>
	/// Phidget web services entered on the Web Services tab and connected to in-process stand-in services on free
	/// loopback ports; their devices go to the remote tab and to the shared dictionary, watched by a second client.
	/// </summary>
	public class WebServicesTests
	{
		const string P = "/sharedphidgets/";

		#region helpers
		/// <summary>
		/// Port 0 lets the service take a free port, which is read back later through Port. Each
		/// device line is sent as a command before the test connects, and the last two numbers are
		/// the serial and the version, as Row later shows.
		/// </summary>
		private static Service Start(string password, params string[] devices)
		{
			Service service = new Service(IPAddress.Loopback, 0, password, 1, TextWriter.Null);
			foreach (string device in devices)
				service.Command(device);
			return service;
		}

		/// <summary>Opens the window on the Web Services tab (buttons click only while they are shown).</summary>
		private static void Open(Harness h)
		{
			h.Start();
			Harness.UI(delegate { ((TabControl) h.Get("tabControl1")).SelectedTab = (TabPage) h.Get("tabPage2"); });
		}

		private static void Type(Harness h, string box, string text)
		{
			Harness.UI(delegate { ((TextBox) h.Get(box)).Text = text; });
		}

		/// <summary>Selects the entry, types its fields and applies them.</summary>
		private static void Fill(Harness h, string id, int port, string password)
		{
			// Selecting the entry first makes buttonUpdateValues apply the typed fields to that
			// entry; the ServerLocation check in the test relies on this.
			Harness.UI(delegate { ((ListBox) h.Get("listBoxServers")).SelectedItem = id; });
			Type(h, "textBoxIP", "127.0.0.1");
			Type(h, "textBoxPort", "" + port);
			Type(h, "textBoxPassword", password);
			Type(h, "textBoxLocation", "Lab " + id);
			h.Click("buttonUpdateValues");
		}

		private static WSConnections Entry(Harness h, string id)
		{
			return (WSConnections) ((Hashtable) h.Get("WSConnectionHashtable"))[id];
		}

		private static string Status(Harness h)
		{
			return ((Label) h.Get("labelWSConnected")).Text;
		}

		/// <summary>The remote tab's row of a serial number: type, attached, IP:port and version.</summary>
		private static string Row(Harness h, string serial)
		{
			foreach (ListViewItem item in ((ListView) h.Get("listViewPhidgets")).Items)
				if (item.SubItems[1].Text == serial)
					return item.Text + " " + item.SubItems[2].Text + " " + item.SubItems[3].Text + ":" + item.SubItems[4].Text + " v" + item.SubItems[5].Text;
			return null;
		}

		private static void Seen(SharedDictionary peer, string path, object value)
		{
			Assert.True(Harness.WaitFor(delegate { return value.Equals(peer[P + path]); }), path + " is " + peer[P + path]);
		}
		#endregion

		#region connections
		[Fact]
		public void EntriesConnectAndTheirDevicesFollowTheServices()
		{
			Service a = Start("pa", "attach PhidgetInterfaceKit 3 2 5001 825", "attach PhidgetServo 4 0 5002 300");
			Service b = Start("pb", "attach PhidgetRFID 7 26 5101 200");
			try
			{
				using (Harness h = new Harness())
				{
					Open(h);
					SharedDictionary peer = h.Peer();
					// One entry is added with the button and the other with Enter in the ID box,
					// so both paths are covered.
					Type(h, "textBoxAddID", "a");
					h.Click("buttonAdd");
					Type(h, "textBoxAddID", "b");
					h.Call("textBoxAddID_KeyPress", null, new KeyPressEventArgs('\r'));
					Fill(h, "a", a.Port, "pa");
					Fill(h, "b", b.Port, "pb");
					Assert.Equal("Lab a", Entry(h, "a").ServerLocation);
					// "x" is not a number, so applying it leaves the selected entry b with its
					// earlier port.
					Type(h, "textBoxPort", "x");
					h.Click("buttonUpdateValues");
					Assert.Equal(b.Port, Entry(h, "b").ServerPort);
					// Connects only the selected entry. Connect-all then brings in entry a as
					// well, which makes the connected count 2.
					h.Click("buttonWSConnect");
					Assert.Equal("Connected", Status(h));
					h.Click("buttonConnectToAllWS");
					Seen(peer, "PhidgetInterfaceKit/5001/attached", true);
					Seen(peer, "PhidgetServo/5002/attached", true);
					Seen(peer, "PhidgetRFID/5101/attached", true);
					Assert.Equal("PhidgetRFID True 127.0.0.1:" + b.Port + " v200", Row(h, "5101"));
					Assert.Equal(2, h.Get("counterConnectedWebServices"));

					// While connected, detaches and new attaches on a service appear in the
					// dictionary. A detached device keeps its row, marked False. An attach
					// followed at once by a detach still ends with attached set to false.
					a.Command("detach 5002");
					Seen(peer, "PhidgetServo/5002/attached", false);
					a.Command("attach PhidgetLED 13 12 5003 100");
					Seen(peer, "PhidgetLED/5003/attached", true);
					Assert.Equal("PhidgetServo False 127.0.0.1:" + a.Port + " v300", Row(h, "5002"));
					a.Command("attach PhidgetServo 4 0 5004 300");
					a.Command("detach 5004");
					Seen(peer, "PhidgetServo/5004/attached", false);

					// Disconnecting all marks every device from both services as detached and sets
					// the count back to 0.
					h.Click("buttonDisconnectFromAllWS");
					Seen(peer, "PhidgetInterfaceKit/5001/attached", false);
					Seen(peer, "PhidgetLED/5003/attached", false);
					Seen(peer, "PhidgetRFID/5101/attached", false);
					Assert.Equal(0, h.Get("counterConnectedWebServices"));
				}
			}
			finally
			{
				a.Stop();
				b.Stop();
			}
		}
		#endregion

		#region rules
		/// <summary>
		/// Add is enabled only for an ID that is not empty and not already listed; Enter with a
		/// duplicate ID does not add a second item.
		/// </summary>
		[Fact]
		public void AddIsEnabledOnlyForANewId()
		{
			using (Harness h = new Harness())
			{
				Open(h);
				Button add = (Button) h.Get("buttonAdd");
				Type(h, "textBoxAddID", "a");
				Assert.True(add.Enabled);
				h.Click("buttonAdd");
				Type(h, "textBoxAddID", "a");
				Assert.False(add.Enabled);
				h.Call("textBoxAddID_KeyPress", null, new KeyPressEventArgs('\r'));
				Assert.Equal(1, ((ListBox) h.Get("listBoxServers")).Items.Count);
				Type(h, "textBoxAddID", "b");
				Assert.True(add.Enabled);
				Type(h, "textBoxAddID", "");
				Assert.False(add.Enabled);
			}
		}

		/// <summary>
		/// A wrong password leaves the entry "Not connected". With the right password, the same
		/// button connects, and pressed again it disconnects and marks the device detached. Once
		/// the service is stopped, a press cannot connect.
		/// </summary>
		[Fact]
		public void AWrongPasswordOrNoServiceLeavesItDisconnectedAndDisconnectDetaches()
		{
			Service a = Start("pa", "attach PhidgetInterfaceKit 3 2 5001 825");
			try
			{
				using (Harness h = new Harness())
				{
					Open(h);
					SharedDictionary peer = h.Peer();
					Type(h, "textBoxAddID", "a");
					h.Click("buttonAdd");
					Fill(h, "a", a.Port, "wrong");
					h.Click("buttonWSConnect");
					Assert.True(Harness.WaitFor(delegate { return Status(h) == "Not connected"; }));
					Assert.False(Entry(h, "a").IsConnected);

					Type(h, "textBoxPassword", "pa");
					h.Click("buttonWSConnect");
					Seen(peer, "PhidgetInterfaceKit/5001/attached", true);
					h.Click("buttonWSConnect");
					Seen(peer, "PhidgetInterfaceKit/5001/attached", false);
					Assert.Equal("Not connected", Status(h));

					a.Stop();
					h.Click("buttonWSConnect");
					Assert.Equal("Not connected", Status(h));
					Assert.False(Entry(h, "a").IsConnected);
				}
			}
			finally
			{
				a.Stop();
			}
		}
		#endregion
	}
}
