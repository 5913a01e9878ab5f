/*
 * Asks whether to use IIS or Apache and whether to remember that choice. The form opens with
 * Apache selected. The OK handler copies the radio buttons and checkbox into fields that the
 * read-only properties expose.
 */
using System;
using System.Windows.Forms;

namespace SquawkBox
{
	internal class WebHostingDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button iOKButton;
		private System.Windows.Forms.Label iBothIISAndApacheLabel;
		private System.Windows.Forms.Label iPleaseSelectLabel;
		private System.Windows.Forms.RadioButton iIISRadioButton;
		private System.Windows.Forms.RadioButton iApacheRadioButton;
		private System.Windows.Forms.CheckBox iRememberSelectionCheckBox;

		/// <summary>
		/// These stay false unless OK is clicked. Closing the window any other way leaves all three
		/// false.
		/// </summary>
		private bool iUseIIS;
		private bool iUseApache;
		private bool iRememberSetting;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.iOKButton = new System.Windows.Forms.Button();
			this.iBothIISAndApacheLabel = new System.Windows.Forms.Label();
			this.iPleaseSelectLabel = new System.Windows.Forms.Label();
			this.iIISRadioButton = new System.Windows.Forms.RadioButton();
			this.iApacheRadioButton = new System.Windows.Forms.RadioButton();
			this.iRememberSelectionCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// iOKButton
			// 
			this.iOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.iOKButton.Location = new System.Drawing.Point(124, 125);
			this.iOKButton.Name = "iOKButton";
			this.iOKButton.Size = new System.Drawing.Size(58, 23);
			this.iOKButton.TabIndex = 0;
			this.iOKButton.Text = "OK";
			this.iOKButton.UseVisualStyleBackColor = true;
			this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClicked);
			// 
			// iBothIISAndApacheLabel
			// 
			this.iBothIISAndApacheLabel.AutoSize = true;
			this.iBothIISAndApacheLabel.Location = new System.Drawing.Point(6, 7);
			this.iBothIISAndApacheLabel.Name = "iBothIISAndApacheLabel";
			this.iBothIISAndApacheLabel.Size = new System.Drawing.Size(295, 13);
			this.iBothIISAndApacheLabel.TabIndex = 1;
			this.iBothIISAndApacheLabel.Text = "Both IIS and Apache appear to be available on this computer";
			// 
			// iPleaseSelectLabel
			// 
			this.iPleaseSelectLabel.AutoSize = true;
			this.iPleaseSelectLabel.Location = new System.Drawing.Point(21, 27);
			this.iPleaseSelectLabel.Name = "iPleaseSelectLabel";
			this.iPleaseSelectLabel.Size = new System.Drawing.Size(262, 13);
			this.iPleaseSelectLabel.TabIndex = 2;
			this.iPleaseSelectLabel.Text = "Please select which you prefer to use for broadcasting";
			// 
			// iIISRadioButton
			// 
			this.iIISRadioButton.AutoSize = true;
			this.iIISRadioButton.Location = new System.Drawing.Point(124, 55);
			this.iIISRadioButton.Name = "iIISRadioButton";
			this.iIISRadioButton.Size = new System.Drawing.Size(38, 17);
			this.iIISRadioButton.TabIndex = 3;
			this.iIISRadioButton.TabStop = true;
			this.iIISRadioButton.Text = "IIS";
			this.iIISRadioButton.UseVisualStyleBackColor = true;
			// 
			// iApacheRadioButton
			// 
			this.iApacheRadioButton.AutoSize = true;
			this.iApacheRadioButton.Location = new System.Drawing.Point(124, 79);
			this.iApacheRadioButton.Name = "iApacheRadioButton";
			this.iApacheRadioButton.Size = new System.Drawing.Size(62, 17);
			this.iApacheRadioButton.TabIndex = 4;
			this.iApacheRadioButton.TabStop = true;
			this.iApacheRadioButton.Text = "Apache";
			this.iApacheRadioButton.UseVisualStyleBackColor = true;
			// 
			// iRememberSelectionCheckBox
			// 
			this.iRememberSelectionCheckBox.AutoSize = true;
			this.iRememberSelectionCheckBox.Location = new System.Drawing.Point(42, 102);
			this.iRememberSelectionCheckBox.Name = "iRememberSelectionCheckBox";
			this.iRememberSelectionCheckBox.Size = new System.Drawing.Size(218, 17);
			this.iRememberSelectionCheckBox.TabIndex = 5;
			this.iRememberSelectionCheckBox.Text = "Remember selection and don\'t ask again";
			this.iRememberSelectionCheckBox.UseVisualStyleBackColor = true;
			// 
			// WebHostingDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(307, 164);
			this.Controls.Add(this.iRememberSelectionCheckBox);
			this.Controls.Add(this.iApacheRadioButton);
			this.Controls.Add(this.iIISRadioButton);
			this.Controls.Add(this.iPleaseSelectLabel);
			this.Controls.Add(this.iBothIISAndApacheLabel);
			this.Controls.Add(this.iOKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WebHostingDialog";
			this.Padding = new System.Windows.Forms.Padding(9);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Webhosting";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public WebHostingDialog()
		{
			InitializeComponent();

			// Default to checking Apache
			iIISRadioButton.Checked = false;
			iApacheRadioButton.Checked = true;
		}

		public bool UseIIS
		{
			get { return iUseIIS; }
		}

		public bool UseApache
		{
			get { return iUseApache; }
		}

		public bool RememberSetting
		{
			get { return iRememberSetting; }
		}

		/// <summary>
		/// Runs on the OK click before the form closes, so the properties reflect the controls as
		/// they were at that moment.
		/// </summary>
		private void OnOKButtonClicked(object sender, System.EventArgs e)
		{
			iUseIIS = iIISRadioButton.Checked;
			iUseApache = iApacheRadioButton.Checked;

			iRememberSetting = iRememberSelectionCheckBox.Checked;

			this.DialogResult = DialogResult.OK;
		}

	}
}
