/*
 * Covers the dictionary connection and the window. Status waits for the status bar and both status
 * labels to agree before it checks their colours. Watch records every change a second client sees.
 * TrayClick raises the icon's click through reflection. Each test drives the form through its
 * buttons, menu items, check boxes or handlers, and then reads private fields through the Harness.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using GroupLab.Networking;
using Xunit;
using Service = PhidgetWebService.Server;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>
	/// The shared dictionary connection and the window: hiding, the tray, Exit, the options that act on
	/// the window and the counters. Serial numbers 1000-1999.
	/// </summary>
	public class WindowTests
	{
		/// <summary>
		/// Green marks the connected state and Red the disconnected one in the labels' BackColor.
		/// </summary>
		static readonly Color Green = Color.FromArgb(153, 211, 105), Red = Color.FromArgb(230, 149, 111);

		#region helpers
		/// <summary>Waits for the status bar and the status labels to show the state, then checks their colour.</summary>
		private static void Status(Harness h, string text, Color colour)
		{
			Label status = (Label) h.Get("labelSDStatus"), top = (Label) h.Get("labelServerColourIndicator");
			// the status bar reads the dictionary's state each second; the labels follow its Opened or Closed event
			Assert.True(Harness.WaitFor(delegate { return ((StatusBarPanel) h.Get("statusBarPanelConnection")).Text == text && status.Text == text && top.Text.StartsWith(text); }), "status: " + text);
			Assert.Equal(text, status.Text);
			Assert.StartsWith(text, top.Text);
			Assert.Equal(colour, status.BackColor);
			Assert.Equal(colour, top.BackColor);
		}

		private static ConnectionStatus Opened(Harness h)
		{
			return ((SharedDictionary) h.Get("sharedDictionary")).Status;
		}

		/// <summary>
		/// A check box takes a bool and any other control takes a string as its Text; any other
		/// value type fails the cast.
		/// </summary>
		private static void Set(Harness h, string control, object value)
		{
			Harness.UI(delegate
			{
				Control c = (Control) h.Get(control);
				if (c is CheckBox) ((CheckBox) c).Checked = (bool) value;
				else c.Text = (string) value;
			});
		}

		private static void Menu(Harness h, string item)
		{
			Harness.UI(delegate { ((MenuItem) h.Get(item)).PerformClick(); });
		}

		/// <summary>A click on the tray icon, as the NotifyIcon raises it.</summary>
		private static void TrayClick(Harness h, MouseButtons button)
		{
			NotifyIcon icon = (NotifyIcon) h.Get("notifyIcon");
			// OnMouseClick is not public, so it is invoked through reflection to raise the click
			// just as the icon would.
			MethodInfo raise = typeof(NotifyIcon).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
			Harness.UI(delegate { raise.Invoke(icon, new object[] { new MouseEventArgs(button, 1, 0, 0, 0) }); });
		}

		/// <summary>Another client of the form's dictionary server, noting each change as "Reason path = value".</summary>
		private static ArrayList Watch(Harness h)
		{
			ArrayList seen = ArrayList.Synchronized(new ArrayList());
			SharedDictionary peer = new SharedDictionary();
			peer.Url = h.Url;
			Subscription s = new Subscription();
			s.Dictionary = peer;
			s.Pattern = "/*";
			s.Notified += delegate(object o, SubscriptionEventArgs e) { seen.Add(e.Reason + " " + e.Path + " = " + e.Value); };
			s.EndInit();
			peer.Open();
			Assert.True(Harness.WaitFor(delegate { return peer.Status == ConnectionStatus.Connected; }));
			return seen;
		}

		private static void Seen(ArrayList seen, string change)
		{
			Assert.True(Harness.WaitFor(delegate { return seen.Contains(change); }), change);
		}
		#endregion

		#region the connection
		[Fact]
		public void ConnectAndDisconnectToggleTheStatus()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				Status(h, "Connected", Green);
				h.Click("buttonOpenSD");
				Status(h, "Disconnected", Red);
				Assert.Equal("Connect", ((Button) h.Get("buttonOpenSD")).Text);
				h.Click("buttonOpenSD");
				Status(h, "Connected", Green);
				Assert.Equal("Disconnect", ((Button) h.Get("buttonOpenSD")).Text);
			}
		}

		/// <summary>The reconnect timer reopens a lost connection only with the box checked, and never after Disconnect.</summary>
		[Fact]
		public void AutoReconnectReopensOnlyALostConnection()
		{
			// The server is stopped, so the form loses its connection, and a new server is started
			// on the same port so the configured URL works again. A tick with the box unchecked
			// does nothing, while a tick with it checked reconnects. After the user presses
			// Disconnect, a tick does not reopen the connection.
			using (Harness h = new Harness())
			{
				h.Start();
				int port = h.Server.Port;
				h.Server.Stop();
				Status(h, "Disconnected", Red);
				h.Server = new DictionaryServer(port, null);
				h.Call("timerReconnect_Tick", null, EventArgs.Empty);
				Assert.Equal(ConnectionStatus.Closed, Opened(h));
				Set(h, "checkBoxAutoReconnect", true);
				h.Call("timerReconnect_Tick", null, EventArgs.Empty);
				Status(h, "Connected", Green);
				h.Click("buttonOpenSD");
				Status(h, "Disconnected", Red);
				h.Call("timerReconnect_Tick", null, EventArgs.Empty);
				Assert.Equal(ConnectionStatus.Closed, Opened(h));
			}
		}
		#endregion

		#region the window
		/// <summary>
		/// Close only hides the form, which is why IsDisposed stays false. The Show and Hide menu
		/// items and a left click on the icon switch visibility.
		/// </summary>
		[Fact]
		public void ClosingHidesTheWindowAndTheTrayShowsAndHidesIt()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				Harness.UI(delegate { h.Form.Close(); });
				Assert.False(h.Form.Visible);
				Assert.False(h.Form.IsDisposed);
				Menu(h, "menuItemShow");
				Assert.True(h.Form.Visible);
				Menu(h, "menuItemHide");
				Assert.False(h.Form.Visible);
				TrayClick(h, MouseButtons.Left);
				Assert.True(h.Form.Visible);
				// Mono raises the icon's click after the item chosen from its menu
				Menu(h, "menuItemHide");
				TrayClick(h, MouseButtons.Right);
				Assert.False(h.Form.Visible);
			}
		}

		/// <summary>
		/// Exit sets the local board's attached entry to false and later removes it, while the
		/// remote device is also set to false. It disconnects the web service entry, writes the
		/// config with the entry's ID "lab" and disposes the form.
		/// </summary>
		[Fact]
		public void ExitDetachesSavesDisconnectsAndCloses()
		{
			Service service = new Service(IPAddress.Loopback, 0, "pw", 1, TextWriter.Null);
			service.Command("attach PhidgetInterfaceKit 3 2 1021 825");
			using (Harness h = new Harness())
			{
				h.Start();
				ArrayList seen = Watch(h);
				try
				{
					Assert.Equal("ok", Harness.Sim("attach PhidgetInterfaceKit 1001 825 inputs=1"));
					// The entry is added and connected by calling the form's handlers directly,
					// without the Web Services tab being shown.
					h.Call("addNewWSConnection", "lab");
					Set(h, "textBoxIP", "127.0.0.1");
					Set(h, "textBoxPort", "" + service.Port);
					Set(h, "textBoxPassword", "pw");
					h.Call("buttonWSConnect_Click", null, EventArgs.Empty);
					Seen(seen, "Add /sharedphidgets/PhidgetInterfaceKit/1021/attached = True");
					h.Click("buttonExit");
					Assert.True(h.Form.IsDisposed);
					Seen(seen, "Change /sharedphidgets/phidgetinterfacekit/1001/attached = False");
					Seen(seen, "Change /sharedphidgets/PhidgetInterfaceKit/1021/attached = False");
					Seen(seen, "Remove /sharedphidgets/phidgetinterfacekit/1001/attached = False");
					Assert.False(((WSConnections) ((Hashtable) h.Get("WSConnectionHashtable"))["lab"]).IsConnected);
					Assert.Contains("<ServerID type=\"System.String\">lab</ServerID>", File.ReadAllText(Directory.GetCurrentDirectory() + "\\connector-config.xml"));
				}
				finally
				{
					Harness.Sim("detach 1001");
					service.Stop();
				}
			}
		}

		[Fact]
		public void StayOnTopAndConsoleLoggingAct()
		{
			// Console output is captured only while logging is toggled. An attach made with
			// logging on is written, and a detach made after logging is turned off writes nothing.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			using (Harness h = new Harness())
			{
				h.Start();
				Set(h, "checkBox1", true);
				Assert.True(h.Form.TopMost);
				Set(h, "checkBox1", false);
				Assert.False(h.Form.TopMost);
				try
				{
					Console.SetOut(output);
					Set(h, "checkBoxConsoleLogging", true);
					Assert.Equal("ok", Harness.Sim("attach PhidgetServo 1002 313 motors=1"));
					Set(h, "checkBoxConsoleLogging", false);
					Assert.Equal("ok", Harness.Sim("detach 1002"));
				}
				finally
				{
					Console.SetOut(console);
				}
				Assert.Contains("PhidgetSDConnector: Create new local phidget 1002", output.ToString());
				Assert.DoesNotContain("set to detached 1002", output.ToString());
			}
		}

		/// <summary>
		/// Typing "dan" leaves the window at 704 pixels wide, while "dana" widens it to 880.
		/// button1 then clears the box and brings the width back to 704.
		/// </summary>
		[Fact]
		public void DanaShowsTheDebugPanelAndItsButtonHidesIt()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				Set(h, "textBoxDebug", "dan");
				Assert.Equal(704, h.Form.Width);
				Set(h, "textBoxDebug", "dana");
				Assert.Equal(880, h.Form.Width);
				h.Click("button1");
				Assert.Equal("", ((TextBox) h.Get("textBoxDebug")).Text);
				Assert.Equal(704, h.Form.Width);
			}
		}

		/// <summary>
		/// Two boards are attached, one is then detached, and one input and one sensor change are
		/// made on the board that remains. That gives a status bar of Attached: 1 and Detached: 1,
		/// a board count of 2, 1 connected board and 2 notifications. The status bar refreshes each
		/// second, which is why the test waits.
		/// </summary>
		[Fact]
		public void StatisticsAndStatusBarFollowEachSecond()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				try
				{
					Assert.Equal("ok", Harness.Sim("attach PhidgetInterfaceKit 1003 825 inputs=2 sensors=1"));
					Assert.Equal("ok", Harness.Sim("attach PhidgetServo 1004 313 motors=1"));
					Assert.Equal("ok", Harness.Sim("input 1003 1 true"));
					Assert.Equal("ok", Harness.Sim("sensor 1003 0 300"));
					Assert.Equal("ok", Harness.Sim("detach 1004"));
					Assert.True(Harness.WaitFor(delegate
					{
						return ((StatusBarPanel) h.Get("statusBarPanelAttached")).Text == "Attached: 1"
							&& ((StatusBarPanel) h.Get("statusBarPanelDetached")).Text == "Detached: 1";
					}));
					Assert.Equal("2", ((Label) h.Get("labelPhidgetsCount")).Text);
					Assert.Equal("1", ((Label) h.Get("labelConnectedPhidgets")).Text);
					Assert.Equal("2", ((Label) h.Get("labelNotifications")).Text);
					Assert.Equal("Connected", ((Label) h.Get("labelStatusSharedDictionary")).Text);
				}
				finally
				{
					Harness.Sim("detach 1003");
				}
			}
		}
		#endregion
	}
}
