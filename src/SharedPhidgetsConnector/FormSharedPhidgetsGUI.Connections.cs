/*
 * Connects a phidget host to a shared dictionary and passes the dictionary's actuator commands to
 * the phidgets attached to this machine. It also keeps a table of remote web-service connections
 * and a list view of their phidgets, and publishes each one's attached state back to the
 * dictionary. On load the form either reads its saved configuration or shows a startup dialog,
 * then opens the dictionary. The dictionary's Opened and Closed events are marshalled onto the UI
 * thread, where they subscribe to or drop notifications and create or disable the local phidget
 * manager. Notifications, timer ticks and device events all share the same hashtables, caches and
 * counters, and the two caches are only touched under a lock.
 */
namespace SharedPhidgetsConnector
{
	using System;
	using System.Windows.Forms;

    using GroupLab.Networking;
    using GroupLab.Phidgets;

    using PJControls;

	/// <summary>
	/// Handles the GUI for the Shared Phidgets Connector.  It also acts as the
	/// controller, applying actuator calls to the locally attached phidgets.
	/// </summary>
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{
		#region appliction entry
        /// <summary>
        /// Windows Forms needs its UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
		static void Main() 
		{
			Application.Run(new FormSharedPhidgetsGUI());
		}
		#endregion

		#region startup and controls
		/// <summary>
		/// If no saved configuration loads, the modal startup dialog runs first and the
		/// configuration is read again. The dictionary is then opened only when connectFlag is set.
		/// Metadata is initialised on either path.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.labelStartup.Text = DateTime.Now.ToString();
			this.textBoxLocalIP.Text = Util.getLocalIP();
			StartupDialog d;
			if (!loadConfigFromXML())
			{
				d = new StartupDialog(this);
				// ShowDialog blocks until the dialog closes, so the reload below sees whatever the
				// dialog saved.
				d.ShowDialog(this);
				loadConfigFromXML();
				if (connectFlag) openDictionary();
			}
			else openDictionary();
			InitializeMetadata();
		}

		/// <summary>
		/// Refreshes the status labels from counters that other handlers update.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			this.labelNotifications.Text = "" + counterSensorNotifications;
			this.labelActuatorControlCalls.Text = "" + counterActuatorControlCalls;
			this.labelWebServices.Text = "" + WSConnectionHashtable.Count;
			this.labelConnectedWebServices.Text = "" + counterConnectedWebServices;
            this.labelStatusSharedDictionary.Text = sharedDictionary.Status.ToString();

			int deviceCount = localPhidgetDeviceHashtable.Count;
			if (this.listViewPhidgets != null)
			{
				this.labelPhidgetsCount.Text = "" + this.listViewLocalPhidgets.Items.Count;
				// The detached figure is the number of list rows minus the number of local devices
				// in the table; for example, 5 rows and 3 devices show "Detached: 2".
				this.statusBarPanelDetached.Text = "Detached: " + (this.listViewLocalPhidgets.Items.Count-deviceCount);
			}

