/*
 * Provides a modal editor for two lists: filters that show or hide traffic by a squawk code or hex
 * ICAO code (or a range of either), and alerts that restore, flash, recolour or play a sound for
 * such codes. The caller sets FilterToApply, AlertToSet and the two active flags before showing
 * the dialog, and OnFormLoad turns each entry into a text line in its list box. Filters exist only
 * as list box strings. Each alert line is an AlertListBoxTextDef kept in iAlertListBoxStrings, and
 * the owner-drawn alert list box holds positions into that list. Add, Update and Remove validate
 * entries with SquawkCodeEntryIsValid and keep the alert list box and its string list in step. On
 * OK the lines are parsed back by GetFromToFromLine into new FilterDefinition and AlertDefinition
 * objects that refill the same lists; Cancel leaves them untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SquawkBox
{
    public class FiltersAndAlertsDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Plain list of filter lines; each line's text is the only record of its filter until OK
        /// parses it.
        /// </summary>
        private System.Windows.Forms.ListBox iFiltersListBox;
        private System.Windows.Forms.Button iAddFilterButton;
        private System.Windows.Forms.Button iRemoveFilterButton;
        private System.Windows.Forms.TextBox iFiltersTextBox;
        private System.Windows.Forms.RadioButton iFilterHideRadioButton;
        private System.Windows.Forms.RadioButton iFilterShowRadioButton;
        private System.Windows.Forms.TextBox iAlertsTextBox;
        private System.Windows.Forms.Button iRemoveAlertButton;
        private System.Windows.Forms.Button iAddAlertButton;
        /// <summary>
        /// Owner-drawn; its items are integer positions into iAlertListBoxStrings rather than
        /// display text.
        /// </summary>
        private System.Windows.Forms.ListBox iAlertsListBox;
        private System.Windows.Forms.Button iOKButton;
        private System.Windows.Forms.Button iCancelButton;
        private System.Windows.Forms.GroupBox iFiltersGroupBox;
        private System.Windows.Forms.GroupBox iAlertsGroupBox;
        private System.Windows.Forms.CheckBox iFiltersActiveCheckBox;
        private System.Windows.Forms.CheckBox iAlertsActiveCheckBox;
        private System.Windows.Forms.CheckBox iFlashWindowCheckBox;
        private System.Windows.Forms.CheckBox iRestoreWindowCheckBox;
        private System.Windows.Forms.GroupBox iPlaySoundGroupBox;
        private System.Windows.Forms.GroupBox iTextColourGroupBox;
        private System.Windows.Forms.CheckBox iChangeColourCheckBox;
        private Com.Windows.Forms.ColorPicker iTextColorPicker;
        private System.Windows.Forms.Button iBrowseButton;
        private System.Windows.Forms.TextBox iSoundFilenameTextBox;
        private System.Windows.Forms.Label iTimesTextLabel;
        private System.Windows.Forms.TextBox iTimesTextBox;
        private System.Windows.Forms.Label iFilterLabel;
        private System.Windows.Forms.Label iAlertLabel;
        private System.Windows.Forms.Button iUpdateAlertButton;

        /// <summary>
        /// Definitions passed in and out by the caller; after OK they are rebuilt from the list box
        /// text, not from the objects first passed in.
        /// </summary>
        private List<FilterDefinition> iFilter = new List<FilterDefinition>();
        private List<AlertDefinition> iAlert = new List<AlertDefinition>();
        /// <summary>
        /// One entry per alert list box line, in the same order; drawing and decoding read text,
        /// colour and sound settings from here by position.
        /// </summary>
        private List<AlertListBoxTextDef> iAlertListBoxStrings = new List<AlertListBoxTextDef>();
        /// <summary>
        /// Font used both to size and to draw the owner-drawn alert lines.
        /// </summary>
        private Font iAlertListBoxFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
        public SquawkForm iParentForm;

        public FiltersAndAlertsDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires their events. The code boxes allow 13
        /// characters, which fits the longest entry, two six-digit hex codes joined by '-'. OK and
        /// Cancel carry DialogResult values, so either one closes the modal dialog after its Click
        /// handler runs. The alert list box is owner drawn so each line can use its own colour.
        /// </summary>
        private void InitializeComponent()
        {
            this.iFiltersListBox = new System.Windows.Forms.ListBox();
            this.iAddFilterButton = new System.Windows.Forms.Button();
            this.iRemoveFilterButton = new System.Windows.Forms.Button();
            this.iFiltersTextBox = new System.Windows.Forms.TextBox();
            this.iFilterHideRadioButton = new System.Windows.Forms.RadioButton();
            this.iFilterShowRadioButton = new System.Windows.Forms.RadioButton();
            this.iAlertsTextBox = new System.Windows.Forms.TextBox();
            this.iRemoveAlertButton = new System.Windows.Forms.Button();
            this.iAddAlertButton = new System.Windows.Forms.Button();
            this.iAlertsListBox = new System.Windows.Forms.ListBox();
            this.iOKButton = new System.Windows.Forms.Button();
            this.iCancelButton = new System.Windows.Forms.Button();
            this.iFiltersGroupBox = new System.Windows.Forms.GroupBox();
            this.iFilterLabel = new System.Windows.Forms.Label();
            this.iFiltersActiveCheckBox = new System.Windows.Forms.CheckBox();
            this.iAlertsGroupBox = new System.Windows.Forms.GroupBox();
            this.iUpdateAlertButton = new System.Windows.Forms.Button();
            this.iAlertLabel = new System.Windows.Forms.Label();
            this.iPlaySoundGroupBox = new System.Windows.Forms.GroupBox();
            this.iTimesTextLabel = new System.Windows.Forms.Label();
            this.iTimesTextBox = new System.Windows.Forms.TextBox();
            this.iBrowseButton = new System.Windows.Forms.Button();
            this.iSoundFilenameTextBox = new System.Windows.Forms.TextBox();
            this.iTextColourGroupBox = new System.Windows.Forms.GroupBox();
            this.iChangeColourCheckBox = new System.Windows.Forms.CheckBox();
            this.iFlashWindowCheckBox = new System.Windows.Forms.CheckBox();
            this.iRestoreWindowCheckBox = new System.Windows.Forms.CheckBox();
            this.iAlertsActiveCheckBox = new System.Windows.Forms.CheckBox();
            this.iTextColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iFiltersGroupBox.SuspendLayout();
            this.iAlertsGroupBox.SuspendLayout();
            this.iPlaySoundGroupBox.SuspendLayout();
            this.iTextColourGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // iFiltersListBox
            // 
            this.iFiltersListBox.BackColor = System.Drawing.SystemColors.Control;
            this.iFiltersListBox.FormattingEnabled = true;
            this.iFiltersListBox.Location = new System.Drawing.Point(6, 34);
            this.iFiltersListBox.Name = "iFiltersListBox";
            this.iFiltersListBox.Size = new System.Drawing.Size(172, 95);
            this.iFiltersListBox.TabIndex = 1;
            this.iFiltersListBox.SelectedIndexChanged += new System.EventHandler(this.OnFilterSelectedIndexChanged);
            // 
            // iAddFilterButton
            // 
            this.iAddFilterButton.Location = new System.Drawing.Point(19, 182);
            this.iAddFilterButton.Name = "iAddFilterButton";
            this.iAddFilterButton.Size = new System.Drawing.Size(63, 23);
            this.iAddFilterButton.TabIndex = 5;
            this.iAddFilterButton.Text = "&Add";
            this.iAddFilterButton.UseVisualStyleBackColor = true;
            this.iAddFilterButton.Click += new System.EventHandler(this.OnAddFilterButtonClicked);
            // 
            // iRemoveFilterButton
            // 
            this.iRemoveFilterButton.Enabled = false;
            this.iRemoveFilterButton.Location = new System.Drawing.Point(96, 182);
            this.iRemoveFilterButton.Name = "iRemoveFilterButton";
            this.iRemoveFilterButton.Size = new System.Drawing.Size(63, 23);
            this.iRemoveFilterButton.TabIndex = 6;
            this.iRemoveFilterButton.Text = "&Remove";
            this.iRemoveFilterButton.UseVisualStyleBackColor = true;
            this.iRemoveFilterButton.Click += new System.EventHandler(this.OnRemoveFilterButtonClicked);
            // 
            // iFiltersTextBox
            // 
            this.iFiltersTextBox.Location = new System.Drawing.Point(80, 134);
            this.iFiltersTextBox.MaxLength = 13;
            this.iFiltersTextBox.Name = "iFiltersTextBox";
            this.iFiltersTextBox.Size = new System.Drawing.Size(98, 20);
            this.iFiltersTextBox.TabIndex = 2;
            // 
            // iFilterHideRadioButton
            // 
            this.iFilterHideRadioButton.AutoSize = true;
            this.iFilterHideRadioButton.Location = new System.Drawing.Point(41, 159);
            this.iFilterHideRadioButton.Name = "iFilterHideRadioButton";
            this.iFilterHideRadioButton.Size = new System.Drawing.Size(47, 17);
            this.iFilterHideRadioButton.TabIndex = 3;
            this.iFilterHideRadioButton.TabStop = true;
            this.iFilterHideRadioButton.Text = "&Hide";
            this.iFilterHideRadioButton.UseVisualStyleBackColor = true;
            // 
            // iFilterShowRadioButton
            // 
            this.iFilterShowRadioButton.AutoSize = true;
            this.iFilterShowRadioButton.Location = new System.Drawing.Point(94, 159);
            this.iFilterShowRadioButton.Name = "iFilterShowRadioButton";
            this.iFilterShowRadioButton.Size = new System.Drawing.Size(52, 17);
            this.iFilterShowRadioButton.TabIndex = 4;
            this.iFilterShowRadioButton.TabStop = true;
            this.iFilterShowRadioButton.Text = "&Show";
            this.iFilterShowRadioButton.UseVisualStyleBackColor = true;
            // 
            // iAlertsTextBox
            // 
            this.iAlertsTextBox.Location = new System.Drawing.Point(86, 135);
            this.iAlertsTextBox.MaxLength = 13;
            this.iAlertsTextBox.Name = "iAlertsTextBox";
            this.iAlertsTextBox.Size = new System.Drawing.Size(98, 20);
            this.iAlertsTextBox.TabIndex = 6;
            // 
            // iRemoveAlertButton
            // 
            this.iRemoveAlertButton.Enabled = false;
            this.iRemoveAlertButton.Location = new System.Drawing.Point(131, 182);
            this.iRemoveAlertButton.Name = "iRemoveAlertButton";
            this.iRemoveAlertButton.Size = new System.Drawing.Size(56, 23);
            this.iRemoveAlertButton.TabIndex = 9;
            this.iRemoveAlertButton.Text = "Re&move";
            this.iRemoveAlertButton.UseVisualStyleBackColor = true;
            this.iRemoveAlertButton.Click += new System.EventHandler(this.OnRemoveAlertButtonClicked);
            // 
            // iAddAlertButton
            // 
            this.iAddAlertButton.Location = new System.Drawing.Point(7, 182);
            this.iAddAlertButton.Name = "iAddAlertButton";
            this.iAddAlertButton.Size = new System.Drawing.Size(56, 23);
            this.iAddAlertButton.TabIndex = 7;
            this.iAddAlertButton.Text = "A&dd";
            this.iAddAlertButton.UseVisualStyleBackColor = true;
            this.iAddAlertButton.Click += new System.EventHandler(this.OnAddAlertButtonClicked);
            // 
            // iAlertsListBox
            // 
            this.iAlertsListBox.BackColor = System.Drawing.SystemColors.Control;
            this.iAlertsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.iAlertsListBox.FormattingEnabled = true;
            this.iAlertsListBox.Location = new System.Drawing.Point(6, 34);
            this.iAlertsListBox.Name = "iAlertsListBox";
            this.iAlertsListBox.Size = new System.Drawing.Size(182, 95);
            this.iAlertsListBox.TabIndex = 1;
            this.iAlertsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnAlertListBoxDrawItem);
            this.iAlertsListBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.OnAlertListBoxMeasureItem);
            this.iAlertsListBox.SelectedIndexChanged += new System.EventHandler(this.OnAlertsSelectedIndexChanged);
            // 
            // iOKButton
            // 
            this.iOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.iOKButton.Location = new System.Drawing.Point(188, 226);
            this.iOKButton.Name = "iOKButton";
            this.iOKButton.Size = new System.Drawing.Size(72, 23);
            this.iOKButton.TabIndex = 2;
            this.iOKButton.Text = "&OK";
            this.iOKButton.UseVisualStyleBackColor = true;
            this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClicked);
            // 
            // iCancelButton
            // 
            this.iCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancelButton.Location = new System.Drawing.Point(294, 226);
            this.iCancelButton.Name = "iCancelButton";
            this.iCancelButton.Size = new System.Drawing.Size(72, 23);
            this.iCancelButton.TabIndex = 3;
            this.iCancelButton.Text = "&Cancel";
            this.iCancelButton.UseVisualStyleBackColor = true;
            this.iCancelButton.Click += new System.EventHandler(this.OnCancelButtonClicked);
            // 
            // iFiltersGroupBox
            // 
            this.iFiltersGroupBox.Controls.Add(this.iFilterLabel);
            this.iFiltersGroupBox.Controls.Add(this.iFiltersActiveCheckBox);
            this.iFiltersGroupBox.Controls.Add(this.iFiltersListBox);
            this.iFiltersGroupBox.Controls.Add(this.iAddFilterButton);
            this.iFiltersGroupBox.Controls.Add(this.iRemoveFilterButton);
            this.iFiltersGroupBox.Controls.Add(this.iFiltersTextBox);
            this.iFiltersGroupBox.Controls.Add(this.iFilterHideRadioButton);
            this.iFiltersGroupBox.Controls.Add(this.iFilterShowRadioButton);
            this.iFiltersGroupBox.Location = new System.Drawing.Point(5, 3);
            this.iFiltersGroupBox.Name = "iFiltersGroupBox";
            this.iFiltersGroupBox.Size = new System.Drawing.Size(184, 214);
            this.iFiltersGroupBox.TabIndex = 0;
            this.iFiltersGroupBox.TabStop = false;
            this.iFiltersGroupBox.Text = "Filters";
            // 
            // iFilterLabel
            // 
            this.iFilterLabel.AutoSize = true;
            this.iFilterLabel.Location = new System.Drawing.Point(2, 137);
            this.iFilterLabel.Name = "iFilterLabel";
            this.iFilterLabel.Size = new System.Drawing.Size(77, 13);
            this.iFilterLabel.TabIndex = 7;
            this.iFilterLabel.Text = "Code or range:";
            // 
            // iFiltersActiveCheckBox
            // 
            this.iFiltersActiveCheckBox.AutoSize = true;
            this.iFiltersActiveCheckBox.Location = new System.Drawing.Point(7, 15);
            this.iFiltersActiveCheckBox.Name = "iFiltersActiveCheckBox";
            this.iFiltersActiveCheckBox.Size = new System.Drawing.Size(56, 17);
            this.iFiltersActiveCheckBox.TabIndex = 0;
            this.iFiltersActiveCheckBox.Text = "Active";
            this.iFiltersActiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // iAlertsGroupBox
            // 
            this.iAlertsGroupBox.Controls.Add(this.iUpdateAlertButton);
            this.iAlertsGroupBox.Controls.Add(this.iAlertLabel);
            this.iAlertsGroupBox.Controls.Add(this.iPlaySoundGroupBox);
            this.iAlertsGroupBox.Controls.Add(this.iTextColourGroupBox);
            this.iAlertsGroupBox.Controls.Add(this.iFlashWindowCheckBox);
            this.iAlertsGroupBox.Controls.Add(this.iRestoreWindowCheckBox);
            this.iAlertsGroupBox.Controls.Add(this.iAlertsActiveCheckBox);
            this.iAlertsGroupBox.Controls.Add(this.iAlertsListBox);
            this.iAlertsGroupBox.Controls.Add(this.iAddAlertButton);
            this.iAlertsGroupBox.Controls.Add(this.iRemoveAlertButton);
            this.iAlertsGroupBox.Controls.Add(this.iAlertsTextBox);
            this.iAlertsGroupBox.Location = new System.Drawing.Point(195, 3);
            this.iAlertsGroupBox.Name = "iAlertsGroupBox";
            this.iAlertsGroupBox.Size = new System.Drawing.Size(355, 214);
            this.iAlertsGroupBox.TabIndex = 1;
            this.iAlertsGroupBox.TabStop = false;
            this.iAlertsGroupBox.Text = "Alerts";
            // 
            // iUpdateAlertButton
            // 
            this.iUpdateAlertButton.Enabled = false;
            this.iUpdateAlertButton.Location = new System.Drawing.Point(69, 182);
            this.iUpdateAlertButton.Name = "iUpdateAlertButton";
            this.iUpdateAlertButton.Size = new System.Drawing.Size(56, 23);
            this.iUpdateAlertButton.TabIndex = 8;
            this.iUpdateAlertButton.Text = "&Update";
            this.iUpdateAlertButton.UseVisualStyleBackColor = true;
            this.iUpdateAlertButton.Click += new System.EventHandler(this.OnUpdateAlertButtonClicked);
            // 
            // iAlertLabel
            // 
            this.iAlertLabel.AutoSize = true;
            this.iAlertLabel.Location = new System.Drawing.Point(6, 138);
            this.iAlertLabel.Name = "iAlertLabel";
            this.iAlertLabel.Size = new System.Drawing.Size(77, 13);
            this.iAlertLabel.TabIndex = 8;
            this.iAlertLabel.Text = "Code or range:";
            // 
            // iPlaySoundGroupBox
            // 
            this.iPlaySoundGroupBox.Controls.Add(this.iTimesTextLabel);
            this.iPlaySoundGroupBox.Controls.Add(this.iTimesTextBox);
            this.iPlaySoundGroupBox.Controls.Add(this.iBrowseButton);
            this.iPlaySoundGroupBox.Controls.Add(this.iSoundFilenameTextBox);
            this.iPlaySoundGroupBox.Location = new System.Drawing.Point(194, 142);
            this.iPlaySoundGroupBox.Name = "iPlaySoundGroupBox";
            this.iPlaySoundGroupBox.Size = new System.Drawing.Size(155, 67);
            this.iPlaySoundGroupBox.TabIndex = 5;
            this.iPlaySoundGroupBox.TabStop = false;
            this.iPlaySoundGroupBox.Text = "Play a sound";
            // 
            // iTimesTextLabel
            // 
            this.iTimesTextLabel.AutoSize = true;
            this.iTimesTextLabel.Location = new System.Drawing.Point(118, 44);
            this.iTimesTextLabel.Margin = new System.Windows.Forms.Padding(0);
            this.iTimesTextLabel.Name = "iTimesTextLabel";
            this.iTimesTextLabel.Size = new System.Drawing.Size(31, 13);
            this.iTimesTextLabel.TabIndex = 15;
            this.iTimesTextLabel.Text = "times";
            // 
            // iTimesTextBox
            // 
            this.iTimesTextBox.Location = new System.Drawing.Point(90, 41);
            this.iTimesTextBox.Name = "iTimesTextBox";
            this.iTimesTextBox.Size = new System.Drawing.Size(27, 20);
            this.iTimesTextBox.TabIndex = 2;
            // 
            // iBrowseButton
            // 
            this.iBrowseButton.Location = new System.Drawing.Point(6, 39);
            this.iBrowseButton.Name = "iBrowseButton";
            this.iBrowseButton.Size = new System.Drawing.Size(59, 23);
            this.iBrowseButton.TabIndex = 1;
            this.iBrowseButton.Text = "&Browse...";
            this.iBrowseButton.UseVisualStyleBackColor = true;
            this.iBrowseButton.Click += new System.EventHandler(this.OnBrowseButtonClicked);
            // 
            // iSoundFilenameTextBox
            // 
            this.iSoundFilenameTextBox.Location = new System.Drawing.Point(6, 17);
            this.iSoundFilenameTextBox.Name = "iSoundFilenameTextBox";
            this.iSoundFilenameTextBox.Size = new System.Drawing.Size(142, 20);
            this.iSoundFilenameTextBox.TabIndex = 0;
            this.iSoundFilenameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // iTextColourGroupBox
            // 
            this.iTextColourGroupBox.Controls.Add(this.iChangeColourCheckBox);
            this.iTextColourGroupBox.Controls.Add(this.iTextColorPicker);
            this.iTextColourGroupBox.Location = new System.Drawing.Point(194, 75);
            this.iTextColourGroupBox.Name = "iTextColourGroupBox";
            this.iTextColourGroupBox.Size = new System.Drawing.Size(155, 67);
            this.iTextColourGroupBox.TabIndex = 4;
            this.iTextColourGroupBox.TabStop = false;
            this.iTextColourGroupBox.Text = "Flight text colour";
            // 
            // iChangeColourCheckBox
            // 
            this.iChangeColourCheckBox.AutoSize = true;
            this.iChangeColourCheckBox.Location = new System.Drawing.Point(10, 18);
            this.iChangeColourCheckBox.Name = "iChangeColourCheckBox";
            this.iChangeColourCheckBox.Size = new System.Drawing.Size(95, 17);
            this.iChangeColourCheckBox.TabIndex = 0;
            this.iChangeColourCheckBox.Text = "&Change colour";
            this.iChangeColourCheckBox.UseVisualStyleBackColor = true;
            // 
            // iFlashWindowCheckBox
            // 
            this.iFlashWindowCheckBox.AutoSize = true;
            this.iFlashWindowCheckBox.Location = new System.Drawing.Point(195, 57);
            this.iFlashWindowCheckBox.Name = "iFlashWindowCheckBox";
            this.iFlashWindowCheckBox.Size = new System.Drawing.Size(90, 17);
            this.iFlashWindowCheckBox.TabIndex = 3;
            this.iFlashWindowCheckBox.Text = "&Flash window";
            this.iFlashWindowCheckBox.UseVisualStyleBackColor = true;
            // 
            // iRestoreWindowCheckBox
            // 
            this.iRestoreWindowCheckBox.AutoSize = true;
            this.iRestoreWindowCheckBox.Location = new System.Drawing.Point(195, 34);
            this.iRestoreWindowCheckBox.Name = "iRestoreWindowCheckBox";
            this.iRestoreWindowCheckBox.Size = new System.Drawing.Size(158, 17);
            this.iRestoreWindowCheckBox.TabIndex = 2;
            this.iRestoreWindowCheckBox.Text = "&Restore window if minimized";
            this.iRestoreWindowCheckBox.UseVisualStyleBackColor = true;
            // 
            // iAlertsActiveCheckBox
            // 
            this.iAlertsActiveCheckBox.AutoSize = true;
            this.iAlertsActiveCheckBox.Location = new System.Drawing.Point(6, 15);
            this.iAlertsActiveCheckBox.Name = "iAlertsActiveCheckBox";
            this.iAlertsActiveCheckBox.Size = new System.Drawing.Size(56, 17);
            this.iAlertsActiveCheckBox.TabIndex = 0;
            this.iAlertsActiveCheckBox.Text = "Active";
            this.iAlertsActiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // iTextColorPicker
            // 
            this.iTextColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iTextColorPicker.Context = null;
            this.iTextColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iTextColorPicker.Location = new System.Drawing.Point(6, 40);
            this.iTextColorPicker.Name = "iTextColorPicker";
            this.iTextColorPicker.ReadOnly = false;
            this.iTextColorPicker.Size = new System.Drawing.Size(142, 20);
            this.iTextColorPicker.TabIndex = 1;
            this.iTextColorPicker.Text = "White";
            this.iTextColorPicker.Value = System.Drawing.Color.White;
            // 
            // FiltersAndAlertsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 255);
            this.Controls.Add(this.iAlertsGroupBox);
            this.Controls.Add(this.iFiltersGroupBox);
            this.Controls.Add(this.iCancelButton);
            this.Controls.Add(this.iOKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FiltersAndAlertsDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Filters and Alerts";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.iFiltersGroupBox.ResumeLayout(false);
            this.iFiltersGroupBox.PerformLayout();
            this.iAlertsGroupBox.ResumeLayout(false);
            this.iAlertsGroupBox.PerformLayout();
            this.iPlaySoundGroupBox.ResumeLayout(false);
            this.iPlaySoundGroupBox.PerformLayout();
            this.iTextColourGroupBox.ResumeLayout(false);
            this.iTextColourGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Get or sets the filter to apply
        /// </summary>
        public List<FilterDefinition> FilterToApply
        {
            // Returns the list object itself; OnOKButtonClicked clears and refills this same
            // instance.
            get { return iFilter; }
            // The dialog keeps the reference it is given, so the caller sees the edited contents
            // in that list after OK.
            set { iFilter = value; }
        }

        /// <summary>
        /// Get or set the alerts to set
        /// </summary>
        public List<AlertDefinition> AlertToSet
        {
            // Returns the list object itself; OnOKButtonClicked clears and refills this same
            // instance.
            get { return iAlert; }
            set { iAlert = value; }
        }

        /// <summary>
        /// Get or set whether filtering is active
        /// </summary>
        public bool FilterIsActive
        {
            // Reads the check box directly, so the flag can be set before the dialog is shown and
            // read after it closes; adding the first entry ticks it and removing the last clears
            // it.
            get { return iFiltersActiveCheckBox.Checked; }
            set { iFiltersActiveCheckBox.Checked = value; }
        }

        /// <summary>
        /// Get or set whether alerts are active
        /// </summary>
        public bool AlertIsActive
        {
            get { return iAlertsActiveCheckBox.Checked; }
            set { iAlertsActiveCheckBox.Checked = value; }
        }

        /// <summary>
        /// Called when the dialog is opened
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // New filters default to Show, and the sound play count defaults to 1.
            this.iFilterShowRadioButton.Checked = true;
            this.iTimesTextBox.Text = "1";

            // Each existing filter becomes a text line such as '0012-0100 Shown'; OK later parses
            // these lines, not the objects.
            if ((iFilter != null) && (iFilter.Count > 0))
            {
                for (int loop1 = 0; loop1 < iFilter.Count; loop1++)
                {
                    // The Action value becomes the word written in the line, and OK maps it back
                    // by its first letter.
                    string action = (iFilter[loop1].Action == FilterAction.Show) ? "Shown" : "Hidden";
                    this.AddFilterToListBox(iFilter[loop1].From, iFilter[loop1].To, action, iFilter[loop1].Type);
                }
            }

            // Red is only the picker's starting value; an alert's own colour is loaded into the
            // picker when its line is selected.
            iTextColorPicker.Value = Color.Red;

            // AddAlertToListBox adds one list box line and one AlertListBoxTextDef per alert,
            // keeping both in step.
            if ((iAlert != null) && (iAlert.Count > 0))
            {
                for (int loop1 = 0; loop1 < iAlert.Count; loop1++)
                {
                    AddAlertToListBox(iAlert[loop1]);
                }
            }
        }

        /// <summary>
        /// Add button on filtering page was clicked
        /// </summary>
        private void OnAddFilterButtonClicked(object sender, EventArgs e)
        {
            // Every filter in the list must share one action. Any line already holding the
            // opposite word blocks the add: with '1200 Hidden' listed and Show selected, the add
            // fails before the code is even checked.
            string action = (this.iFilterShowRadioButton.Checked) ? "Shown" : "Hidden";
            string opposite = (!this.iFilterShowRadioButton.Checked) ? "Shown" : "Hidden";
            int loop1;
            for (loop1 = 0; loop1 < iFiltersListBox.Items.Count; loop1++)
            {
                if (this.iFiltersListBox.Items[loop1].ToString().IndexOf(opposite) >= 0)
                {
                    MessageBox.Show("The actions Show and Hide can not be combined in the same filter");
                    return;
                }
            }

            int fromValue = 0;
            int toValue = 0;
            FilterType filterType = FilterType.Squawk;
            // Malformed codes are rejected here; SquawkCodeEntryIsValid has already shown the
            // reason.
            if (this.SquawkCodeEntryIsValid(this.iFiltersTextBox.Text, out fromValue, out toValue, out filterType) == false)
            {
                return;
            }

            this.AddFilterToListBox(fromValue, toValue, action, filterType);
            this.iFiltersTextBox.Text = string.Empty;
            // Adding the first filter switches filtering on.
            if (iFiltersListBox.Items.Count == 1)
            {
                iFiltersActiveCheckBox .Checked = true;
            }
        }

        /// <summary>
        /// Add the given filter and action to the filter list
        /// </summary>
        private void AddFilterToListBox(int fromValue, int toValue, string action, FilterType filterType)
        {
            // Builds the line format that GetFromToFromLine reads back. Squawk codes are padded to
            // four digits and hex codes to six upper-case hex digits. A '-' and the second code
            // follow only for a range, then a space and the action. For example, squawk 12 to 100
            // hidden gives '0012-0100 Hidden', and single hex 0xABC shown gives '000ABC Shown'.
            string line = string.Empty;
            if (filterType == FilterType.Squawk)
            {
                line = fromValue.ToString("0000");
            }
            else
            {
                line = fromValue.ToString("X6");
            }
            // The second part is written only when To exceeds From; a single code arrives with To
            // either 0 (from the entry box) or equal to From (from a loaded definition).
            if (fromValue < toValue)
            {
                if (filterType == FilterType.Squawk)
                {
                    line += "-" + toValue.ToString("0000");
                }
                else
                {
                    line += "-" + toValue.ToString("X6");
                }
            }
            line += " " + action;
            iFiltersListBox.Items.Add(line);
        }

        /// <summary>
        /// Add the given alert and its actions to the alert list
        /// </summary>
        private void AddAlertToListBox(AlertDefinition alert)
        {
            /* Build string to display in listbox */
            string actions = string.Empty;

            // Actions are written as 'Restore/Flash/Sound', with the trailing slash trimmed; a
            // colour change has no word and is carried by the stored colour instead.
            if (alert.RestoreMinimizedWindow)
            {
                actions += "Restore/";
            }
            if (alert.FlashWindow)
            {
                actions += "Flash/";
            }
            if (alert.SoundFile.Length > 0)
            {
                actions += "Sound/";
            }
            actions = actions.TrimEnd('/');

            string line = string.Empty;

            if (alert.Type == FilterType.Squawk)
            {
                line = alert.From.ToString("0000");
            }
            else
            {
                line = alert.From.ToString("X6");
            }

            if (alert.From < alert.To)
            {
                if (alert.Type == FilterType.Squawk)
                {
                    line += "-" + alert.To.ToString("0000");
                }
                else
                {
                    line += "-" + alert.To.ToString("X6");
                }
            }

            line += " " + actions;

            // Keeps the text together with its colour and sound settings; AlertFromListBoxText
            // later treats any colour other than Black as a colour change.
            AlertListBoxTextDef d = new AlertListBoxTextDef();

            d.Text = line;
            d.Colour = alert.TextColour;
            d.SoundFile = alert.SoundFile;
            d.SoundPlayTimes = alert.TimesToPlaySound;

            /* Add to the string list */
            this.iAlertListBoxStrings.Add(d);

            /* Display the index in listbox */
            iAlertsListBox.Items.Add(iAlertListBoxStrings.Count - 1);
        }

        /// <summary>
        /// The remove button on the filtering page was clicked
        /// </summary>
        private void OnRemoveFilterButtonClicked(object sender, EventArgs e)
        {
            // Nothing is removed unless a line is selected.
            if (this.iFiltersListBox.SelectedIndex < 0)
            {
                return;
            }

            /* Remove the filter */
            this.iFiltersListBox.Items.RemoveAt(this.iFiltersListBox.SelectedIndex);
            // Once the list is empty, Remove is disabled and filtering is switched off.
            if (iFiltersListBox.Items.Count == 0)
            {
                /*no filters */
                iRemoveFilterButton.Enabled = false;
                iFiltersActiveCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// The Add Alert button was clicked
        /// </summary>
        private void OnAddAlertButtonClicked(object sender, EventArgs e)
        {
            /* Validate all fields and get something for the text box */

            AlertListBoxTextDef d = new AlertListBoxTextDef();
            // IsNewAlertValid fills d from the editor controls, or shows a message and returns
            // false.
            if (this.IsNewAlertValid(ref d) == false)
            {
                return;
            }

            /* Add to the string list */
            this.iAlertListBoxStrings.Add(d);

            /* Display the index in listbox */
            iAlertsListBox.Items.Add(iAlertListBoxStrings.Count-1);

            /* Clear entry box */
            iAlertsTextBox.Text = string.Empty;

            // Adding the first alert switches alerts on.
            if (iAlertsListBox.Items.Count == 1)
            {
                /* First entry, make it active */
                iAlertsActiveCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// The Remove Alert button was clicked
        /// </summary>
        private void OnRemoveAlertButtonClicked(object sender, EventArgs e)
        {
            // The list box position is also the index into iAlertListBoxStrings, so both removals
            // use the same number and must stay paired.
            int lineNumber = iAlertsListBox.SelectedIndex;
            if (lineNumber < 0)
            {
                return;
            }
            /* Remove the item */
            iAlertsListBox.Items.RemoveAt(lineNumber);
            /* Remove the text */
            iAlertListBoxStrings.RemoveAt(lineNumber);

            // When the last alert goes, the editors are reset to their defaults: no actions, a red
            // picker, no sound file and 1 play.
            if (iAlertsListBox.Items.Count == 0)
            {
                /*no alerts */
                iRemoveAlertButton.Enabled = iUpdateAlertButton.Enabled = false;
                iAlertsActiveCheckBox.Checked = false;
                iRestoreWindowCheckBox.Checked = iFlashWindowCheckBox.Checked = iChangeColourCheckBox.Checked = false;
                iTextColorPicker.Value = Color.Red;
                iSoundFilenameTextBox.Text = string.Empty;
                iTimesTextBox.Text = "1";
            }
        }

        /// <summary>
        /// Update Alert button clicked
        /// </summary>
        private void OnUpdateAlertButtonClicked(object sender, EventArgs e)
        {
            // Overwrites the selected alert in place with the current editor values; nothing
            // happens without a selection.
            if (this.iAlertsListBox.SelectedIndex < 0)
            {
                return;
            }

            int lineNumber = this.iAlertsListBox.SelectedIndex;

            /* Validate all fields and get something for the text box */
            AlertListBoxTextDef d = new AlertListBoxTextDef();
            // On failure IsNewAlertValid has already shown why, and the stored alert is left as it
            // was.
            if (this.IsNewAlertValid(ref d) == false)
            {
                /* Not valid, return */
                return;
            }

            // The line is replaced at the same position; drawing and decoding use only that
            // position, so the entry's fields set below decide what is shown.
            this.iAlertsListBox.Items.RemoveAt(lineNumber);
            this.iAlertsListBox.Items.Insert(lineNumber, d);

            /* Clear entry box */
            this.iAlertsTextBox.Text = string.Empty;

            /* Update the string in the string list */
            this.iAlertListBoxStrings[lineNumber].Text = d.Text;

            /* Clear the colour to black */
            this.iAlertListBoxStrings[lineNumber].Colour = Color.Black;
            // Black means no colour change to AlertFromListBoxText, so the picker colour is stored
            // only when Change colour is ticked.
            if (iChangeColourCheckBox.Checked)
            {
                this.iAlertListBoxStrings[lineNumber].Colour = iTextColorPicker.Value;
            }

            this.iAlertListBoxStrings[lineNumber].SoundFile = iSoundFilenameTextBox.Text;
            // IsNewAlertValid has already parsed this same text to a value from 1 to 999, so n
            // ends up with that value.
            ushort n = 0;
            try
            {
                n = ushort.Parse(iTimesTextBox.Text);
            }
            catch { }
            this.iAlertListBoxStrings[lineNumber].SoundPlayTimes = n;

            // Count is 1 only when this is the sole alert, and then alerts are switched on.
            if (iAlertsListBox.Items.Count == 1)
            {
                /* First entry, make it active */
                iAlertsActiveCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// The filter selection has changed
        /// </summary>
        private void OnFilterSelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection change enables Remove; OnRemoveFilterButtonClicked still checks that a
            // line is selected.
            iRemoveFilterButton.Enabled = true;
        }

        /// <summary>
        /// The alert selection has changed, populate the text box
        /// </summary>
        private void OnAlertsSelectedIndexChanged(object sender, EventArgs e)
        {
            // Fills the editors from the selected alert so it can be changed and then saved with
            // Update.
            iRemoveAlertButton.Enabled = iUpdateAlertButton.Enabled = true;
            if (iAlertsListBox.SelectedIndex >= 0)
            {
                // Decodes the line text and its stored settings back into a full definition.
                AlertDefinition d = this.AlertFromListBoxText(iAlertsListBox.SelectedIndex);
                iRestoreWindowCheckBox.Checked = d.RestoreMinimizedWindow;
                iFlashWindowCheckBox.Checked = d.FlashWindow;
                iChangeColourCheckBox.Checked = d.ChangeColour;
                // The picker shows Black when the alert has no colour change.
                if (iChangeColourCheckBox.Checked)
                {
                    iTextColorPicker.Value = d.TextColour;
                }
                else
                {
                    iTextColorPicker.Value = Color.Black;
                }
                iSoundFilenameTextBox.Text = d.SoundFile;
                iTimesTextBox.Text = d.TimesToPlaySound.ToString();

                /* Combine the from and to values back into a text string */
                if (d.Type == FilterType.Squawk)
                {
                    // Squawk codes are written without zero padding, for example '12' for 0012;
                    // SquawkCodeEntryIsValid still reads any part of up to four characters as a
                    // squawk code.
                    iAlertsTextBox.Text = d.From.ToString();
                }
                else
                {
                    // Hex codes are padded to six digits, so they stay longer than four characters
                    // and are read back as hex.
                    iAlertsTextBox.Text = d.From.ToString("X6");
                }
                // A single code decodes with To equal to From, so the second part is added only
                // for a range.
                if (d.From != d.To)
                {
                    if (d.Type == FilterType.Squawk)
                    {
                        iAlertsTextBox.Text += "-" + d.To.ToString();
                    }
                    else
                    {
                        iAlertsTextBox.Text += "-" + d.To.ToString("X6");
                    }
                }
            }
        }

        /// <summary>
        /// Checks that the combination of squawk code and actions are valid
        /// </summary>
        private bool IsNewAlertValid(ref AlertListBoxTextDef textDef)
        {
            // Checks the code entry and the chosen actions, and on success fills textDef with the
            // display line, colour and sound settings. On failure it shows a message and returns
            // false, and textDef may already be partly filled.
            int fromValue = 0;
            int toValue = 0;
            FilterType filterType = FilterType.Squawk;
            if (this.SquawkCodeEntryIsValid(this.iAlertsTextBox.Text, out fromValue, out toValue, out filterType) == false)
            {
                return false;
            }

            /* Code entry is valid */
            if ((iRestoreWindowCheckBox.Checked == false) &&
                (iFlashWindowCheckBox.Checked == false) &&
                (iChangeColourCheckBox.Checked == false) &&
                (iSoundFilenameTextBox.Text.Length == 0))
            {
                // At least one action must be chosen: restore, flash, a colour change or a sound
                // file.
                MessageBox.Show("Select an action to perform when the entered squawk code is detected");
                return false;
            }

            /* Assemble text for list box */
            string actions = string.Empty;

            // Uses the same action words and order as AddAlertToListBox, so lines built here and
            // lines loaded at start decode alike.
            if (iRestoreWindowCheckBox.Checked)
            {
                actions += "Restore/";
            }
            if (iFlashWindowCheckBox.Checked)
            {
                actions += "Flash/";
            }
            if (iSoundFilenameTextBox.Text.Length > 0)
            {
                actions += "Sound/";
            }
            actions = actions.TrimEnd('/');

            string line = string.Empty;
            // Same code layout as AddFilterToListBox, which GetFromToFromLine depends on.
            if (filterType == FilterType.Squawk)
            {
                line = fromValue.ToString("0000");
            }
            else
            {
                line = fromValue.ToString("X6");
            }
            if (fromValue < toValue)
            {
                if (filterType == FilterType.Squawk)
                {
                    line += "-" + toValue.ToString("0000");
                }
                else
                {
                    line += "-" + toValue.ToString("X6");
                }
            }
            line += " " + actions;

            // Black stands for no colour change.
            Color textColour = Color.Black;
            if (iChangeColourCheckBox.Checked)
            {
                textColour = iTextColorPicker.Value;
            }

            textDef.Text = line;
            textDef.Colour = textColour;
            textDef.SoundFile = iSoundFilenameTextBox.Text;
            // If the text does not parse as a ushort, SoundPlayTimes keeps its value from entry
            // and the range check below decides. For example, '1000' parses but is rejected, and
            // '70000' overflows and is not assigned.
            try
            {
                textDef.SoundPlayTimes = ushort.Parse(iTimesTextBox.Text);
            }
            catch { }
            // The 1 to 999 count is required even when no sound file is set.
            if ((textDef.SoundPlayTimes < 1) || (textDef.SoundPlayTimes > 999))
            {
                MessageBox.Show("Enter a numeric value for times to play sound 1-999");
                return false;
            }

            /* New alert is valid */
            return true;
        }

        /// <summary>
        /// On the filtering tab, check the string that is entered into
        /// the code entry textbox that is either a single code entry or
        /// a range of entries
        /// </summary>
        /// <returns>
        /// True if valid.
        /// False otherwise
        /// </returns>
        private bool SquawkCodeEntryIsValid(string squawkCodeText, out int fromValue, out int toValue,out FilterType filterType)
        {
            // Accepts one code or two joined by '-'. A part longer than four characters is a hex
            // ICAO code, otherwise a squawk code; both parts must be the same kind, and a range
            // must rise. For example, '1200' gives 1200 and 0 as Squawk, '0100-0177' gives 100 and
            // 177, and 'ABC123' gives 0xABC123 and 0 as Hex. Every failure shows a message box and
            // returns false, leaving the outputs at 0, 0 and Squawk.
            fromValue = toValue = 0;
            filterType = FilterType.Squawk;

            /* Split up entry if it is a range */
            string[] split = squawkCodeText.Split('-');
            
            /* Check split it valid */
            if (split.Length > 2)
            {
                MessageBox.Show("Too many '-' on line");
                return false;
            }

            //check multiple codes compatible
            for (int loop1 = 0; loop1 < split.Length; loop1++)
            {
                //check for missing code
                if (split[loop1].Length == 0)
                {
                    // An empty entry splits into one empty part, and '1200-' leaves an empty
                    // second part; both land here.
                    MessageBox.Show("Missing code");
                    return false;
                }
                //check for squawk or hex
                FilterType type = FilterType.Squawk;
                // Length alone picks the kind, so 'ABC' is treated as a squawk code and then
                // rejected for its letters.
                if (split[loop1].Length > 4)
                {
                    type = FilterType.Hex;
                }
                if (this.SquawkHasIllegalCharacters(split[loop1], type))
                {
                    return false;
                }
                // Both ends of a range are of the first part's kind
                if ((loop1 > 0) && ((split[0].Length > 4) != (type == FilterType.Hex)))
                {
                    // For example, '1200-ABC123' fails here because its parts differ in kind.
                    MessageBox.Show("Both codes of a range must be squawk codes or both hex ICAO codes");
                    return false;
                }
            }

            // The character checks have already run, so the catch mostly handles hex parts too
            // large for an int, such as nine hex digits.
            int fro = 0;
            try
            {
                if (split[0].Length <= 4)
                {
                    fro = int.Parse(split[0]);
                }
                else
                {
                    fro =  int.Parse(split[0], System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch
            {
                if (split[0].Length <= 4)
                {
                    MessageBox.Show("Squawk code is non-numeric or unrecognisable");
                }
                else
                {
                    MessageBox.Show("Hex ICAO code is unrecognisable");
                }
                return false;
            }
            
            int to = 0;
            if (split.Length == 2)
            {
                try
                {
                    if (split[1].Length <= 4)
                    {
                        to = int.Parse(split[1]);
                    }
                    else
                    {
                        to = int.Parse(split[1], System.Globalization.NumberStyles.HexNumber);
                    }
                }
                catch
                {
                    if (split[1].Length <= 4)
                    {
                        MessageBox.Show("Second squawk code is non-numeric or unrecognisable");
                    }
                    else
                    {
                        MessageBox.Show("Second Hex ICAO code is unrecognisable");
                    }
                    return false;
                }
                // Only a range of two squawk codes is compared with SquawkForm.KMaxSquawkCode
                // here.
                if ((split[0].Length <= 4) && (split[1].Length <= 4))
                {
                    if ((fro > SquawkForm.KMaxSquawkCode) || (to > SquawkForm.KMaxSquawkCode))
                    {
                        MessageBox.Show("Squawk codes can not be greater than " + SquawkForm.KMaxSquawkCode);
                        return false;
                    }
                }
            }

            // An eight-digit hex part with the top bit set parses as negative, for example
            // 'FFFFFFFF' gives -1, and is refused here.
            if ((fro < 0) || (to < 0))
            {
                MessageBox.Show("Codes must zero or greater");
                return false;
            }
            // A range must rise strictly, so '0100-0100' and '0177-0100' both fail.
            if ((split.Length == 2) && (fro >= to))
            {
                MessageBox.Show("First code of a range must be less than the second");
                return false;
            }

            // The type follows the first part, which the second part of a range matches.
            if (split[0].Length > 4)
            {
                filterType = FilterType.Hex;
            }
            fromValue = fro;
            toValue = to;

            return true;
        }

        /// <summary>
        /// Check if the squawk code has illegal characters
        /// True the code has illegal characters
        /// False there are no illegal characters
        /// </summary>
        private bool SquawkHasIllegalCharacters(string squawkCode, FilterType assumedType)
        {
            // Squawk codes use only the digits 0 to 7, so 8 and 9 get their own message before the
            // general digit test.
            if (assumedType == FilterType.Squawk)
            {
                if (squawkCode.IndexOf('8') >= 0 || squawkCode.IndexOf('9') >= 0)
                {
                    /* Found an invalid character */
                    MessageBox.Show("Squawk codes may not contain the digits 8 and 9");
                    return true;
                }
                for (int loop1 = 0; loop1 < squawkCode.Length; loop1++)
                {
                    if (Char.IsDigit(squawkCode[loop1]) == false)
                    {
                        /* Found an invalid character */
                        MessageBox.Show("Squawk codes contains illegal character'" + squawkCode[loop1] + "'");
                        return true;
                    }
                }
            }
            else
            {
                // Upper-casing lets 'abc123' pass the same way as 'ABC123'. Only characters above
                // 'F' are caught here; other non-digits below 'A' are left for the hex parse in
                // SquawkCodeEntryIsValid.
                string upper = squawkCode.ToUpper();
                for (int loop1 = 0; loop1 < upper.Length; loop1++)
                {
                    if (Char.IsDigit(upper[loop1]) == false)
                    {
                        /* Found an character */
                        if (upper[loop1] > 'F')
                        {
                            MessageBox.Show("Hex ICAO code contains illegal character'" + squawkCode[loop1] + "'");
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clicked on the Browse button on the alerts page
        /// </summary>
        private void OnBrowseButtonClicked(object sender, EventArgs e)
        {
            OpenFileDialog openWaveFilelDialog = new OpenFileDialog();
            openWaveFilelDialog.CheckFileExists = true;
            openWaveFilelDialog.Filter = "Wave files (*.wav)|*.wav";
            // Only a confirmed choice changes the sound file, and the play count is reset to 1 for
            // each newly chosen file.
            if (openWaveFilelDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                /* Wave file was selected */
                iSoundFilenameTextBox.Text = openWaveFilelDialog.FileName;
                // Moves the caret near the end of the path so the file name shows in the
                // right-aligned box.
                iSoundFilenameTextBox.SelectionStart = iSoundFilenameTextBox.Text.Length - 1;
                iTimesTextBox.Text = "1";
            }
            // The file dialog is disposed whether or not a file was chosen.
            openWaveFilelDialog.Dispose();
        }

        /// <summary>
        /// User clicked OK
        /// </summary>
        private void OnOKButtonClicked(object sender, EventArgs e)
        {
            /* Rebuild the filter that was being applied */
            iFilter.Clear();
            // Filters are rebuilt from the list box text, so the parsed lines, not the objects
            // loaded earlier, become the result.
            for (int loop1 = 0; loop1 < this.iFiltersListBox.Items.Count; loop1++)
            {
                FilterDefinition f = new FilterDefinition();
                string line = this.iFiltersListBox.Items[loop1].ToString();

                /* Get from, to and action */
                int foundFrom = 0;
                int foundTo = 0;
                string a = string.Empty;
                FilterType ftype = FilterType.Squawk;
                this.GetFromToFromLine(line, out foundFrom, out foundTo, out a,out ftype );

                f.From = foundFrom;
                f.To = foundTo;
                // The action word is 'Shown' or 'Hidden', so its first letter is enough to tell
                // them apart.
                f.Action = (a[0] == 'S') ? FilterAction.Show : FilterAction.Hide;
                f.Type = ftype;
                iFilter.Add(f);
            }

            /* Rebuild the alerts that were being set */
            iAlert.Clear();
            // Alerts are rebuilt in list order by decoding each line together with its stored
            // colour and sound settings.
            for (int loop1 = 0; loop1 < this.iAlertsListBox.Items.Count; loop1++)
            {
                AlertDefinition a = this.AlertFromListBoxText(loop1);
                iAlert.Add(a);
            }
        }

        /// <summary>
        /// Convert the line in the 'action' list box into an AlertDefinition object
        /// </summary>
        /// <param name="listboxLineNumber">
        /// Line number in "iAlertsListBox"
        /// </param>
        /// <returns>
        /// AlertDefinition
        /// </returns>
        private AlertDefinition AlertFromListBoxText(int listboxLineNumber)
        {
            // Decodes the codes and action words from the stored text, and takes colour and sound
            // settings from the same AlertListBoxTextDef. For example, '0012 Flash/Sound' stored
            // with Black becomes an alert for 12 to 12 with FlashWindow set, no colour change, and
            // the stored sound file and play count.
            AlertDefinition alert = new AlertDefinition();

            string line = this.iAlertListBoxStrings[listboxLineNumber].Text;

            /* Get from, to and actions */
            int foundFrom = 0;
            int foundTo = 0;
            string actions = string.Empty;
            FilterType type = FilterType.Squawk;
            this.GetFromToFromLine(line, out foundFrom, out foundTo, out actions, out type);

            alert.From = foundFrom;
            alert.To = foundTo;
            alert.Type = type;

            /* Get the enabled actions */
            if (actions.IndexOf("Restore") >= 0)
            {
                alert.RestoreMinimizedWindow = true;
            }
            if (actions.IndexOf("Flash") >= 0)
            {
                alert.FlashWindow = true;
            }
            // Any colour other than Black counts as a colour change, which is why Black is stored
            // when Change colour is off.
            if (iAlertListBoxStrings[listboxLineNumber].Colour != Color.Black)
            {
                alert.ChangeColour = true;
                alert.TextColour = iAlertListBoxStrings[listboxLineNumber].Colour;
            }
            // The sound file and play count are copied only when the line lists Sound.
            if (actions.IndexOf("Sound") >= 0)
            {
                alert.SoundFile = iAlertListBoxStrings[listboxLineNumber].SoundFile;
                alert.TimesToPlaySound = iAlertListBoxStrings[listboxLineNumber].SoundPlayTimes;
            }

            return alert;
        }

        /// <summary>
        /// Reads a line in the format built by AddFilterToListBox, AddAlertToListBox or
        /// IsNewAlertValid using fixed positions. The first word's length picks squawk (four
        /// digits) or hex (six digits). A '-' at index 4 or 6 marks a range, and the text after the
        /// codes and their space is returned as the action words. For example, '0012-0100 Hidden'
        /// gives 12, 100 and 'Hidden', while '000ABC Shown' gives 0xABC, 0xABC and 'Shown'.
        /// </summary>
        private void GetFromToFromLine(string line, out int fromValue, out int toValue, out string actions, out FilterType type)
        {
            /* Get from, to and actions */
            int fro = 0;
            int to = 0;
            string[] split = line.Split(new char[] { '-', ' ' });
            FilterType lineType = FilterType.Squawk;
            // startpos is where the action words begin: after 'NNNN ' (5) or 'HHHHHH ' (7), or
            // after a range 'NNNN-NNNN ' (10) or 'HHHHHH-HHHHHH ' (14).
            int startpos = 5;
            //using the initial code found, assume its squawk or hex
            if (split[0].Length > 4)
            {
                lineType = FilterType.Hex;
                startpos = 7;
            }
            try
            {
                if (lineType == FilterType.Squawk)
                {
                    // A single code sets To equal to From, and a range overwrites To below; a
                    // parse failure is ignored and leaves 0.
                    fro = to = int.Parse(line.Substring(0, 4));
                }
                else
                {
                    fro = to = int.Parse(line.Substring(0,6), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch { }

            // The index of the first '-' tells a squawk range from a hex range.
            if (line.IndexOf('-') == 4)
            {
                startpos = 10;
                try { to = int.Parse(line.Substring(5, 4)); }
                catch { }
            }
            else if (line.IndexOf('-') == 6)
            {
                startpos = 14;
                try { to = int.Parse(line.Substring(7, 6), System.Globalization.NumberStyles.HexNumber); }
                catch { }
            }

            fromValue = fro;
            toValue = to;
            actions = line.Substring(startpos);
            type = lineType;
        }

        /// <summary>
        /// The cancel button was clicked
        /// </summary>
        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The alerts ListBox needs adjusting
        /// </summary>
        private void OnAlertListBoxMeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Every alert line gets the height of the drawing font.
            e.ItemHeight = iAlertListBoxFont.Height;
        }

        /// <summary>
        /// Override the drawing of items in the ListBox
        /// </summary>
        private void OnAlertListBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            /* Draw the background */
            e.DrawBackground();

            /* Draw the focus rectangle */
            e.DrawFocusRectangle();

            // e.Index is -1 when there is no item to draw, and the text and colour come from
            // iAlertListBoxStrings by position, not from the item value.
            if ((e.Index < 0) || (e.Index >= iAlertListBoxStrings.Count))
            {
                return;
            }

            /* Draw the text */
            using (SolidBrush brush = new SolidBrush(iAlertListBoxStrings[e.Index].Colour))
                e.Graphics.DrawString(iAlertListBoxStrings[e.Index].Text, iAlertListBoxFont, brush, e.Bounds);
        }
    }
}
