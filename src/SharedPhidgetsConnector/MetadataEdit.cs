/*
 * Collects one metadata key and value for the selected device and passes them to the owning form's
 * AddMetadataEntry when OK is pressed. Before showing the dialog, the caller can call
 * OverrideEntry to fix the key or EditEntry to prefill both fields. Cancel, or Escape through
 * CancelButton, closes the dialog without calling the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Dialog for one metadata entry of the selected device: a key and a value.
	/// OK hands them to the form's AddMetadataEntry.
	/// </summary>
	public class MetadataEdit : System.Windows.Forms.Form
	{
		#region fields
		private FormSharedPhidgetsGUI form;
		private System.Windows.Forms.Label labelKey;
		private System.Windows.Forms.Label labelValue;
		private System.Windows.Forms.TextBox textBoxKey;
		private System.Windows.Forms.TextBox textBoxValue;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		#endregion

		#region public MetadataEdit(FormSharedPhidgetsGUI form)
		public MetadataEdit(FormSharedPhidgetsGUI form)
		{
			this.form = form;
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelKey = new System.Windows.Forms.Label();
			this.labelValue = new System.Windows.Forms.Label();
			this.textBoxKey = new System.Windows.Forms.TextBox();
			this.textBoxValue = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelKey
			// 
			this.labelKey.Location = new System.Drawing.Point(8, 11);
			this.labelKey.Name = "labelKey";
			this.labelKey.Size = new System.Drawing.Size(48, 16);
			this.labelKey.Text = "Key:";
			// 
			// textBoxKey
			// 
			this.textBoxKey.Location = new System.Drawing.Point(56, 8);
			this.textBoxKey.Name = "textBoxKey";
			this.textBoxKey.Size = new System.Drawing.Size(224, 20);
			this.textBoxKey.TabIndex = 0;
			// 
			// labelValue
			// 
			this.labelValue.Location = new System.Drawing.Point(8, 39);
			this.labelValue.Name = "labelValue";
			this.labelValue.Size = new System.Drawing.Size(48, 16);
			this.labelValue.Text = "Value:";
			// 
			// textBoxValue
			// 
			this.textBoxValue.Location = new System.Drawing.Point(56, 36);
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Size = new System.Drawing.Size(224, 20);
			this.textBoxValue.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(120, 64);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(205, 64);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// MetadataEdit
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(288, 96);
			this.Controls.Add(this.labelKey);
			this.Controls.Add(this.textBoxKey);
			this.Controls.Add(this.labelValue);
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MetadataEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Metadata";
			this.ResumeLayout(false);
		}
		#endregion

		#region public void OverrideEntry(string key)
		/// <summary>
		/// Fixes the key (Location, Owner, Keywords): only the value can be entered.
		/// </summary>
		public void OverrideEntry(string key)
		{
			textBoxKey.Text = key;
			textBoxKey.ReadOnly = true;
			// Focus starts in the value box, because the key box is read-only here.
			ActiveControl = textBoxValue;
		}
		#endregion

		#region public void EditEntry(string key, string val)
		/// <summary>
		/// Fills key and value with an existing entry.
		/// </summary>
		public void EditEntry(string key, string val)
		{
			textBoxKey.Text = key;
			textBoxValue.Text = val;
		}
		#endregion

		#region private void buttonOK_Click(object sender, System.EventArgs e)
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The texts are handed over as typed, even when empty; nothing in this dialog checks
			// them.
			form.AddMetadataEntry(textBoxKey.Text, textBoxValue.Text);
			this.Close();
		}
		#endregion
	}
}
