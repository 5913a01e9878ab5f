/*
 * Settings dialog for watching live flights. The caller sets DisplayOptions and the numeric
 * properties before showing it, because OnDialogLoad copies each option flag into a checkbox, the
 * VOR panel or the vapour trail radio pair. OnOKButtonClicked validates the text boxes, writes the
 * control states back into iDisplayOptions, commits the spin box value to iDataUpdateFrequency,
 * and sets DialogResult.OK only when every check passes. The caller then reads the results back
 * through the same properties; iDisplayOptions is the state shared between load and OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace SquawkBox
{
    public class LiveFlightsDialog : SquawkBox.DialogCommon
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button iCancelButton;
        private System.Windows.Forms.Button iOKButton;
        private System.Windows.Forms.GroupBox iVapourTrailGroupBox;
        private System.Windows.Forms.GroupBox iLossOfContactGroupBox;
        private System.Windows.Forms.Label iTrailSecsLabel;
        private System.Windows.Forms.TextBox iVapourTrailSecondsTextBox;
        private System.Windows.Forms.RadioButton iShowVapourTrailRadioButton;
        private System.Windows.Forms.RadioButton iHideVapourTrailRadioButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label iLiveflightSecondsLabel;
        private System.Windows.Forms.TextBox iLiveFlightTimeoutTextBox;
        private System.Windows.Forms.CheckBox iLiveFlightTimeoutCheckBox;
        private SquawkBox.iVORPanel iVORPanel;
        private System.Windows.Forms.CheckBox iShowAircraftRegistrationsCheckBox;
        private System.Windows.Forms.CheckBox iShowFlightLevelsCheckBox;
        private System.Windows.Forms.GroupBox iShowGroupBox;
        private System.Windows.Forms.CheckBox iShowAircraftRouteCheckBox;
        private System.Windows.Forms.CheckBox iShowAircraftTypeCheckBox;
        private System.Windows.Forms.Label iUpdFreqSLabel;
        private System.Windows.Forms.Label iUpdateFreqLablel;
        /// <summary>
        /// InitializeComponent limits this control to 2..99. The designer's starting value of 2 is
        /// replaced by the constructor's 5.
        /// </summary>
        private System.Windows.Forms.NumericUpDown iUpdateFrequencyNumericUpDown;
        /// <summary>
        /// Holds the committed update frequency. It changes only through the DataUpdateFrequency
        /// setter or a successful OK, so cancelling leaves the earlier value in place.
        /// </summary>
        private int iDataUpdateFrequency = 5;   // secs
        /// <summary>
        /// Flag set read at load and rewritten at OK. Each visible option maps to one
        /// DisplayOptions member through GetBit and SetClearBit.
        /// </summary>
        private GoogleEarthKMLDialog.DisplayOptions iDisplayOptions;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, as in a finaliser call, managed components are not touched
            // and only the base cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialise the components
        /// </summary>
        private void InitializeComponent()
        {
            this.iCancelButton = new System.Windows.Forms.Button();
            this.iOKButton = new System.Windows.Forms.Button();
            this.iVapourTrailGroupBox = new System.Windows.Forms.GroupBox();
            this.iTrailSecsLabel = new System.Windows.Forms.Label();
            this.iVapourTrailSecondsTextBox = new System.Windows.Forms.TextBox();
            this.iShowVapourTrailRadioButton = new System.Windows.Forms.RadioButton();
            this.iHideVapourTrailRadioButton = new System.Windows.Forms.RadioButton();
            this.iLossOfContactGroupBox = new System.Windows.Forms.GroupBox();
            this.iLiveflightSecondsLabel = new System.Windows.Forms.Label();
            this.iLiveFlightTimeoutTextBox = new System.Windows.Forms.TextBox();
            this.iLiveFlightTimeoutCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.iShowAircraftRegistrationsCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowFlightLevelsCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowGroupBox = new System.Windows.Forms.GroupBox();
            this.iShowAircraftTypeCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowAircraftRouteCheckBox = new System.Windows.Forms.CheckBox();
            this.iVORPanel = new SquawkBox.iVORPanel();
            this.iUpdFreqSLabel = new System.Windows.Forms.Label();
            this.iUpdateFreqLablel = new System.Windows.Forms.Label();
            this.iUpdateFrequencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.iVapourTrailGroupBox.SuspendLayout();
            this.iLossOfContactGroupBox.SuspendLayout();
            this.iShowGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iUpdateFrequencyNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // iCancelButton
            // 
            this.iCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancelButton.Location = new System.Drawing.Point(264, 250);
            this.iCancelButton.Name = "iCancelButton";
            this.iCancelButton.Size = new System.Drawing.Size(75, 23);
            this.iCancelButton.TabIndex = 7;
            this.iCancelButton.Text = "&Cancel";
            this.iCancelButton.UseVisualStyleBackColor = true;
            // 
            // iOKButton
            // 
            this.iOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iOKButton.Location = new System.Drawing.Point(153, 250);
            this.iOKButton.Name = "iOKButton";
            this.iOKButton.Size = new System.Drawing.Size(75, 23);
            this.iOKButton.TabIndex = 6;
            this.iOKButton.Text = "&OK";
            this.iOKButton.UseVisualStyleBackColor = true;
            this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClicked);
            // 
            // iVapourTrailGroupBox
            // 
            this.iVapourTrailGroupBox.Controls.Add(this.iTrailSecsLabel);
            this.iVapourTrailGroupBox.Controls.Add(this.iVapourTrailSecondsTextBox);
            this.iVapourTrailGroupBox.Controls.Add(this.iShowVapourTrailRadioButton);
            this.iVapourTrailGroupBox.Controls.Add(this.iHideVapourTrailRadioButton);
            this.iVapourTrailGroupBox.Location = new System.Drawing.Point(11, 59);
            this.iVapourTrailGroupBox.Name = "iVapourTrailGroupBox";
            this.iVapourTrailGroupBox.Size = new System.Drawing.Size(230, 71);
            this.iVapourTrailGroupBox.TabIndex = 2;
            this.iVapourTrailGroupBox.TabStop = false;
            this.iVapourTrailGroupBox.Text = "Vapour trail";
            // 
            // iTrailSecsLabel
            // 
            this.iTrailSecsLabel.AutoSize = true;
            this.iTrailSecsLabel.Location = new System.Drawing.Point(111, 45);
            this.iTrailSecsLabel.Name = "iTrailSecsLabel";
            this.iTrailSecsLabel.Size = new System.Drawing.Size(111, 13);
            this.iTrailSecsLabel.TabIndex = 3;
            this.iTrailSecsLabel.Text = "seconds (0=Unlimited)";
            // 
            // iVapourTrailSecondsTextBox
            // 
            this.iVapourTrailSecondsTextBox.Location = new System.Drawing.Point(81, 42);
            this.iVapourTrailSecondsTextBox.Name = "iVapourTrailSecondsTextBox";
            this.iVapourTrailSecondsTextBox.Size = new System.Drawing.Size(26, 20);
            this.iVapourTrailSecondsTextBox.TabIndex = 0;
            // 
            // iShowVapourTrailRadioButton
            // 
            this.iShowVapourTrailRadioButton.AutoSize = true;
            this.iShowVapourTrailRadioButton.Location = new System.Drawing.Point(9, 43);
            this.iShowVapourTrailRadioButton.Name = "iShowVapourTrailRadioButton";
            this.iShowVapourTrailRadioButton.Size = new System.Drawing.Size(67, 17);
            this.iShowVapourTrailRadioButton.TabIndex = 1;
            this.iShowVapourTrailRadioButton.TabStop = true;
            this.iShowVapourTrailRadioButton.Text = "&Show for";
            this.iShowVapourTrailRadioButton.UseVisualStyleBackColor = true;
            // 
            // iHideVapourTrailRadioButton
            // 
            this.iHideVapourTrailRadioButton.AutoSize = true;
            this.iHideVapourTrailRadioButton.Location = new System.Drawing.Point(9, 18);
            this.iHideVapourTrailRadioButton.Name = "iHideVapourTrailRadioButton";
            this.iHideVapourTrailRadioButton.Size = new System.Drawing.Size(47, 17);
            this.iHideVapourTrailRadioButton.TabIndex = 0;
            this.iHideVapourTrailRadioButton.TabStop = true;
            this.iHideVapourTrailRadioButton.Text = "&Hide";
            this.iHideVapourTrailRadioButton.UseVisualStyleBackColor = true;
            // 
            // iLossOfContactGroupBox
            // 
            this.iLossOfContactGroupBox.Controls.Add(this.iLiveflightSecondsLabel);
            this.iLossOfContactGroupBox.Controls.Add(this.iLiveFlightTimeoutTextBox);
            this.iLossOfContactGroupBox.Controls.Add(this.iLiveFlightTimeoutCheckBox);
            this.iLossOfContactGroupBox.Location = new System.Drawing.Point(250, 59);
            this.iLossOfContactGroupBox.Name = "iLossOfContactGroupBox";
            this.iLossOfContactGroupBox.Size = new System.Drawing.Size(230, 71);
            this.iLossOfContactGroupBox.TabIndex = 3;
            this.iLossOfContactGroupBox.TabStop = false;
            this.iLossOfContactGroupBox.Text = "Loss of contact action";
            // 
            // iLiveflightSecondsLabel
            // 
            this.iLiveflightSecondsLabel.AutoSize = true;
            this.iLiveflightSecondsLabel.Location = new System.Drawing.Point(161, 20);
            this.iLiveflightSecondsLabel.Name = "iLiveflightSecondsLabel";
            this.iLiveflightSecondsLabel.Size = new System.Drawing.Size(47, 13);
            this.iLiveflightSecondsLabel.TabIndex = 2;
            this.iLiveflightSecondsLabel.Text = "seconds";
            // 
            // iLiveFlightTimeoutTextBox
            // 
            this.iLiveFlightTimeoutTextBox.Location = new System.Drawing.Point(129, 17);
            this.iLiveFlightTimeoutTextBox.Name = "iLiveFlightTimeoutTextBox";
            this.iLiveFlightTimeoutTextBox.Size = new System.Drawing.Size(26, 20);
            this.iLiveFlightTimeoutTextBox.TabIndex = 0;
            // 
            // iLiveFlightTimeoutCheckBox
            // 
            this.iLiveFlightTimeoutCheckBox.AutoSize = true;
            this.iLiveFlightTimeoutCheckBox.Location = new System.Drawing.Point(9, 18);
            this.iLiveFlightTimeoutCheckBox.Name = "iLiveFlightTimeoutCheckBox";
            this.iLiveFlightTimeoutCheckBox.Size = new System.Drawing.Size(118, 17);
            this.iLiveFlightTimeoutCheckBox.TabIndex = 0;
            this.iLiveFlightTimeoutCheckBox.Text = "Timeout flights after";
            this.iLiveFlightTimeoutCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label1.ForeColor = System.Drawing.Color.Firebrick;
            this.label1.Location = new System.Drawing.Point(104, 214);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(285, 32);
            this.label1.TabIndex = 14;
            this.label1.Text = "After clicking on OK below, double click on the file WATCH_LIVE_FLIGHTS.kml in yo" +
                "ur GoogleEarth directory";
            // 
            // iShowAircraftRegistrationsCheckBox
            // 
            this.iShowAircraftRegistrationsCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.iShowAircraftRegistrationsCheckBox.AutoSize = true;
            this.iShowAircraftRegistrationsCheckBox.Location = new System.Drawing.Point(95, 14);
            this.iShowAircraftRegistrationsCheckBox.Name = "iShowAircraftRegistrationsCheckBox";
            this.iShowAircraftRegistrationsCheckBox.Size = new System.Drawing.Size(118, 17);
            this.iShowAircraftRegistrationsCheckBox.TabIndex = 1;
            this.iShowAircraftRegistrationsCheckBox.Text = "Aircraft &registrations";
            this.iShowAircraftRegistrationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowFlightLevelsCheckBox
            // 
            this.iShowFlightLevelsCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.iShowFlightLevelsCheckBox.AutoSize = true;
            this.iShowFlightLevelsCheckBox.Location = new System.Drawing.Point(7, 14);
            this.iShowFlightLevelsCheckBox.Name = "iShowFlightLevelsCheckBox";
            this.iShowFlightLevelsCheckBox.Size = new System.Drawing.Size(81, 17);
            this.iShowFlightLevelsCheckBox.TabIndex = 0;
            this.iShowFlightLevelsCheckBox.Text = "Flight &levels";
            this.iShowFlightLevelsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowGroupBox
            // 
            this.iShowGroupBox.Controls.Add(this.iShowAircraftTypeCheckBox);
            this.iShowGroupBox.Controls.Add(this.iShowAircraftRouteCheckBox);
            this.iShowGroupBox.Controls.Add(this.iShowFlightLevelsCheckBox);
            this.iShowGroupBox.Controls.Add(this.iShowAircraftRegistrationsCheckBox);
            this.iShowGroupBox.Location = new System.Drawing.Point(48, 133);
            this.iShowGroupBox.Name = "iShowGroupBox";
            this.iShowGroupBox.Size = new System.Drawing.Size(397, 37);
            this.iShowGroupBox.TabIndex = 4;
            this.iShowGroupBox.TabStop = false;
            this.iShowGroupBox.Text = "Show";
            // 
            // iShowAircraftTypeCheckBox
            // 
            this.iShowAircraftTypeCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.iShowAircraftTypeCheckBox.AutoSize = true;
            this.iShowAircraftTypeCheckBox.Location = new System.Drawing.Point(310, 14);
            this.iShowAircraftTypeCheckBox.Name = "iShowAircraftTypeCheckBox";
            this.iShowAircraftTypeCheckBox.Size = new System.Drawing.Size(82, 17);
            this.iShowAircraftTypeCheckBox.TabIndex = 3;
            this.iShowAircraftTypeCheckBox.Text = "Aircraft &type";
            this.iShowAircraftTypeCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowAircraftRouteCheckBox
            // 
            this.iShowAircraftRouteCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.iShowAircraftRouteCheckBox.AutoSize = true;
            this.iShowAircraftRouteCheckBox.Location = new System.Drawing.Point(219, 14);
            this.iShowAircraftRouteCheckBox.Name = "iShowAircraftRouteCheckBox";
            this.iShowAircraftRouteCheckBox.Size = new System.Drawing.Size(86, 17);
            this.iShowAircraftRouteCheckBox.TabIndex = 2;
            this.iShowAircraftRouteCheckBox.Text = "Aircraft r&oute";
            this.iShowAircraftRouteCheckBox.UseVisualStyleBackColor = true;
            // 
            // iVORPanel
            // 
            this.iVORPanel.CountriesChosen = "";
            this.iVORPanel.Location = new System.Drawing.Point(39, 3);
            this.iVORPanel.Name = "iVORPanel";
            this.iVORPanel.Size = new System.Drawing.Size(414, 56);
            this.iVORPanel.TabIndex = 1;
            this.iVORPanel.UseVORAbbreviation = true;
            this.iVORPanel.UseVORFullName = false;
            // 
            // iUpdFreqSLabel
            // 
            this.iUpdFreqSLabel.AutoSize = true;
            this.iUpdFreqSLabel.Location = new System.Drawing.Point(337, 184);
            this.iUpdFreqSLabel.Name = "iUpdFreqSLabel";
            this.iUpdFreqSLabel.Size = new System.Drawing.Size(12, 13);
            this.iUpdFreqSLabel.TabIndex = 38;
            this.iUpdFreqSLabel.Text = "s";
            // 
            // iUpdateFreqLablel
            // 
            this.iUpdateFreqLablel.AutoSize = true;
            this.iUpdateFreqLablel.Location = new System.Drawing.Point(143, 184);
            this.iUpdateFreqLablel.Name = "iUpdateFreqLablel";
            this.iUpdateFreqLablel.Size = new System.Drawing.Size(152, 13);
            this.iUpdateFreqLablel.TabIndex = 37;
            this.iUpdateFreqLablel.Text = "Data output update frequency:";
            // 
            // iUpdateFrequencyNumericUpDown
            // 
            this.iUpdateFrequencyNumericUpDown.Location = new System.Drawing.Point(297, 181);
            this.iUpdateFrequencyNumericUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.iUpdateFrequencyNumericUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.iUpdateFrequencyNumericUpDown.Name = "iUpdateFrequencyNumericUpDown";
            this.iUpdateFrequencyNumericUpDown.Size = new System.Drawing.Size(36, 20);
            this.iUpdateFrequencyNumericUpDown.TabIndex = 5;
            this.iUpdateFrequencyNumericUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // LiveFlightsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 281);
            this.Controls.Add(this.iUpdFreqSLabel);
            this.Controls.Add(this.iUpdateFreqLablel);
            this.Controls.Add(this.iUpdateFrequencyNumericUpDown);
            this.Controls.Add(this.iShowGroupBox);
            this.Controls.Add(this.iVORPanel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.iLossOfContactGroupBox);
            this.Controls.Add(this.iVapourTrailGroupBox);
            this.Controls.Add(this.iCancelButton);
            this.Controls.Add(this.iOKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveFlightsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Watch live flights";
            this.Load += new System.EventHandler(this.OnDialogLoad);
            this.iVapourTrailGroupBox.ResumeLayout(false);
            this.iVapourTrailGroupBox.PerformLayout();
            this.iLossOfContactGroupBox.ResumeLayout(false);
            this.iLossOfContactGroupBox.PerformLayout();
            this.iShowGroupBox.ResumeLayout(false);
            this.iShowGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iUpdateFrequencyNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        /// <summary>
        /// The defaults are a 60 second vapour trail, a 60 second flight timeout and a 5 second
        /// update frequency. OnDialogLoad later resets both vapour trail radio buttons from the
        /// ShowLiveFlightPaths flag, so the radio defaults here do not survive until the dialog is
        /// shown.
        /// </summary>
        public LiveFlightsDialog()
        {
            // Must run first because every control field is null until InitializeComponent creates
            // it.
            this.InitializeComponent();

            // Set defaults
            iHideVapourTrailRadioButton.Checked = false;
            iShowVapourTrailRadioButton.Checked = true;
            iVapourTrailSecondsTextBox.Text = "60";
            iLiveFlightTimeoutCheckBox.Checked = true;
            iLiveFlightTimeoutTextBox.Text = "60";
            iDataUpdateFrequency = 5;
            // 5 lies inside the control's 2..99 range. Assigning a value outside that range makes
            // NumericUpDown throw ArgumentOutOfRangeException.
            iUpdateFrequencyNumericUpDown.Value = iDataUpdateFrequency;
        }

        /// <summary>
        /// Get/Set the country of the VOR
        /// </summary>
        public string CountrySelectedForVORs
        {
            get
            {
                // Passes straight through to the VOR panel; no copy is kept in this class.
                return iVORPanel.CountriesChosen;
            }

            set
            {
                iVORPanel.CountriesChosen = value;
            }
        }

        /// <summary>
        /// Get/Set the length of a vapour trail to show
        /// </summary>
        public int VapourTrailTime
        {
            get
            {
                // Returns 0 when Hide is selected or the text does not parse. For example, "90"
                // gives 90 and "abc" gives 0, the same value the label describes as unlimited.
                int Time = 0;
                if (this.iShowVapourTrailRadioButton.Checked)
                {
                    // User wants vapour trails. 
                    try
                    {
                        Time = int.Parse(this.iVapourTrailSecondsTextBox.Text);
                    }
                    catch
                    {
                    }
                }
                return Time;
            }

            set
            {
                // Only the text changes. Whether the trail is shown is decided at load from the
                // ShowLiveFlightPaths flag.
                this.iVapourTrailSecondsTextBox.Text = value.ToString();
            }
        }

        /// <summary>
        /// Get/Set whether flights will timeout after no data update received
        /// </summary>
        public bool TimeoutFlights
        {
            get
            {
                return this.iLiveFlightTimeoutCheckBox.Checked;
            }

            set
            {
                this.iLiveFlightTimeoutCheckBox.Checked = value;
            }
        }

        /// <summary>
        /// Get/Set the length of inactivity before the flight is no longer shown
        /// </summary>
        public int FlightTimeoutTime
        {
            get
            {
                // Returns 0 when the timeout box is unchecked or the text does not parse, so "45"
                // gives 45 but an empty box gives 0.
                int Time = 0;
                if (this.iLiveFlightTimeoutCheckBox.Checked)
                {
                    // User wants flight timeout
                    try
                    {
                        Time = int.Parse(this.iLiveFlightTimeoutTextBox.Text);
                    }
                    catch
                    {
                    }
                }
                return Time;
            }

            set
            {
                this.iLiveFlightTimeoutTextBox.Text = value.ToString();
            }
        }

        /// <summary>
        /// Get/Set the frequency in seconds for the data update
        /// </summary>
        public int DataUpdateFrequency
        {
            get
            {
                // Returns the committed field, not the live spin box value, so edits made before a
                // Cancel are not seen.
                return this.iDataUpdateFrequency;
            }

            set
            {
                iDataUpdateFrequency = value;
                // The field is assigned before the control. If value falls outside 2..99, the
                // control throws but the field already holds the new value.
                iUpdateFrequencyNumericUpDown.Value = value;
            }
        }

        /// <summary>
        /// Get/Set the display options
        /// </summary>
        public GoogleEarthKMLDialog.DisplayOptions DisplayOptions
        {
            get
            {
                // After a rejected OK the bits may already hold the user's new choices, because
                // OnOKButtonClicked writes them before validating the times.
                return this.iDisplayOptions;
            }

            set
            {
                this.iDisplayOptions = value;
            }
        }

        /// <summary>
        /// Called when the dialogue is initialising
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDialogLoad(object sender, EventArgs e)
        {
            iVORPanel.UseVORFullName = iVORPanel.UseVORAbbreviation =
                this.iShowFlightLevelsCheckBox.Checked =
                this.iShowAircraftRegistrationsCheckBox.Checked =
                this.iShowAircraftTypeCheckBox.Checked =
                this.iShowAircraftRouteCheckBox.Checked = false;

            // The VOR panel naming choices come from the two UseVOR flags. Setting both false
            // makes NoVORNamingSelected the case that OK rejects.
            iVORPanel.UseVORFullName = this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.UseVORFullName);
            iVORPanel.UseVORAbbreviation = this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.UseVORAbbreviation);

            iShowFlightLevelsCheckBox.Checked = this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightLevels);
            iShowAircraftRegistrationsCheckBox.Checked = this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftReg);
            iShowAircraftRouteCheckBox.Checked = this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftRoute);
            iShowAircraftTypeCheckBox.Checked = this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftType);

            // Both radio buttons are set explicitly in each branch, so exactly one is checked
            // whatever the constructor left.
            if (this.GetBit(this.iDisplayOptions,
                GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths))
            {
                this.iShowVapourTrailRadioButton.Checked = true;
                this.iHideVapourTrailRadioButton.Checked = false;
            }
            else
            {
                this.iShowVapourTrailRadioButton.Checked = false;
                this.iHideVapourTrailRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// Called when OK is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOKButtonClicked(object sender, EventArgs e)
        {
            if (this.iVORPanel.NoVORNamingSelected)
            {
                MessageBox.Show("If you want navigational aids included you must choose to see either Names and/or Abbreviations");
                // A DialogResult of None keeps the dialog open; only a pass through every check
                // below sets OK and closes it.
                this.DialogResult = DialogResult.None;
            }
            else
            {
                // Check validity of inputs
                string vtrailtime = this.iVapourTrailSecondsTextBox.Text.Trim();
                // The text was trimmed, so a box holding only spaces counts as empty. With Hide
                // selected the vapour trail text is not validated at all.
                if (this.iShowVapourTrailRadioButton.Checked && vtrailtime.Length == 0)
                {
                    MessageBox.Show("Enter a value for the vapour trail time");
                    this.DialogResult = DialogResult.None;
                    return;
                }
                // The SetClearBit calls below run before the vapour trail and timeout numbers are
                // checked. A later rejection therefore returns with iDisplayOptions already
                // updated while the dialog stays open.
                int vtrailseconds = 0;

                // Get the options
                SetClearBit(ref this.iDisplayOptions, this.iVORPanel.UseVORFullName, GoogleEarthKMLDialog.DisplayOptions.UseVORFullName);
                SetClearBit(ref this.iDisplayOptions, this.iVORPanel.UseVORAbbreviation, GoogleEarthKMLDialog.DisplayOptions.UseVORAbbreviation);
                SetClearBit(ref this.iDisplayOptions, iShowFlightLevelsCheckBox.Checked, GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightLevels);
                SetClearBit(ref this.iDisplayOptions, iShowAircraftRegistrationsCheckBox.Checked, GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftReg);
                SetClearBit(ref this.iDisplayOptions, iShowAircraftTypeCheckBox.Checked, GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftType);
                SetClearBit(ref this.iDisplayOptions, iShowAircraftRouteCheckBox.Checked, GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftRoute);
                SetClearBit(ref this.iDisplayOptions, this.iShowVapourTrailRadioButton.Checked, GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths);
                if (iShowVapourTrailRadioButton.Checked)
                {
                    // Validate the vapour trail time
                    try
                    {
                        // Any parse failure, including a number too large for int such as
                        // "99999999999", lands in the catch and keeps the dialog open.
                        vtrailseconds = int.Parse(this.iVapourTrailSecondsTextBox.Text);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid vapour trail time, re-enter");
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                    // Accepts 0 to 999 inclusive, so 0 passes and 1000 is rejected.
                    if (vtrailseconds < 0 || vtrailseconds > 999)
                    {
                        MessageBox.Show("Vapour trail time is outside the range 0-999");
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }

                // Check the timeout time. Allows for blank
                string timeout = this.iLiveFlightTimeoutTextBox.Text.Trim();
                if (this.iLiveFlightTimeoutCheckBox.Checked && timeout.Length == 0)
                {
                    MessageBox.Show("Enter a value for the flight timeout time");
                    this.DialogResult = DialogResult.None;
                    return;
                }
                int timeouttime = 0;
                // With the checkbox unchecked, any text, even non-numeric text, is ignored and OK
                // can proceed.
                if (this.iLiveFlightTimeoutCheckBox.Checked)
                {
                    // User has selected timeout flights option
                    try
                    {
                        // Parses the trimmed string, unlike the FlightTimeoutTime getter, which
                        // parses the raw text.
                        timeouttime = int.Parse(timeout);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid flight timeout time, re-enter");
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                    // Uses the same inclusive 0 to 999 range as the vapour trail time.
                    if (timeouttime < 0 || timeouttime > 999)
                    {
                        MessageBox.Show("Flight timeout time is outside the range 0-999");
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }

                // Final thing is update frequency. This cannot be invalid as the Numeric Up-Down control will invalidate,
                //  so we can just read it and save it
                iDataUpdateFrequency = (int)iUpdateFrequencyNumericUpDown.Value;
                // Reached only after every check above has passed. Setting OK closes the modal
                // dialog and tells the caller to read the properties back.
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
