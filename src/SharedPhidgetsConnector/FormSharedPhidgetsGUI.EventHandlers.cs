/*
 * Handles the form's UI events and copies readings from locally attached Phidget devices into a
 * shared dictionary, under keys built from a fixed base path, the device name and the serial
 * number. The connection buttons and the preset loop over WSConnectionHashtable, call connectToWS
 * or disconnectFromWS for each entry, and then refresh the panel through updateWSConfigPanel.
 * Settings and one WSDescription per connection make a round trip through connector-config.xml in
 * the current working directory, using XStream. Closing works in one of two ways: an ordinary
 * close hides the form to the tray, while closeApplication or a Windows end-session message first
 * sets systemShutdown so that OnClosing closes the shared dictionary and lets the form close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Xstream.Core;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using GroupLab.Networking;
using PhidgetsNET;
using GroupLab.Phidgets;

namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{
		static System.Drawing.Color  COLOR_RED					= System.Drawing.Color.FromArgb(230, 149, 111);
        static System.Drawing.Color  COLOR_GREEN				= System.Drawing.Color.FromArgb(153, 211, 105);
        static System.Drawing.Color  COLOR_GREY					= System.Drawing.Color.FromArgb(150, 150, 150);
        /// <summary>
        /// Root of every shared dictionary key written below. A device named "InterfaceKit" with
        /// serial 1234 reporting sensor 0 ends up at "/sharedphidgets/interfacekit/1234/sensor/0".
        /// </summary>
        static string SHAREDDICTIONARY_BASEKEY					= "/sharedphidgets/";

		#region private void removePhidgetFromHashtable(int serial)
		/// <summary>
		/// The table is keyed by the serial as text, so the int is turned into a string by
		/// prepending "". An unknown serial does nothing, and the device is closed only if it
		/// reports itself attached before its entry is dropped.
		/// </summary>
		private void removePhidgetFromHashtable(int serial)
		{
			if (phidgetDeviceHashtable.ContainsKey("" + serial))
			{
				message("remove phidget from hashtable: " + serial);
				PhidgetsNET.Phidget p = (PhidgetsNET.Phidget)phidgetDeviceHashtable["" + serial];
				if (p.IsAttached()) p.Close();
				phidgetDeviceHashtable.Remove("" + serial);
			}
		}
		#endregion

		#region private void buttonPreset_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Fills in two predefined server entries. addNewWSConnection is not relied on to create
		/// the key, so each entry is configured only if it is actually present afterwards.
		/// </summary>
		private void buttonPreset_Click(object sender, System.EventArgs e)
		{
		
			// The hashtable key doubles as the connection's display name.
			string key = "Computer Robin";
			addNewWSConnection(key);
			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections wsconnection  = (WSConnections)WSConnectionHashtable[key];
				wsconnection.ServerIP = "192.168.20.31";
				wsconnection.ServerLocation = "Lab Room 101";
				wsconnection.ServerOwner = "GroupLab";
				wsconnection.ServerPassword = "<password>";
				wsconnection.ServerPort = 5001;
			}

			key = "Computer Smartboard";
			addNewWSConnection(key);
			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections wsconnection  = (WSConnections)WSConnectionHashtable[key];
				wsconnection.ServerIP = "192.168.20.212";
				wsconnection.ServerLocation = "Lab Room 101";
				wsconnection.ServerOwner = "GroupLab";
				wsconnection.ServerPassword = "<password>";
				wsconnection.ServerPort = 5001;
			}

			// The panel is refreshed once, after both entries have been filled.
			updateWSConfigPanel();
		
		}
		#endregion

		#region private void exitAllConnections()
		/// <summary>
		/// Single place to tear down every web-service connection; both the window's Closing
		/// handler and closeApplication go through it.
		/// </summary>
		private void exitAllConnections()
		{

			disconnectFromAllWS();

		}
		#endregion

		#region private void FormSharedPhidgetsGUI_Closing(object sender, CancelEventArgs e)
		private void FormSharedPhidgetsGUI_Closing(object sender, CancelEventArgs e)
		{
			exitAllConnections();
		}
		#endregion

		#region private void connectToAllWS()
		/// <summary>
		/// Connects only entries that are not already connected, so calling it twice leaves
		/// existing connections untouched. The config panel is refreshed even when the table is
		/// empty.
		/// </summary>
		private void connectToAllWS()
		{
		
			if (WSConnectionHashtable.Count>0)
			{
				foreach(string key in WSConnectionHashtable.Keys)
				{
					WSConnections connection = (WSConnections)WSConnectionHashtable[key];
					if (!connection.IsConnected)
						connectToWS(key);
				}
			}

			updateWSConfigPanel();

		}
		#endregion

		#region private void disconnectFromAllWS()
		/// <summary>
		/// Mirror of connectToAllWS: only entries that report IsConnected are disconnected, and the
		/// panel is always refreshed afterwards.
		/// </summary>
		private void disconnectFromAllWS()
		{
			if (WSConnectionHashtable.Count>0)
			{
				foreach(string key in WSConnectionHashtable.Keys)
				{
					WSConnections connection = (WSConnections)WSConnectionHashtable[key];
					if (connection.IsConnected)
						disconnectFromWS(key);
				}
			}

			updateWSConfigPanel();
		}
		#endregion

		#region private string getWSPassword(string ip, int port)
		/// <summary>
		/// Linear scan for the first entry whose IP and port both match. Hashtable order is
		/// unspecified, so if two entries share an IP and port, which password is returned is not
		/// defined. An empty string is returned both when nothing matches and when the matching
		/// entry has an empty password.
		/// </summary>
		private string getWSPassword(string ip, int port)
		{
		
			if (WSConnectionHashtable.Count>0)
			{
				foreach(string key in WSConnectionHashtable.Keys)
				{
					WSConnections connection = (WSConnections)WSConnectionHashtable[key];
					if ((connection.ServerIP == ip)&&(connection.ServerPort == port))
						return connection.ServerPassword;
				}
			}

			return "";
		}
		#endregion

		#region private void buttonConnectToAllWS_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Both bulk buttons are disabled while the synchronous connect loop runs, then restored
		/// with their normal captions.
		/// </summary>
		private void buttonConnectToAllWS_Click(object sender, System.EventArgs e)
		{
		
			buttonConnectToAllWS.Text = "Connecting...";
			buttonConnectToAllWS.Enabled = false;
			buttonDisconnectFromAllWS.Enabled = false;
			connectToAllWS();
			buttonConnectToAllWS.Text = "Connect to all";
			buttonConnectToAllWS.Enabled = true;
			buttonDisconnectFromAllWS.Enabled = true;
		}
		#endregion

		#region private void buttonDisconnectFromAllWS_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Same pattern as the connect button, but with the disconnect caption changing during the
		/// loop.
		/// </summary>
		private void buttonDisconnectFromAllWS_Click(object sender, System.EventArgs e)
		{
		
			buttonDisconnectFromAllWS.Text = "Disconnecting...";
			buttonConnectToAllWS.Enabled = false;
			buttonDisconnectFromAllWS.Enabled = false;
			disconnectFromAllWS();
			buttonDisconnectFromAllWS.Text = "Disconnect from all";
			buttonConnectToAllWS.Enabled = true;
			buttonDisconnectFromAllWS.Enabled = true;
		}
		#endregion

		#region private void createSharedDictionaryInspector()
		/// <summary>
		/// Only constructs and positions the inspector. Nothing here adds it to a Controls
		/// collection, so the caller must place it in a container to make it visible.
		/// </summary>
		private void createSharedDictionaryInspector()
		{
			dictionaryInspector1 = new GroupLab.Networking.DictionaryInspector();
			// 
			// dictionaryInspector1
			// 
			this.dictionaryInspector1.Location = new System.Drawing.Point(8, 8);
			this.dictionaryInspector1.Name = "dictionaryInspector1";
			this.dictionaryInspector1.Size = new System.Drawing.Size(656, 376);
			this.dictionaryInspector1.TabIndex = 0;

		}
		#endregion

		#region private void menuItemExit_Click(object sender, System.EventArgs e)
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
		
			closeApplication();

		}
		#endregion

		#region private void closeApplication()
		/// <summary>
		/// The order matters. The detach flags are written while the shared dictionary is still
		/// open, then the config is saved and the connections are dropped. systemShutdown is set
		/// before Close so that OnClosing lets the close through instead of hiding the form to the
		/// tray.
		/// </summary>
		private void closeApplication()
		{
			detachAllPhidgets();

			saveConfigToXML();
			exitAllConnections();

			systemShutdown = true;
			this.Close();
		}
		#endregion

		#region private void detachAllPhidgets()
		/// <summary>
		/// Marks every listed local device as detached in the shared dictionary. Column 0 and
		/// column 1 of each row supply the name and serial segments of the key exactly as
		/// displayed, with no lowercasing.
		/// </summary>
		private void detachAllPhidgets()
		{
			if (listViewLocalPhidgets.Items.Count>0)
			{
				foreach (ListViewItem item in listViewLocalPhidgets.Items)
				{
					sharedDictionary[SHAREDDICTIONARY_BASEKEY + item.SubItems[0].Text + "/" + item.SubItems[1].Text + "/attached"] = false;
				}
			}

		}
		#endregion

		#region private void menuItemShow_Click(object sender, System.EventArgs e)
		private void menuItemShow_Click(object sender, System.EventArgs e)
		{
			this.Show();
		}
		#endregion

		#region private void menuItemHide_Click(object sender, System.EventArgs e)
		private void menuItemHide_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}
		#endregion

		#region protected override void OnClosing(CancelEventArgs e)
		/// <summary>
		/// When systemShutdown is false, the close is cancelled and the form is animated into the
		/// tray and hidden, so the close button only minimises. Only when the flag is set is the
		/// shared dictionary closed and the form allowed to close.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
		
			if (this.systemShutdown==true)
			{
				sharedDictionary.Close();
				e.Cancel = false;
			}
			else
			{
				e.Cancel = true;
				AnimateWindow();
				this.Visible = false;
			}
		}
		#endregion

		#region protected override void WndProc(ref Message m)
		/// <summary>
		/// WM_QUERYENDSESSION arrives when Windows is logging off or shutting down. Setting the
		/// flag lets the later close go through OnClosing without being cancelled. Every message,
		/// including this one, is still passed on to the base WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{

			// listen for operating system messages
		
			switch(m.Msg)
			{
				case WM_QUERYENDSESSION:
					systemShutdown = true;
					break;
			}
			base.WndProc(ref m);
		}
		#endregion

		#region private void AnimateWindow()
		/// <summary>
		/// Draws the caption-rectangle animation from the window's current bounds to the tray area.
		/// Nothing happens if animation is disabled, if the tray window cannot be found, or if its
		/// bounds cannot be read.
		/// </summary>
		private void AnimateWindow()
		{
			// animate the window being minimized to the system tray. 
			if (!animationDisabled) 
			{                            
				// get the rectangle of the application
				RECT appRect = new RECT();
				GetWindowRect(this.Handle, ref appRect);

				// get the rectangle of the the taskbar notification area
				RECT notifyRect = new RECT();
				IntPtr notifyArea = GetNotificationAreaHandle();

				if (notifyArea != IntPtr.Zero && GetWindowRect(notifyArea, ref notifyRect)) 
				{
					DrawAnimatedRects(this.Handle, IDANI_CAPTION, ref appRect, ref notifyRect);
				}
			}
		}
		#endregion

		#region private IntPtr GetNotificationAreaHandle()
		/// <summary>
		/// Walks the taskbar window hierarchy by class name, Shell_TrayWnd, then TrayNotifyWnd,
		/// then SysPager, and finally a child whose title is "Notification Area". Only the last
		/// lookup is guarded against a zero handle, and a zero handle is returned if the SysPager
		/// lookup finds nothing.
		/// </summary>
		private IntPtr GetNotificationAreaHandle()
		{
			IntPtr result = IntPtr.Zero;

			result = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", null);
			result = FindWindowEx(result, IntPtr.Zero, "TrayNotifyWnd", null);
			result = FindWindowEx(result, IntPtr.Zero, "SysPager", null);
			if (result != IntPtr.Zero) 
			{
				result = FindWindowEx(result, IntPtr.Zero, null, "Notification Area");
			}

			return result;
		}
		#endregion

		/// <summary>
		/// Must keep the Win32 RECT layout of four ints in left, top, right, bottom order, because
		/// it is passed by ref to GetWindowRect and DrawAnimatedRects. Reordering or adding fields
		/// would corrupt the values those calls fill in.
		/// </summary>
		struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
        
			/// <summary>
			/// Readable dump of the four edges, for logging.
			/// </summary>
			public override string ToString() 
			{
				return "Left :" + left.ToString() + ",Top :" + top.ToString() + ",Right :" + right.ToString() + ",Bottom :" + bottom.ToString();
			}
		}
	
		#region private void buttonExit_Click(object sender, System.EventArgs e)
		private void buttonExit_Click(object sender, System.EventArgs e)
		{
			closeApplication();
		}
		#endregion

		#region private void buttonExitHeadline_Click(object sender, System.EventArgs e)
		private void buttonExitHeadline_Click(object sender, System.EventArgs e)
		{
			closeApplication();
		}
		#endregion

		#region private void notifyIcon_DoubleClick(object sender, System.EventArgs e)
		/// <summary>
		/// Restores the form from the tray; Focus brings keyboard input back to it after Show.
		/// </summary>
		private void notifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			this.Show();
			this.Focus();
		}
		#endregion

		#region private void checkBoxAddMetadata_CheckedChanged(object sender, System.EventArgs e)
		/// <summary>
		/// Metadata fields can be edited only while the add-metadata option is checked.
		/// </summary>
		private void checkBoxAddMetadata_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBoxMetdata.Enabled = checkBoxAddMetadata.Checked;
		}
		#endregion

		#region private class ServoControlCommand
		/// <summary>
		/// Plain holder of a servo target: the device serial as text, the servo index and the
		/// position as a float.
		/// </summary>
		private class ServoControlCommand
		{
			public string serial;
			public int    index;
			public float  position;

			public ServoControlCommand(string serial, int index, float position)
			{
				this.serial		= serial;
				this.index		= index;
				this.position	= position;
			}
		}
		#endregion private class ServoControlCommand

		#region private void phidgetAccelerometer_AccelerationChange(object sender, AccelerationChangeEventArgs e)
		private void phidgetAccelerometer_AccelerationChange(object sender, AccelerationChangeEventArgs e)
		{
		}
		#endregion

		#region private void phidgetRFID_Tag(object sender, TagEventArgs e)
		/// <summary>
		/// Handler for the older PhidgetsNET RFID event. It counts the notification and logs the
		/// tag, but writes nothing to the shared dictionary.
		/// </summary>
		private void phidgetRFID_Tag(object sender, TagEventArgs e)
		{
			counterSensorNotifications++;
			
			message("RFID Tag: " + e.getTag());
		}
		#endregion

		#region private void phidget_Attach(object sender, AttachEventArgs e)
		private void phidget_Attach(object sender, AttachEventArgs e)
		{
		}
		#endregion

		#region private void localPhidgetManager_Attach(object sender, PhidgetManagerEventArgs e)
		/// <summary>
		/// Attach and detach both go to the same status update, which reads the device state itself
		/// instead of relying on which event fired.
		/// </summary>
		private void localPhidgetManager_Attach(object sender, PhidgetManagerEventArgs e)
		{
			updateLocalPhidgetStatus(e.PhidgetDevice);
		}
		#endregion

		#region private void localPhidgetManager_Detach(object sender, PhidgetManagerEventArgs e)
		private void localPhidgetManager_Detach(object sender, PhidgetManagerEventArgs e)
		{
			updateLocalPhidgetStatus(e.PhidgetDevice);
		}
		#endregion

		#region private void localPhidgetManager_Error(object sender, PhidgetErrorEventArgs e)
		/// <summary>
		/// The sender must be an RFID object, or the cast throws. Unlike the value handlers below,
		/// the device name is not lowercased, so the "/error" key keeps the name's original case.
		/// </summary>
		private void localPhidgetManager_Error(object sender, PhidgetErrorEventArgs e)
		{
			GroupLab.Phidgets.RFID device = (GroupLab.Phidgets.RFID)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name + "/" + device.PhidgetDevice.SerialNumber + "/error"]= e.Description.ToString();
		}
		#endregion
		
		#region private void localRFID_Tag(object sender, RFIDTagEventArgs e)
		/// <summary>
		/// Each value handler follows the same steps: bump the notification counter, cast the
		/// sender to its device type, and write one value under base + lowercased name + "/" +
		/// serial + a channel suffix. For example, an RFID device with serial 5000 writes its tag
		/// to "/sharedphidgets/rfid/5000/tag".
		/// </summary>
		private void localRFID_Tag(object sender, RFIDTagEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.RFID device = (GroupLab.Phidgets.RFID)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber+"/tag"]= e.Tag;
		}
		#endregion

		#region private void localRFID_OutputChange(object sender, BitStateChangeEventArgs e)
		/// <summary>
		/// Digital output state per index, for example ".../output/0" set to true or false.
		/// </summary>
		private void localRFID_OutputChange(object sender, BitStateChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.RFID device = (GroupLab.Phidgets.RFID)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber+"/output/" + e.Index]= e.State;
		}
		#endregion
		#region private void localPhidget_Attach(object sender, System.EventArgs e)
		private void localPhidget_Attach(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region private void localServo_PositionChange(object sender, ServoEventArgs e)
		/// <summary>
		/// The position is cast to float, so readers of ".../servoposition/N" get a float whatever
		/// type ServoEventArgs uses.
		/// </summary>
		private void localServo_PositionChange(object sender, ServoEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.Servo device = (GroupLab.Phidgets.Servo)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/"  + device.PhidgetDevice.SerialNumber + "/servoposition/" + e.Index] = (float)e.Position;
		}
		#endregion

		#region private void localInterfaceKit_InputChange(object sender, BitStateChangeEventArgs e)
		/// <summary>
		/// Digital input state, stored under "/input/" plus the input index.
		/// </summary>
		private void localInterfaceKit_InputChange(object sender, BitStateChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.InterfaceKit device = (GroupLab.Phidgets.InterfaceKit)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber+"/input/" + e.Index]= e.State;
		}
		#endregion

		#region private void localInterfaceKit_OutputChange(object sender, BitStateChangeEventArgs e)
		/// <summary>
		/// Uses the same "/output/" suffix as the RFID handler; the two stay apart only through the
		/// name segment of the key.
		/// </summary>
		private void localInterfaceKit_OutputChange(object sender, BitStateChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.InterfaceKit device = (GroupLab.Phidgets.InterfaceKit)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber+"/output/" + e.Index]= e.State;
		}
		#endregion

		#region private void localInterfaceKit_SensorChange(object sender, IndexSensorChangeEventArgs e)
		/// <summary>
		/// Analog sensor value, stored under "/sensor/" plus the sensor index.
		/// </summary>
		private void localInterfaceKit_SensorChange(object sender, IndexSensorChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.InterfaceKit device = (GroupLab.Phidgets.InterfaceKit)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber + "/sensor/" + e.Index] = e.Value;
		}
		#endregion
		
		#region private void checkBoxAddMetadata_CheckedChanged_1(object sender, System.EventArgs e)
		/// <summary>
		/// Same effect as checkBoxAddMetadata_CheckedChanged; either can be wired to the checkbox.
		/// </summary>
		private void checkBoxAddMetadata_CheckedChanged_1(object sender, System.EventArgs e)
		{
			groupBoxMetdata.Enabled = checkBoxAddMetadata.Checked;
		}
		#endregion

		#region private void buttonSaveConfig_Click(object sender, System.EventArgs e)
		private void buttonSaveConfig_Click(object sender, System.EventArgs e)
		{
			saveConfigToXML();
		}
		#endregion

		#region private void buttonLoadConfig_Click(object sender, System.EventArgs e)
		private void buttonLoadConfig_Click(object sender, System.EventArgs e)
		{
			loadConfigFromXML();
		}
		#endregion

		#region private void saveConfigToXML()
		/// <summary>
		/// Copies the form's settings into a Configuration, adds one WSDescription per connection
		/// keyed by ServerID, serializes the result with XStream and overwrites
		/// connector-config.xml in the current working directory. Hashtable.Add throws if two
		/// connections share a ServerID.
		/// </summary>
		private void saveConfigToXML()
		{

			XStream	   stream     = new XStream();
			string	   result     = "";

			Configuration conf = new Configuration();
			conf.AddMetadata = checkBoxAddMetadata.Checked;
			conf.RemoveEntriesDetached = checkBoxRemoveEntries.Checked;
			conf.RemoveEntriesExit = checkBoxRemoveEntriesOnExit.Checked;
			conf.MetadataKeywords = textBoxLocalKeywords.Text;
			conf.MetadataLocation = textBoxLocalLocation.Text;
			conf.MetadataOwner = textBoxLocalOwner.Text;
			conf.SharedDictionaryURL = textBoxSharedDictionary.Text;
			conf.UseLocalPM = checkBoxLocalPhidgetManager.Checked;
			
			Hashtable hashtable = new Hashtable(WSConnectionHashtable.Count);

			foreach(string key in WSConnectionHashtable.Keys)
			{
				WSDescription description = new WSDescription();
				WSConnections connection = (WSConnections)WSConnectionHashtable[key];
				description.ServerID = connection.ServerID;
				description.ServerIP = connection.ServerIP;
				description.ServerKeywords = connection.ServerKeywords;
				description.ServerLocation = connection.ServerLocation;
				description.ServerOwner = connection.ServerOwner;
				description.ServerPassword = connection.ServerPassword;
				description.ServerPort = connection.ServerPort;
				hashtable.Add(description.ServerID, description);
			}

			conf.WSDescriptions = hashtable;

			// The XStream output is parsed back into an XmlDocument only so that it can be written
			// indented, four spaces per level, in UTF-8.
			result = stream.ToXml(conf);

			// The path is relative to the process's current directory, not the executable's
			// folder, so launching from elsewhere reads and writes a different file.
			string infopath = Directory.GetCurrentDirectory() +"\\connector-config.xml";
			XmlTextWriter writer = new XmlTextWriter(infopath, Encoding.UTF8);
			writer.Formatting  = Formatting.Indented;
			writer.Indentation = 4;
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.LoadXml(result);
			xmldoc.WriteTo(writer);
			writer.Close();

		}
		#endregion

		#region private bool loadConfigFromXML()
		/// <summary>
		/// Returns false if the file is missing, if XStream cannot parse it, or if the result is
		/// not a Configuration. Only FileNotFoundException is caught on read, so other IO errors
		/// reach the caller. On success, every setting and connection is applied to the form and
		/// the panel is refreshed.
		/// </summary>
		private bool loadConfigFromXML()
		{
			string	   result     = "";

			// read xml file
			string	   infopath   = Directory.GetCurrentDirectory() +"\\connector-config.xml";
			TextReader reader;
			try
			{
				reader = new StreamReader(infopath);
				result = reader.ReadToEnd();
				reader.Close();

			}
			catch (FileNotFoundException)
			{
				return false;
			}

			// parse xml into Configuration Object
			Configuration conf = null;
			try
			{
				XStream stream = new XStream();
				conf = stream.FromXml(result) as Configuration;
			}
			catch (Exception) 
			{
				return false;
			}

			if (conf == null)
				return false;

			checkBoxAddMetadata.Checked = conf.AddMetadata;
			checkBoxRemoveEntries.Checked = conf.RemoveEntriesDetached;
			checkBoxRemoveEntriesOnExit.Checked = conf.RemoveEntriesExit;
			textBoxLocalKeywords.Text = conf.MetadataKeywords;
			textBoxLocalLocation.Text = conf.MetadataLocation;
			textBoxLocalOwner.Text = conf.MetadataOwner;
			textBoxSharedDictionary.Text = conf.SharedDictionaryURL;
			// The server label mirrors the loaded URL so it shows before any connection is made.
			labelServerInfo.Text = conf.SharedDictionaryURL;
			checkBoxLocalPhidgetManager.Checked = conf.UseLocalPM;

			// WSDescriptions must not be null; the foreach below would throw otherwise.
			Hashtable WSDHashtable = conf.WSDescriptions;

			foreach(string key in WSDHashtable.Keys)
			{
				WSDescription description = (WSDescription)WSDHashtable[key];
				// The outer hashtable key is ignored; the description's own ServerID becomes the
				// connection key, just as saveConfigToXML stored it.
				string connectionKey = description.ServerID;
				addNewWSConnection(connectionKey);

				// An existing connection with the same key is overwritten in place. The check
				// guards against addNewWSConnection not producing an entry.
				if (WSConnectionHashtable.Contains(connectionKey))
				{
					WSConnections wsconnection  = (WSConnections)WSConnectionHashtable[connectionKey];
					wsconnection.ServerIP = description.ServerIP;
					wsconnection.ServerLocation = description.ServerLocation;
					wsconnection.ServerOwner = description.ServerOwner;
					wsconnection.ServerPassword = description.ServerPassword;
					wsconnection.ServerPort = description.ServerPort;
					wsconnection.ServerKeywords = description.ServerKeywords;
				}
			}

			updateWSConfigPanel();
			return true;
		}
		#endregion

		#region private void serializeSharedDictionary()
		private void serializeSharedDictionary()
		{

			XStream	   stream     = new XStream();
			string	   result     = "";

			object obj = sharedDictionary["/*"];
			System.Collections.IEnumerable enumerable = obj as System.Collections.IEnumerable;
			result = stream.ToXml(enumerable);

			string infopath = Directory.GetCurrentDirectory() +"\\shared-dictionary.xml";
			XmlTextWriter writer = new XmlTextWriter(infopath, Encoding.UTF8);
			writer.Formatting  = Formatting.Indented;
			writer.Indentation = 4;
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.LoadXml(result);
			xmldoc.WriteTo(writer);
			writer.Close();

		}
		#endregion

		#region private void buttonSerializeSD_Click(object sender, System.EventArgs e)
		private void buttonSerializeSD_Click(object sender, System.EventArgs e)
		{
			serializeSharedDictionary();
		}
		#endregion

		#region private void checkBoxLocalPhidgetManager_CheckedChanged(object sender, System.EventArgs e)
		private void checkBoxLocalPhidgetManager_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region private void checkBoxRemoveEntries_CheckedChanged(object sender, System.EventArgs e)
		private void checkBoxRemoveEntries_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}
		#endregion

		#region private void button1_Click(object sender, System.EventArgs e)
		private void button1_Click(object sender, System.EventArgs e)
		{
			openDictionary();
		}
		#endregion

		#region private void button1_Click_1(object sender, System.EventArgs e)
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			saveConfigToXML();
		}
		#endregion

		#region private void buttonConnectSD2_Click(object sender, System.EventArgs e)
		private void buttonConnectSD2_Click(object sender, System.EventArgs e)
		{
			openDictionary();
		}
		#endregion

		#region private void timerReconnect_Tick(object sender, System.EventArgs e)
		/// <summary>
		/// Reopens the shared dictionary only when every condition holds: auto-reconnect is
		/// checked, the user did not disconnect by hand, the open button still reads "Connect", no
		/// open is already in progress, and a URL is entered. The button caption is used as the
		/// connection state here, so renaming it breaks reconnection.
		/// </summary>
		private void timerReconnect_Tick(object sender, System.EventArgs e)
		{
			if (	(checkBoxAutoReconnect.Checked)
				&&	(!manualDisconnect)					
				&&	(buttonOpenSD.Text=="Connect")
				&&	((sharedDictionary.Status != GroupLab.Networking.ConnectionStatus.Opening))
				&&	(textBoxSharedDictionary.Text!=""))
			{
				buttonOpenSD.Enabled= false;
				if (!textBoxSharedDictionary.Text.StartsWith("tcp://"))
					textBoxSharedDictionary.Text = "tcp://" + textBoxSharedDictionary.Text;

				sharedDictionary.Url = textBoxSharedDictionary.Text;
				sharedDictionary.Open();
			}
		}
		#endregion

		#region private void listViewMetadataDevices_SelectedIndexChanged(object sender, System.EventArgs e)
		/// <summary>
		/// With no selection, the detail labels are cleared and both metadata groups are disabled.
		/// Otherwise, the default keywords, location and owner are copied from the local text
		/// boxes, the device type and serial come from the selected row, and the metadata list is
		/// rebuilt in both cases.
		/// </summary>
		private void listViewMetadataDevices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewMetadataDevices.SelectedIndices.Count<=0)
			{
				labelDMkeywords.Text = "";
				labelDMlocation.Text = "";
				labelDMowner.Text = "";
				labelDMdevice.Text = "";
				labelDMserial.Text = "";
				groupBoxDefaultMetadata.Enabled = false;
				groupBoxUserMetadata.Enabled = false;
				UpdateMetadataList();
			}
			else
			{
				groupBoxDefaultMetadata.Enabled = true;
				groupBoxUserMetadata.Enabled = true;
				labelDMkeywords.Text = textBoxLocalKeywords.Text;
				labelDMlocation.Text = textBoxLocalLocation.Text;
				labelDMowner.Text = textBoxLocalOwner.Text;
				string type = listViewMetadataDevices.SelectedItems[0].Text;
				string serial = listViewMetadataDevices.SelectedItems[0].SubItems[1].Text;
				labelDMdevice.Text = type;
				labelDMserial.Text = serial;
				UpdateMetadataList();
			}
		}
		#endregion

		#region private void buttonMetadataAdd_Click(object sender, System.EventArgs e)
		/// <summary>
		/// The editor is modal and gets the form itself, so it can act on the form while open.
		/// </summary>
		private void buttonMetadataAdd_Click(object sender, System.EventArgs e)
		{
			MetadataEdit editor = new MetadataEdit(this);
			editor.ShowDialog();
		}
		#endregion

		#region private void button3_Click(object sender, System.EventArgs e)
		private void button3_Click(object sender, System.EventArgs e)
		{
			MetadataEdit editor = new MetadataEdit(this);
			// Opens the editor preset to override the default "Location" entry; the next two
			// buttons do the same for "Owner" and "Keywords".
			editor.OverrideEntry("Location");
			editor.ShowDialog();
		}
		#endregion

		#region private void button4_Click(object sender, System.EventArgs e)
		private void button4_Click(object sender, System.EventArgs e)
		{
			MetadataEdit editor = new MetadataEdit(this);
			editor.OverrideEntry("Owner");
			editor.ShowDialog();
		}
		#endregion

		#region private void button5_Click(object sender, System.EventArgs e)
		private void button5_Click(object sender, System.EventArgs e)
		{
			MetadataEdit editor = new MetadataEdit(this);
			editor.OverrideEntry("Keywords");
			editor.ShowDialog();
		}
		#endregion

		#region private void buttonMetadataSave_Click(object sender, System.EventArgs e)
		private void buttonMetadataSave_Click(object sender, System.EventArgs e)
		{
			SaveMetadata();
		}
		#endregion

		#region private void buttonMetadataLoad_Click(object sender, System.EventArgs e)
		private void buttonMetadataLoad_Click(object sender, System.EventArgs e)
		{
			InitializeMetadata();
			UpdateMetadataList();
		}
		#endregion

		#region private void listViewMetadata_SelectedIndexChanged(object sender, System.EventArgs e)
		/// <summary>
		/// Edit and delete are available only while a metadata row is selected.
		/// </summary>
		private void listViewMetadata_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewMetadata.SelectedIndices.Count<=0)
			{
				buttonMetadataEdit.Enabled = false;
				buttonMetadataDelete.Enabled = false;
			}
			else
			{
				buttonMetadataEdit.Enabled = true;
				buttonMetadataDelete.Enabled = true;
			}	
		}
		#endregion

		#region private void textBoxDebug_TextChanged(object sender, System.EventArgs e)
		/// <summary>
		/// When the debug box holds one fixed string, the form widens to 880 pixels to show extra
		/// content; any other text restores 704.
		/// </summary>
		private void textBoxDebug_TextChanged(object sender, System.EventArgs e)
		{
			if (textBoxDebug.Text.Equals("dana"))
				this.Width = 880;
			else
				this.Width = 704;
		}
		#endregion

		#region private void buttonMetadataEdit_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Column 0 of the selected row is the metadata key and column 1 its value, and both are
		/// handed to the editor for changing.
		/// </summary>
		private void buttonMetadataEdit_Click(object sender, System.EventArgs e)
		{
			if (listViewMetadata.SelectedIndices.Count>0)
			{
				string key = listViewMetadata.SelectedItems[0].Text;
				string val = listViewMetadata.SelectedItems[0].SubItems[1].Text;
				MetadataEdit editor = new MetadataEdit(this);
				editor.EditEntry(key, val);
				editor.ShowDialog();
			}
		}
		#endregion

		#region private void buttonMetadataDelete_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Removes the selected entry, passing both the key and the value so the exact pair is
		/// matched.
		/// </summary>
		private void buttonMetadataDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewMetadata.SelectedIndices.Count>0)
			{
				string key = listViewMetadata.SelectedItems[0].Text;
				string val = listViewMetadata.SelectedItems[0].SubItems[1].Text;
				DeleteMetadataEntry(key, val);
			}
		}
		#endregion

		/// <summary>
		/// Returns the raw text of connector-metadata.xml for "metadata" or connector-config.xml
		/// for "config". These are the same two keys passed to XMLEditorWindow below. A missing
		/// file or any other key gives an empty string, which cannot be told apart from an empty
		/// file; other IO errors propagate.
		/// </summary>
		public string getText(string key)
		{
			if (key.Equals("metadata"))
			{
				string	   result     = "";

				// read xml file
				string	   infopath   = Directory.GetCurrentDirectory() +"\\connector-metadata.xml";
				try
				{
					TextReader reader = new StreamReader(infopath);
					result = reader.ReadToEnd();
					reader.Close();
					return result;
				}
				catch (FileNotFoundException)
				{
					return "";
				}

			}
			else
			if (key.Equals("config"))
			{
				string	   result     = "";

				// read xml file
				string	   infopath   = Directory.GetCurrentDirectory() +"\\connector-config.xml";
				try
				{
					TextReader reader = new StreamReader(infopath);
					result = reader.ReadToEnd();
					reader.Close();
					return result;
				}
				catch (FileNotFoundException)
				{
					return "";
				}

			}
			return "";

		}

		#region private void buttonEditMetadataXML_Click(object sender, System.EventArgs e)
		private void buttonEditMetadataXML_Click(object sender, System.EventArgs e)
		{
			XMLEditorWindow window = new XMLEditorWindow(this, "metadata");
			window.Show();
		}
		#endregion

		#region private void buttonEditXMLconfigFile_Click(object sender, System.EventArgs e)
		private void buttonEditXMLconfigFile_Click(object sender, System.EventArgs e)
		{
			XMLEditorWindow window = new XMLEditorWindow(this, "config");
			window.Show();		
		}
		#endregion

		#region private void button1_Click_2(object sender, System.EventArgs e)
		private void button1_Click_2(object sender, System.EventArgs e)
		{
			textBoxDebug.Text = "";
		}
		#endregion

		#region private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		/// <summary>
		/// Keeps the form above other windows while checked.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			this.TopMost = checkBox1.Checked;
		}
		#endregion

		#region private void notifyIcon_Click(object sender, System.EventArgs e)
		/// <summary>
		/// The event arguments are cast to MouseEventArgs; only a left click restores the window,
		/// and any other button is ignored here.
		/// </summary>
		private void notifyIcon_Click(object sender, System.EventArgs e)
		{
			if (((MouseEventArgs) e).Button != MouseButtons.Left) return;
			this.Show();
			this.Focus();
		}
		#endregion

		#region private void checkBoxConsoleLogging_CheckedChanged(object sender, System.EventArgs e)
		private void checkBoxConsoleLogging_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turns on or off the echoing of debug messages to the console.
			echoDebugMessages = checkBoxConsoleLogging.Checked;
		}
		#endregion

		#region private void localEncoder_InputChange(object sender, BitStateChangeEventArgs e)
		/// <summary>
		/// Encoder digital inputs use the same "/input/" layout as the interface kit.
		/// </summary>
		private void localEncoder_InputChange(object sender, BitStateChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.Encoder device = (GroupLab.Phidgets.Encoder)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber+"/input/" + e.Index]= e.State;
		}
		#endregion

		#region private void localEncoder_PositionChange(object sender, EncoderPositionChangeEventArgs e)
		/// <summary>
		/// Displacement and time are written as two separate entries under ".../encoder/N/", so a
		/// reader may see one updated before the other.
		/// </summary>
		private void localEncoder_PositionChange(object sender, EncoderPositionChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.Encoder device = (GroupLab.Phidgets.Encoder)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber + "/encoder/" + e.Index + "/displacement"] = e.EncoderDisplacement;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber + "/encoder/" + e.Index + "/time"] = e.Time;
		}
		#endregion

		#region private void localMotor_InputChange(object sender, BitStateChangeEventArgs e)
		/// <summary>
		/// Motor controller digital inputs, stored under "/input/" like the other boards.
		/// </summary>
		private void localMotor_InputChange(object sender, BitStateChangeEventArgs e)
		{
			counterSensorNotifications++;
			GroupLab.Phidgets.MotorControl device = (GroupLab.Phidgets.MotorControl)sender;
			SharedDictionary dictionary = this.sharedDictionary;
			dictionary[SHAREDDICTIONARY_BASEKEY + device.PhidgetDevice.Name.ToLower() + "/" + device.PhidgetDevice.SerialNumber+"/input/" + e.Index]= e.State;
		}
		#endregion

		#region private void localMotor_MotorChange(object sender, IndexSensorChangeEventArgs e)
		private void localMotor_MotorChange(object sender, IndexSensorChangeEventArgs e)
		{
		
		}
		#endregion

		#region private void localMotor_TorqueChange(object sender, IndexSensorChangeEventArgs e)
		private void localMotor_TorqueChange(object sender, IndexSensorChangeEventArgs e)
		{
		
		}
		#endregion

		private delegate void OpenedExecuteDelegate();
		private delegate void ClosedExecuteDelegate();
	}
}
