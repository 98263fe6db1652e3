/*
 * These tests drive the connector's form through Harness as a user would: they set controls on the
 * UI thread, click buttons, answer the metadata dialog, and attach simulated devices. The results
 * are checked in three places: the form's controls, the files written to the current directory,
 * and the shared dictionary as seen by a separate peer client. Modal dialogs block the click that
 * opens them, so Dialog answers them from a second thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GroupLab.Networking;
using Xstream.Core;
using Xunit;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>
	/// The configuration file, the devices' metadata, the XML editor windows and the dictionary's
	/// serialization. Dialogs are driven from another thread while the form's button waits for them, as a user would.
	/// Serial numbers 4000-4999.
	/// </summary>
	public class ConfigMetadataTests
	{
		#region helpers
		/// <summary>The open window of that type, looked up on the UI thread.</summary>
		private static Form Window(string type)
		{
			// The lookup runs inside Harness.UI and returns its result through the captured
			// variable. If several windows match, the last one wins.
			Form found = null;
			Harness.UI(delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == type) found = f;
			});
			return found;
		}

		/// <summary>Clicks the form's button; once the metadata dialog shows, fills it and presses its OK.</summary>
		private static void Dialog(Harness h, string button, Action<Form> fill)
		{
			// The click below blocks until the dialog closes, so this thread waits for the dialog
			// and answers it.
			Thread user = new Thread(delegate()
			{
				Form d = null;
				Harness.WaitFor(delegate { return (d = Window("MetadataEdit")) != null; });
				// The dialog is filled and OK is pressed only if it appeared, and both happen on
				// the UI thread.
				if (d != null) Harness.UI(delegate { fill(d); ((Button) d.Controls["buttonOK"]).PerformClick(); });
			});
			user.Start();
			Click(h, button);
			// Joining ensures the dialog was answered before the test checks its results.
			user.Join();
		}

		/// <summary>Brings the control's tab page to the front, as a user does before using it.</summary>
		private static void Show(Harness h, string name)
		{
			Control control = (Control) h.Get(name);
			Harness.UI(delegate
			{
				// Walks up through the parents and selects every enclosing tab page, so a control
				// inside nested tabs becomes visible.
				for (Control c = control; c != null; c = c.Parent)
					if (c is TabPage) ((TabControl) c.Parent).SelectedTab = (TabPage) c;
			});
		}

		private static void Click(Harness h, string button)
		{
			Show(h, button);
			h.Click(button);
		}

		private static void Text(Harness h, string box, string text)
		{
			Harness.UI(delegate { ((Control) h.Get(box)).Text = text; });
		}

		private static string Box(Harness h, string box)
		{
			return ((Control) h.Get(box)).Text;
		}

		private static void Select(Harness h, string list, string text)
		{
			Show(h, list);
			Harness.UI(delegate
			{
				foreach (ListViewItem item in ((ListView) h.Get(list)).Items)
					item.Selected = item.Text == text || item.SubItems[1].Text == text;
			});
		}

		private static string FilePath(string name)
		{
			// The connector's files are looked for in the current directory.
			return Directory.GetCurrentDirectory() + "\\" + name;
		}

		/// <summary>Writes connector-metadata.xml with one entry, as SaveMetadata does.</summary>
		private static void WriteMetadata(string serial, string key, string val)
		{
			Metadata metadata = new Metadata();
			MetadataEntry entry = new MetadataEntry("phidgetinterfacekit", serial);
			MetadataPair pair = new MetadataPair();
			pair.key = key;
			pair.val = val;
			entry.MetadataEntries.Add(pair);
			// The entry is keyed by its Type followed by the serial number.
			metadata.DeviceEntries.Add(entry.Type + serial, entry);
			// The file is written with XStream in the same form the connector reads it.
			File.WriteAllText(FilePath("connector-metadata.xml"), new XStream().ToXml(metadata));
		}

		/// <summary>Waits until another client of the server sees the value (null: no entry) at the path.</summary>
		private static void Seen(Harness h, string path, object value)
		{
			SharedDictionary peer = h.Peer();
			// The static Equals also compares null, so a null value waits until the path reads
			// null. On failure, the message shows the last value seen.
			Assert.True(Harness.WaitFor(delegate { return Equals(value, peer[path]); }), path + " is " + peer[path]);
			peer.Close();
		}

		private static string Values(Harness h)
		{
			string values = "";
			Harness.UI(delegate
			{
				foreach (ListViewItem item in ((ListView) h.Get("listViewMetadata")).Items)
					values += item.Text + "=" + item.SubItems[1].Text + " ";
			});
			return values;
		}
		#endregion

		#region the configuration file
		[Fact]
		public void SaveLoadAndExitKeepOptionsMetadataDefaultsAndWebServices()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				Harness.UI(delegate { ((CheckBox) h.Get("checkBoxRemoveEntries")).Checked = true; });
				Text(h, "textBoxLocalLocation", "Lab 101");
				Text(h, "textBoxAddID", "ws-a");
				Click(h, "buttonAdd");
				Text(h, "textBoxIP", "127.0.0.1");
				Text(h, "textBoxPort", "5101");
				Text(h, "textBoxOwner", "Anna");
				Click(h, "buttonUpdateValues");
				Click(h, "buttonSaveConfig");

				Harness.UI(delegate { ((CheckBox) h.Get("checkBoxRemoveEntries")).Checked = false; });
				Text(h, "textBoxLocalLocation", "elsewhere");
				Text(h, "textBoxLocalOwner", "nobody");
				Text(h, "textBoxPort", "9");
				Click(h, "buttonUpdateValues");
				// Loading must undo every change made after the save, including the owner
				// "nobody", which goes back to the empty value that was saved.
				Click(h, "buttonLoadConfig");
				Assert.True(((CheckBox) h.Get("checkBoxRemoveEntries")).Checked);
				Assert.Equal("Lab 101", Box(h, "textBoxLocalLocation"));
				Assert.Equal("", Box(h, "textBoxLocalOwner"));
				Assert.Equal("5101", Box(h, "textBoxPort"));

				Text(h, "textBoxLocalKeywords", "desk");
				// Keywords typed after the save still come back once the form is reopened, so
				// exiting must write the configuration as well.
				Click(h, "buttonExit");
				h.Open();
				Assert.True(Harness.WaitFor(delegate { return (bool) h.Get("IsConnected"); }));
				Assert.Equal(h.Url, Box(h, "textBoxSharedDictionary"));
				Assert.Equal("desk", Box(h, "textBoxLocalKeywords"));
				Assert.True(((CheckBox) h.Get("checkBoxRemoveEntries")).Checked);
				Assert.Equal("ws-a 127.0.0.1 5101 Anna", Box(h, "textBoxID") + " " + Box(h, "textBoxIP") + " " + Box(h, "textBoxPort") + " " + Box(h, "textBoxOwner"));
			}
		}
		#endregion

		#region metadata
		[Fact]
		public void TheDialogAddsEditsOverridesAndDeletesPublishedSavedEntries()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				const string P = "/sharedphidgets/phidgetinterfacekit/4501/metadata/";
				Assert.Equal("ok", Harness.Sim("attach PhidgetInterfaceKit 4501 825 inputs=1 outputs=1 sensors=1"));
				try
				{
					Assert.True(Harness.WaitFor(delegate { return ((ListView) h.Get("listViewMetadataDevices")).Items.Count == 1; }));
					Select(h, "listViewMetadataDevices", "4501");
					Dialog(h, "buttonMetadataAdd", delegate(Form d) { d.Controls["textBoxKey"].Text = "room"; d.Controls["textBoxValue"].Text = "101"; });
					Seen(h, P + "room", "101");
					Select(h, "listViewMetadata", "room");
					// The key box holds "room", so the new value becomes "room 102".
					Dialog(h, "buttonMetadataEdit", delegate(Form d) { d.Controls["textBoxValue"].Text = d.Controls["textBoxKey"].Text + " 102"; });
					Seen(h, P + "room", "room 102");
					// the key is fixed: what the user types goes to the value
					Dialog(h, "button3", delegate(Form d) { d.ActiveControl.Text = "Hall 3"; });
					Seen(h, P + "Location", "Hall 3");
					Assert.Equal("room=room 102 Location=Hall 3 ", Values(h));
					Select(h, "listViewMetadata", "room");
					Click(h, "buttonMetadataDelete");
					Seen(h, P + "room", null);
					Assert.Equal("Location=Hall 3 ", Values(h));
					// The file must be saved again after the delete, so it keeps "Hall 3" and no
					// longer has "room".
					string saved = File.ReadAllText(FilePath("connector-metadata.xml"));
					Assert.Contains("Hall 3", saved);
					Assert.DoesNotContain("room", saved);
				}
				finally
				{
					Harness.Sim("detach 4501");
				}
			}
		}

		[Fact]
		public void SavedEntriesAreListedAtStartAndPublishedWhenTheDeviceAttaches()
		{
			using (Harness h = new Harness())
			{
				WriteMetadata("4502", "door", "back");
				h.Start();
				ListView devices = (ListView) h.Get("listViewMetadataDevices");
				// Devices from the saved file are listed before any device attaches.
				Assert.Equal("phidgetinterfacekit 4502 2", devices.Items[0].Text + " " + devices.Items[0].SubItems[1].Text + " " + devices.Items[0].ImageIndex);
				// Checked before the attach, so the saved entries are published as the device
				// appears.
				Harness.UI(delegate { ((CheckBox) h.Get("checkBoxAddMetadata")).Checked = true; });
				Assert.Equal("ok", Harness.Sim("attach PhidgetInterfaceKit 4502 825 inputs=1 outputs=1 sensors=1"));
				try
				{
					Seen(h, "/sharedphidgets/phidgetinterfacekit/4502/metadata/door", "back");
					// The attach must not add a second item for a device already listed from the
					// file.
					Assert.Equal(1, devices.Items.Count);
				}
				finally
				{
					Harness.Sim("detach 4502");
				}
			}
		}

		[Fact]
		public void LoadReadsTheFileAgainAndAGarbledFileGivesNoEntries()
		{
			using (Harness h = new Harness())
			{
				WriteMetadata("4503", "door", "front");
				h.Start();
				Select(h, "listViewMetadataDevices", "4503");
				Assert.Equal("door=front ", Values(h));
				WriteMetadata("4503", "door", "back");
				Click(h, "buttonMetadataLoad");
				Assert.Equal("door=back ", Values(h));
				// The file is cut off inside its first tag, so loading it must leave the list
				// empty.
				File.WriteAllText(FilePath("connector-metadata.xml"), "<xstream type=");
				Click(h, "buttonMetadataLoad");
				Assert.Equal("", Values(h));
			}
		}
		#endregion

		#region the XML editors
		[Fact]
		public void TheXmlEditorsShowTheFilesAndSaveAnEdit()
		{
			using (Harness h = new Harness())
			{
				WriteMetadata("4504", "door", "front");
				h.Start();
				Click(h, "buttonEditMetadataXML");
				Form metadata = Window("XMLEditorWindow");
				Assert.Equal(File.ReadAllText(FilePath("connector-metadata.xml")), metadata.Controls["textBoxXML"].Text);
				Harness.UI(delegate { metadata.Close(); });

				Click(h, "buttonEditXMLconfigFile");
				Form config = Window("XMLEditorWindow");
				Assert.Equal("connector-config.xml", config.Text);
				Harness.UI(delegate
				{
					// In XStream's format, an element without a type attribute reads back as null.
					// Giving it a System.String type turns the location into "Lab 8".
					config.Controls["textBoxXML"].Text = config.Controls["textBoxXML"].Text.Replace("<MetadataLocation />", "<MetadataLocation type=\"System.String\">Lab 8</MetadataLocation>");
					((Button) config.Controls["buttonSave"]).PerformClick();
				});
				// Saving also closes the editor.
				Assert.Null(Window("XMLEditorWindow"));
				Click(h, "buttonLoadConfig");
				Assert.Equal("Lab 8", Box(h, "textBoxLocalLocation"));
			}
		}
		#endregion

		#region serialization
		[Fact]
		public void SerializeWritesTheDictionarysEntries()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				// Both values are set by the server itself, which acts as another client of the
				// dictionary.
				h.Server.Set("/other/greeting", "hello");
				h.Server.Set("/other/count", 3);
				// Waits until the form's own dictionary has received the second value before
				// serializing.
				Assert.True(Harness.WaitFor(delegate { return ((SharedDictionary) h.Get("sharedDictionary")).Contains("/other/count"); }));
				Click(h, "buttonSerializeSD");
				Hashtable entries = (Hashtable) new XStream().FromXml(File.ReadAllText(FilePath("shared-dictionary.xml")));
				Assert.Equal(2, entries.Count);
				Assert.Equal("hello", entries["/other/greeting"]);
				// The type attribute brings the 3 back as an int, so it equals the boxed 3.
				Assert.Equal(3, entries["/other/count"]);
			}
		}
		#endregion
	}
}
