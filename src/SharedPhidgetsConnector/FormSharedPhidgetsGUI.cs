/*
 * Runs the main window of a connector that publishes Phidget devices and per-device metadata into
 * a GroupLab SharedDictionary. The constructor builds the designer controls and then sets up
 * state: two fading list views with red, green and orange status icons, the window-animation
 * setting read from the registry, and two background threads. The threads drain shared caches: one
 * pushes queued Phidget status changes every second, the other applies queued servo positions
 * every 200 ms. Metadata lives in metadataConfig, loaded from and saved to connector-metadata.xml
 * with XStream. It is published under the base key + type/serial/metadata/key, paired with a
 * ".transient" key holding the dictionary's Id. metadataConfig stays null until InitializeMetadata
 * runs, and the metadata methods dereference it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using PhidgetsNET;
using GroupLab.Networking;
using GroupLab.Phidgets;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Summary description for FormSharedPhidgetsGUI.
	/// </summary>
	///
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.GroupBox groupBoxOptions;
		private System.Windows.Forms.Button buttonSaveConfig;
		private System.Windows.Forms.Button buttonLoadConfig;
		private System.Windows.Forms.GroupBox groupBoxMetdata;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox textBoxLocalKeywords;
		private System.Windows.Forms.TextBox textBoxLocalOwner;
		private System.Windows.Forms.TextBox textBoxLocalLocation;
		private System.Windows.Forms.CheckBox checkBoxAddMetadata;
		private System.Windows.Forms.CheckBox checkBoxRemoveEntriesOnExit;
		private System.Windows.Forms.Button buttonDeserializeSD;
		private System.Windows.Forms.Button buttonSerializeSD;
		private System.Windows.Forms.CheckBox checkBoxRemoveEntries;
		private System.Windows.Forms.CheckBox checkBoxLocalPhidgetManager;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelSDStatus;
		private System.Windows.Forms.TextBox textBoxSharedDictionary;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelServerInfo;
		private System.Windows.Forms.Label labelServerColourIndicator;
		private System.Windows.Forms.Button buttonApplyMetadataChanges;
		private System.Windows.Forms.TextBox textBoxKeywords;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox textBoxLocalIP;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Button buttonOpenSD;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label labelStatusSharedDictionary;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.StatusBarPanel statusBarPanelActivity;
		private System.Windows.Forms.StatusBarPanel statusBarPanelAttached;
		private System.Windows.Forms.StatusBarPanel statusBarPanelDetached;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanelConnection;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Timer timerReconnect;
		private System.Windows.Forms.CheckBox checkBoxAutoReconnect;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.Button buttonMetadataDelete;
		private System.Windows.Forms.Button buttonMetadataAdd;
		private System.Windows.Forms.ListView listViewMetadata;
		private System.Windows.Forms.ListView listViewMetadataDevices;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Label labelDMlocation;
		private System.Windows.Forms.Label labelDMowner;
		private System.Windows.Forms.Label labelDMkeywords;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.GroupBox groupBoxDefaultMetadata;
		private System.Windows.Forms.GroupBox groupBoxUserMetadata;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label labelDMserial;
		private System.Windows.Forms.Label labelDMdevice;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.TabPage tabPage8;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button buttonMetadataLoad;
		private System.Windows.Forms.Button buttonMetadataSave;
		private System.Windows.Forms.TextBox textBoxDebug;
		private System.Windows.Forms.Button buttonMetadataEdit;
		private System.Windows.Forms.Button buttonEditMetadataXML;
		private System.Windows.Forms.Button buttonEditXMLconfigFile;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.CheckBox checkBoxConsoleLogging;
		/// <summary>
		/// Public flag that other code can read or set; nothing shown here reads or writes it.
		/// </summary>
		public bool connectFlag = false;
		/// <summary>
		/// Synchronized view of localPhidgetDeviceHashtableUnsafe, assigned in InitializeClass; the
		/// servo thread looks up Servo objects in it by a key built from Constants.PHIDGET_SERVO
		/// and the serial.
		/// </summary>
		private Hashtable localPhidgetDeviceHashtable = null;
		private GroupLab.Phidgets.PhidgetManager localPhidgetManager = null;
		private System.Threading.Thread workerThread;
		private System.Threading.Thread workerThreadServoControl;
		/// <summary>
		/// Device metadata keyed by type + serial; null until InitializeMetadata assigns it, so the
		/// metadata methods below must not run before then.
		/// </summary>
		private Metadata metadataConfig = null;







		/// <summary>
		/// When false, message() output is suppressed by default.
		/// </summary>
		private bool echoDebugMessages=false; //Disable message() debug messages by default
		private Hashtable WSConnectionHashtable = new Hashtable();
		/// <summary>
		/// Queue of Phidget objects awaiting a status update; threadExecution locks it, processes
		/// every entry, then empties it.
		/// </summary>
		private Hashtable cachePhidgetDevices = new Hashtable();
		private Hashtable phidgetDeviceHashtable = new Hashtable();
		/// <summary>
		/// Backing table for cacheServoControl; only the synchronized wrapper is used after
		/// InitializeClass.
		/// </summary>
		private Hashtable cacheServoControlUnsafe = new Hashtable();
		/// <summary>
		/// Null until InitializeClass wraps cacheServoControlUnsafe; the servo thread locks on this
		/// wrapper object while draining it.
		/// </summary>
		Hashtable cacheServoControl = null;
		private Hashtable localPhidgetDeviceHashtableUnsafe = new Hashtable();
		private bool manualDisconnect = false;
		private bool IsConnected = false;
		private bool systemShutdown=false;
		/// <summary>
		/// True when Windows minimize/restore animation is off or unavailable, as determined in
		/// InitializeClass.
		/// </summary>
		private bool animationDisabled = false;
		private bool isInitialized = false;
		private int counterConnectedPhidgets = 0;
		private long counterSensorNotifications = 0;
		private int counterConnectedWebServices = 0;
		/// <summary>
		/// Incremented by the servo thread once per servo position that is actually applied.
		/// </summary>
		private long counterActuatorControlCalls = 0;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox listBoxServers;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TextBox textBoxIP;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxID;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.TextBox textBoxOwner;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal1;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal2;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal3;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal4;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal5;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal6;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal7;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal8;
		private System.Windows.Forms.Label label12;
		private SharedDictionary sharedDictionary;
		private Subscription subscription;
		private System.Windows.Forms.GroupBox groupBoxStatistic;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelConnectedPhidgets;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label labelNotifications;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label labelActuatorControlCalls;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label labelStartup;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxAddID;
		private System.Windows.Forms.GroupBox groupBoxServerOptions;
		private System.Windows.Forms.GroupBox groupBoxServerMetadata;
		private System.Windows.Forms.Button buttonUpdateValues;
		private System.Windows.Forms.Label labelWSConnected;
		private System.Windows.Forms.Button buttonWSConnect;
		private System.Windows.Forms.Button buttonConnectToAllWS;
		private System.Windows.Forms.Button buttonDisconnectFromAllWS;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelWebServices;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label labelConnectedWebServices;
		private PJControls.FadingListView listViewPhidgets;
		private PJControls.FadingListView listViewLocalPhidgets;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private GroupLab.Networking.DictionaryInspector dictionaryInspector1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label labelPhidgetsCount;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenu contextMenuTray;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemShow;
		private System.Windows.Forms.MenuItem menuItemHide;
		private System.Windows.Forms.TabPage tabPage5;
        /// <summary>
        /// InitializeComponent must run first, because InitializeClass adds controls to
        /// designer-created tab pages and reuses the designer's column headers, timer and metadata
        /// list view.
        /// </summary>
        public FormSharedPhidgetsGUI ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Intitalise class with default values
			InitializeClass();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Managed resources are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					// The tray icon is disposed explicitly so it does not linger in the
					// notification area after the form goes away.
					this.notifyIcon.Dispose();
					components.Dispose();
				}
			}
			// The base Form always gets its own cleanup, whatever the disposing flag.
			base.Dispose( disposing );
		}

		#region initialization, metadata and worker threads
		
		/// <summary>
		/// Builds the runtime state that the designer does not provide, then starts the worker
		/// threads and the timer; isInitialized turns true only after both threads are running.
		/// </summary>
		private void InitializeClass() 
		{
			// Both caches are shared between the UI and the worker threads, so they are wrapped in
			// synchronized Hashtables.
			localPhidgetDeviceHashtable = Hashtable.Synchronized(localPhidgetDeviceHashtableUnsafe);
			cacheServoControl = Hashtable.Synchronized(cacheServoControlUnsafe);

			// The Opened and Closed handlers are attached before any connection attempt so no
			// state change is missed.
			sharedDictionary = new SharedDictionary();
			sharedDictionary.Opened += new System.EventHandler(this.sharedDictionary_Opened);
			sharedDictionary.Closed += new System.EventHandler(this.sharedDictionary_Closed);

			subscription = new Subscription();

			// The fading list view is created in code and placed on tabPage3, reusing six designer
			// column headers.
			this.listViewPhidgets = new PJControls.FadingListView();
			this.tabPage3.Controls.Add(this.listViewPhidgets);

			this.listViewPhidgets.Columns.AddRange(
				new ColumnHeader[]{	this.columnHeader3, this.columnHeader4, 
									  this.columnHeader5, this.columnHeader6,
									  this.columnHeader7, this.columnHeader8});
			this.listViewPhidgets.FullRowSelect = true;
			this.listViewPhidgets.GridLines = true;			
			this.listViewPhidgets.Location = new System.Drawing.Point(8, 16);
			this.listViewPhidgets.Name = "listViewPhidgets";
			this.listViewPhidgets.Size = new System.Drawing.Size (656, 328);
			this.listViewPhidgets.TabIndex = 0;
			this.listViewPhidgets.View = System.Windows.Forms.View.Details;

			
			// New and changed rows fade from green and removed rows from red, each fade lasting 10
			// seconds.
			this.listViewPhidgets.AddColor = System.Drawing.Color.Green;
			this.listViewPhidgets.ChangeColor = System.Drawing.Color.Green;
			this.listViewPhidgets.DeleteColor = System.Drawing.Color.Red;
			this.listViewPhidgets.FadingTime = 10; // secs
			this.listViewPhidgets.ForeColor = System.Drawing.Color.Black;

			// Same setup for the local-device list on tabPage5, which shows four of the local
			// column headers.
			this.listViewLocalPhidgets = new PJControls.FadingListView();
			this.tabPage5.Controls.Add(this.listViewLocalPhidgets);

			this.listViewLocalPhidgets.Columns.AddRange(
				new ColumnHeader[]{	this.columnHeaderLocal3, this.columnHeaderLocal4, 
									   this.columnHeaderLocal5, this.columnHeaderLocal8});
			this.listViewLocalPhidgets.FullRowSelect = true;
			this.listViewLocalPhidgets.GridLines = true;			
			this.listViewLocalPhidgets.Location = new System.Drawing.Point(8, 16);
			this.listViewLocalPhidgets.Name = "listViewLocalPhidgets";
			this.listViewLocalPhidgets.Size = new System.Drawing.Size (656, 328);
			this.listViewLocalPhidgets.TabIndex = 0;
			this.listViewLocalPhidgets.View = System.Windows.Forms.View.Details;

			
			this.listViewLocalPhidgets.AddColor = System.Drawing.Color.Green;
			this.listViewLocalPhidgets.ChangeColor = System.Drawing.Color.Green;
			this.listViewLocalPhidgets.DeleteColor = System.Drawing.Color.Red;
			this.listViewLocalPhidgets.FadingTime = 10; // secs
			this.listViewLocalPhidgets.ForeColor = System.Drawing.Color.Black;


			//open file from resources, including a green, orange and red indicator
	        System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Resource names follow the default namespace plus file name, so the gifs must be
			// embedded resources under that namespace.
			Stream FileStreamGreen = assembly.GetManifestResourceStream("SharedPhidgetsConnector.green.gif");
			Stream FileStreamRed = assembly.GetManifestResourceStream("SharedPhidgetsConnector.red.gif");
			Stream FileStreamOrange = assembly.GetManifestResourceStream("SharedPhidgetsConnector.orange.gif");

			Bitmap bitmapImageGreen = new Bitmap(FileStreamGreen);
			Bitmap bitmapImageRed = new Bitmap(FileStreamRed); 
			Bitmap bitmapImageOrange = new Bitmap(FileStreamOrange); 

			// Insertion order fixes the image indices used everywhere below: 0 is red (detached),
			// 1 green (attached), 2 orange (known from the metadata file only).
			ImageList imageList1 = new ImageList();
			imageList1.Images.Add(bitmapImageRed);
			imageList1.Images.Add(bitmapImageGreen);
			imageList1.Images.Add(bitmapImageOrange);

			//Set listviewstatus images
			this.listViewPhidgets.SmallImageList = imageList1;
			// All three device lists share one ImageList, so an index means the same colour in
			// each.
			this.listViewLocalPhidgets.SmallImageList = imageList1;
			this.listViewMetadataDevices.SmallImageList = imageList1;


			//Animation on/off
			OperatingSystem osInfo = System.Environment.OSVersion;
			// Version 5.1 and 5.2 are Windows XP and Server 2003; 5.0 (Windows 2000) and other
			// versions fall to the else branch.
			Version ver = osInfo.Version;

			int MajorVersion = ver.Major;
			int MinorVersion = ver.Minor;

			//Animation setting for XP and Server 2003
			if (MajorVersion == 5 && MinorVersion > 0)
			{
				// Subkey WindowMetrics holds the Value MinAnimate
				RegistryKey key_WinMetrics = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop\\WindowMetrics");

				// Read current MinAnimate state (none without the key or the value)
				object Current_MinAnimate = null;
				// A missing WindowMetrics key leaves Current_MinAnimate null, which is then
				// treated as animation off.
				if (key_WinMetrics != null)
				{
					// MinAnimate is stored as a string, so it is read as text and converted; for
					// example "1" gives animationDisabled = false and "0" gives true.
					Current_MinAnimate = key_WinMetrics.GetValue("MinAnimate");
					key_WinMetrics.Close();
				}

				// Remember whether window animation is switched off
				if (Current_MinAnimate == null || Convert.ToInt32(Current_MinAnimate.ToString())==0) //1 = Animation on, 0 = Animation off
					animationDisabled=true;
				else
					animationDisabled=false;
			}
			else //Animation not existing for Win 200, Win 98, Win 95
			{
				// Every other OS version is treated as having no minimize animation.
				animationDisabled = true;
			}


			//Start Child-Thread, which handles Phidget events
			workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.threadExecution));
			workerThread.IsBackground = true;
			workerThread.Start();
	
			//Start Child-Thread, which handles ServoControlCommands
			workerThreadServoControl = new System.Threading.Thread(new System.Threading.ThreadStart(this.threadExecutionServoControl));
			workerThreadServoControl.IsBackground = true;
			workerThreadServoControl.Start();


			// Marks setup as finished only after both workers are running and before the timer
			// starts.
			isInitialized=true;

			// The timer is enabled after the threads so its ticks find the caches already wrapped.
			timer.Enabled = true;
			timer.Start();
			
			// Forces the form's starting width to 704 pixels regardless of the designer size.
			base.Width =704;
		}

		/// <summary>
		/// load metadata file
		/// </summary>
		private void InitializeMetadata()
		{
			// Reads connector-metadata.xml from the current working directory, not the
			// executable's folder, deserializes it and lists each device it names.
			string xmlCode = "";
			string path = Directory.GetCurrentDirectory() + "\\connector-metadata.xml";
	
			//load xml from file		
			TextReader reader;
			try
			{
				// A missing file is not an error: metadataConfig becomes an empty Metadata and the
				// device list is left unchanged.
				reader = new StreamReader(path);
				xmlCode = reader.ReadToEnd();
				reader.Close();
			}
			catch(FileNotFoundException)
			{
				message("Metadata file not found.");
				metadataConfig = new Metadata();
				return;
			}

			//Deserialize:
			try
			{
				Xstream.Core.XStream xstream = new Xstream.Core.XStream();
				// If the XML deserializes to some other type, the as cast yields null rather than
				// throwing.
				metadataConfig = xstream.FromXml(xmlCode) as Metadata;
			}
			catch(System.Exception e)
			{
				message("Metadata XML parse error. " + e.ToString());
				// Any parse failure also falls back to an empty Metadata, so later lookups can
				// still call ContainsKey.
				metadataConfig = new Metadata();
				return;
			}

			// Adds a row for every stored device that is not already listed, matching type against
			// the item text and serial against sub-item 1, so running this twice creates no
			// duplicates.
			foreach(string id in metadataConfig.DeviceEntries.Keys)
			{
				MetadataEntry entry = (MetadataEntry) metadataConfig.DeviceEntries[id];
				bool exists = false;
				foreach(ListViewItem item in this.listViewMetadataDevices.Items)
				{
					if(item.Text.Equals(entry.Type) == true &&
						item.SubItems[1].Text.Equals(entry.Serial) == true)
						exists = true;
				}
				if(exists==false)
				{
					// Image 2 (orange) marks a device known from the file whose attach state has
					// not yet been reported.
					ListViewItem NewItem = new ListViewItem(entry.Type,2);
					NewItem.SubItems.Add(entry.Serial);
					this.listViewMetadataDevices.Items.Add(NewItem);
				}
			}		
		}

		/// <summary>
		/// save metadata file
		/// </summary>
		private void SaveMetadata()
		{
			// Serializes metadataConfig with XStream, then reparses it through XmlDocument only to
			// write it back indented by four spaces in UTF-8, overwriting connector-metadata.xml
			// in the current directory.
			Xstream.Core.XStream xstream = new Xstream.Core.XStream();
			string xmlCode = "";
			xmlCode = xstream.ToXml(metadataConfig);

			string path = Directory.GetCurrentDirectory() + "\\connector-metadata.xml";

			XmlTextWriter writer = new XmlTextWriter(path,System.Text.Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			writer.Indentation = 4;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlCode);
			doc.WriteTo(writer);
			writer.Close();
		}

		/// <summary>
		/// Adds or modifies a metadata entry.
		/// </summary>
		public void AddMetadataEntry(string valuekey, string val)
		{
			// Sets or replaces one key on the device shown in the detail labels, publishes it if
			// that device is attached, then refreshes the list and saves to disk. Example: device
			// "X" with serial "7" gives the id "X7".
			string id = this.labelDMdevice.Text + this.labelDMserial.Text; //Id is concatenation of type and serial

			// Both labels empty means no device is selected, so nothing is stored or saved.
			if(id == "")
			{
				return;
			}

			if(metadataConfig.DeviceEntries.ContainsKey(id) == true)
			{
				MetadataEntry entry = (MetadataEntry) metadataConfig.DeviceEntries[id];
				//Check for existence of key
				bool found=false;
				// The loop does not stop at the first hit, so every pair with this key gets the
				// new value.
				foreach(MetadataPair pair in entry.MetadataEntries)
				{
					if(pair.key.Equals(valuekey))
					{
						pair.val = val;
						found = true;
					}
				}
				if(!found)
				{
					MetadataPair pair = new MetadataPair();
					pair.key = valuekey;
					pair.val = val;
					entry.MetadataEntries.Add(pair);
				}
			}
			else
			{
				// First metadata for this device: a new entry is created holding the single pair
				// and stored under the type+serial id.
				MetadataEntry entry = new MetadataEntry(this.labelDMdevice.Text, this.labelDMserial.Text);
				MetadataPair pair = new MetadataPair();
				pair.key = valuekey;
				pair.val = val;
				entry.MetadataEntries.Add(pair);
				metadataConfig.DeviceEntries.Add(id,entry);
			}

			string type = this.labelDMdevice.Text;
			string serial = this.labelDMserial.Text;
			// Only attached devices are published; for a detached device the value is stored and
			// saved, and TransmitMetadata can send it later.
			if(IsDeviceAttached(type, serial))
			{
				//Advertise metadata through SharedDictionary
				sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey + ".transient"] = 
					sharedDictionary.Id;
				sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey] = 
					val;
			}
			UpdateMetadataList();
			SaveMetadata();
		}

		/// <summary>
		/// Deletes a metadata entry.
		/// </summary>
		public void DeleteMetadataEntry(string valuekey, string val)
		{
			// Removes a key from the selected device's metadata, withdraws the published value if
			// the device is attached, then refreshes and saves.
			string id = this.labelDMdevice.Text + this.labelDMserial.Text; //Id is concatenation of type and serial

			if(id == "")
			{
				return;
			}

			if(metadataConfig.DeviceEntries.ContainsKey(id) == true)
			{
				MetadataEntry entry = (MetadataEntry) metadataConfig.DeviceEntries[id];
				//Check for existence of key
				MetadataPair mPair=null;
				// The loop keeps the last matching pair, so when a key appears twice only that
				// last one is removed per call.
				foreach(MetadataPair pair in entry.MetadataEntries)
				{
					if(pair.key.Equals(valuekey))
					{
						mPair = pair;
					}
				}
				if(mPair != null)
					entry.MetadataEntries.Remove(mPair);
			}

			string type = this.labelDMdevice.Text;
			string serial = this.labelDMserial.Text;
			// Only the value key is removed from the dictionary, and only when it is present and
			// the device is attached.
			if(IsDeviceAttached(type, serial))
			{
				//Advertise metadata through SharedDictionary
				if(sharedDictionary.Contains(SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey))
					sharedDictionary.Remove(SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey);
			}
			// The list and the file are refreshed even when nothing matched, rewriting the current
			// state unchanged.
			UpdateMetadataList();
			SaveMetadata();
		}

		/// <summary>
		/// Updates the metadata listview with new info.
		/// </summary>
		private void UpdateMetadataList()
		{
			// Shows the key/value pairs of the device named in the detail labels.
			string id = this.labelDMdevice.Text + this.labelDMserial.Text; //Id is concatenation of type and serial

			// The list is cleared before the id check, so with no device selected it ends up
			// empty.
			this.listViewMetadata.Items.Clear();

			if(id == "")
			{
				return;
			}
			
			if(metadataConfig.DeviceEntries.ContainsKey(id) == true)
			{
				MetadataEntry entry = (MetadataEntry) metadataConfig.DeviceEntries[id];
				if(entry.MetadataEntries.Capacity > 0)
				{
					foreach(MetadataPair pair in entry.MetadataEntries)
					{
						ListViewItem Item = new ListViewItem(pair.key);
						Item.SubItems.Add(pair.val);
						this.listViewMetadata.Items.Add(Item);
					}
				}
			}
		}

		/// <summary>
		/// Update metadata device list
		/// </summary>
		private void UpdateMetadataDeviceList(string type, int serial, bool attached)
		{
			// Sets the status icon of a device row: 1 (green) if attached, 0 (red) if not, adding
			// a row when none matches.
			bool found = false;
			if(this.listViewMetadataDevices.Items.Count>0)
				foreach(ListViewItem item in this.listViewMetadataDevices.Items)
				{
					// The int serial is compared as text, so serial 42 matches a sub-item reading
					// "42"; every matching row is updated, not just the first.
					if(item.SubItems[1].Text == "" + serial && item.SubItems[0].Text == type)
					{
						if(attached)
							item.ImageIndex=1;
						else
							item.ImageIndex=0;
						found=true;
					}
				}
			if(!found)
			{
				// A device not yet listed is added with its icon already set from the attached
				// flag.
				ListViewItem item = new ListViewItem(type,attached ? 1 : 0);
				item.SubItems.Add("" + serial);
				this.listViewMetadataDevices.Items.Add(item);
			}
		}

		/// <summary>
		/// Transmit all metadata for a single device
		/// </summary>
		private void TransmitMetadata(String type, String serial)
		{
			// Publishes every stored pair for one device using the same key layout and
			// transient-then-value order as AddMetadataEntry, and does not check whether the
			// device is attached.
			string id = type + serial;
			if(metadataConfig.DeviceEntries.ContainsKey(id) == true)
			{
				MetadataEntry entry = (MetadataEntry) metadataConfig.DeviceEntries[id];
				if(entry.MetadataEntries.Capacity > 0)
					foreach(MetadataPair pair in entry.MetadataEntries)
					{
						this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + pair.key + ".transient"] = 
							sharedDictionary.Id;
						this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + pair.key] = 
							pair.val;
					}
			}
		}

		/// <summary>
		/// Check if type/serial is in SharedDictionary ad attached
		/// </summary>
		private bool IsDeviceAttached (string type, string serial)
		{
			// Reads the device's "/attached" entry and casts it to bool, so that entry must hold a
			// boolean; a missing entry counts as not attached.
			if (this.sharedDictionary.Contains (SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/attached"))
			{
				return (bool)this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/attached"];
			}
			else
				return false;
		}

		/// <summary>
		/// This method should processes Phidget events in a seperate thread in case of asynchronous library calls
		/// </summary>
		public void threadExecution ()
		{
			// Runs for the life of the process; each pass holds the lock on cachePhidgetDevices
			// for the whole drain, so producers wait until every queued device is processed.
			while (true)
			{
				lock(cachePhidgetDevices)
				{
					if (cachePhidgetDevices.Count>0)
					{
						foreach (string i in cachePhidgetDevices.Keys)
						{
							message("Thread working...");

							PhidgetsNET.Phidget phidget=(PhidgetsNET.Phidget)cachePhidgetDevices[i];
							// Devices reporting serial 0 or -1 get no status update, and they are
							// still dropped by the Clear below.
							if (phidget.GetSerialNumber()!=0 && phidget.GetSerialNumber()!=-1)
								updatePhidgetStatus(phidget.GetDeviceType(),phidget.GetSerialNumber(),phidget.IsAttached(),phidget.GetServerAddress(),phidget.GetServerPort(),phidget.GetDeviceVersion());
						}
						message("Thread removing everything");
						// Clearing after the loop rather than inside it keeps the foreach
						// enumeration valid.
						cachePhidgetDevices.Clear();
						message("Thread finished!");
					}
				
				}
				// Queued events are picked up at most about once a second, so a burst of changes
				// is handled in one batch.
				System.Threading.Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// Applies queued servo commands every 200 ms while holding the lock on the synchronized
		/// wrapper.
		/// </summary>
		public void threadExecutionServoControl()
		{
			while (true)
			{
				lock(cacheServoControl)
				{
				
					if (cacheServoControl.Count>0)
					{
						foreach (string i in cacheServoControl.Keys)
						{
							ServoControlCommand cmd = (ServoControlCommand)cacheServoControl[i];

							// The lookup key is the servo type constant followed by the command's
							// serial, the same form used for localPhidgetDeviceHashtable.
							string key = Constants.PHIDGET_SERVO + cmd.serial;
							if (localPhidgetDeviceHashtable.ContainsKey(key))
							{
								GroupLab.Phidgets.Servo s=(GroupLab.Phidgets.Servo)localPhidgetDeviceHashtable[key];
								// A command is applied only when the servo is attached and the
								// motor index is below Motors.Count; otherwise it is dropped
								// without notice.
								if (s.Attached && cmd.index < s.Motors.Count)
								{
									s.Motors[cmd.index].Position=cmd.position;
									this.counterActuatorControlCalls++;
								}
							}

						}
					}
					// The cache is emptied on every pass, including commands whose servo was
					// missing or detached.
					cacheServoControl.Clear();
					
				}
				System.Threading.Thread.Sleep(200);
		
			}

		}


		#endregion

		#region P/Invoke

		/// <summary>
		/// FindWindowEx finds a window by class and title, here usable to locate the tray area for
		/// the minimize animation.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindowEx(IntPtr hwndParent, 
			IntPtr hwndChildAfter, 
			[MarshalAs(UnmanagedType.LPTStr)] 
			string lpszClass, 
			[MarshalAs(UnmanagedType.LPTStr)] 
			string lpszWindow); 

		/// <summary>
		/// DrawAnimatedRects draws the caption-style animation between two screen rectangles when
		/// given IDANI_CAPTION.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)] 
		private static extern bool DrawAnimatedRects(IntPtr hwnd, int idAni, ref RECT lprcFrom, ref RECT lprcTo);

		/// <summary>
		/// Fills the RECT with a window's screen bounds, giving the start or end rectangle for the
		/// animation.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool GetWindowRect(IntPtr hwnd, ref RECT lpRect);

		/// <summary>
		/// WM_QUERYENDSESSION (0x0011) is the message Windows sends when the session is ending.
		/// </summary>
		private const int WM_QUERYENDSESSION = 0x0011;
		/// <summary>
		/// Animation kind passed to DrawAnimatedRects for the caption animation.
		/// </summary>
		private const int IDANI_CAPTION  = 3;

		#endregion
		}
}
