/*
 * A dialog that asks for an aircraft database file or for leave to run without one. Browse fills
 * the path box from a file dialog limited to .db3 and .sqb files. OK stores either the typed path
 * or, when the run-without box is ticked, an empty string in DatabaseLocation and closes with OK.
 * Cancel closes without touching DatabaseLocation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SquawkBox
{
	public class FindAircraftDatabase : System.Windows.Forms.Form
	{
		#region Private Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button iCancelButton;
		private System.Windows.Forms.Button iOKButton;
		private System.Windows.Forms.Label iWarningLabel;
		private System.Windows.Forms.CheckBox iRunWithoutDBCheckBox;
		private System.Windows.Forms.Button iBrowseButton;
		private System.Windows.Forms.TextBox iDatabaseLocationTextBox;
		private System.Windows.Forms.Label iDatabaseLocationLabel;

		/// <summary>
		/// Empty means run without a database. Only the OK handler and the setter change this
		/// value.
		/// </summary>
		private string iDatabaseLocation = string.Empty;

		#endregion

		#region Constructors

		public FindAircraftDatabase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

        #region Public Properties

		/// <summary>
		/// Setting this does not fill the text box. Its value is replaced only when OK succeeds.
		/// </summary>
		public string DatabaseLocation
		{
			get { return iDatabaseLocation; }
			set { iDatabaseLocation = value; }
		}

		#endregion

		#region Private Methods

		private void OnBrowseButtonClicked(object sender, System.EventArgs e)
		{
			// The working directory is saved and put back afterwards, because an OpenFileDialog
			// can change it while the user browses.
			string CurrentDir = System.IO.Directory.GetCurrentDirectory();

			OpenFileDialog SBBrowse = new OpenFileDialog();
			SBBrowse.CheckFileExists = true;
			SBBrowse.Filter = "Database files (*.db3; *.sqb)|*.db3; *.sqb";
			SBBrowse.InitialDirectory = @"C:\";

			if(SBBrowse.ShowDialog() == DialogResult.OK)
				iDatabaseLocationTextBox.Text = SBBrowse.FileName;

			System.IO.Directory.SetCurrentDirectory(CurrentDir);
		}

		/// <summary>
		/// Ticking the box clears any typed path so the two choices never both show. Unticking
		/// leaves the box empty.
		/// </summary>
		private void OnDontAskCheckedChanged(object sender, System.EventArgs e)
		{
			if(iRunWithoutDBCheckBox.Checked)
				iDatabaseLocationTextBox.Text = String.Empty;
		}

		/// <summary>
		/// Handles the OK click. Run-without is checked first and wins over any typed path. An
		/// empty path is rejected with a message.
		/// </summary>
		private void OnSaveButtonClicked(object sender, System.EventArgs e)
		{
			if(iRunWithoutDBCheckBox.Checked)
			{
				// Indicate to run without a database
				iDatabaseLocation = string.Empty;
				this.DialogResult = DialogResult.OK;

				return;
			}

			// Must specify a database location
			if(iDatabaseLocationTextBox.Text.Length == 0)
			{
				MessageBox.Show("A database location has not been chosen");
				// The dialog stays open, with no result, so the user can enter a path.
				this.DialogResult = DialogResult.None;

				return;
			}

			// Store the database location in our member var
			iDatabaseLocation = iDatabaseLocationTextBox.Text;
			// Setting DialogResult on the modal form closes it with OK.
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.iCancelButton = new System.Windows.Forms.Button();
			this.iOKButton = new System.Windows.Forms.Button();
			this.iWarningLabel = new System.Windows.Forms.Label();
			this.iRunWithoutDBCheckBox = new System.Windows.Forms.CheckBox();
			this.iBrowseButton = new System.Windows.Forms.Button();
			this.iDatabaseLocationTextBox = new System.Windows.Forms.TextBox();
			this.iDatabaseLocationLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// iCancelButton
			// 
			this.iCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
			this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.iCancelButton.Location = new System.Drawing.Point(227, 164);
			this.iCancelButton.Name = "iCancelButton";
			this.iCancelButton.Size = new System.Drawing.Size(75, 23);
			this.iCancelButton.TabIndex = 12;
			this.iCancelButton.Text = "&Cancel";
			this.iCancelButton.UseVisualStyleBackColor = true;
			// 
			// iOKButton
			// 
			this.iOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
			this.iOKButton.Location = new System.Drawing.Point(116, 164);
			this.iOKButton.Name = "iOKButton";
			this.iOKButton.Size = new System.Drawing.Size(75, 23);
			this.iOKButton.TabIndex = 11;
			this.iOKButton.Text = "&OK";
			this.iOKButton.UseVisualStyleBackColor = true;
			this.iOKButton.Click += new System.EventHandler(this.OnSaveButtonClicked);
			// 
			// iWarningLabel
			// 
			this.iWarningLabel.Location = new System.Drawing.Point(11, 10);
			this.iWarningLabel.Name = "iWarningLabel";
			this.iWarningLabel.Size = new System.Drawing.Size(404, 44);
			this.iWarningLabel.TabIndex = 13;
			this.iWarningLabel.Text = "Neither the RadarBox aircraft database (NavData.db3) nor the BaseStation aircraft" +
				" database (BaseStation.sqb) could be located. Use the Browse button below to loc" +
				"ate your database.";
			// 
			// iRunWithoutDBCheckBox
			// 
			this.iRunWithoutDBCheckBox.AutoSize = true;
			this.iRunWithoutDBCheckBox.Location = new System.Drawing.Point(58, 141);
			this.iRunWithoutDBCheckBox.Name = "iRunWithoutDBCheckBox";
			this.iRunWithoutDBCheckBox.Size = new System.Drawing.Size(294, 17);
			this.iRunWithoutDBCheckBox.TabIndex = 14;
			this.iRunWithoutDBCheckBox.Text = "Don\'t ask me this again, I want to run without a database";
			this.iRunWithoutDBCheckBox.UseVisualStyleBackColor = true;
			this.iRunWithoutDBCheckBox.CheckedChanged += new System.EventHandler(this.OnDontAskCheckedChanged);
			// 
			// iBrowseButton
			// 
			this.iBrowseButton.Location = new System.Drawing.Point(172, 58);
			this.iBrowseButton.Name = "iBrowseButton";
			this.iBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.iBrowseButton.TabIndex = 15;
			this.iBrowseButton.Text = "Browse...";
			this.iBrowseButton.UseVisualStyleBackColor = true;
			this.iBrowseButton.Click += new System.EventHandler(this.OnBrowseButtonClicked);
			// 
			// iDatabaseLocationTextBox
			// 
			this.iDatabaseLocationTextBox.Location = new System.Drawing.Point(13, 107);
			this.iDatabaseLocationTextBox.Name = "iDatabaseLocationTextBox";
			this.iDatabaseLocationTextBox.Size = new System.Drawing.Size(391, 20);
			this.iDatabaseLocationTextBox.TabIndex = 16;
			// 
			// iDatabaseLocationLabel
			// 
			this.iDatabaseLocationLabel.AutoSize = true;
			this.iDatabaseLocationLabel.Location = new System.Drawing.Point(163, 90);
			this.iDatabaseLocationLabel.Name = "iDatabaseLocationLabel";
			this.iDatabaseLocationLabel.Size = new System.Drawing.Size(96, 13);
			this.iDatabaseLocationLabel.TabIndex = 17;
			this.iDatabaseLocationLabel.Text = "Database location:";
			// 
			// FindAircraftDatabase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(418, 194);
			this.Controls.Add(this.iDatabaseLocationLabel);
			this.Controls.Add(this.iDatabaseLocationTextBox);
			this.Controls.Add(this.iBrowseButton);
			this.Controls.Add(this.iRunWithoutDBCheckBox);
			this.Controls.Add(this.iWarningLabel);
			this.Controls.Add(this.iCancelButton);
			this.Controls.Add(this.iOKButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindAircraftDatabase";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Locate Aircraft Database";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
