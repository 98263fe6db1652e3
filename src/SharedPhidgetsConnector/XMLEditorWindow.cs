/*
 * Lets the user edit one connector XML file as raw text, with the key choosing the file
 * connector-<key>.xml. The constructor loads the file's text through the form's getText and titles
 * the window with the file name. Save overwrites that file in the current directory with the box's
 * contents, unparsed, and closes the window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Shows the text of connector-metadata.xml ("metadata") or connector-config.xml ("config")
	/// for editing; Save writes the edited text back to that file.
	/// </summary>
	public class XMLEditorWindow : System.Windows.Forms.Form
	{
		#region fields
		private string key;
		private System.Windows.Forms.TextBox textBoxXML;
		private System.Windows.Forms.Button buttonSave;
		#endregion

		#region public XMLEditorWindow(FormSharedPhidgetsGUI form, string key)
		public XMLEditorWindow(FormSharedPhidgetsGUI form, string key)
		{
			this.key = key;
			InitializeComponent();
			this.Text = "connector-" + key + ".xml";
			this.textBoxXML.Text = form.getText(key);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.textBoxXML = new System.Windows.Forms.TextBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxXML
			// 
			this.textBoxXML.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxXML.Font = new System.Drawing.Font("Courier New", 9F);
			this.textBoxXML.Multiline = true;
			this.textBoxXML.Name = "textBoxXML";
			this.textBoxXML.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxXML.TabIndex = 0;
			this.textBoxXML.WordWrap = false;
			// 
			// buttonSave
			// 
			this.buttonSave.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 24);
			this.buttonSave.TabIndex = 1;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// XMLEditorWindow
			// 
			this.ClientSize = new System.Drawing.Size(560, 400);
			this.Controls.Add(this.textBoxXML);
			this.Controls.Add(this.buttonSave);
			this.Name = "XMLEditorWindow";
			this.ResumeLayout(false);
		}
		#endregion

		#region private void buttonSave_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Writes the edited text back to the file it came from (same path as getText reads).
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// Uses the same name pattern as the title; for example, key "config" gives
			// connector-config.xml.
			string infopath = Directory.GetCurrentDirectory() +"\\connector-" + key + ".xml";
			StreamWriter writer = new StreamWriter(infopath);
			writer.Write(textBoxXML.Text);
			writer.Close();
			this.Close();
		}
		#endregion
	}
}
