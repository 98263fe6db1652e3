namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelServerColourIndicator = new System.Windows.Forms.Label();
			this.labelServerInfo = new System.Windows.Forms.Label();
			this.buttonExit = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxSharedDictionary = new System.Windows.Forms.TextBox();
			this.buttonOpenSD = new System.Windows.Forms.Button();
			this.label20 = new System.Windows.Forms.Label();
			this.labelSDStatus = new System.Windows.Forms.Label();
			this.checkBoxAutoReconnect = new System.Windows.Forms.CheckBox();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.columnHeaderLocal3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal8 = new System.Windows.Forms.ColumnHeader();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.listBoxServers = new System.Windows.Forms.ListBox();
			this.textBoxAddID = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonConnectToAllWS = new System.Windows.Forms.Button();
			this.buttonDisconnectFromAllWS = new System.Windows.Forms.Button();
			this.groupBoxServerOptions = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBoxID = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxIP = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelWSConnected = new System.Windows.Forms.Label();
			this.buttonWSConnect = new System.Windows.Forms.Button();
			this.buttonUpdateValues = new System.Windows.Forms.Button();
			this.groupBoxServerMetadata = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxOwner = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.textBoxKeywords = new System.Windows.Forms.TextBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.listViewMetadataDevices = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
			this.groupBoxDefaultMetadata = new System.Windows.Forms.GroupBox();
			this.label41 = new System.Windows.Forms.Label();
			this.labelDMdevice = new System.Windows.Forms.Label();
			this.label42 = new System.Windows.Forms.Label();
			this.labelDMserial = new System.Windows.Forms.Label();
			this.label35 = new System.Windows.Forms.Label();
			this.labelDMlocation = new System.Windows.Forms.Label();
			this.button3 = new System.Windows.Forms.Button();
			this.label36 = new System.Windows.Forms.Label();
			this.labelDMowner = new System.Windows.Forms.Label();
			this.button4 = new System.Windows.Forms.Button();
			this.label37 = new System.Windows.Forms.Label();
			this.labelDMkeywords = new System.Windows.Forms.Label();
			this.button5 = new System.Windows.Forms.Button();
			this.groupBoxUserMetadata = new System.Windows.Forms.GroupBox();
			this.listViewMetadata = new System.Windows.Forms.ListView();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.buttonMetadataAdd = new System.Windows.Forms.Button();
			this.buttonMetadataEdit = new System.Windows.Forms.Button();
			this.buttonMetadataDelete = new System.Windows.Forms.Button();
			this.buttonMetadataSave = new System.Windows.Forms.Button();
			this.buttonMetadataLoad = new System.Windows.Forms.Button();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxLocalPhidgetManager = new System.Windows.Forms.CheckBox();
			this.checkBoxRemoveEntries = new System.Windows.Forms.CheckBox();
			this.checkBoxRemoveEntriesOnExit = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.buttonSaveConfig = new System.Windows.Forms.Button();
			this.buttonLoadConfig = new System.Windows.Forms.Button();
			this.checkBoxAddMetadata = new System.Windows.Forms.CheckBox();
			this.groupBoxMetdata = new System.Windows.Forms.GroupBox();
			this.label15 = new System.Windows.Forms.Label();
			this.textBoxLocalLocation = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxLocalOwner = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBoxLocalKeywords = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.textBoxLocalIP = new System.Windows.Forms.TextBox();
			this.label43 = new System.Windows.Forms.Label();
			this.textBoxDebug = new System.Windows.Forms.TextBox();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.groupBoxStatistic = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.labelStartup = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.labelStatusSharedDictionary = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.labelPhidgetsCount = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.labelConnectedPhidgets = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.labelNotifications = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.labelActuatorControlCalls = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.labelWebServices = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.labelConnectedWebServices = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkBoxConsoleLogging = new System.Windows.Forms.CheckBox();
			this.buttonEditXMLconfigFile = new System.Windows.Forms.Button();
			this.buttonEditMetadataXML = new System.Windows.Forms.Button();
			this.buttonSerializeSD = new System.Windows.Forms.Button();
			this.buttonDeserializeSD = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanelConnection = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelAttached = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelDetached = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelActivity = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.timerReconnect = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuTray = new System.Windows.Forms.ContextMenu();
			this.menuItemShow = new System.Windows.Forms.MenuItem();
			this.menuItemHide = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelServerColourIndicator, this.labelServerInfo, this.buttonExit});
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(696, 40);
			this.panel1.TabIndex = 0;
			// 
			// labelServerColourIndicator
			// 
			this.labelServerColourIndicator.BackColor = System.Drawing.Color.FromArgb(230, 149, 111);
			this.labelServerColourIndicator.Location = new System.Drawing.Point(8, 8);
			this.labelServerColourIndicator.Name = "labelServerColourIndicator";
			this.labelServerColourIndicator.Size = new System.Drawing.Size(176, 24);
			this.labelServerColourIndicator.Text = "Disconnected";
			this.labelServerColourIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelServerInfo
			// 
			this.labelServerInfo.Location = new System.Drawing.Point(192, 8);
			this.labelServerInfo.Name = "labelServerInfo";
			this.labelServerInfo.Size = new System.Drawing.Size(400, 24);
			this.labelServerInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonExit
			// 
			this.buttonExit.Location = new System.Drawing.Point(608, 8);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(80, 24);
			this.buttonExit.TabIndex = 0;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabPage1, this.tabPage5, this.tabPage3, this.tabPage2, this.tabPage4, this.tabPage7, this.tabPage8});
			this.tabControl1.Location = new System.Drawing.Point(8, 48);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(680, 416);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Shared Dictionary";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.textBoxSharedDictionary, this.buttonOpenSD, this.label20, this.labelSDStatus, this.checkBoxAutoReconnect});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(656, 120);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Connection";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.Text = "URL:";
			// 
			// textBoxSharedDictionary
			// 
			this.textBoxSharedDictionary.Location = new System.Drawing.Point(96, 24);
			this.textBoxSharedDictionary.Name = "textBoxSharedDictionary";
			this.textBoxSharedDictionary.Size = new System.Drawing.Size(456, 20);
			this.textBoxSharedDictionary.TabIndex = 0;
			// 
			// buttonOpenSD
			// 
			this.buttonOpenSD.Location = new System.Drawing.Point(560, 23);
			this.buttonOpenSD.Name = "buttonOpenSD";
			this.buttonOpenSD.Size = new System.Drawing.Size(80, 23);
			this.buttonOpenSD.TabIndex = 1;
			this.buttonOpenSD.Text = "Connect";
			this.buttonOpenSD.Click += new System.EventHandler(this.buttonOpenSD_Click);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(16, 60);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(72, 16);
			this.label20.Text = "Status:";
			// 
			// labelSDStatus
			// 
			this.labelSDStatus.BackColor = System.Drawing.Color.FromArgb(230, 149, 111);
			this.labelSDStatus.Location = new System.Drawing.Point(96, 56);
			this.labelSDStatus.Name = "labelSDStatus";
			this.labelSDStatus.Size = new System.Drawing.Size(160, 23);
			this.labelSDStatus.Text = "Disconnected";
			this.labelSDStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkBoxAutoReconnect
			// 
			this.checkBoxAutoReconnect.Location = new System.Drawing.Point(96, 88);
			this.checkBoxAutoReconnect.Name = "checkBoxAutoReconnect";
			this.checkBoxAutoReconnect.Size = new System.Drawing.Size(456, 24);
			this.checkBoxAutoReconnect.TabIndex = 2;
			this.checkBoxAutoReconnect.Text = "Reconnect automatically";
			// 
			// tabPage5
			// 
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.TabIndex = 1;
			this.tabPage5.Text = "Local Phidgets";
			// 
			// columnHeaderLocal3
			// 
			this.columnHeaderLocal3.Text = "Type";
			this.columnHeaderLocal3.Width = 200;
			// 
			// columnHeaderLocal4
			// 
			this.columnHeaderLocal4.Text = "Serial";
			this.columnHeaderLocal4.Width = 100;
			// 
			// columnHeaderLocal5
			// 
			this.columnHeaderLocal5.Text = "Attached";
			this.columnHeaderLocal5.Width = 100;
			// 
			// columnHeaderLocal8
			// 
			this.columnHeaderLocal8.Text = "Version";
			this.columnHeaderLocal8.Width = 100;
			// 
			// tabPage3
			// 
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Remote Phidgets";
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Type";
			this.columnHeader3.Width = 180;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Serial";
			this.columnHeader4.Width = 80;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Attached";
			this.columnHeader5.Width = 80;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "IP";
			this.columnHeader6.Width = 120;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Port";
			this.columnHeader7.Width = 80;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Version";
			this.columnHeader8.Width = 80;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label2, this.listBoxServers, this.textBoxAddID, this.buttonAdd, this.buttonConnectToAllWS, this.buttonDisconnectFromAllWS,
				this.groupBoxServerOptions, this.groupBoxServerMetadata});
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.TabIndex = 3;
			this.tabPage2.Text = "Web Services";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 16);
			this.label2.Text = "Phidget web services:";
			// 
			// listBoxServers
			// 
			this.listBoxServers.Location = new System.Drawing.Point(8, 24);
			this.listBoxServers.Name = "listBoxServers";
			this.listBoxServers.Size = new System.Drawing.Size(200, 248);
			this.listBoxServers.TabIndex = 0;
			this.listBoxServers.SelectedIndexChanged += new System.EventHandler(this.listBoxServers_SelectedIndexChanged);
			// 
			// textBoxAddID
			// 
			this.textBoxAddID.Location = new System.Drawing.Point(8, 280);
			this.textBoxAddID.Name = "textBoxAddID";
			this.textBoxAddID.Size = new System.Drawing.Size(136, 20);
			this.textBoxAddID.TabIndex = 1;
			this.textBoxAddID.TextChanged += new System.EventHandler(this.textBoxAddID_TextChanged);
			this.textBoxAddID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAddID_KeyPress);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Enabled = false;
			this.buttonAdd.Location = new System.Drawing.Point(152, 279);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(56, 23);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonConnectToAllWS
			// 
			this.buttonConnectToAllWS.Location = new System.Drawing.Point(8, 312);
			this.buttonConnectToAllWS.Name = "buttonConnectToAllWS";
			this.buttonConnectToAllWS.Size = new System.Drawing.Size(200, 23);
			this.buttonConnectToAllWS.TabIndex = 3;
			this.buttonConnectToAllWS.Text = "Connect to all";
			this.buttonConnectToAllWS.Click += new System.EventHandler(this.buttonConnectToAllWS_Click);
			// 
			// buttonDisconnectFromAllWS
			// 
			this.buttonDisconnectFromAllWS.Location = new System.Drawing.Point(8, 340);
			this.buttonDisconnectFromAllWS.Name = "buttonDisconnectFromAllWS";
			this.buttonDisconnectFromAllWS.Size = new System.Drawing.Size(200, 23);
			this.buttonDisconnectFromAllWS.TabIndex = 4;
			this.buttonDisconnectFromAllWS.Text = "Disconnect from all";
			this.buttonDisconnectFromAllWS.Click += new System.EventHandler(this.buttonDisconnectFromAllWS_Click);
			// 
			// groupBoxServerOptions
			// 
			this.groupBoxServerOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label12, this.textBoxID, this.label3, this.textBoxIP, this.label4, this.textBoxPort, this.label5, this.textBoxPassword,
				this.labelWSConnected, this.buttonWSConnect, this.buttonUpdateValues});
			this.groupBoxServerOptions.Enabled = false;
			this.groupBoxServerOptions.Location = new System.Drawing.Point(216, 8);
			this.groupBoxServerOptions.Name = "groupBoxServerOptions";
			this.groupBoxServerOptions.Size = new System.Drawing.Size(448, 176);
			this.groupBoxServerOptions.TabIndex = 5;
			this.groupBoxServerOptions.TabStop = false;
			this.groupBoxServerOptions.Text = "Connection";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 28);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 16);
			this.label12.Text = "ID:";
			// 
			// textBoxID
			// 
			this.textBoxID.Location = new System.Drawing.Point(104, 24);
			this.textBoxID.Name = "textBoxID";
			this.textBoxID.ReadOnly = true;
			this.textBoxID.Size = new System.Drawing.Size(328, 20);
			this.textBoxID.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.Text = "IP address:";
			// 
			// textBoxIP
			// 
			this.textBoxIP.Location = new System.Drawing.Point(104, 52);
			this.textBoxIP.Name = "textBoxIP";
			this.textBoxIP.Size = new System.Drawing.Size(328, 20);
			this.textBoxIP.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 84);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.Text = "Port:";
			// 
			// textBoxPort
			// 
			this.textBoxPort.Location = new System.Drawing.Point(104, 80);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(80, 20);
			this.textBoxPort.TabIndex = 2;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 16);
			this.label5.Text = "Password:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(104, 108);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(160, 20);
			this.textBoxPassword.TabIndex = 3;
			// 
			// labelWSConnected
			// 
			this.labelWSConnected.BackColor = System.Drawing.Color.FromArgb(150, 150, 150);
			this.labelWSConnected.Location = new System.Drawing.Point(104, 140);
			this.labelWSConnected.Name = "labelWSConnected";
			this.labelWSConnected.Size = new System.Drawing.Size(160, 23);
			this.labelWSConnected.Text = "Not connected";
			this.labelWSConnected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonWSConnect
			// 
			this.buttonWSConnect.Location = new System.Drawing.Point(272, 140);
			this.buttonWSConnect.Name = "buttonWSConnect";
			this.buttonWSConnect.Size = new System.Drawing.Size(80, 23);
			this.buttonWSConnect.TabIndex = 4;
			this.buttonWSConnect.Text = "Connect";
			this.buttonWSConnect.Click += new System.EventHandler(this.buttonWSConnect_Click);
			// 
			// buttonUpdateValues
			// 
			this.buttonUpdateValues.Location = new System.Drawing.Point(360, 140);
			this.buttonUpdateValues.Name = "buttonUpdateValues";
			this.buttonUpdateValues.Size = new System.Drawing.Size(72, 23);
			this.buttonUpdateValues.TabIndex = 5;
			this.buttonUpdateValues.Text = "Apply";
			this.buttonUpdateValues.Click += new System.EventHandler(this.buttonUpdateValues_Click);
			// 
			// groupBoxServerMetadata
			// 
			this.groupBoxServerMetadata.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label6, this.textBoxLocation, this.label7, this.textBoxOwner, this.label19, this.textBoxKeywords});
			this.groupBoxServerMetadata.Enabled = false;
			this.groupBoxServerMetadata.Location = new System.Drawing.Point(216, 192);
			this.groupBoxServerMetadata.Name = "groupBoxServerMetadata";
			this.groupBoxServerMetadata.Size = new System.Drawing.Size(448, 112);
			this.groupBoxServerMetadata.TabIndex = 6;
			this.groupBoxServerMetadata.TabStop = false;
			this.groupBoxServerMetadata.Text = "Metadata";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 28);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.Text = "Location:";
			// 
			// textBoxLocation
			// 
			this.textBoxLocation.Location = new System.Drawing.Point(104, 24);
			this.textBoxLocation.Name = "textBoxLocation";
			this.textBoxLocation.Size = new System.Drawing.Size(328, 20);
			this.textBoxLocation.TabIndex = 0;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 56);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 16);
			this.label7.Text = "Owner:";
			// 
			// textBoxOwner
			// 
			this.textBoxOwner.Location = new System.Drawing.Point(104, 52);
			this.textBoxOwner.Name = "textBoxOwner";
			this.textBoxOwner.Size = new System.Drawing.Size(328, 20);
			this.textBoxOwner.TabIndex = 1;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(16, 84);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(80, 16);
			this.label19.Text = "Keywords:";
			// 
			// textBoxKeywords
			// 
			this.textBoxKeywords.Location = new System.Drawing.Point(104, 80);
			this.textBoxKeywords.Name = "textBoxKeywords";
			this.textBoxKeywords.Size = new System.Drawing.Size(328, 20);
			this.textBoxKeywords.TabIndex = 2;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.listViewMetadataDevices, this.groupBoxDefaultMetadata, this.groupBoxUserMetadata, this.buttonMetadataSave, this.buttonMetadataLoad});
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.TabIndex = 4;
			this.tabPage4.Text = "Metadata";
			// 
			// listViewMetadataDevices
			// 
			this.listViewMetadataDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader14, this.columnHeader15});
			this.listViewMetadataDevices.FullRowSelect = true;
			this.listViewMetadataDevices.HideSelection = false;
			this.listViewMetadataDevices.Location = new System.Drawing.Point(8, 8);
			this.listViewMetadataDevices.MultiSelect = false;
			this.listViewMetadataDevices.Name = "listViewMetadataDevices";
			this.listViewMetadataDevices.Size = new System.Drawing.Size(200, 320);
			this.listViewMetadataDevices.TabIndex = 0;
			this.listViewMetadataDevices.View = System.Windows.Forms.View.Details;
			this.listViewMetadataDevices.SelectedIndexChanged += new System.EventHandler(this.listViewMetadataDevices_SelectedIndexChanged);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Device";
			this.columnHeader14.Width = 120;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Serial";
			this.columnHeader15.Width = 60;
			// 
			// groupBoxDefaultMetadata
			// 
			this.groupBoxDefaultMetadata.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label41, this.labelDMdevice, this.label42, this.labelDMserial, this.label35, this.labelDMlocation, this.button3,
				this.label36, this.labelDMowner, this.button4, this.label37, this.labelDMkeywords, this.button5});
			this.groupBoxDefaultMetadata.Enabled = false;
			this.groupBoxDefaultMetadata.Location = new System.Drawing.Point(216, 8);
			this.groupBoxDefaultMetadata.Name = "groupBoxDefaultMetadata";
			this.groupBoxDefaultMetadata.Size = new System.Drawing.Size(448, 168);
			this.groupBoxDefaultMetadata.TabIndex = 1;
			this.groupBoxDefaultMetadata.TabStop = false;
			this.groupBoxDefaultMetadata.Text = "Default metadata";
			// 
			// label41
			// 
			this.label41.Location = new System.Drawing.Point(16, 24);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(72, 16);
			this.label41.Text = "Device:";
			// 
			// labelDMdevice
			// 
			this.labelDMdevice.Location = new System.Drawing.Point(96, 24);
			this.labelDMdevice.Name = "labelDMdevice";
			this.labelDMdevice.Size = new System.Drawing.Size(240, 16);
			// 
			// label42
			// 
			this.label42.Location = new System.Drawing.Point(16, 48);
			this.label42.Name = "label42";
			this.label42.Size = new System.Drawing.Size(72, 16);
			this.label42.Text = "Serial:";
			// 
			// labelDMserial
			// 
			this.labelDMserial.Location = new System.Drawing.Point(96, 48);
			this.labelDMserial.Name = "labelDMserial";
			this.labelDMserial.Size = new System.Drawing.Size(240, 16);
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(16, 76);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(72, 16);
			this.label35.Text = "Location:";
			// 
			// labelDMlocation
			// 
			this.labelDMlocation.Location = new System.Drawing.Point(96, 76);
			this.labelDMlocation.Name = "labelDMlocation";
			this.labelDMlocation.Size = new System.Drawing.Size(240, 16);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(352, 71);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(80, 23);
			this.button3.TabIndex = 0;
			this.button3.Text = "Override...";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(16, 104);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(72, 16);
			this.label36.Text = "Owner:";
			// 
			// labelDMowner
			// 
			this.labelDMowner.Location = new System.Drawing.Point(96, 104);
			this.labelDMowner.Name = "labelDMowner";
			this.labelDMowner.Size = new System.Drawing.Size(240, 16);
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(352, 99);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(80, 23);
			this.button4.TabIndex = 1;
			this.button4.Text = "Override...";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// label37
			// 
			this.label37.Location = new System.Drawing.Point(16, 132);
			this.label37.Name = "label37";
			this.label37.Size = new System.Drawing.Size(72, 16);
			this.label37.Text = "Keywords:";
			// 
			// labelDMkeywords
			// 
			this.labelDMkeywords.Location = new System.Drawing.Point(96, 132);
			this.labelDMkeywords.Name = "labelDMkeywords";
			this.labelDMkeywords.Size = new System.Drawing.Size(240, 16);
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(352, 127);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(80, 23);
			this.button5.TabIndex = 2;
			this.button5.Text = "Override...";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// groupBoxUserMetadata
			// 
			this.groupBoxUserMetadata.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.listViewMetadata, this.buttonMetadataAdd, this.buttonMetadataEdit, this.buttonMetadataDelete});
			this.groupBoxUserMetadata.Enabled = false;
			this.groupBoxUserMetadata.Location = new System.Drawing.Point(216, 184);
			this.groupBoxUserMetadata.Name = "groupBoxUserMetadata";
			this.groupBoxUserMetadata.Size = new System.Drawing.Size(448, 168);
			this.groupBoxUserMetadata.TabIndex = 2;
			this.groupBoxUserMetadata.TabStop = false;
			this.groupBoxUserMetadata.Text = "User metadata";
			// 
			// listViewMetadata
			// 
			this.listViewMetadata.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader9, this.columnHeader10});
			this.listViewMetadata.FullRowSelect = true;
			this.listViewMetadata.HideSelection = false;
			this.listViewMetadata.Location = new System.Drawing.Point(16, 24);
			this.listViewMetadata.MultiSelect = false;
			this.listViewMetadata.Name = "listViewMetadata";
			this.listViewMetadata.Size = new System.Drawing.Size(328, 128);
			this.listViewMetadata.TabIndex = 0;
			this.listViewMetadata.View = System.Windows.Forms.View.Details;
			this.listViewMetadata.SelectedIndexChanged += new System.EventHandler(this.listViewMetadata_SelectedIndexChanged);
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Key";
			this.columnHeader9.Width = 120;
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Value";
			this.columnHeader10.Width = 200;
			// 
			// buttonMetadataAdd
			// 
			this.buttonMetadataAdd.Location = new System.Drawing.Point(352, 24);
			this.buttonMetadataAdd.Name = "buttonMetadataAdd";
			this.buttonMetadataAdd.Size = new System.Drawing.Size(80, 23);
			this.buttonMetadataAdd.TabIndex = 1;
			this.buttonMetadataAdd.Text = "Add...";
			this.buttonMetadataAdd.Click += new System.EventHandler(this.buttonMetadataAdd_Click);
			// 
			// buttonMetadataEdit
			// 
			this.buttonMetadataEdit.Enabled = false;
			this.buttonMetadataEdit.Location = new System.Drawing.Point(352, 52);
			this.buttonMetadataEdit.Name = "buttonMetadataEdit";
			this.buttonMetadataEdit.Size = new System.Drawing.Size(80, 23);
			this.buttonMetadataEdit.TabIndex = 2;
			this.buttonMetadataEdit.Text = "Edit...";
			this.buttonMetadataEdit.Click += new System.EventHandler(this.buttonMetadataEdit_Click);
			// 
			// buttonMetadataDelete
			// 
			this.buttonMetadataDelete.Enabled = false;
			this.buttonMetadataDelete.Location = new System.Drawing.Point(352, 80);
			this.buttonMetadataDelete.Name = "buttonMetadataDelete";
			this.buttonMetadataDelete.Size = new System.Drawing.Size(80, 23);
			this.buttonMetadataDelete.TabIndex = 3;
			this.buttonMetadataDelete.Text = "Delete";
			this.buttonMetadataDelete.Click += new System.EventHandler(this.buttonMetadataDelete_Click);
			// 
			// buttonMetadataSave
			// 
			this.buttonMetadataSave.Location = new System.Drawing.Point(8, 336);
			this.buttonMetadataSave.Name = "buttonMetadataSave";
			this.buttonMetadataSave.Size = new System.Drawing.Size(96, 23);
			this.buttonMetadataSave.TabIndex = 3;
			this.buttonMetadataSave.Text = "Save";
			this.buttonMetadataSave.Click += new System.EventHandler(this.buttonMetadataSave_Click);
			// 
			// buttonMetadataLoad
			// 
			this.buttonMetadataLoad.Location = new System.Drawing.Point(112, 336);
			this.buttonMetadataLoad.Name = "buttonMetadataLoad";
			this.buttonMetadataLoad.Size = new System.Drawing.Size(96, 23);
			this.buttonMetadataLoad.TabIndex = 4;
			this.buttonMetadataLoad.Text = "Load";
			this.buttonMetadataLoad.Click += new System.EventHandler(this.buttonMetadataLoad_Click);
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.groupBoxOptions, this.checkBoxAddMetadata, this.groupBoxMetdata, this.label43, this.textBoxDebug});
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.TabIndex = 5;
			this.tabPage7.Text = "Options";
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.checkBoxLocalPhidgetManager, this.checkBoxRemoveEntries, this.checkBoxRemoveEntriesOnExit, this.checkBox1,
				this.buttonSaveConfig, this.buttonLoadConfig});
			this.groupBoxOptions.Location = new System.Drawing.Point(8, 8);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(656, 128);
			this.groupBoxOptions.TabIndex = 0;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = "Options";
			// 
			// checkBoxLocalPhidgetManager
			// 
			this.checkBoxLocalPhidgetManager.Location = new System.Drawing.Point(16, 20);
			this.checkBoxLocalPhidgetManager.Name = "checkBoxLocalPhidgetManager";
			this.checkBoxLocalPhidgetManager.Size = new System.Drawing.Size(440, 24);
			this.checkBoxLocalPhidgetManager.TabIndex = 0;
			this.checkBoxLocalPhidgetManager.Text = "Use the local Phidget manager";
			this.checkBoxLocalPhidgetManager.CheckedChanged += new System.EventHandler(this.checkBoxLocalPhidgetManager_CheckedChanged);
			// 
			// checkBoxRemoveEntries
			// 
			this.checkBoxRemoveEntries.Location = new System.Drawing.Point(16, 44);
			this.checkBoxRemoveEntries.Name = "checkBoxRemoveEntries";
			this.checkBoxRemoveEntries.Size = new System.Drawing.Size(440, 24);
			this.checkBoxRemoveEntries.TabIndex = 1;
			this.checkBoxRemoveEntries.Text = "Remove a Phidget's dictionary entries when it detaches";
			this.checkBoxRemoveEntries.CheckedChanged += new System.EventHandler(this.checkBoxRemoveEntries_CheckedChanged);
			// 
			// checkBoxRemoveEntriesOnExit
			// 
			this.checkBoxRemoveEntriesOnExit.Location = new System.Drawing.Point(16, 68);
			this.checkBoxRemoveEntriesOnExit.Name = "checkBoxRemoveEntriesOnExit";
			this.checkBoxRemoveEntriesOnExit.Size = new System.Drawing.Size(440, 24);
			this.checkBoxRemoveEntriesOnExit.TabIndex = 2;
			this.checkBoxRemoveEntriesOnExit.Text = "Remove the dictionary entries on exit";
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(16, 92);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(440, 24);
			this.checkBox1.TabIndex = 3;
			this.checkBox1.Text = "Stay on top";
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// buttonSaveConfig
			// 
			this.buttonSaveConfig.Location = new System.Drawing.Point(480, 20);
			this.buttonSaveConfig.Name = "buttonSaveConfig";
			this.buttonSaveConfig.Size = new System.Drawing.Size(160, 23);
			this.buttonSaveConfig.TabIndex = 4;
			this.buttonSaveConfig.Text = "Save configuration";
			this.buttonSaveConfig.Click += new System.EventHandler(this.buttonSaveConfig_Click);
			// 
			// buttonLoadConfig
			// 
			this.buttonLoadConfig.Location = new System.Drawing.Point(480, 48);
			this.buttonLoadConfig.Name = "buttonLoadConfig";
			this.buttonLoadConfig.Size = new System.Drawing.Size(160, 23);
			this.buttonLoadConfig.TabIndex = 5;
			this.buttonLoadConfig.Text = "Load configuration";
			this.buttonLoadConfig.Click += new System.EventHandler(this.buttonLoadConfig_Click);
			// 
			// checkBoxAddMetadata
			// 
			this.checkBoxAddMetadata.Location = new System.Drawing.Point(16, 144);
			this.checkBoxAddMetadata.Name = "checkBoxAddMetadata";
			this.checkBoxAddMetadata.Size = new System.Drawing.Size(440, 24);
			this.checkBoxAddMetadata.TabIndex = 1;
			this.checkBoxAddMetadata.Text = "Add metadata to local Phidgets";
			this.checkBoxAddMetadata.CheckedChanged += new System.EventHandler(this.checkBoxAddMetadata_CheckedChanged);
			// 
			// groupBoxMetdata
			// 
			this.groupBoxMetdata.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label15, this.textBoxLocalLocation, this.label17, this.textBoxLocalOwner, this.label18, this.textBoxLocalKeywords,
				this.label21, this.textBoxLocalIP});
			this.groupBoxMetdata.Enabled = false;
			this.groupBoxMetdata.Location = new System.Drawing.Point(8, 168);
			this.groupBoxMetdata.Name = "groupBoxMetdata";
			this.groupBoxMetdata.Size = new System.Drawing.Size(656, 136);
			this.groupBoxMetdata.TabIndex = 2;
			this.groupBoxMetdata.TabStop = false;
			this.groupBoxMetdata.Text = "Metadata of local Phidgets";
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(16, 28);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(80, 16);
			this.label15.Text = "Location:";
			// 
			// textBoxLocalLocation
			// 
			this.textBoxLocalLocation.Location = new System.Drawing.Point(104, 24);
			this.textBoxLocalLocation.Name = "textBoxLocalLocation";
			this.textBoxLocalLocation.Size = new System.Drawing.Size(536, 20);
			this.textBoxLocalLocation.TabIndex = 0;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(16, 56);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(80, 16);
			this.label17.Text = "Owner:";
			// 
			// textBoxLocalOwner
			// 
			this.textBoxLocalOwner.Location = new System.Drawing.Point(104, 52);
			this.textBoxLocalOwner.Name = "textBoxLocalOwner";
			this.textBoxLocalOwner.Size = new System.Drawing.Size(536, 20);
			this.textBoxLocalOwner.TabIndex = 1;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(16, 84);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(80, 16);
			this.label18.Text = "Keywords:";
			// 
			// textBoxLocalKeywords
			// 
			this.textBoxLocalKeywords.Location = new System.Drawing.Point(104, 80);
			this.textBoxLocalKeywords.Name = "textBoxLocalKeywords";
			this.textBoxLocalKeywords.Size = new System.Drawing.Size(536, 20);
			this.textBoxLocalKeywords.TabIndex = 2;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(16, 112);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(80, 16);
			this.label21.Text = "IP address:";
			// 
			// textBoxLocalIP
			// 
			this.textBoxLocalIP.Location = new System.Drawing.Point(104, 108);
			this.textBoxLocalIP.Name = "textBoxLocalIP";
			this.textBoxLocalIP.Size = new System.Drawing.Size(160, 20);
			this.textBoxLocalIP.TabIndex = 3;
			// 
			// label43
			// 
			this.label43.Location = new System.Drawing.Point(8, 320);
			this.label43.Name = "label43";
			this.label43.Size = new System.Drawing.Size(48, 16);
			this.label43.Text = "Debug:";
			// 
			// textBoxDebug
			// 
			this.textBoxDebug.Location = new System.Drawing.Point(64, 316);
			this.textBoxDebug.Name = "textBoxDebug";
			this.textBoxDebug.Size = new System.Drawing.Size(120, 20);
			this.textBoxDebug.TabIndex = 3;
			this.textBoxDebug.TextChanged += new System.EventHandler(this.textBoxDebug_TextChanged);
			// 
			// tabPage8
			// 
			this.tabPage8.Controls.Add(this.groupBoxStatistic);
			this.tabPage8.Name = "tabPage8";
			this.tabPage8.TabIndex = 6;
			this.tabPage8.Text = "Statistics";
			// 
			// groupBoxStatistic
			// 
			this.groupBoxStatistic.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label16, this.labelStartup, this.label22, this.labelStatusSharedDictionary, this.label10, this.labelPhidgetsCount,
				this.label9, this.labelConnectedPhidgets, this.label11, this.labelNotifications, this.label14, this.labelActuatorControlCalls,
				this.label8, this.labelWebServices, this.label13, this.labelConnectedWebServices});
			this.groupBoxStatistic.Location = new System.Drawing.Point(8, 8);
			this.groupBoxStatistic.Name = "groupBoxStatistic";
			this.groupBoxStatistic.Size = new System.Drawing.Size(656, 224);
			this.groupBoxStatistic.TabIndex = 0;
			this.groupBoxStatistic.TabStop = false;
			this.groupBoxStatistic.Text = "Statistics";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(16, 24);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(200, 16);
			this.label16.Text = "Running since:";
			// 
			// labelStartup
			// 
			this.labelStartup.Location = new System.Drawing.Point(224, 24);
			this.labelStartup.Name = "labelStartup";
			this.labelStartup.Size = new System.Drawing.Size(200, 16);
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(16, 48);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(200, 16);
			this.label22.Text = "Shared dictionary:";
			// 
			// labelStatusSharedDictionary
			// 
			this.labelStatusSharedDictionary.Location = new System.Drawing.Point(224, 48);
			this.labelStatusSharedDictionary.Name = "labelStatusSharedDictionary";
			this.labelStatusSharedDictionary.Size = new System.Drawing.Size(200, 16);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(16, 72);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(200, 16);
			this.label10.Text = "Local Phidgets:";
			// 
			// labelPhidgetsCount
			// 
			this.labelPhidgetsCount.Location = new System.Drawing.Point(224, 72);
			this.labelPhidgetsCount.Name = "labelPhidgetsCount";
			this.labelPhidgetsCount.Size = new System.Drawing.Size(200, 16);
			this.labelPhidgetsCount.Text = "0";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(16, 96);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(200, 16);
			this.label9.Text = "Attached local Phidgets:";
			// 
			// labelConnectedPhidgets
			// 
			this.labelConnectedPhidgets.Location = new System.Drawing.Point(224, 96);
			this.labelConnectedPhidgets.Name = "labelConnectedPhidgets";
			this.labelConnectedPhidgets.Size = new System.Drawing.Size(200, 16);
			this.labelConnectedPhidgets.Text = "0";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(16, 120);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(200, 16);
			this.label11.Text = "Sensor notifications:";
			// 
			// labelNotifications
			// 
			this.labelNotifications.Location = new System.Drawing.Point(224, 120);
			this.labelNotifications.Name = "labelNotifications";
			this.labelNotifications.Size = new System.Drawing.Size(200, 16);
			this.labelNotifications.Text = "0";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(16, 144);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(200, 16);
			this.label14.Text = "Actuator control calls:";
			// 
			// labelActuatorControlCalls
			// 
			this.labelActuatorControlCalls.Location = new System.Drawing.Point(224, 144);
			this.labelActuatorControlCalls.Name = "labelActuatorControlCalls";
			this.labelActuatorControlCalls.Size = new System.Drawing.Size(200, 16);
			this.labelActuatorControlCalls.Text = "0";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(16, 168);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(200, 16);
			this.label8.Text = "Web services:";
			// 
			// labelWebServices
			// 
			this.labelWebServices.Location = new System.Drawing.Point(224, 168);
			this.labelWebServices.Name = "labelWebServices";
			this.labelWebServices.Size = new System.Drawing.Size(200, 16);
			this.labelWebServices.Text = "0";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(16, 192);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(200, 16);
			this.label13.Text = "Connected web services:";
			// 
			// labelConnectedWebServices
			// 
			this.labelConnectedWebServices.Location = new System.Drawing.Point(224, 192);
			this.labelConnectedWebServices.Name = "labelConnectedWebServices";
			this.labelConnectedWebServices.Size = new System.Drawing.Size(200, 16);
			this.labelConnectedWebServices.Text = "0";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.checkBoxConsoleLogging, this.buttonEditXMLconfigFile, this.buttonEditMetadataXML, this.buttonSerializeSD,
				this.buttonDeserializeSD, this.button1});
			this.groupBox4.Location = new System.Drawing.Point(704, 48);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(160, 416);
			this.groupBox4.TabIndex = 2;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Debug";
			// 
			// checkBoxConsoleLogging
			// 
			this.checkBoxConsoleLogging.Location = new System.Drawing.Point(8, 20);
			this.checkBoxConsoleLogging.Name = "checkBoxConsoleLogging";
			this.checkBoxConsoleLogging.Size = new System.Drawing.Size(144, 24);
			this.checkBoxConsoleLogging.TabIndex = 0;
			this.checkBoxConsoleLogging.Text = "Console logging";
			this.checkBoxConsoleLogging.CheckedChanged += new System.EventHandler(this.checkBoxConsoleLogging_CheckedChanged);
			// 
			// buttonEditXMLconfigFile
			// 
			this.buttonEditXMLconfigFile.Location = new System.Drawing.Point(8, 52);
			this.buttonEditXMLconfigFile.Name = "buttonEditXMLconfigFile";
			this.buttonEditXMLconfigFile.Size = new System.Drawing.Size(144, 23);
			this.buttonEditXMLconfigFile.TabIndex = 1;
			this.buttonEditXMLconfigFile.Text = "Edit config XML...";
			this.buttonEditXMLconfigFile.Click += new System.EventHandler(this.buttonEditXMLconfigFile_Click);
			// 
			// buttonEditMetadataXML
			// 
			this.buttonEditMetadataXML.Location = new System.Drawing.Point(8, 80);
			this.buttonEditMetadataXML.Name = "buttonEditMetadataXML";
			this.buttonEditMetadataXML.Size = new System.Drawing.Size(144, 23);
			this.buttonEditMetadataXML.TabIndex = 2;
			this.buttonEditMetadataXML.Text = "Edit metadata XML...";
			this.buttonEditMetadataXML.Click += new System.EventHandler(this.buttonEditMetadataXML_Click);
			// 
			// buttonSerializeSD
			// 
			this.buttonSerializeSD.Location = new System.Drawing.Point(8, 108);
			this.buttonSerializeSD.Name = "buttonSerializeSD";
			this.buttonSerializeSD.Size = new System.Drawing.Size(144, 23);
			this.buttonSerializeSD.TabIndex = 3;
			this.buttonSerializeSD.Text = "Save dictionary";
			this.buttonSerializeSD.Click += new System.EventHandler(this.buttonSerializeSD_Click);
			// 
			// buttonDeserializeSD
			// 
			this.buttonDeserializeSD.Enabled = false;
			this.buttonDeserializeSD.Location = new System.Drawing.Point(8, 136);
			this.buttonDeserializeSD.Name = "buttonDeserializeSD";
			this.buttonDeserializeSD.Size = new System.Drawing.Size(144, 23);
			this.buttonDeserializeSD.TabIndex = 4;
			this.buttonDeserializeSD.Text = "Load dictionary";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(8, 384);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(144, 23);
			this.button1.TabIndex = 5;
			this.button1.Text = "Hide";
			this.button1.Click += new System.EventHandler(this.button1_Click_2);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 472);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.statusBarPanelConnection, this.statusBarPanelAttached, this.statusBarPanelDetached, this.statusBarPanelActivity, this.statusBarPanel1});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(696, 22);
			this.statusBar1.SizingGrip = false;
			this.statusBar1.TabIndex = 3;
			// 
			// statusBarPanelConnection
			// 
			this.statusBarPanelConnection.Text = "Disconnected";
			this.statusBarPanelConnection.Width = 120;
			// 
			// statusBarPanelAttached
			// 
			this.statusBarPanelAttached.Text = "Attached: 0";
			// 
			// statusBarPanelDetached
			// 
			this.statusBarPanelDetached.Text = "Detached: 0";
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// timerReconnect
			// 
			this.timerReconnect.Enabled = true;
			this.timerReconnect.Interval = 5000;
			this.timerReconnect.Tick += new System.EventHandler(this.timerReconnect_Tick);
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenu = this.contextMenuTray;
			this.notifyIcon.Icon = System.Drawing.SystemIcons.Application;
			this.notifyIcon.Text = "Shared Phidgets Connector";
			this.notifyIcon.Visible = true;
			this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_Click);
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
			// 
			// contextMenuTray
			// 
			this.contextMenuTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemShow, this.menuItemHide, this.menuItem3, this.menuItemExit});
			// 
			// menuItemShow
			// 
			this.menuItemShow.Index = 0;
			this.menuItemShow.Text = "Show";
			this.menuItemShow.Click += new System.EventHandler(this.menuItemShow_Click);
			// 
			// menuItemHide
			// 
			this.menuItemHide.Index = 1;
			this.menuItemHide.Text = "Hide";
			this.menuItemHide.Click += new System.EventHandler(this.menuItemHide_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 3;
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// FormSharedPhidgetsGUI
			// 
			this.ClientSize = new System.Drawing.Size(696, 494);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.panel1, this.tabControl1, this.groupBox4, this.statusBar1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FormSharedPhidgetsGUI";
			this.Text = "Shared Phidgets Connector";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormSharedPhidgetsGUI_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
