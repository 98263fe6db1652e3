/*
 * Covers three ways the form can start: with a config file, it connects at once; without one,
 * Form1_Load shows StartupDialog, which Answer fills in from another thread; and with an empty
 * URL, no connection is ever made.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GroupLab.Networking;
using Xunit;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>The start of the program.</summary>
	public class StartTests
	{
		#region helpers
		/// <summary>Waits on another thread for the modal startup dialog that Form1_Load shows, types the URL and presses Connect.</summary>
		private static void Answer(string url)
		{
			// Must be started before h.Open. Open's Invoke does not return while the modal dialog
			// is up, but the dialog's message loop still runs the UI calls that this thread makes.
			Thread thread = new Thread(delegate()
			{
				Form dialog = null;
				Harness.WaitFor(delegate
				{
					// Each poll scans Application.OpenForms on the UI thread and accepts only a
					// visible StartupDialog.
					Harness.UI(delegate { foreach (Form f in Application.OpenForms) if (f is StartupDialog && f.Visible) dialog = f; });
					return dialog != null;
				});
				if (dialog != null) Harness.UI(delegate
				{
					((TextBox) Field(dialog, "textBoxURL")).Text = url;
					((Button) Field(dialog, "buttonConnect")).PerformClick();
				});
			});
			thread.IsBackground = true;
			thread.Start();
		}

		private static object Field(object o, string name)
		{
			// Finds only non-public instance fields declared on the dialog's own type.
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}
		#endregion

		#region public void WithAConfigTheWindowOpensConnected()
		[Fact]
		public void WithAConfigTheWindowOpensConnected()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				Assert.True(Harness.WaitFor(delegate { return ((Label) h.Get("labelSDStatus")).Text == "Connected"; }));
				Assert.Equal(h.Url, ((TextBox) h.Get("textBoxSharedDictionary")).Text);
			}
		}
		#endregion

		#region public void WithoutAConfigTheDialogAsksForTheUrlAndConnects()
		/// <summary>
		/// The Harness starts in an empty folder, so there is no connector-config.xml and the
		/// dialog appears. After Connect, the file has been written and holds the URL that was
		/// typed.
		/// </summary>
		[Fact]
		public void WithoutAConfigTheDialogAsksForTheUrlAndConnects()
		{
			using (Harness h = new Harness())
			{
				Answer(h.Url);
				h.Open();
				Assert.True(Harness.WaitFor(delegate { return (bool) h.Get("IsConnected"); }));
				Assert.Equal("Connected", ((Label) h.Get("labelSDStatus")).Text);
				Assert.Contains(h.Url, File.ReadAllText(Directory.GetCurrentDirectory() + "\\connector-config.xml"));
			}
		}
		#endregion

		#region public void AnEmptyUrlMakesNoConnectionAttempt()
		/// <summary>Neither the dialog's Connect, nor the Connect button, nor the reconnect timer opens an empty URL.</summary>
		[Fact]
		public void AnEmptyUrlMakesNoConnectionAttempt()
		{
			using (Harness h = new Harness())
			{
				// An empty URL is tried through the dialog, the Connect button and a reconnect
				// tick with auto-reconnect on. The dictionary must stay Closed and the button must
				// stay enabled.
				Answer("");
				h.Open();
				Harness.UI(delegate { ((CheckBox) h.Get("checkBoxAutoReconnect")).Checked = true; });
				h.Click("buttonOpenSD");
				h.Call("timerReconnect_Tick", null, System.EventArgs.Empty);
				Assert.Equal(ConnectionStatus.Closed, ((SharedDictionary) h.Get("sharedDictionary")).Status);
				Assert.Equal("Disconnected", ((Label) h.Get("labelSDStatus")).Text);
				Assert.True(((Button) h.Get("buttonOpenSD")).Enabled);
			}
		}
		#endregion
	}
}
