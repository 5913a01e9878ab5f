/*
 * A one-line lookup window for squawk code meanings. On load it sits just below its parent form,
 * or just above when it would not fit, and focuses the code box. Look-up parses the box, checks it
 * against SquawkForm.KMaxSquawkCode and shows the description from a SquawkCodes table, or
 * "Undefined" when that is empty. After a lookup, the next typing key clears the box so a new code
 * can be entered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SquawkBox
{
	public class SquawkLookupDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be set before the form loads, because OnFormLoad reads its window state, position
		/// and size.
		/// </summary>
		public SquawkForm iParentForm;
		bool iClearOnNextKeystroke;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label iSquawkCodeLabel;
		private System.Windows.Forms.TextBox iSquawkCodeTextBox;
		private System.Windows.Forms.Button iSquawkCodeLookupButton;
		private System.Windows.Forms.Label iSquawkCodeMeaningLabel;
		private System.Windows.Forms.Button iCloseButton;

		/// <summary>
		/// Built with each dialog, so the codes file is read, and any file messages appear, every
		/// time a dialog is created.
		/// </summary>
		SquawkCodes iSquawkCodes = new SquawkCodes();

		public SquawkLookupDialog()
		{
			InitializeComponent();
		}

		void OnFormLoad(object sender, EventArgs e)
		{
			if(iParentForm.WindowState != FormWindowState.Minimized)
			{
				// Example: parent at Y 100 with height 400 and dialog height 90 gives 590. If that
				// is under the virtual screen height the dialog goes to Y 500, otherwise to Y 10.
				if((this.Height + iParentForm.Location.Y + iParentForm.Height) < System.Windows.Forms.SystemInformation.VirtualScreen.Height)
					this.Location = new Point(iParentForm.Location.X, iParentForm.Location.Y + iParentForm.Height);
				else
					this.Location = new Point(iParentForm.Location.X, iParentForm.Location.Y - this.Height);
			}

			iSquawkCodeTextBox.Focus();
		}

		void OnLookupButtonClicked(object sender, System.EventArgs e)
		{
			int Code = 0;
			try
			{
				iSquawkCodeTextBox.Focus();
				// Selecting the text lets the next key replace it. With MaxLength 4, a length of 4
				// covers the whole code.
				iSquawkCodeTextBox.SelectionStart = 0;
				iSquawkCodeTextBox.SelectionLength = 4;
				Code = int.Parse(iSquawkCodeTextBox.Text);

			}
			catch
			{
				MessageBox.Show("Non-numeric squawk code: " + iSquawkCodeTextBox.Text);
				return;
			}

			// int.Parse accepts a sign, so "-1" parses and is caught here rather than above.
			if((Code < 0) || (Code > SquawkForm.KMaxSquawkCode))
			{
				MessageBox.Show("Squawk code " + Code + " out of range 0-" + SquawkForm.KMaxSquawkCode);
				return;
			}

			string Info = iSquawkCodes.CodeDescription((ushort) Code);

			if(Info.Length == 0)
				Info = "Undefined";

			iSquawkCodeMeaningLabel.Text = Info;
			iClearOnNextKeystroke = true;

		}

		/// <summary>
		/// Delete and Backspace edit the old code instead of clearing it. Any key resets the flag,
		/// so only the first key after a lookup clears.
		/// </summary>
		void OnKeyDownSquawkCodeTextBox(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode != Keys.Delete && e.KeyCode != Keys.Back)
			{
				if(iClearOnNextKeystroke == true)
					iSquawkCodeTextBox.Clear();
			}

			iClearOnNextKeystroke = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.iSquawkCodeLabel = new System.Windows.Forms.Label();
			this.iSquawkCodeTextBox = new System.Windows.Forms.TextBox();
			this.iSquawkCodeLookupButton = new System.Windows.Forms.Button();
			this.iSquawkCodeMeaningLabel = new System.Windows.Forms.Label();
			this.iCloseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// iSquawkCodeLabel
			// 
			this.iSquawkCodeLabel.AutoSize = true;
			this.iSquawkCodeLabel.Location = new System.Drawing.Point(235, 8);
			this.iSquawkCodeLabel.Name = "iSquawkCodeLabel";
			this.iSquawkCodeLabel.Size = new System.Drawing.Size(76, 13);
			this.iSquawkCodeLabel.TabIndex = 0;
			this.iSquawkCodeLabel.Text = "Squawk code:";
			// 
			// iSquawkCodeTextBox
			// 
			this.iSquawkCodeTextBox.Location = new System.Drawing.Point(314, 5);
			this.iSquawkCodeTextBox.MaxLength = 4;
			this.iSquawkCodeTextBox.Name = "iSquawkCodeTextBox";
			this.iSquawkCodeTextBox.Size = new System.Drawing.Size(32, 20);
			this.iSquawkCodeTextBox.TabIndex = 1;
			this.iSquawkCodeTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownSquawkCodeTextBox);
			// 
			// iSquawkCodeLookupButton
			// 
			this.iSquawkCodeLookupButton.Location = new System.Drawing.Point(353, 4);
			this.iSquawkCodeLookupButton.Name = "iSquawkCodeLookupButton";
			this.iSquawkCodeLookupButton.Size = new System.Drawing.Size(75, 23);
			this.iSquawkCodeLookupButton.TabIndex = 2;
			this.iSquawkCodeLookupButton.Text = "Look-up";
			this.iSquawkCodeLookupButton.UseVisualStyleBackColor = true;
			this.iSquawkCodeLookupButton.Click += new System.EventHandler(this.OnLookupButtonClicked);
			// 
			// iSquawkCodeMeaningLabel
			// 
			this.iSquawkCodeMeaningLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
			this.iSquawkCodeMeaningLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.iSquawkCodeMeaningLabel.Location = new System.Drawing.Point(5, 31);
			this.iSquawkCodeMeaningLabel.Name = "iSquawkCodeMeaningLabel";
			this.iSquawkCodeMeaningLabel.Size = new System.Drawing.Size(651, 20);
			this.iSquawkCodeMeaningLabel.TabIndex = 3;
			this.iSquawkCodeMeaningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// iCloseButton
			// 
			this.iCloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.iCloseButton.Location = new System.Drawing.Point(609, 4);
			this.iCloseButton.Name = "iCloseButton";
			this.iCloseButton.Size = new System.Drawing.Size(47, 23);
			this.iCloseButton.TabIndex = 4;
			this.iCloseButton.Text = "Close";
			this.iCloseButton.UseVisualStyleBackColor = true;
			// 
			// SquawkLookupDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(662, 55);
			this.ControlBox = false;
			this.Controls.Add(this.iCloseButton);
			this.Controls.Add(this.iSquawkCodeMeaningLabel);
			this.Controls.Add(this.iSquawkCodeLookupButton);
			this.Controls.Add(this.iSquawkCodeTextBox);
			this.Controls.Add(this.iSquawkCodeLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SquawkLookupDialog";
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
