namespace SquawkBox
{
    partial class GoogleMapOptionsDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleMapOptionsDialog));
            this.iOptionsTabControl = new System.Windows.Forms.TabControl();
            this.iGeneralTabPage = new System.Windows.Forms.TabPage();
            this.iHideMapScaleCheckBox = new System.Windows.Forms.CheckBox();
            this.iHideZoomPanControlCheckBox = new System.Windows.Forms.CheckBox();
            this.iInitialMapTypeComboBox = new System.Windows.Forms.ComboBox();
            this.iInitialMapTypeLabel = new System.Windows.Forms.Label();
            this.iInterpolatePositionsCheckBox = new System.Windows.Forms.CheckBox();
            this.iUpdFreqSLabel = new System.Windows.Forms.Label();
            this.iUpdateFreqLablel = new System.Windows.Forms.Label();
            this.iUpdateFrequencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.iFeetLabel = new System.Windows.Forms.Label();
            this.iTransitionAltTextBox = new System.Windows.Forms.TextBox();
            this.iTransitionLabel = new System.Windows.Forms.Label();
            this.iHomeLocationGroupBox = new System.Windows.Forms.GroupBox();
            this.iLongitudeLabel = new System.Windows.Forms.Label();
            this.iLatitudeLabel = new System.Windows.Forms.Label();
            this.iHomeLatitudeTextBox = new System.Windows.Forms.TextBox();
            this.iHomeLongitudeTextBox = new System.Windows.Forms.TextBox();
            this.iAircrftColoursTabPage = new System.Windows.Forms.TabPage();
            this.iLevelColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iWhenDescendingLabel = new System.Windows.Forms.Label();
            this.iDescendingColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iInLevelFlightLabel = new System.Windows.Forms.Label();
            this.iAscendingColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iWhenAscendingLabel = new System.Windows.Forms.Label();
            this.iContrailsTabPage = new System.Windows.Forms.TabPage();
            this.iContrailPercentLabel = new System.Windows.Forms.Label();
            this.iShowContrailsRadioButton = new System.Windows.Forms.RadioButton();
            this.iContrailTransparencyLabel = new System.Windows.Forms.Label();
            this.iContrailTransparencyTextBox = new System.Windows.Forms.TextBox();
            this.iHideContrailsRadioButton = new System.Windows.Forms.RadioButton();
            this.iContrailWidthTextBox = new System.Windows.Forms.TextBox();
            this.iContrailsColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iContrailWidthLabel = new System.Windows.Forms.Label();
            this.iContrailColourLabel = new System.Windows.Forms.Label();
            this.iContrailSecsLabel = new System.Windows.Forms.Label();
            this.iContrailTimeLabel = new System.Windows.Forms.Label();
            this.iContrailTimeTextBox = new System.Windows.Forms.TextBox();
            this.iLabelsTabPage = new System.Windows.Forms.TabPage();
            this.iRemoveItemButton = new System.Windows.Forms.Button();
            this.iAddItemButton = new System.Windows.Forms.Button();
            this.iPermanentLabelsRadioButton = new System.Windows.Forms.RadioButton();
            this.iPopupLabelsRadioButton = new System.Windows.Forms.RadioButton();
            this.iBoxBackGroundColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iHideLabelsRadioButton = new System.Windows.Forms.RadioButton();
            this.iPercentSignLabel = new System.Windows.Forms.Label();
            this.iTextSizeTextBox = new System.Windows.Forms.TextBox();
            this.iLabelTransparencyTextBox = new System.Windows.Forms.TextBox();
            this.iTextSizeLabel = new System.Windows.Forms.Label();
            this.iLabelDataGridView = new System.Windows.Forms.DataGridView();
            this.iFieldsAvailableLabel = new System.Windows.Forms.Label();
            this.iItemsToShowListBox = new System.Windows.Forms.ListBox();
            this.iTextColourLabel = new System.Windows.Forms.Label();
            this.iLabelTransparencyLabel = new System.Windows.Forms.Label();
            this.iLabelTextColorPicker = new Com.Windows.Forms.ColorPicker();
            this.iDataGridHeadingLabel = new System.Windows.Forms.Label();
            this.iShowLabelBorderCheckBox = new System.Windows.Forms.CheckBox();
            this.iUseLabelBkgndColourCheckBox = new System.Windows.Forms.CheckBox();
            this.iSecurityTabPage = new System.Windows.Forms.TabPage();
            this.iPasswordMessageLabel = new System.Windows.Forms.Label();
            this.iPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.iPasswordTextBox = new System.Windows.Forms.TextBox();
            this.iCockpitViewTabPage = new System.Windows.Forms.TabPage();
            this.iRealTimeCloudsLinkLabel = new System.Windows.Forms.LinkLabel();
            this.iRealTimeCloudLayerCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowCockpitViewGroupBox = new System.Windows.Forms.GroupBox();
            this.iNeverShowCockpitViewRadioButton = new System.Windows.Forms.RadioButton();
            this.iWhenAircraftClickedRadioButton = new System.Windows.Forms.RadioButton();
            this.iFromButtonOnPhotoPanelRadioButton = new System.Windows.Forms.RadioButton();
            this.iDegreesLabel = new System.Windows.Forms.Label();
            this.iHorizonOffsetTextBox = new System.Windows.Forms.TextBox();
            this.iCockpitViewDimensionsGroupBox = new System.Windows.Forms.GroupBox();
            this.iCockpitViewWidthLabel = new System.Windows.Forms.Label();
            this.iCockpitViewWidthTextBox = new System.Windows.Forms.TextBox();
            this.iCockpitViewHeightTextBox = new System.Windows.Forms.TextBox();
            this.iCockpitViewHeightLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.iShowDaylightControlCheckbox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.iGoogleAPILinkLabel = new System.Windows.Forms.LinkLabel();
            this.iCockpitViewMessageLabel = new System.Windows.Forms.Label();
            this.iGoogleAPIKeyTextBox = new System.Windows.Forms.TextBox();
            this.iGoogleAPIKeyLabel = new System.Windows.Forms.Label();
            this.iResetToDefaultsButton = new System.Windows.Forms.Button();
            this.iEnableGoogleMapsCheckBox = new System.Windows.Forms.CheckBox();
            this.iCancelButton = new System.Windows.Forms.Button();
            this.iOKButton = new System.Windows.Forms.Button();
            this.iOptionsTabControl.SuspendLayout();
            this.iGeneralTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iUpdateFrequencyNumericUpDown)).BeginInit();
            this.iHomeLocationGroupBox.SuspendLayout();
            this.iAircrftColoursTabPage.SuspendLayout();
            this.iContrailsTabPage.SuspendLayout();
            this.iLabelsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iLabelDataGridView)).BeginInit();
            this.iSecurityTabPage.SuspendLayout();
            this.iCockpitViewTabPage.SuspendLayout();
            this.iShowCockpitViewGroupBox.SuspendLayout();
            this.iCockpitViewDimensionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // iOptionsTabControl
            // 
            this.iOptionsTabControl.Controls.Add(this.iGeneralTabPage);
            this.iOptionsTabControl.Controls.Add(this.iAircrftColoursTabPage);
            this.iOptionsTabControl.Controls.Add(this.iContrailsTabPage);
            this.iOptionsTabControl.Controls.Add(this.iLabelsTabPage);
            this.iOptionsTabControl.Controls.Add(this.iSecurityTabPage);
            this.iOptionsTabControl.Controls.Add(this.iCockpitViewTabPage);
            this.iOptionsTabControl.Location = new System.Drawing.Point(0, 1);
            this.iOptionsTabControl.Name = "iOptionsTabControl";
            this.iOptionsTabControl.SelectedIndex = 0;
            this.iOptionsTabControl.Size = new System.Drawing.Size(519, 295);
            this.iOptionsTabControl.TabIndex = 0;
            // 
            // iGeneralTabPage
            // 
            this.iGeneralTabPage.Controls.Add(this.iHideMapScaleCheckBox);
            this.iGeneralTabPage.Controls.Add(this.iHideZoomPanControlCheckBox);
            this.iGeneralTabPage.Controls.Add(this.iInitialMapTypeComboBox);
            this.iGeneralTabPage.Controls.Add(this.iInitialMapTypeLabel);
            this.iGeneralTabPage.Controls.Add(this.iInterpolatePositionsCheckBox);
            this.iGeneralTabPage.Controls.Add(this.iUpdFreqSLabel);
            this.iGeneralTabPage.Controls.Add(this.iUpdateFreqLablel);
            this.iGeneralTabPage.Controls.Add(this.iUpdateFrequencyNumericUpDown);
            this.iGeneralTabPage.Controls.Add(this.iFeetLabel);
            this.iGeneralTabPage.Controls.Add(this.iTransitionAltTextBox);
            this.iGeneralTabPage.Controls.Add(this.iTransitionLabel);
            this.iGeneralTabPage.Controls.Add(this.iHomeLocationGroupBox);
            this.iGeneralTabPage.Location = new System.Drawing.Point(4, 22);
            this.iGeneralTabPage.Name = "iGeneralTabPage";
            this.iGeneralTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.iGeneralTabPage.Size = new System.Drawing.Size(511, 269);
            this.iGeneralTabPage.TabIndex = 0;
            this.iGeneralTabPage.Text = "General";
            this.iGeneralTabPage.UseVisualStyleBackColor = true;
            // 
            // iHideMapScaleCheckBox
            // 
            this.iHideMapScaleCheckBox.AutoSize = true;
            this.iHideMapScaleCheckBox.Location = new System.Drawing.Point(168, 138);
            this.iHideMapScaleCheckBox.Name = "iHideMapScaleCheckBox";
            this.iHideMapScaleCheckBox.Size = new System.Drawing.Size(99, 17);
            this.iHideMapScaleCheckBox.TabIndex = 3;
            this.iHideMapScaleCheckBox.Text = "Hide map scale";
            this.iHideMapScaleCheckBox.UseVisualStyleBackColor = true;
            // 
            // iHideZoomPanControlCheckBox
            // 
            this.iHideZoomPanControlCheckBox.AutoSize = true;
            this.iHideZoomPanControlCheckBox.Location = new System.Drawing.Point(168, 109);
            this.iHideZoomPanControlCheckBox.Name = "iHideZoomPanControlCheckBox";
            this.iHideZoomPanControlCheckBox.Size = new System.Drawing.Size(137, 17);
            this.iHideZoomPanControlCheckBox.TabIndex = 2;
            this.iHideZoomPanControlCheckBox.Text = "Hide Zoom/Pan control";
            this.iHideZoomPanControlCheckBox.UseVisualStyleBackColor = true;
            // 
            // iInitialMapTypeComboBox
            // 
            this.iInitialMapTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iInitialMapTypeComboBox.FormattingEnabled = true;
            this.iInitialMapTypeComboBox.Items.AddRange(new object[] {
            "ROADMAP",
            "SATELLITE",
            "HYBRID",
            "TERRAIN"});
            this.iInitialMapTypeComboBox.Location = new System.Drawing.Point(287, 78);
            this.iInitialMapTypeComboBox.Name = "iInitialMapTypeComboBox";
            this.iInitialMapTypeComboBox.Size = new System.Drawing.Size(84, 21);
            this.iInitialMapTypeComboBox.TabIndex = 1;
            // 
            // iInitialMapTypeLabel
            // 
            this.iInitialMapTypeLabel.AutoSize = true;
            this.iInitialMapTypeLabel.Location = new System.Drawing.Point(166, 81);
            this.iInitialMapTypeLabel.Name = "iInitialMapTypeLabel";
            this.iInitialMapTypeLabel.Size = new System.Drawing.Size(80, 13);
            this.iInitialMapTypeLabel.TabIndex = 41;
            this.iInitialMapTypeLabel.Text = "Initial map type:";
            // 
            // iInterpolatePositionsCheckBox
            // 
            this.iInterpolatePositionsCheckBox.AutoSize = true;
            this.iInterpolatePositionsCheckBox.Location = new System.Drawing.Point(168, 231);
            this.iInterpolatePositionsCheckBox.Name = "iInterpolatePositionsCheckBox";
            this.iInterpolatePositionsCheckBox.Size = new System.Drawing.Size(120, 17);
            this.iInterpolatePositionsCheckBox.TabIndex = 6;
            this.iInterpolatePositionsCheckBox.Text = "Interpolate positions";
            this.iInterpolatePositionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iUpdFreqSLabel
            // 
            this.iUpdFreqSLabel.AutoSize = true;
            this.iUpdFreqSLabel.Location = new System.Drawing.Point(324, 199);
            this.iUpdFreqSLabel.Name = "iUpdFreqSLabel";
            this.iUpdFreqSLabel.Size = new System.Drawing.Size(12, 13);
            this.iUpdFreqSLabel.TabIndex = 39;
            this.iUpdFreqSLabel.Text = "s";
            // 
            // iUpdateFreqLablel
            // 
            this.iUpdateFreqLablel.AutoSize = true;
            this.iUpdateFreqLablel.Location = new System.Drawing.Point(164, 198);
            this.iUpdateFreqLablel.Name = "iUpdateFreqLablel";
            this.iUpdateFreqLablel.Size = new System.Drawing.Size(117, 13);
            this.iUpdateFreqLablel.TabIndex = 38;
            this.iUpdateFreqLablel.Text = "Map update frequency:";
            // 
            // iUpdateFrequencyNumericUpDown
            // 
            this.iUpdateFrequencyNumericUpDown.Location = new System.Drawing.Point(285, 196);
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
            // iFeetLabel
            // 
            this.iFeetLabel.AutoSize = true;
            this.iFeetLabel.Location = new System.Drawing.Point(325, 170);
            this.iFeetLabel.Name = "iFeetLabel";
            this.iFeetLabel.Size = new System.Drawing.Size(16, 13);
            this.iFeetLabel.TabIndex = 36;
            this.iFeetLabel.Text = "ft.";
            // 
            // iTransitionAltTextBox
            // 
            this.iTransitionAltTextBox.Location = new System.Drawing.Point(285, 167);
            this.iTransitionAltTextBox.MaxLength = 5;
            this.iTransitionAltTextBox.Name = "iTransitionAltTextBox";
            this.iTransitionAltTextBox.Size = new System.Drawing.Size(38, 20);
            this.iTransitionAltTextBox.TabIndex = 4;
            // 
            // iTransitionLabel
            // 
            this.iTransitionLabel.AutoSize = true;
            this.iTransitionLabel.Location = new System.Drawing.Point(164, 170);
            this.iTransitionLabel.Name = "iTransitionLabel";
            this.iTransitionLabel.Size = new System.Drawing.Size(104, 13);
            this.iTransitionLabel.TabIndex = 35;
            this.iTransitionLabel.Text = "Transition FL to ft at:";
            // 
            // iHomeLocationGroupBox
            // 
            this.iHomeLocationGroupBox.Controls.Add(this.iLongitudeLabel);
            this.iHomeLocationGroupBox.Controls.Add(this.iLatitudeLabel);
            this.iHomeLocationGroupBox.Controls.Add(this.iHomeLatitudeTextBox);
            this.iHomeLocationGroupBox.Controls.Add(this.iHomeLongitudeTextBox);
            this.iHomeLocationGroupBox.Location = new System.Drawing.Point(107, 30);
            this.iHomeLocationGroupBox.Name = "iHomeLocationGroupBox";
            this.iHomeLocationGroupBox.Size = new System.Drawing.Size(297, 38);
            this.iHomeLocationGroupBox.TabIndex = 0;
            this.iHomeLocationGroupBox.TabStop = false;
            this.iHomeLocationGroupBox.Text = "Initial Map Centre";
            // 
            // iLongitudeLabel
            // 
            this.iLongitudeLabel.AutoSize = true;
            this.iLongitudeLabel.Location = new System.Drawing.Point(149, 17);
            this.iLongitudeLabel.Name = "iLongitudeLabel";
            this.iLongitudeLabel.Size = new System.Drawing.Size(57, 13);
            this.iLongitudeLabel.TabIndex = 3;
            this.iLongitudeLabel.Text = "Longitude:";
            // 
            // iLatitudeLabel
            // 
            this.iLatitudeLabel.AutoSize = true;
            this.iLatitudeLabel.Location = new System.Drawing.Point(7, 17);
            this.iLatitudeLabel.Name = "iLatitudeLabel";
            this.iLatitudeLabel.Size = new System.Drawing.Size(48, 13);
            this.iLatitudeLabel.TabIndex = 2;
            this.iLatitudeLabel.Text = "Latitude:";
            // 
            // iHomeLatitudeTextBox
            // 
            this.iHomeLatitudeTextBox.Location = new System.Drawing.Point(57, 14);
            this.iHomeLatitudeTextBox.MaxLength = 10;
            this.iHomeLatitudeTextBox.Name = "iHomeLatitudeTextBox";
            this.iHomeLatitudeTextBox.Size = new System.Drawing.Size(80, 20);
            this.iHomeLatitudeTextBox.TabIndex = 0;
            // 
            // iHomeLongitudeTextBox
            // 
            this.iHomeLongitudeTextBox.Location = new System.Drawing.Point(207, 14);
            this.iHomeLongitudeTextBox.MaxLength = 10;
            this.iHomeLongitudeTextBox.Name = "iHomeLongitudeTextBox";
            this.iHomeLongitudeTextBox.Size = new System.Drawing.Size(80, 20);
            this.iHomeLongitudeTextBox.TabIndex = 1;
            // 
            // iAircrftColoursTabPage
            // 
            this.iAircrftColoursTabPage.Controls.Add(this.iLevelColorPicker);
            this.iAircrftColoursTabPage.Controls.Add(this.iWhenDescendingLabel);
            this.iAircrftColoursTabPage.Controls.Add(this.iDescendingColorPicker);
            this.iAircrftColoursTabPage.Controls.Add(this.iInLevelFlightLabel);
            this.iAircrftColoursTabPage.Controls.Add(this.iAscendingColorPicker);
            this.iAircrftColoursTabPage.Controls.Add(this.iWhenAscendingLabel);
            this.iAircrftColoursTabPage.Location = new System.Drawing.Point(4, 22);
            this.iAircrftColoursTabPage.Name = "iAircrftColoursTabPage";
            this.iAircrftColoursTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.iAircrftColoursTabPage.Size = new System.Drawing.Size(511, 269);
            this.iAircrftColoursTabPage.TabIndex = 1;
            this.iAircrftColoursTabPage.Text = "Aircraft colours";
            this.iAircrftColoursTabPage.UseVisualStyleBackColor = true;
            // 
            // iLevelColorPicker
            // 
            this.iLevelColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iLevelColorPicker.Context = null;
            this.iLevelColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iLevelColorPicker.Location = new System.Drawing.Point(252, 72);
            this.iLevelColorPicker.Name = "iLevelColorPicker";
            this.iLevelColorPicker.ReadOnly = false;
            this.iLevelColorPicker.Size = new System.Drawing.Size(90, 20);
            this.iLevelColorPicker.TabIndex = 0;
            this.iLevelColorPicker.Text = "White";
            this.iLevelColorPicker.Value = System.Drawing.Color.White;
            // 
            // iWhenDescendingLabel
            // 
            this.iWhenDescendingLabel.AutoSize = true;
            this.iWhenDescendingLabel.Location = new System.Drawing.Point(154, 148);
            this.iWhenDescendingLabel.Name = "iWhenDescendingLabel";
            this.iWhenDescendingLabel.Size = new System.Drawing.Size(97, 13);
            this.iWhenDescendingLabel.TabIndex = 49;
            this.iWhenDescendingLabel.Text = "When descending:";
            // 
            // iDescendingColorPicker
            // 
            this.iDescendingColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iDescendingColorPicker.Context = null;
            this.iDescendingColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iDescendingColorPicker.Location = new System.Drawing.Point(252, 146);
            this.iDescendingColorPicker.Name = "iDescendingColorPicker";
            this.iDescendingColorPicker.ReadOnly = false;
            this.iDescendingColorPicker.Size = new System.Drawing.Size(90, 20);
            this.iDescendingColorPicker.TabIndex = 2;
            this.iDescendingColorPicker.Text = "White";
            this.iDescendingColorPicker.Value = System.Drawing.Color.White;
            // 
            // iInLevelFlightLabel
            // 
            this.iInLevelFlightLabel.AutoSize = true;
            this.iInLevelFlightLabel.Location = new System.Drawing.Point(154, 76);
            this.iInLevelFlightLabel.Name = "iInLevelFlightLabel";
            this.iInLevelFlightLabel.Size = new System.Drawing.Size(69, 13);
            this.iInLevelFlightLabel.TabIndex = 51;
            this.iInLevelFlightLabel.Text = "In level flight:";
            // 
            // iAscendingColorPicker
            // 
            this.iAscendingColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iAscendingColorPicker.Context = null;
            this.iAscendingColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iAscendingColorPicker.Location = new System.Drawing.Point(252, 109);
            this.iAscendingColorPicker.Name = "iAscendingColorPicker";
            this.iAscendingColorPicker.ReadOnly = false;
            this.iAscendingColorPicker.Size = new System.Drawing.Size(90, 20);
            this.iAscendingColorPicker.TabIndex = 1;
            this.iAscendingColorPicker.Text = "White";
            this.iAscendingColorPicker.Value = System.Drawing.Color.White;
            // 
            // iWhenAscendingLabel
            // 
            this.iWhenAscendingLabel.AutoSize = true;
            this.iWhenAscendingLabel.Location = new System.Drawing.Point(154, 112);
            this.iWhenAscendingLabel.Name = "iWhenAscendingLabel";
            this.iWhenAscendingLabel.Size = new System.Drawing.Size(91, 13);
            this.iWhenAscendingLabel.TabIndex = 49;
            this.iWhenAscendingLabel.Text = "When ascending:";
            // 
            // iContrailsTabPage
            // 
            this.iContrailsTabPage.Controls.Add(this.iContrailPercentLabel);
            this.iContrailsTabPage.Controls.Add(this.iShowContrailsRadioButton);
            this.iContrailsTabPage.Controls.Add(this.iContrailTransparencyLabel);
            this.iContrailsTabPage.Controls.Add(this.iContrailTransparencyTextBox);
            this.iContrailsTabPage.Controls.Add(this.iHideContrailsRadioButton);
            this.iContrailsTabPage.Controls.Add(this.iContrailWidthTextBox);
            this.iContrailsTabPage.Controls.Add(this.iContrailsColorPicker);
            this.iContrailsTabPage.Controls.Add(this.iContrailWidthLabel);
            this.iContrailsTabPage.Controls.Add(this.iContrailColourLabel);
            this.iContrailsTabPage.Controls.Add(this.iContrailSecsLabel);
            this.iContrailsTabPage.Controls.Add(this.iContrailTimeLabel);
            this.iContrailsTabPage.Controls.Add(this.iContrailTimeTextBox);
            this.iContrailsTabPage.Location = new System.Drawing.Point(4, 22);
            this.iContrailsTabPage.Name = "iContrailsTabPage";
            this.iContrailsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.iContrailsTabPage.Size = new System.Drawing.Size(511, 269);
            this.iContrailsTabPage.TabIndex = 2;
            this.iContrailsTabPage.Text = "Contrails";
            this.iContrailsTabPage.UseVisualStyleBackColor = true;
            // 
            // iContrailPercentLabel
            // 
            this.iContrailPercentLabel.AutoSize = true;
            this.iContrailPercentLabel.Location = new System.Drawing.Point(266, 190);
            this.iContrailPercentLabel.Name = "iContrailPercentLabel";
            this.iContrailPercentLabel.Size = new System.Drawing.Size(15, 13);
            this.iContrailPercentLabel.TabIndex = 50;
            this.iContrailPercentLabel.Text = "%";
            // 
            // iShowContrailsRadioButton
            // 
            this.iShowContrailsRadioButton.AutoSize = true;
            this.iShowContrailsRadioButton.Location = new System.Drawing.Point(43, 58);
            this.iShowContrailsRadioButton.Name = "iShowContrailsRadioButton";
            this.iShowContrailsRadioButton.Size = new System.Drawing.Size(94, 17);
            this.iShowContrailsRadioButton.TabIndex = 1;
            this.iShowContrailsRadioButton.TabStop = true;
            this.iShowContrailsRadioButton.Text = "&Show contrails";
            this.iShowContrailsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iContrailTransparencyLabel
            // 
            this.iContrailTransparencyLabel.Location = new System.Drawing.Point(170, 190);
            this.iContrailTransparencyLabel.Margin = new System.Windows.Forms.Padding(0);
            this.iContrailTransparencyLabel.Name = "iContrailTransparencyLabel";
            this.iContrailTransparencyLabel.Size = new System.Drawing.Size(75, 13);
            this.iContrailTransparencyLabel.TabIndex = 51;
            this.iContrailTransparencyLabel.Text = "Transparency:";
            // 
            // iContrailTransparencyTextBox
            // 
            this.iContrailTransparencyTextBox.Location = new System.Drawing.Point(246, 188);
            this.iContrailTransparencyTextBox.MaxLength = 2;
            this.iContrailTransparencyTextBox.Name = "iContrailTransparencyTextBox";
            this.iContrailTransparencyTextBox.Size = new System.Drawing.Size(20, 20);
            this.iContrailTransparencyTextBox.TabIndex = 5;
            // 
            // iHideContrailsRadioButton
            // 
            this.iHideContrailsRadioButton.AutoSize = true;
            this.iHideContrailsRadioButton.Location = new System.Drawing.Point(43, 35);
            this.iHideContrailsRadioButton.Name = "iHideContrailsRadioButton";
            this.iHideContrailsRadioButton.Size = new System.Drawing.Size(89, 17);
            this.iHideContrailsRadioButton.TabIndex = 0;
            this.iHideContrailsRadioButton.TabStop = true;
            this.iHideContrailsRadioButton.Text = "&Hide contrails";
            this.iHideContrailsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iContrailWidthTextBox
            // 
            this.iContrailWidthTextBox.Location = new System.Drawing.Point(246, 158);
            this.iContrailWidthTextBox.MaxLength = 1;
            this.iContrailWidthTextBox.Name = "iContrailWidthTextBox";
            this.iContrailWidthTextBox.Size = new System.Drawing.Size(14, 20);
            this.iContrailWidthTextBox.TabIndex = 4;
            // 
            // iContrailsColorPicker
            // 
            this.iContrailsColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iContrailsColorPicker.Context = null;
            this.iContrailsColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iContrailsColorPicker.Location = new System.Drawing.Point(246, 97);
            this.iContrailsColorPicker.Name = "iContrailsColorPicker";
            this.iContrailsColorPicker.ReadOnly = false;
            this.iContrailsColorPicker.Size = new System.Drawing.Size(92, 20);
            this.iContrailsColorPicker.TabIndex = 2;
            this.iContrailsColorPicker.Text = "White";
            this.iContrailsColorPicker.Value = System.Drawing.Color.White;
            // 
            // iContrailWidthLabel
            // 
            this.iContrailWidthLabel.Location = new System.Drawing.Point(170, 160);
            this.iContrailWidthLabel.Name = "iContrailWidthLabel";
            this.iContrailWidthLabel.Size = new System.Drawing.Size(38, 13);
            this.iContrailWidthLabel.TabIndex = 48;
            this.iContrailWidthLabel.Text = "Width:";
            // 
            // iContrailColourLabel
            // 
            this.iContrailColourLabel.Location = new System.Drawing.Point(170, 99);
            this.iContrailColourLabel.Margin = new System.Windows.Forms.Padding(0);
            this.iContrailColourLabel.Name = "iContrailColourLabel";
            this.iContrailColourLabel.Size = new System.Drawing.Size(40, 13);
            this.iContrailColourLabel.TabIndex = 47;
            this.iContrailColourLabel.Text = "Colour:";
            // 
            // iContrailSecsLabel
            // 
            this.iContrailSecsLabel.AutoSize = true;
            this.iContrailSecsLabel.Location = new System.Drawing.Point(274, 129);
            this.iContrailSecsLabel.Name = "iContrailSecsLabel";
            this.iContrailSecsLabel.Size = new System.Drawing.Size(12, 13);
            this.iContrailSecsLabel.TabIndex = 2;
            this.iContrailSecsLabel.Text = "s";
            // 
            // iContrailTimeLabel
            // 
            this.iContrailTimeLabel.Location = new System.Drawing.Point(170, 128);
            this.iContrailTimeLabel.Name = "iContrailTimeLabel";
            this.iContrailTimeLabel.Size = new System.Drawing.Size(43, 13);
            this.iContrailTimeLabel.TabIndex = 0;
            this.iContrailTimeLabel.Text = "Length:";
            // 
            // iContrailTimeTextBox
            // 
            this.iContrailTimeTextBox.Location = new System.Drawing.Point(246, 126);
            this.iContrailTimeTextBox.MaxLength = 3;
            this.iContrailTimeTextBox.Name = "iContrailTimeTextBox";
            this.iContrailTimeTextBox.Size = new System.Drawing.Size(25, 20);
            this.iContrailTimeTextBox.TabIndex = 3;
            // 
            // iLabelsTabPage
            // 
            this.iLabelsTabPage.Controls.Add(this.iRemoveItemButton);
            this.iLabelsTabPage.Controls.Add(this.iAddItemButton);
            this.iLabelsTabPage.Controls.Add(this.iPermanentLabelsRadioButton);
            this.iLabelsTabPage.Controls.Add(this.iPopupLabelsRadioButton);
            this.iLabelsTabPage.Controls.Add(this.iBoxBackGroundColorPicker);
            this.iLabelsTabPage.Controls.Add(this.iHideLabelsRadioButton);
            this.iLabelsTabPage.Controls.Add(this.iPercentSignLabel);
            this.iLabelsTabPage.Controls.Add(this.iTextSizeTextBox);
            this.iLabelsTabPage.Controls.Add(this.iLabelTransparencyTextBox);
            this.iLabelsTabPage.Controls.Add(this.iTextSizeLabel);
            this.iLabelsTabPage.Controls.Add(this.iLabelDataGridView);
            this.iLabelsTabPage.Controls.Add(this.iFieldsAvailableLabel);
            this.iLabelsTabPage.Controls.Add(this.iItemsToShowListBox);
            this.iLabelsTabPage.Controls.Add(this.iTextColourLabel);
            this.iLabelsTabPage.Controls.Add(this.iLabelTransparencyLabel);
            this.iLabelsTabPage.Controls.Add(this.iLabelTextColorPicker);
            this.iLabelsTabPage.Controls.Add(this.iDataGridHeadingLabel);
            this.iLabelsTabPage.Controls.Add(this.iShowLabelBorderCheckBox);
            this.iLabelsTabPage.Controls.Add(this.iUseLabelBkgndColourCheckBox);
            this.iLabelsTabPage.Location = new System.Drawing.Point(4, 22);
            this.iLabelsTabPage.Name = "iLabelsTabPage";
            this.iLabelsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.iLabelsTabPage.Size = new System.Drawing.Size(511, 269);
            this.iLabelsTabPage.TabIndex = 3;
            this.iLabelsTabPage.Text = "Labels";
            this.iLabelsTabPage.UseVisualStyleBackColor = true;
            // 
            // iRemoveItemButton
            // 
            this.iRemoveItemButton.Location = new System.Drawing.Point(8, 238);
            this.iRemoveItemButton.Name = "iRemoveItemButton";
            this.iRemoveItemButton.Size = new System.Drawing.Size(73, 23);
            this.iRemoveItemButton.TabIndex = 11;
            this.iRemoveItemButton.Text = "<< Remove";
            this.iRemoveItemButton.UseVisualStyleBackColor = true;
            this.iRemoveItemButton.Click += new System.EventHandler(this.OnRemoveButtonClicked);
            // 
            // iAddItemButton
            // 
            this.iAddItemButton.Location = new System.Drawing.Point(8, 213);
            this.iAddItemButton.Name = "iAddItemButton";
            this.iAddItemButton.Size = new System.Drawing.Size(73, 23);
            this.iAddItemButton.TabIndex = 10;
            this.iAddItemButton.Text = "Add >>";
            this.iAddItemButton.UseVisualStyleBackColor = true;
            this.iAddItemButton.Click += new System.EventHandler(this.OnAddButtonClicked);
            // 
            // iPermanentLabelsRadioButton
            // 
            this.iPermanentLabelsRadioButton.AutoSize = true;
            this.iPermanentLabelsRadioButton.Location = new System.Drawing.Point(190, 5);
            this.iPermanentLabelsRadioButton.Name = "iPermanentLabelsRadioButton";
            this.iPermanentLabelsRadioButton.Size = new System.Drawing.Size(76, 17);
            this.iPermanentLabelsRadioButton.TabIndex = 2;
            this.iPermanentLabelsRadioButton.TabStop = true;
            this.iPermanentLabelsRadioButton.Text = "P&ermanent";
            this.iPermanentLabelsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iPopupLabelsRadioButton
            // 
            this.iPopupLabelsRadioButton.AutoSize = true;
            this.iPopupLabelsRadioButton.Location = new System.Drawing.Point(97, 5);
            this.iPopupLabelsRadioButton.Name = "iPopupLabelsRadioButton";
            this.iPopupLabelsRadioButton.Size = new System.Drawing.Size(80, 17);
            this.iPopupLabelsRadioButton.TabIndex = 1;
            this.iPopupLabelsRadioButton.TabStop = true;
            this.iPopupLabelsRadioButton.Text = "&MouseOver";
            this.iPopupLabelsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iBoxBackGroundColorPicker
            // 
            this.iBoxBackGroundColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iBoxBackGroundColorPicker.Context = null;
            this.iBoxBackGroundColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iBoxBackGroundColorPicker.Location = new System.Drawing.Point(128, 33);
            this.iBoxBackGroundColorPicker.Name = "iBoxBackGroundColorPicker";
            this.iBoxBackGroundColorPicker.ReadOnly = false;
            this.iBoxBackGroundColorPicker.Size = new System.Drawing.Size(93, 20);
            this.iBoxBackGroundColorPicker.TabIndex = 5;
            this.iBoxBackGroundColorPicker.Text = "White";
            this.iBoxBackGroundColorPicker.Value = System.Drawing.Color.White;
            // 
            // iHideLabelsRadioButton
            // 
            this.iHideLabelsRadioButton.AutoSize = true;
            this.iHideLabelsRadioButton.Location = new System.Drawing.Point(7, 5);
            this.iHideLabelsRadioButton.Name = "iHideLabelsRadioButton";
            this.iHideLabelsRadioButton.Size = new System.Drawing.Size(84, 17);
            this.iHideLabelsRadioButton.TabIndex = 0;
            this.iHideLabelsRadioButton.TabStop = true;
            this.iHideLabelsRadioButton.Text = "&ClickToView";
            this.iHideLabelsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iPercentSignLabel
            // 
            this.iPercentSignLabel.AutoSize = true;
            this.iPercentSignLabel.Location = new System.Drawing.Point(442, 36);
            this.iPercentSignLabel.Name = "iPercentSignLabel";
            this.iPercentSignLabel.Size = new System.Drawing.Size(15, 13);
            this.iPercentSignLabel.TabIndex = 38;
            this.iPercentSignLabel.Text = "%";
            // 
            // iTextSizeTextBox
            // 
            this.iTextSizeTextBox.Location = new System.Drawing.Point(478, 5);
            this.iTextSizeTextBox.MaxLength = 3;
            this.iTextSizeTextBox.Name = "iTextSizeTextBox";
            this.iTextSizeTextBox.Size = new System.Drawing.Size(25, 20);
            this.iTextSizeTextBox.TabIndex = 4;
            // 
            // iLabelTransparencyTextBox
            // 
            this.iLabelTransparencyTextBox.Location = new System.Drawing.Point(420, 33);
            this.iLabelTransparencyTextBox.MaxLength = 2;
            this.iLabelTransparencyTextBox.Name = "iLabelTransparencyTextBox";
            this.iLabelTransparencyTextBox.Size = new System.Drawing.Size(20, 20);
            this.iLabelTransparencyTextBox.TabIndex = 7;
            // 
            // iTextSizeLabel
            // 
            this.iTextSizeLabel.AutoSize = true;
            this.iTextSizeLabel.Location = new System.Drawing.Point(423, 7);
            this.iTextSizeLabel.Name = "iTextSizeLabel";
            this.iTextSizeLabel.Size = new System.Drawing.Size(52, 13);
            this.iTextSizeLabel.TabIndex = 49;
            this.iTextSizeLabel.Text = "Text size:";
            // 
            // iLabelDataGridView
            // 
            this.iLabelDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.iLabelDataGridView.ColumnHeadersVisible = false;
            this.iLabelDataGridView.Location = new System.Drawing.Point(100, 77);
            this.iLabelDataGridView.MultiSelect = false;
            this.iLabelDataGridView.Name = "iLabelDataGridView";
            this.iLabelDataGridView.RowHeadersVisible = false;
            this.iLabelDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.iLabelDataGridView.Size = new System.Drawing.Size(360, 183);
            this.iLabelDataGridView.TabIndex = 9;
            this.iLabelDataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.OnRowPostPaint);
            this.iLabelDataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.OnCellPainting);
            this.iLabelDataGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEnter);
            // 
            // iFieldsAvailableLabel
            // 
            this.iFieldsAvailableLabel.AutoSize = true;
            this.iFieldsAvailableLabel.Location = new System.Drawing.Point(4, 61);
            this.iFieldsAvailableLabel.Name = "iFieldsAvailableLabel";
            this.iFieldsAvailableLabel.Size = new System.Drawing.Size(79, 13);
            this.iFieldsAvailableLabel.TabIndex = 48;
            this.iFieldsAvailableLabel.Text = "Fields available";
            // 
            // iItemsToShowListBox
            // 
            this.iItemsToShowListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.iItemsToShowListBox.FormattingEnabled = true;
            this.iItemsToShowListBox.Location = new System.Drawing.Point(4, 77);
            this.iItemsToShowListBox.Name = "iItemsToShowListBox";
            this.iItemsToShowListBox.Size = new System.Drawing.Size(80, 134);
            this.iItemsToShowListBox.TabIndex = 8;
            this.iItemsToShowListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
            this.iItemsToShowListBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.OnMeasureItem);
            this.iItemsToShowListBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // iTextColourLabel
            // 
            this.iTextColourLabel.AutoSize = true;
            this.iTextColourLabel.Location = new System.Drawing.Point(288, 7);
            this.iTextColourLabel.Name = "iTextColourLabel";
            this.iTextColourLabel.Size = new System.Drawing.Size(31, 13);
            this.iTextColourLabel.TabIndex = 47;
            this.iTextColourLabel.Text = "Text:";
            // 
            // iLabelTransparencyLabel
            // 
            this.iLabelTransparencyLabel.AutoSize = true;
            this.iLabelTransparencyLabel.Location = new System.Drawing.Point(317, 36);
            this.iLabelTransparencyLabel.Name = "iLabelTransparencyLabel";
            this.iLabelTransparencyLabel.Size = new System.Drawing.Size(100, 13);
            this.iLabelTransparencyLabel.TabIndex = 6;
            this.iLabelTransparencyLabel.Text = "Label transparency:";
            // 
            // iLabelTextColorPicker
            // 
            this.iLabelTextColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.iLabelTextColorPicker.Context = null;
            this.iLabelTextColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.iLabelTextColorPicker.Location = new System.Drawing.Point(322, 4);
            this.iLabelTextColorPicker.Name = "iLabelTextColorPicker";
            this.iLabelTextColorPicker.ReadOnly = false;
            this.iLabelTextColorPicker.Size = new System.Drawing.Size(93, 20);
            this.iLabelTextColorPicker.TabIndex = 3;
            this.iLabelTextColorPicker.Text = "White";
            this.iLabelTextColorPicker.Value = System.Drawing.Color.White;
            // 
            // iDataGridHeadingLabel
            // 
            this.iDataGridHeadingLabel.AutoSize = true;
            this.iDataGridHeadingLabel.Location = new System.Drawing.Point(209, 61);
            this.iDataGridHeadingLabel.Name = "iDataGridHeadingLabel";
            this.iDataGridHeadingLabel.Size = new System.Drawing.Size(142, 13);
            this.iDataGridHeadingLabel.TabIndex = 44;
            this.iDataGridHeadingLabel.Text = "Label row and column layout";
            // 
            // iShowLabelBorderCheckBox
            // 
            this.iShowLabelBorderCheckBox.AutoSize = true;
            this.iShowLabelBorderCheckBox.Location = new System.Drawing.Point(245, 35);
            this.iShowLabelBorderCheckBox.Name = "iShowLabelBorderCheckBox";
            this.iShowLabelBorderCheckBox.Size = new System.Drawing.Size(57, 17);
            this.iShowLabelBorderCheckBox.TabIndex = 7;
            this.iShowLabelBorderCheckBox.Text = "Border";
            this.iShowLabelBorderCheckBox.UseVisualStyleBackColor = true;
            // 
            // iUseLabelBkgndColourCheckBox
            // 
            this.iUseLabelBkgndColourCheckBox.AutoSize = true;
            this.iUseLabelBkgndColourCheckBox.Location = new System.Drawing.Point(7, 35);
            this.iUseLabelBkgndColourCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.iUseLabelBkgndColourCheckBox.Name = "iUseLabelBkgndColourCheckBox";
            this.iUseLabelBkgndColourCheckBox.Size = new System.Drawing.Size(119, 17);
            this.iUseLabelBkgndColourCheckBox.TabIndex = 5;
            this.iUseLabelBkgndColourCheckBox.Text = "Background colour:";
            this.iUseLabelBkgndColourCheckBox.UseVisualStyleBackColor = true;
            // 
            // iSecurityTabPage
            // 
            this.iSecurityTabPage.Controls.Add(this.iPasswordMessageLabel);
            this.iSecurityTabPage.Controls.Add(this.iPasswordCheckBox);
            this.iSecurityTabPage.Controls.Add(this.iPasswordTextBox);
            this.iSecurityTabPage.Location = new System.Drawing.Point(4, 22);
            this.iSecurityTabPage.Name = "iSecurityTabPage";
            this.iSecurityTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.iSecurityTabPage.Size = new System.Drawing.Size(511, 269);
            this.iSecurityTabPage.TabIndex = 4;
            this.iSecurityTabPage.Text = "Security";
            this.iSecurityTabPage.UseVisualStyleBackColor = true;
            // 
            // iPasswordMessageLabel
            // 
            this.iPasswordMessageLabel.Location = new System.Drawing.Point(78, 59);
            this.iPasswordMessageLabel.Name = "iPasswordMessageLabel";
            this.iPasswordMessageLabel.Size = new System.Drawing.Size(354, 52);
            this.iPasswordMessageLabel.TabIndex = 42;
            this.iPasswordMessageLabel.Text = resources.GetString("iPasswordMessageLabel.Text");
            // 
            // iPasswordCheckBox
            // 
            this.iPasswordCheckBox.AutoSize = true;
            this.iPasswordCheckBox.Location = new System.Drawing.Point(161, 146);
            this.iPasswordCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.iPasswordCheckBox.Name = "iPasswordCheckBox";
            this.iPasswordCheckBox.Size = new System.Drawing.Size(75, 17);
            this.iPasswordCheckBox.TabIndex = 39;
            this.iPasswordCheckBox.Text = "Password:";
            this.iPasswordCheckBox.UseVisualStyleBackColor = true;
            this.iPasswordCheckBox.CheckedChanged += new System.EventHandler(this.OnPasswordCheckedChanged);
            // 
            // iPasswordTextBox
            // 
            this.iPasswordTextBox.Enabled = false;
            this.iPasswordTextBox.Location = new System.Drawing.Point(238, 144);
            this.iPasswordTextBox.Name = "iPasswordTextBox";
            this.iPasswordTextBox.Size = new System.Drawing.Size(100, 20);
            this.iPasswordTextBox.TabIndex = 38;
            // 
            // iCockpitViewTabPage
            // 
            this.iCockpitViewTabPage.Controls.Add(this.iRealTimeCloudsLinkLabel);
            this.iCockpitViewTabPage.Controls.Add(this.iRealTimeCloudLayerCheckBox);
            this.iCockpitViewTabPage.Controls.Add(this.iShowCockpitViewGroupBox);
            this.iCockpitViewTabPage.Controls.Add(this.iDegreesLabel);
            this.iCockpitViewTabPage.Controls.Add(this.iHorizonOffsetTextBox);
            this.iCockpitViewTabPage.Controls.Add(this.iCockpitViewDimensionsGroupBox);
            this.iCockpitViewTabPage.Controls.Add(this.label3);
            this.iCockpitViewTabPage.Controls.Add(this.iShowDaylightControlCheckbox);
            this.iCockpitViewTabPage.Controls.Add(this.label2);
            this.iCockpitViewTabPage.Controls.Add(this.label1);
            this.iCockpitViewTabPage.Controls.Add(this.iGoogleAPILinkLabel);
            this.iCockpitViewTabPage.Controls.Add(this.iCockpitViewMessageLabel);
            this.iCockpitViewTabPage.Controls.Add(this.iGoogleAPIKeyTextBox);
            this.iCockpitViewTabPage.Controls.Add(this.iGoogleAPIKeyLabel);
            this.iCockpitViewTabPage.Location = new System.Drawing.Point(4, 22);
            this.iCockpitViewTabPage.Name = "iCockpitViewTabPage";
            this.iCockpitViewTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.iCockpitViewTabPage.Size = new System.Drawing.Size(511, 269);
            this.iCockpitViewTabPage.TabIndex = 5;
            this.iCockpitViewTabPage.Text = "Cockpit view";
            this.iCockpitViewTabPage.UseVisualStyleBackColor = true;
            // 
            // iRealTimeCloudsLinkLabel
            // 
            this.iRealTimeCloudsLinkLabel.AutoSize = true;
            this.iRealTimeCloudsLinkLabel.Location = new System.Drawing.Point(302, 245);
            this.iRealTimeCloudsLinkLabel.Name = "iRealTimeCloudsLinkLabel";
            this.iRealTimeCloudsLinkLabel.Size = new System.Drawing.Size(76, 13);
            this.iRealTimeCloudsLinkLabel.TabIndex = 5;
            this.iRealTimeCloudsLinkLabel.TabStop = true;
            this.iRealTimeCloudsLinkLabel.Text = "live-clouds.example";
            this.iRealTimeCloudsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnRealTimeCloudLinkClicked);
            // 
            // iRealTimeCloudLayerCheckBox
            // 
            this.iRealTimeCloudLayerCheckBox.AutoSize = true;
            this.iRealTimeCloudLayerCheckBox.Location = new System.Drawing.Point(161, 244);
            this.iRealTimeCloudLayerCheckBox.Name = "iRealTimeCloudLayerCheckBox";
            this.iRealTimeCloudLayerCheckBox.Size = new System.Drawing.Size(147, 17);
            this.iRealTimeCloudLayerCheckBox.TabIndex = 5;
            this.iRealTimeCloudLayerCheckBox.Text = "Real-time cloud layer from";
            this.iRealTimeCloudLayerCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowCockpitViewGroupBox
            // 
            this.iShowCockpitViewGroupBox.Controls.Add(this.iNeverShowCockpitViewRadioButton);
            this.iShowCockpitViewGroupBox.Controls.Add(this.iWhenAircraftClickedRadioButton);
            this.iShowCockpitViewGroupBox.Controls.Add(this.iFromButtonOnPhotoPanelRadioButton);
            this.iShowCockpitViewGroupBox.Location = new System.Drawing.Point(142, 83);
            this.iShowCockpitViewGroupBox.Name = "iShowCockpitViewGroupBox";
            this.iShowCockpitViewGroupBox.Size = new System.Drawing.Size(262, 74);
            this.iShowCockpitViewGroupBox.TabIndex = 1;
            this.iShowCockpitViewGroupBox.TabStop = false;
            this.iShowCockpitViewGroupBox.Text = "Show cockpit view";
            // 
            // iNeverShowCockpitViewRadioButton
            // 
            this.iNeverShowCockpitViewRadioButton.AutoSize = true;
            this.iNeverShowCockpitViewRadioButton.Location = new System.Drawing.Point(9, 54);
            this.iNeverShowCockpitViewRadioButton.Name = "iNeverShowCockpitViewRadioButton";
            this.iNeverShowCockpitViewRadioButton.Size = new System.Drawing.Size(54, 17);
            this.iNeverShowCockpitViewRadioButton.TabIndex = 2;
            this.iNeverShowCockpitViewRadioButton.TabStop = true;
            this.iNeverShowCockpitViewRadioButton.Text = "Never";
            this.iNeverShowCockpitViewRadioButton.UseVisualStyleBackColor = true;
            this.iNeverShowCockpitViewRadioButton.CheckedChanged += new System.EventHandler(this.OnNeverShowCockpitViewRadioButtonCheckedChanged);
            // 
            // iWhenAircraftClickedRadioButton
            // 
            this.iWhenAircraftClickedRadioButton.AutoSize = true;
            this.iWhenAircraftClickedRadioButton.Location = new System.Drawing.Point(9, 34);
            this.iWhenAircraftClickedRadioButton.Name = "iWhenAircraftClickedRadioButton";
            this.iWhenAircraftClickedRadioButton.Size = new System.Drawing.Size(166, 17);
            this.iWhenAircraftClickedRadioButton.TabIndex = 1;
            this.iWhenAircraftClickedRadioButton.TabStop = true;
            this.iWhenAircraftClickedRadioButton.Text = "When an aircraft is clicked on";
            this.iWhenAircraftClickedRadioButton.UseVisualStyleBackColor = true;
            this.iWhenAircraftClickedRadioButton.CheckedChanged += new System.EventHandler(this.OnWhenAircraftClickedRadioButtonCheckedChanged);
            // 
            // iFromButtonOnPhotoPanelRadioButton
            // 
            this.iFromButtonOnPhotoPanelRadioButton.AutoSize = true;
            this.iFromButtonOnPhotoPanelRadioButton.Location = new System.Drawing.Point(9, 15);
            this.iFromButtonOnPhotoPanelRadioButton.Name = "iFromButtonOnPhotoPanelRadioButton";
            this.iFromButtonOnPhotoPanelRadioButton.Size = new System.Drawing.Size(218, 17);
            this.iFromButtonOnPhotoPanelRadioButton.TabIndex = 0;
            this.iFromButtonOnPhotoPanelRadioButton.TabStop = true;
            this.iFromButtonOnPhotoPanelRadioButton.Text = "From a button on photo information panel";
            this.iFromButtonOnPhotoPanelRadioButton.UseVisualStyleBackColor = true;
            this.iFromButtonOnPhotoPanelRadioButton.CheckedChanged += new System.EventHandler(this.OnFromButtonOnPhotoPanelRadioButtonCheckedChanged);
            // 
            // iDegreesLabel
            // 
            this.iDegreesLabel.AutoSize = true;
            this.iDegreesLabel.Location = new System.Drawing.Point(289, 200);
            this.iDegreesLabel.Name = "iDegreesLabel";
            this.iDegreesLabel.Size = new System.Drawing.Size(155, 13);
            this.iDegreesLabel.TabIndex = 16;
            this.iDegreesLabel.Text = "degrees (-ve = down, +ve = up)";
            // 
            // iHorizonOffsetTextBox
            // 
            this.iHorizonOffsetTextBox.Location = new System.Drawing.Point(249, 197);
            this.iHorizonOffsetTextBox.MaxLength = 6;
            this.iHorizonOffsetTextBox.Name = "iHorizonOffsetTextBox";
            this.iHorizonOffsetTextBox.Size = new System.Drawing.Size(38, 20);
            this.iHorizonOffsetTextBox.TabIndex = 3;
            // 
            // iCockpitViewDimensionsGroupBox
            // 
            this.iCockpitViewDimensionsGroupBox.Controls.Add(this.iCockpitViewWidthLabel);
            this.iCockpitViewDimensionsGroupBox.Controls.Add(this.iCockpitViewWidthTextBox);
            this.iCockpitViewDimensionsGroupBox.Controls.Add(this.iCockpitViewHeightTextBox);
            this.iCockpitViewDimensionsGroupBox.Controls.Add(this.iCockpitViewHeightLabel);
            this.iCockpitViewDimensionsGroupBox.Location = new System.Drawing.Point(142, 158);
            this.iCockpitViewDimensionsGroupBox.Name = "iCockpitViewDimensionsGroupBox";
            this.iCockpitViewDimensionsGroupBox.Size = new System.Drawing.Size(262, 36);
            this.iCockpitViewDimensionsGroupBox.TabIndex = 2;
            this.iCockpitViewDimensionsGroupBox.TabStop = false;
            this.iCockpitViewDimensionsGroupBox.Text = "Cockpit view dimensions";
            // 
            // iCockpitViewWidthLabel
            // 
            this.iCockpitViewWidthLabel.AutoSize = true;
            this.iCockpitViewWidthLabel.Location = new System.Drawing.Point(8, 16);
            this.iCockpitViewWidthLabel.Name = "iCockpitViewWidthLabel";
            this.iCockpitViewWidthLabel.Size = new System.Drawing.Size(78, 13);
            this.iCockpitViewWidthLabel.TabIndex = 10;
            this.iCockpitViewWidthLabel.Text = "Width in pixels:";
            // 
            // iCockpitViewWidthTextBox
            // 
            this.iCockpitViewWidthTextBox.Location = new System.Drawing.Point(92, 13);
            this.iCockpitViewWidthTextBox.MaxLength = 4;
            this.iCockpitViewWidthTextBox.Name = "iCockpitViewWidthTextBox";
            this.iCockpitViewWidthTextBox.Size = new System.Drawing.Size(32, 20);
            this.iCockpitViewWidthTextBox.TabIndex = 0;
            // 
            // iCockpitViewHeightTextBox
            // 
            this.iCockpitViewHeightTextBox.Location = new System.Drawing.Point(219, 13);
            this.iCockpitViewHeightTextBox.MaxLength = 4;
            this.iCockpitViewHeightTextBox.Name = "iCockpitViewHeightTextBox";
            this.iCockpitViewHeightTextBox.Size = new System.Drawing.Size(32, 20);
            this.iCockpitViewHeightTextBox.TabIndex = 1;
            // 
            // iCockpitViewHeightLabel
            // 
            this.iCockpitViewHeightLabel.AutoSize = true;
            this.iCockpitViewHeightLabel.Location = new System.Drawing.Point(135, 16);
            this.iCockpitViewHeightLabel.Name = "iCockpitViewHeightLabel";
            this.iCockpitViewHeightLabel.Size = new System.Drawing.Size(81, 13);
            this.iCockpitViewHeightLabel.TabIndex = 12;
            this.iCockpitViewHeightLabel.Text = "Height in pixels:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(158, 200);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Horizon tilt offset:";
            // 
            // iShowDaylightControlCheckbox
            // 
            this.iShowDaylightControlCheckbox.AutoSize = true;
            this.iShowDaylightControlCheckbox.Location = new System.Drawing.Point(161, 221);
            this.iShowDaylightControlCheckbox.Name = "iShowDaylightControlCheckbox";
            this.iShowDaylightControlCheckbox.Size = new System.Drawing.Size(227, 17);
            this.iShowDaylightControlCheckbox.TabIndex = 4;
            this.iShowDaylightControlCheckbox.Text = "&Set cockpit view daylight by computer time";
            this.iShowDaylightControlCheckbox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(109, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(316, 14);
            this.label2.TabIndex = 1;
            this.label2.Text = "Leave the key unchanged if you intend to run locally.";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 18);
            this.label1.TabIndex = 8;
            this.label1.Text = "and enter it below.";
            // 
            // iGoogleAPILinkLabel
            // 
            this.iGoogleAPILinkLabel.AutoSize = true;
            this.iGoogleAPILinkLabel.Location = new System.Drawing.Point(448, 14);
            this.iGoogleAPILinkLabel.Name = "iGoogleAPILinkLabel";
            this.iGoogleAPILinkLabel.Size = new System.Drawing.Size(28, 13);
            this.iGoogleAPILinkLabel.TabIndex = 0;
            this.iGoogleAPILinkLabel.TabStop = true;
            this.iGoogleAPILinkLabel.Text = "here";
            this.iGoogleAPILinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnGetApiKeyLinkClicked);
            // 
            // iCockpitViewMessageLabel
            // 
            this.iCockpitViewMessageLabel.Location = new System.Drawing.Point(17, 2);
            this.iCockpitViewMessageLabel.Name = "iCockpitViewMessageLabel";
            this.iCockpitViewMessageLabel.Size = new System.Drawing.Size(477, 44);
            this.iCockpitViewMessageLabel.TabIndex = 0;
            this.iCockpitViewMessageLabel.Text = "The cockpit view uses version 2 of Google Maps and as such requires a special API key if it is to be broadcast as part of a website. If you intend to do this then you should obtain your own key ";
            // 
            // iGoogleAPIKeyTextBox
            // 
            this.iGoogleAPIKeyTextBox.Location = new System.Drawing.Point(8, 61);
            this.iGoogleAPIKeyTextBox.Name = "iGoogleAPIKeyTextBox";
            this.iGoogleAPIKeyTextBox.Size = new System.Drawing.Size(493, 20);
            this.iGoogleAPIKeyTextBox.TabIndex = 0;
            // 
            // iGoogleAPIKeyLabel
            // 
            this.iGoogleAPIKeyLabel.AutoSize = true;
            this.iGoogleAPIKeyLabel.Location = new System.Drawing.Point(214, 45);
            this.iGoogleAPIKeyLabel.Name = "iGoogleAPIKeyLabel";
            this.iGoogleAPIKeyLabel.Size = new System.Drawing.Size(82, 13);
            this.iGoogleAPIKeyLabel.TabIndex = 0;
            this.iGoogleAPIKeyLabel.Text = "Google API Key";
            // 
            // iResetToDefaultsButton
            // 
            this.iResetToDefaultsButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iResetToDefaultsButton.Location = new System.Drawing.Point(409, 298);
            this.iResetToDefaultsButton.Name = "iResetToDefaultsButton";
            this.iResetToDefaultsButton.Size = new System.Drawing.Size(96, 23);
            this.iResetToDefaultsButton.TabIndex = 11;
            this.iResetToDefaultsButton.Text = "Reset to defaults";
            this.iResetToDefaultsButton.UseVisualStyleBackColor = true;
            this.iResetToDefaultsButton.Click += new System.EventHandler(this.OnRestoreDefaultsButtonClicked);
            // 
            // iEnableGoogleMapsCheckBox
            // 
            this.iEnableGoogleMapsCheckBox.AutoSize = true;
            this.iEnableGoogleMapsCheckBox.Location = new System.Drawing.Point(165, 300);
            this.iEnableGoogleMapsCheckBox.Name = "iEnableGoogleMapsCheckBox";
            this.iEnableGoogleMapsCheckBox.Size = new System.Drawing.Size(187, 17);
            this.iEnableGoogleMapsCheckBox.TabIndex = 12;
            this.iEnableGoogleMapsCheckBox.Text = "&Enable Google Map output on exit";
            this.iEnableGoogleMapsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iCancelButton
            // 
            this.iCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancelButton.Location = new System.Drawing.Point(267, 319);
            this.iCancelButton.Name = "iCancelButton";
            this.iCancelButton.Size = new System.Drawing.Size(75, 23);
            this.iCancelButton.TabIndex = 14;
            this.iCancelButton.Text = "&Cancel";
            this.iCancelButton.UseVisualStyleBackColor = true;
            this.iCancelButton.Click += new System.EventHandler(this.OnCancelButtonClicked);
            // 
            // iOKButton
            // 
            this.iOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iOKButton.Location = new System.Drawing.Point(175, 319);
            this.iOKButton.Name = "iOKButton";
            this.iOKButton.Size = new System.Drawing.Size(75, 23);
            this.iOKButton.TabIndex = 13;
            this.iOKButton.Text = "&OK";
            this.iOKButton.UseVisualStyleBackColor = true;
            this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClicked);
            // 
            // GoogleMapOptionsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 354);
            this.Controls.Add(this.iEnableGoogleMapsCheckBox);
            this.Controls.Add(this.iCancelButton);
            this.Controls.Add(this.iOKButton);
            this.Controls.Add(this.iResetToDefaultsButton);
            this.Controls.Add(this.iOptionsTabControl);
            this.Name = "GoogleMapOptionsDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Google Map Options";
            this.Load += new System.EventHandler(this.OnDialogLoad);
            this.iOptionsTabControl.ResumeLayout(false);
            this.iGeneralTabPage.ResumeLayout(false);
            this.iGeneralTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iUpdateFrequencyNumericUpDown)).EndInit();
            this.iHomeLocationGroupBox.ResumeLayout(false);
            this.iHomeLocationGroupBox.PerformLayout();
            this.iAircrftColoursTabPage.ResumeLayout(false);
            this.iAircrftColoursTabPage.PerformLayout();
            this.iContrailsTabPage.ResumeLayout(false);
            this.iContrailsTabPage.PerformLayout();
            this.iLabelsTabPage.ResumeLayout(false);
            this.iLabelsTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iLabelDataGridView)).EndInit();
            this.iSecurityTabPage.ResumeLayout(false);
            this.iSecurityTabPage.PerformLayout();
            this.iCockpitViewTabPage.ResumeLayout(false);
            this.iCockpitViewTabPage.PerformLayout();
            this.iShowCockpitViewGroupBox.ResumeLayout(false);
            this.iShowCockpitViewGroupBox.PerformLayout();
            this.iCockpitViewDimensionsGroupBox.ResumeLayout(false);
            this.iCockpitViewDimensionsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl iOptionsTabControl;
        private System.Windows.Forms.TabPage iGeneralTabPage;
        private System.Windows.Forms.TabPage iAircrftColoursTabPage;
        private System.Windows.Forms.TabPage iContrailsTabPage;
        private System.Windows.Forms.TabPage iLabelsTabPage;
        private System.Windows.Forms.TabPage iSecurityTabPage;
        private System.Windows.Forms.Label iFeetLabel;
        private System.Windows.Forms.TextBox iTransitionAltTextBox;
        private System.Windows.Forms.Label iTransitionLabel;
        private Com.Windows.Forms.ColorPicker iLevelColorPicker;
        private System.Windows.Forms.Label iWhenDescendingLabel;
        private System.Windows.Forms.Label iInLevelFlightLabel;
        private Com.Windows.Forms.ColorPicker iDescendingColorPicker;
        private System.Windows.Forms.Label iWhenAscendingLabel;
        private Com.Windows.Forms.ColorPicker iAscendingColorPicker;
        private System.Windows.Forms.RadioButton iShowContrailsRadioButton;
        private System.Windows.Forms.RadioButton iHideContrailsRadioButton;
        private System.Windows.Forms.Label iContrailPercentLabel;
        private System.Windows.Forms.Label iContrailTransparencyLabel;
        private System.Windows.Forms.TextBox iContrailTransparencyTextBox;
        private System.Windows.Forms.TextBox iContrailWidthTextBox;
        private System.Windows.Forms.Label iContrailWidthLabel;
        private System.Windows.Forms.Label iContrailColourLabel;
        private Com.Windows.Forms.ColorPicker iContrailsColorPicker;
        private System.Windows.Forms.Label iContrailSecsLabel;
        private System.Windows.Forms.TextBox iContrailTimeTextBox;
        private System.Windows.Forms.Label iContrailTimeLabel;
        private System.Windows.Forms.RadioButton iPermanentLabelsRadioButton;
        private System.Windows.Forms.RadioButton iPopupLabelsRadioButton;
        private System.Windows.Forms.RadioButton iHideLabelsRadioButton;
        private System.Windows.Forms.TextBox iTextSizeTextBox;
        private System.Windows.Forms.Label iTextSizeLabel;
        private System.Windows.Forms.Label iFieldsAvailableLabel;
        private System.Windows.Forms.Label iTextColourLabel;
        private Com.Windows.Forms.ColorPicker iLabelTextColorPicker;
        private Com.Windows.Forms.ColorPicker iBoxBackGroundColorPicker;
        private System.Windows.Forms.CheckBox iUseLabelBkgndColourCheckBox;
        private System.Windows.Forms.CheckBox iShowLabelBorderCheckBox;
        private System.Windows.Forms.Label iDataGridHeadingLabel;
        private System.Windows.Forms.Label iLabelTransparencyLabel;
        private System.Windows.Forms.ListBox iItemsToShowListBox;
        private System.Windows.Forms.Button iRemoveItemButton;
        private System.Windows.Forms.DataGridView iLabelDataGridView;
        private System.Windows.Forms.Button iAddItemButton;
        private System.Windows.Forms.TextBox iLabelTransparencyTextBox;
        private System.Windows.Forms.Label iPercentSignLabel;
        private System.Windows.Forms.CheckBox iPasswordCheckBox;
        private System.Windows.Forms.TextBox iPasswordTextBox;
        private System.Windows.Forms.Label iUpdFreqSLabel;
        private System.Windows.Forms.Label iUpdateFreqLablel;
        private System.Windows.Forms.NumericUpDown iUpdateFrequencyNumericUpDown;
        private System.Windows.Forms.Button iResetToDefaultsButton;
        private System.Windows.Forms.CheckBox iEnableGoogleMapsCheckBox;
        private System.Windows.Forms.Button iCancelButton;
        private System.Windows.Forms.Button iOKButton;
        private System.Windows.Forms.CheckBox iInterpolatePositionsCheckBox;
        private System.Windows.Forms.TabPage iCockpitViewTabPage;
        private System.Windows.Forms.TextBox iGoogleAPIKeyTextBox;
        private System.Windows.Forms.Label iGoogleAPIKeyLabel;
        private System.Windows.Forms.GroupBox iHomeLocationGroupBox;
        private System.Windows.Forms.Label iLongitudeLabel;
        private System.Windows.Forms.Label iLatitudeLabel;
        private System.Windows.Forms.TextBox iHomeLatitudeTextBox;
        private System.Windows.Forms.TextBox iHomeLongitudeTextBox;
        private System.Windows.Forms.Label iCockpitViewMessageLabel;
        private System.Windows.Forms.Label iPasswordMessageLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel iGoogleAPILinkLabel;
        private System.Windows.Forms.CheckBox iHideZoomPanControlCheckBox;
        private System.Windows.Forms.ComboBox iInitialMapTypeComboBox;
        private System.Windows.Forms.Label iInitialMapTypeLabel;
        private System.Windows.Forms.CheckBox iHideMapScaleCheckBox;
        private System.Windows.Forms.TextBox iCockpitViewHeightTextBox;
        private System.Windows.Forms.Label iCockpitViewHeightLabel;
        private System.Windows.Forms.TextBox iCockpitViewWidthTextBox;
        private System.Windows.Forms.Label iCockpitViewWidthLabel;
        private System.Windows.Forms.CheckBox iShowDaylightControlCheckbox;
        private System.Windows.Forms.GroupBox iCockpitViewDimensionsGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label iDegreesLabel;
        private System.Windows.Forms.TextBox iHorizonOffsetTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox iShowCockpitViewGroupBox;
        private System.Windows.Forms.RadioButton iNeverShowCockpitViewRadioButton;
        private System.Windows.Forms.RadioButton iWhenAircraftClickedRadioButton;
        private System.Windows.Forms.RadioButton iFromButtonOnPhotoPanelRadioButton;
        private System.Windows.Forms.CheckBox iRealTimeCloudLayerCheckBox;
        private System.Windows.Forms.LinkLabel iRealTimeCloudsLinkLabel;
    }
}
