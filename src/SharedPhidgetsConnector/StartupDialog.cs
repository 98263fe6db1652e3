/*
 * Asks for a shared dictionary URL when the connector starts without a usable configuration, saves
 * a minimal configuration holding it, and flags the owning form to connect. The configuration
 * written holds only the URL and an empty WSDescriptions table. XStream serialises it to
 * connector-config.xml in the current working directory.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xstream.Core;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Shown at startup when no connector-config.xml loads: asks for the shared dictionary URL.
	/// Connect writes a connector-config.xml holding that URL and sets the form's connectFlag;
	/// closing the dialog otherwise leaves the connector unconnected.
	/// </summary>
	public class StartupDialog : System.Windows.Forms.Form
	{
		#region fields
		private FormSharedPhidgetsGUI form;
		private System.Windows.Forms.Label labelURL;
		private System.Windows.Forms.TextBox textBoxURL;
		private System.Windows.Forms.Button buttonConnect;
		#endregion

		#region public StartupDialog(FormSharedPhidgetsGUI form)
		public StartupDialog(FormSharedPhidgetsGUI form)
		{
			this.form = form;
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelURL = new System.Windows.Forms.Label();
			this.textBoxURL = new System.Windows.Forms.TextBox();
			this.buttonConnect = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelURL
			// 
			this.labelURL.Location = new System.Drawing.Point(8, 8);
			this.labelURL.Name = "labelURL";
			this.labelURL.Size = new System.Drawing.Size(336, 32);
			this.labelURL.Text = "No configuration found. Shared Dictionary to connect to (tcp://host:port):";
			// 
			// textBoxURL
			// 
			this.textBoxURL.Location = new System.Drawing.Point(8, 44);
			this.textBoxURL.Name = "textBoxURL";
			this.textBoxURL.Size = new System.Drawing.Size(336, 20);
			this.textBoxURL.TabIndex = 0;
			// 
			// buttonConnect
			// 
			this.buttonConnect.Location = new System.Drawing.Point(264, 72);
			this.buttonConnect.Name = "buttonConnect";
			this.buttonConnect.Size = new System.Drawing.Size(80, 24);
			this.buttonConnect.TabIndex = 1;
			this.buttonConnect.Text = "Connect";
			this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
			// 
			// StartupDialog
			// 
			this.AcceptButton = this.buttonConnect;
			this.ClientSize = new System.Drawing.Size(352, 104);
			this.Controls.Add(this.labelURL);
			this.Controls.Add(this.textBoxURL);
			this.Controls.Add(this.buttonConnect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StartupDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Shared Phidgets Connector";
			this.ResumeLayout(false);
		}
		#endregion

		#region private void buttonConnect_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Writes connector-config.xml with the URL, where loadConfigFromXML reads it, and asks the form to connect.
		/// </summary>
		private void buttonConnect_Click(object sender, System.EventArgs e)
		{
			Configuration conf = new Configuration();
			conf.SharedDictionaryURL = textBoxURL.Text;
			// An empty table rather than null, so the saved configuration starts with no web
			// service connections.
			conf.WSDescriptions = new Hashtable();

			string infopath = Directory.GetCurrentDirectory() +"\\connector-config.xml";
			StreamWriter writer = new StreamWriter(infopath);
			writer.Write(new XStream().ToXml(conf));
			writer.Close();

			// Set only on this path; closing the dialog any other way leaves the flag unchanged.
			form.connectFlag = true;
			this.Close();
		}
		#endregion
	}
}