            this.labelConnectedPhidgets.Text = "" + deviceCount;
			this.statusBarPanelAttached.Text = "Attached: " + deviceCount;
			if (sharedDictionary.Status == GroupLab.Networking.ConnectionStatus.Connected)
                this.statusBarPanelConnection.Text = "Connected";
			else this.statusBarPanelConnection.Text = "Disconnected";
		}
		#endregion

		/// <summary>
		/// Notification from dictionary from any new instructions (actuator calls mostly)
		/// </summary>
		#region phidget related functions
		private void subscription_Notified(object sender, GroupLab.Networking.SubscriptionEventArgs e)
		{
			// Any failed int.Parse or value cast below ends up in the catch. There it goes to
			// message, which prints only when debug echo is on, so otherwise the failure is
			// silent.
			try
			{
                // Notifications are dropped until the connection is open and setup has finished.
                if (!IsConnected) return;
				//ignore secondary notifications
				if (e.Reason.ToString() == "Remove") return;
				// Only plain value changes get past these checks; adds, removes, clears, saves,
				// unspecified reasons and the empty path all return early.
				if (e.Reason.ToString() == "Add") return;
				if (e.Path == "") return;
                if (!isInitialized) return;

                if (e.Reason == SubscriptionNotification.Unspecified) return;
                if (e.Reason == SubscriptionNotification.Clear) return;
                if (e.Reason == SubscriptionNotification.Save) return;
                

				// For a path with a leading slash, such as "/base/cls/1234/output/2", the split
				// gives "", "base", "cls", "1234", "output", "2". So class, serial, command and
				// parameter sit at indexes 2 to 5, and shorter paths are ignored.
				char[] seperator = {'/'};
				Array pathParts = e.Path.Split(seperator);
				if (pathParts.Length < 6) return;
				string phidgetClass = pathParts.GetValue(2).ToString();
				string phidgetSerialNumber = pathParts.GetValue(3).ToString();
				string phidgetCommand = pathParts.GetValue(4).ToString();
				string phidgetParameter = pathParts.GetValue(5).ToString();

				if (phidgetClass == Constants.PHIDGET_SERVO)
				{
					//servo
					if (phidgetCommand == "setservoposition")
					{
						// Unboxing demands a float exactly; any other boxed type throws and is
						// caught below. Positions outside 0 to 180 are dropped without notice.
						float position = (float) e.Value;						
						if (position >= 0 && position <= 180) 
							lock (cacheServoControl) 
						{
							// The command is not sent to a servo here, only cached. Each new
							// command replaces the earlier one under the same serial-plus-index
							// key, so the cache holds only the newest position per servo.
							int servoIndex = int.Parse(phidgetParameter);
							if (cacheServoControl.ContainsKey(phidgetSerialNumber+servoIndex)) 
								cacheServoControl[phidgetSerialNumber+servoIndex] = new ServoControlCommand(phidgetSerialNumber, servoIndex, position); 
							else
								cacheServoControl.Add(phidgetSerialNumber+servoIndex, new ServoControlCommand(phidgetSerialNumber, servoIndex, position)); 
						}
					}
				}
				else if (phidgetClass == Constants.PHIDGET_RFID)
				{
					// Local devices are keyed by class name joined directly to the serial number.
					if (localPhidgetDeviceHashtable.ContainsKey(phidgetClass+phidgetSerialNumber))
					{
						RFID currentRFID = (RFID) this.localPhidgetDeviceHashtable[phidgetClass+phidgetSerialNumber];
						if (!currentRFID.Attached) return;
						//outputs
						if (phidgetCommand == "output")
						{
							int outputId = int.Parse(phidgetParameter);
							// The output is written only when the index is below the output count
							// and the state really changes. Repeating the same value therefore
							// neither writes nor counts.
							if (outputId < currentRFID.Outputs.Count && currentRFID.Outputs[outputId].State != (bool) e.Value)
							{
								currentRFID.Outputs[outputId].State = (bool) e.Value;
								this.counterActuatorControlCalls++;
							}
						}
					}
				}
				else if (phidgetClass == Constants.PHIDGET_IF)
				{
					if (localPhidgetDeviceHashtable.ContainsKey(phidgetClass+phidgetSerialNumber))
					{
						InterfaceKit currentInterfaceKit = (InterfaceKit) this.localPhidgetDeviceHashtable[phidgetClass+phidgetSerialNumber];
						if (!currentInterfaceKit.Attached) return;
						//outputs
						if (phidgetCommand == "output")
						{
							int outputId = int.Parse(phidgetParameter);
							if (outputId < currentInterfaceKit.Outputs.Count && currentInterfaceKit.Outputs[outputId].State != (bool) e.Value)
							{
								// Unlike the RFID branch, interface kit output changes are also
								// logged.
								message("Set output " + outputId + " to " + (bool) e.Value);
								currentInterfaceKit.Outputs[outputId].State = (bool) e.Value;
								this.counterActuatorControlCalls++;
							}
						}
					}
				}
					//text lcd
				else if (phidgetClass == Constants.PHIDGET_TEXTLCD)
				{
					if (localPhidgetDeviceHashtable.ContainsKey(phidgetClass+phidgetSerialNumber))
					{
						TextLCD currentTextLCD = (TextLCD) this.localPhidgetDeviceHashtable[phidgetClass+phidgetSerialNumber];
						if (!currentTextLCD.Attached) return;
						if (phidgetCommand == "display")
						{
							// After the text is set, the transient key is written with this
							// connector's dictionary Id before the display key. The display key
							// gets the text read back from the device rather than the incoming
							// value.
							if (phidgetParameter == "set")
							{
								currentTextLCD.Display = (string) e.Value;
								this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetClass + "/" + phidgetSerialNumber + "/" + "display.transient"] = this.sharedDictionary.Id;
								this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetClass + "/" + phidgetSerialNumber + "/" + "display"] = currentTextLCD.Display;
								this.counterActuatorControlCalls++;
							}
						}
						else if (phidgetCommand == "backlight")
						{
							// Backlight and cursor blink are written and counted on every
							// notification, with no check for a change.
							currentTextLCD.Backlight = (bool) e.Value;
							this.counterActuatorControlCalls++;
						}
						//cursorblink
						else if (phidgetCommand == "cursorblink")
						{
							currentTextLCD.CursorBlink = (bool) e.Value;
							this.counterActuatorControlCalls++;
						}
					}
				}
			}
			catch (Exception ex)
			{
				message(ex.ToString());
			}
		}

		//set up metadata on open dictionary
		private void sharedDictionary_Opened(object sender, EventArgs e)
		{
            // Invoke runs OpenedExecute on the thread that owns the form, as its controls require,
            // and waits for it to finish.
            this.Invoke(new OpenedExecuteDelegate(OpenedExecute));
 		}

        #region programmatic GUI changes
        /// <summary>
        /// IsConnected is set before the subscription exists, so its first notifications pass the
        /// connected check. A new local phidget manager is created on every open, and its handlers
        /// are hooked up before it is enabled.
        /// </summary>
        private void OpenedExecute()
        {
            this.buttonOpenSD.Enabled = true;
            this.buttonOpenSD.Text = "Disconnect";
            this.textBoxSharedDictionary.Enabled = false;
            this.labelSDStatus.BackColor = COLOR_GREEN;
            this.labelServerColourIndicator.BackColor = COLOR_GREEN;
            this.labelServerInfo.Text = this.textBoxSharedDictionary.Text;
            this.labelSDStatus.Text = "Connected";
            this.labelServerColourIndicator.Text = "Connected: " + this.sharedDictionary.ConnectionType;
            this.IsConnected = true;

            //Subscribe to notification changes
            subscription.BeginInit();
            subscription.Dictionary = sharedDictionary;
            subscription.Pattern = "/*";
            subscription.Notified += new SubscriptionEventHandler(subscription_Notified);
            subscription.EndInit();
            this.localPhidgetManager = new GroupLab.Phidgets.PhidgetManager();
            localPhidgetManager.Attach += new PhidgetManagerEventHandler(localPhidgetManager_Attach);
            localPhidgetManager.Detach += new PhidgetManagerEventHandler(localPhidgetManager_Detach);
            localPhidgetManager.Error += new PhidgetErrorEventHandler(localPhidgetManager_Error);
            localPhidgetManager.Enabled = true;
        }

        /// <summary>
        /// This undoes OpenedExecute and re-enables the button that openDictionary disabled while
        /// the call was pending.
        /// </summary>
        private void ClosedExecute()
        {
            this.buttonOpenSD.Enabled = true;
            this.buttonOpenSD.Text = "Connect";
            this.textBoxSharedDictionary.Enabled = true;
            this.IsConnected = false;

            this.labelSDStatus.BackColor = COLOR_RED;
            this.labelSDStatus.Text = "Disconnected";
            this.labelServerColourIndicator.BackColor = COLOR_RED;
            this.labelServerColourIndicator.Text = "Disconnected";

            // The manager stays null until the first successful open, so a close that comes
            // earlier skips this block.
            if (this.localPhidgetManager != null)
            {
                localPhidgetManager.Attach -= new PhidgetManagerEventHandler(localPhidgetManager_Attach);
                localPhidgetManager.Detach -= new PhidgetManagerEventHandler(localPhidgetManager_Detach);
                localPhidgetManager.Error -= new PhidgetErrorEventHandler(localPhidgetManager_Error);
                localPhidgetManager.Enabled = false;
            }
            // Removing with a new delegate instance works because delegates compare equal when
            // target and method match.
            subscription.Notified -= new SubscriptionEventHandler(subscription_Notified);
        }
        #endregion

        //clean up when closed
        private void sharedDictionary_Closed(object sender, EventArgs e)
        {
            // Like the Opened handler, this marshals onto the form's thread before touching
            // controls.
            this.Invoke(new ClosedExecuteDelegate(ClosedExecute));
        }

		#endregion

		#region ui control functions

		private void buttonOpenSD_Click(object sender, System.EventArgs e)
		{
			openDictionary();
		}

		/// <summary>
		/// The button's caption serves as the connection state: "Connect" opens, any other caption
		/// closes. An empty address does nothing. The button stays disabled until the Opened or
		/// Closed handler enables it again.
		/// </summary>
		private void openDictionary()
		{
			if (this.textBoxSharedDictionary.Text != "")
			{
				if (this.buttonOpenSD.Text == "Connect")
				{
					buttonOpenSD.Enabled = false;
					if (!this.textBoxSharedDictionary.Text.StartsWith("tcp://")) this.textBoxSharedDictionary.Text = "tcp://" + this.textBoxSharedDictionary.Text;
					//sharedDictionary
					if (this.textBoxSharedDictionary.Text != "")
					{
						sharedDictionary.Url = this.textBoxSharedDictionary.Text;
						sharedDictionary.Open();
					}
					manualDisconnect = false;
				}
				else
				{
					buttonOpenSD.Enabled = false;
					sharedDictionary.Close();
					manualDisconnect = true;
				}
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			this.addNewWSConnection(this.textBoxAddID.Text);
			
		}

		/// <summary>
		/// A connection object is built before the duplicate check; for an id already present it is
		/// discarded and the input box is just cleared. The remote manager's events are hooked up
		/// before the connection enters the table.
		/// </summary>
		private void addNewWSConnection(string id)
        {
			WSConnections c = new WSConnections();
			c.ServerID = id;
			if (!WSConnectionHashtable.ContainsKey(id))
			{
				PhidgetsNET.PhidgetManager pm = c.getPhidgetManager();
                pm.Attach += new PhidgetsNET.AttachEventHandler(phidgetManager_Attach);
                pm.Detach += new PhidgetsNET.DetachEventHandler(phidgetManager_Detach);
                pm.Error += new PhidgetsNET.ErrorEventHandler(phidgetManager_Error);
				WSConnectionHashtable.Add(id, c);
				this.updateServerList();
				// Setting the selection raises SelectedIndexChanged, which fills the configuration
				// panel for the new id.
				this.listBoxServers.SelectedIndex = this.listBoxServers.Items.IndexOf(id);
				this.textBoxAddID.Text = "";
				this.buttonAdd.Enabled = false;
			}
			else
			{
				this.textBoxAddID.Text = "";
				this.buttonAdd.Enabled = false;
			}
		}

		/// <summary>
		/// The list is rebuilt from the hashtable keys and the old selection index is restored by
		/// position, not by id. Hashtable order is not insertion order, so that index may now point
		/// to another id.
		/// </summary>
		private void updateServerList()
		{
			int oldSelectedIndex = this.listBoxServers.SelectedIndex;
			if (oldSelectedIndex == -1) oldSelectedIndex = 0;
			if (this.listBoxServers.Items.Count > 0) 
				this.listBoxServers.Items.Clear();
            if (WSConnectionHashtable.Count > 0)
                foreach (string id in this.WSConnectionHashtable.Keys)
                    this.listBoxServers.Items.Add(id);
			if (this.listBoxServers.Items.Count > 0) 
				this.listBoxServers.SelectedIndex = oldSelectedIndex; 
		}

		//handle textbox change and add button if has proper id
		private void textBoxAddID_TextChanged(object sender, System.EventArgs e)
		{
			// The add button is enabled only for a non-empty id not yet in the table.
			if (WSConnectionHashtable.ContainsKey(this.textBoxAddID.Text) || this.textBoxAddID.Text == "") 
                this.buttonAdd.Enabled = false;
            else this.buttonAdd.Enabled = true;
		}
		#endregion

		#region debug code, messages
		private void message(string message)
		{
			if (echoDebugMessages) Console.WriteLine("PhidgetSDConnector: " + message);
		}
		#endregion

		#region web service connection handling
		private void listBoxServers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateWSConfigPanel();
		}

		/// <summary>
		/// Selects the first server if none is selected, then fills the panel from the selected
		/// connection or clears and disables it. Every call also recounts the connected web
		/// services by scanning all entries, so the timer's figure is only as fresh as the last
		/// call.
		/// </summary>
		private void updateWSConfigPanel()
		{
			// make sure something is selected
			if (this.listBoxServers.SelectedIndex == -1 && this.listBoxServers.Items.Count > 0) 
				this.listBoxServers.SelectedIndex = 0;
			//show nothing if no servers selected
			if (this.listBoxServers.SelectedIndex == -1)
			{
				this.textBoxID.Text = "";
				this.textBoxIP.Text = "";
				this.textBoxLocation.Text = "";
				this.textBoxOwner.Text = "";
				this.textBoxPassword.Text = "";
				this.textBoxPort.Text = "";
				this.textBoxKeywords.Text = "";
				this.labelWSConnected.BackColor = COLOR_GREY; 
				this.labelWSConnected.Text = "Not connected"; 
				this.buttonWSConnect.Text = "Connect";
				this.groupBoxServerOptions.Enabled = false;
				this.groupBoxServerMetadata.Enabled = false;
			}
			else 
			{
				string connectionStringKey = (string) this.listBoxServers.SelectedItem;
				if (WSConnectionHashtable.Contains(connectionStringKey))
				{
					WSConnections c = (WSConnections) WSConnectionHashtable[connectionStringKey];
					this.textBoxID.Text = connectionStringKey;
					this.textBoxIP.Text = c.ServerIP;
					this.textBoxLocation.Text = c.ServerLocation;
					this.textBoxOwner.Text = c.ServerOwner;
					this.textBoxPassword.Text = c.ServerPassword;
					this.textBoxPort.Text = "" + c.ServerPort;
					this.textBoxKeywords.Text = c.ServerKeywords;
					this.groupBoxServerOptions.Enabled = true;
					this.groupBoxServerMetadata.Enabled = true;
					if (c.IsConnected)
					{
						this.labelWSConnected.BackColor = COLOR_GREEN; 
						this.labelWSConnected.Text = "Connected"; 
						this.buttonWSConnect.Text = "Disconnect";
					}
					else
					{
						this.labelWSConnected.BackColor = COLOR_RED; 
						this.labelWSConnected.Text = "Not connected"; 
						this.buttonWSConnect.Text = "Connect";
					}
				}
			}
			//update web service connections counter
			counterConnectedWebServices = 0;
			if (WSConnectionHashtable.Count > 0)
				foreach (string key in WSConnectionHashtable.Keys)
				{
					WSConnections ws = (WSConnections) this.WSConnectionHashtable[key];
					if (ws.IsConnected) counterConnectedWebServices++;
				}
		}

		private void buttonUpdateValues_Click(object sender, System.EventArgs e)
		{
			applyValues();
		}

		/// <summary>
		/// Copies the panel fields into the selected connection. A port that does not parse as an
		/// integer, such as "abc", leaves the old port unchanged.
		/// </summary>
		private void applyValues()
		{
			string currentKey = (string) listBoxServers.SelectedItem;
			if (WSConnectionHashtable.Contains(currentKey))
			{
				WSConnections c = (WSConnections) WSConnectionHashtable[currentKey];
				c.ServerIP = this.textBoxIP.Text;
				c.ServerLocation = this.textBoxLocation.Text;
				c.ServerOwner = this.textBoxOwner.Text;
				c.ServerPassword = this.textBoxPassword.Text;
				int port;
				if (int.TryParse(this.textBoxPort.Text, out port)) c.ServerPort = port;
				c.ServerKeywords = this.textBoxKeywords.Text;
			}
		}

        private void textBoxAddID_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') this.addNewWSConnection(this.textBoxAddID.Text);
        }

		/// <summary>
		/// The caption decides the direction, and the id comes from the panel field that
		/// updateWSConfigPanel filled from the selection. Both calls run synchronously on the UI
		/// thread.
		/// </summary>
		private void buttonWSConnect_Click(object sender, System.EventArgs e)
		{
			buttonWSConnect.Enabled = false;
			labelWSConnected.Text = "Open connection...";
			if (buttonWSConnect.Text == "Connect")
				connectToWS(this.textBoxID.Text);
			else disconnectFromWS(this.textBoxID.Text);
			buttonWSConnect.Enabled = true;
		}

		private void connectToWS(string key)
		{
			// Saving the panel first means the connection uses whatever values are shown in the
			// form.
			applyValues();
			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections c = (WSConnections) WSConnectionHashtable[key];
				if (!c.IsConnected) c.connect();
			}
			updateWSConfigPanel();
		}

		private void disconnectFromWS(string key)
		{
			applyValues();
			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections c = (WSConnections) WSConnectionHashtable[key];
				if (c.IsConnected)
				{
					c.disconnect();
					// Once the connection closes, every listed phidget with this connection's
					// address and port is marked detached.
					updatePhidgetConnections(c.ServerIP, c.ServerPort);
				}
			}
			updateWSConfigPanel();
		}

		/// <summary>
		/// Columns follow the row layout from updatePhidgetStatus: 0 type, 1 serial, 2 attached, 3
		/// IP, 4 port, 5 version. The port is compared as text.
		/// </summary>
		private void updatePhidgetConnections(string ip, int port)
		{
			foreach (ListViewItem lvi in this.listViewPhidgets.Items)
			{
				if (lvi.SubItems[3].Text == ip && lvi.SubItems[4].Text == "" + port)
				{
					updatePhidgetStatus(lvi.SubItems[0].Text, int.Parse(lvi.SubItems[1].Text), false, ip, port, int.Parse(lvi.SubItems[5].Text));
				}
			}
		}
		#endregion

		#region functions to deal with incoming connections / disconnections of phidgets and updating GUI / subscribing dictionary
		//handle new device
		private void phidgetManager_Attach(object sender, PhidgetsNET.AttachEventArgs e)
		{
			// Remote attach events only record the phidget object in the shared cache under device
			// type plus serial. The lock guards that cache against other threads using it.
			PhidgetsNET.Phidget p = e.getPhidget();
			int serial = p.GetSerialNumber();
			lock (cachePhidgetDevices)
			{
				cachePhidgetDevices[p.GetDeviceType()+serial.ToString()] = p;
			}
		}

		//handle removed device
		private void phidgetManager_Detach(object sender, PhidgetsNET.DetachEventArgs e)
		{
			PhidgetsNET.Phidget p = e.getPhidget();
			int serial = p.GetSerialNumber();
			lock (cachePhidgetDevices)
			{
				// Detach stores the entry exactly as Attach does instead of removing it, so the
				// cache keeps the device after it goes.
				cachePhidgetDevices[p.GetDeviceType()+serial.ToString()] = p;
			}
		}

		private void phidgetManager_Error(object sender, PhidgetsNET.ErrorEventArgs e)
		{
			message("Error: " + e.getCode() + ", " + e.getError());
			foreach (WSConnections c in WSConnectionHashtable.Values)
				if (c.getPhidgetManager() == sender) c.IsConnected = false;
			updateWSConfigPanel();
		}

		/// <summary>
		/// Serials of 0 or -1 are ignored. Rows are matched on the serial column alone, and every
		/// matching row is updated. A matching row changes its attached text, icon and list state,
		/// and the transient and attached keys are written. IP, port and version are stored only
		/// when a new row is created.
		/// </summary>
		private void updatePhidgetStatus(string type, int serial, bool attached, string ip, int port, int version)
		{
			if (serial == -1 || serial == 0) return;
			bool done = false;
			bool push = false;
			if (this.listViewPhidgets.Items.Count > 0)
			{
				foreach (ListViewItem lvi in this.listViewPhidgets.Items)
				{
					if (lvi.SubItems[1].Text == "" + serial)
					{
						if (attached)
						{
							lvi.SubItems[2].Text = "" + true;
							lvi.ImageIndex = 1;
							this.listViewPhidgets.ChangeItemAttach(lvi);
							this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/" + "attached.transient"] = this.sharedDictionary.Id;
							this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/" + "attached"] = true;
						}
						else
						{
							lvi.SubItems[2].Text = "" + false;
							lvi.ImageIndex = 0;
							this.listViewPhidgets.ChangeItemDetach(lvi);
							this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/" + "attached.transient"] = this.sharedDictionary.Id;
							this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/" + "attached"] = false;
						}
						done = true;
					}
				}
			}
			if (!done)
			{
				ListViewItem lvi = new ListViewItem(type, attached ? 1 : 0);
				lvi.SubItems.Add("" + serial);
				lvi.SubItems.Add("" + attached);
				lvi.SubItems.Add(ip);
				lvi.SubItems.Add("" + port);
				lvi.SubItems.Add("" + version);
				this.listViewPhidgets.AddItem(lvi);
				// As in the display update, the transient key carrying this connector's Id is
				// written before the attached value.
				this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/" + "attached.transient"] = this.sharedDictionary.Id;
				this.sharedDictionary[SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/" + "attached"] = attached;
				push = true;
			}
			if (push)
			{
				//this is a new phidget
				message("Create new phidget " + serial);
			}
		}
		#endregion
	}
}
