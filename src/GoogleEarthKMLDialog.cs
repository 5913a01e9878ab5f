namespace SquawkBox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Diagnostics;
    using static SquawkBox.GoogleEarthKML;

    public class GoogleEarthKMLDialog : DialogCommon
    {
        #region Constants

        /// <summary>
        /// These are column indices in the order of Columns.AddRange. The header-click sort
        /// switches on them, so they must change together with that order. The checkbox columns 6
        /// and 7 have no constant.
        /// </summary>
        const int KFlightID = 0;
        const int KAircraftRegistration = 1;
        const int KStatusText = 2;
        const int KAcquisitionDateTime = 3;
        const int KCurrentAltitude = 4;
        const int KAverageAltitude = 5;

        /// <summary>
        /// The filter compares iFilterItemsComboBox.Text against these strings, so each entry and
        /// its branch in OnApplyFilterButtonClicked must use the identical text.
        /// </summary>
        const string KFlightIDTxt = "Flight ID";
        const string KAircraftRegTxt = "Aircraft Reg.";
        const string KStatusTxt = "Status";
        const string KDetectTimeTxt = "Acquisition Time";
        const string KAltitudeTxt = "Altitude";
        const string KAvAltitudeTxt = "Average Altitude";

        /// <summary>
        /// These are offered by OnFilterFieldSelectedIndexChanged and matched by their text in
        /// OnApplyFilterButtonClicked.
        /// </summary>
        const string KBeginsWithTxt = "begins with";
        const string KEndsWithTxt = "ends with";
        const string KIsTxt = "is";
        const string KBeforeMinsTxt = "mins. ago <=";
        const string KAfterMinsTxt = "mins. ago >=";
        const string KBeforeHoursTxt = "hours ago <=";
        const string KAfterHoursTxt = "hours ago >=";

        /// <summary>
        /// What to do with the data on saving. Options are as follows;
        /// o You can do nothing and leave the data as is.
        /// o Delete all flights on saving.
        /// o Delete only those flights just saved (i.e. have had 'Save' check box checked).
        /// </summary>
        public enum ProcessAction
        {
            LeaveData,
            DeleteSavedFlights,
            DeleteAllFlights
        }

        /// <summary>
        /// Bits (if set) representing what to display.
        /// </summary>
        [Flags] public enum DisplayOptions
        {
            /// <summary>
            /// Each option is its own bit. OnOKButtonClicked rewrites only the seven bits this
            /// dialog has controls for, so the Live bits come back exactly as the caller set them.
            /// </summary>
            ShowFlightPaths = 0x01,
            ShowLiveFlightPaths = 0x02,
            ShowFlightLevels = 0x04,
            ShowLiveFlightLevels = 0x08,
            ShowAircraftReg = 0x10,
            ShowLiveAircraftReg = 0x20,
            UseVORFullName = 0x40,
            UseVORAbbreviation = 0x80,
            ShowAircraftRoute = 0x0100,
            ShowLiveAircraftRoute = 0x0200,
            ShowAircraftType = 0x0400,
            ShowLiveAircraftType = 0x0800
        }
        #endregion

        #region Data Members

        private System.ComponentModel.IContainer components;
        System.Windows.Forms.Button iOKButton;
        System.Windows.Forms.Button iCancelButton;
        System.Windows.Forms.Label iFilenameLabel;
        System.Windows.Forms.TextBox iFilenameTextBox;
        System.Windows.Forms.DataGridView iFlightsDataGridView;
        System.Windows.Forms.Button iToggleExtrudeButton;
        System.Windows.Forms.Button iToggleSaveFlightButton;
        System.Windows.Forms.BindingSource iFlightDataGridBindingSource;
        System.Windows.Forms.Button iAutoExtrudeButton;
        private String iFilenameForSavingData = string.Empty;
        public SquawkForm iParentForm;
        private Label iFlightCountLabel;

        private enum SortOrder
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// This holds the direction last applied to each column; SortColumnsOnColumn applies the
        /// opposite direction and stores it.
        /// </summary>
        private SortOrder[] iColumnSortDirections;
        /// used to display the information on the data grid.
        BindingList<KMLFlight> iMyFlights;
        GroupBox iOnSavingGroupBox;
        private RadioButton iDeleteAllFlightsRadioButton;
        private RadioButton iDeleteSavedFlightsRadioButton;
        private RadioButton iLeaveDataUnchangedRadioButton;
        private Label iTimeDataAvailableForLabel;
        private DataGridViewTextBoxColumn flightNumberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn iAircraftRegistration;
        private DataGridViewTextBoxColumn iStatusColumn;
        private DataGridViewTextBoxColumn detectionDateTimeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn iCurrentAltitudeColumn;
        private DataGridViewTextBoxColumn iAverageAltitudeColumn;
        private DataGridViewCheckBoxColumn iExtrudeDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn saveFlightDataGridViewCheckBoxColumn;
        private bool iSetForAnimatedFlightPaths;
        private CheckBox iShowFlightPathsCheckBox;
        iVORPanel iVORPanel;
        SigPointPanel iSigPointPanel;
        private CheckBox iShowFlightLevelsCheckBox;
        private CheckBox iShowAircraftRegistrationsCheckBox;
        private GroupBox iShowGroupBox;
        private Button iApplyFilterButton;
        private GroupBox iFilterGroupBox;
        private TextBox iFilterTextBox;
        private ComboBox iFilterItemsComboBox;
        private ComboBox iRelationshipComboBox;
        private RadioButton iFilterHideRadioButton;
        private RadioButton iFilterShowRadioButton;
        private CheckBox iShowAircraftRoutesCheckBox;
        private CheckBox iShowAircraftTypesCheckBox;
        private ProcessAction iProcessAction;
        private DisplayOptions iDisplayOptions;

        #endregion

        #region Creation, Disposal, Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.iOKButton = new System.Windows.Forms.Button();
            this.iCancelButton = new System.Windows.Forms.Button();
            this.iFilenameLabel = new System.Windows.Forms.Label();
            this.iFilenameTextBox = new System.Windows.Forms.TextBox();
            this.iFlightsDataGridView = new System.Windows.Forms.DataGridView();
            this.flightNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iAircraftRegistration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detectionDateTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iCurrentAltitudeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iAverageAltitudeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iExtrudeDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.saveFlightDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.iFlightDataGridBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.iToggleExtrudeButton = new System.Windows.Forms.Button();
            this.iToggleSaveFlightButton = new System.Windows.Forms.Button();
            this.iAutoExtrudeButton = new System.Windows.Forms.Button();
            this.iFlightCountLabel = new System.Windows.Forms.Label();
            this.iOnSavingGroupBox = new System.Windows.Forms.GroupBox();
            this.iDeleteAllFlightsRadioButton = new System.Windows.Forms.RadioButton();
            this.iDeleteSavedFlightsRadioButton = new System.Windows.Forms.RadioButton();
            this.iLeaveDataUnchangedRadioButton = new System.Windows.Forms.RadioButton();
            this.iTimeDataAvailableForLabel = new System.Windows.Forms.Label();
            this.iShowFlightPathsCheckBox = new System.Windows.Forms.CheckBox();
            this.iVORPanel = new SquawkBox.iVORPanel();
            this.iSigPointPanel = new SquawkBox.SigPointPanel();
            this.iShowFlightLevelsCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowAircraftRegistrationsCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowGroupBox = new System.Windows.Forms.GroupBox();
            this.iApplyFilterButton = new System.Windows.Forms.Button();
            this.iFilterGroupBox = new System.Windows.Forms.GroupBox();
            this.iFilterHideRadioButton = new System.Windows.Forms.RadioButton();
            this.iFilterShowRadioButton = new System.Windows.Forms.RadioButton();
            this.iFilterItemsComboBox = new System.Windows.Forms.ComboBox();
            this.iRelationshipComboBox = new System.Windows.Forms.ComboBox();
            this.iFilterTextBox = new System.Windows.Forms.TextBox();
            this.iShowAircraftRoutesCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowAircraftTypesCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.iFlightsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iFlightDataGridBindingSource)).BeginInit();
            this.iOnSavingGroupBox.SuspendLayout();
            this.iShowGroupBox.SuspendLayout();
            this.iFilterGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // iOKButton
            // 
            this.iOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iOKButton.Location = new System.Drawing.Point(275, 510);
            this.iOKButton.Name = "iOKButton";
            this.iOKButton.Size = new System.Drawing.Size(75, 23);
            this.iOKButton.TabIndex = 12;
            this.iOKButton.Text = "Sa&ve";
            this.iOKButton.UseVisualStyleBackColor = true;
            this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClicked);
            // 
            // iCancelButton
            // 
            this.iCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancelButton.Location = new System.Drawing.Point(386, 510);
            this.iCancelButton.Name = "iCancelButton";
            this.iCancelButton.Size = new System.Drawing.Size(75, 23);
            this.iCancelButton.TabIndex = 13;
            this.iCancelButton.Text = "&Cancel";
            this.iCancelButton.UseVisualStyleBackColor = true;
            // 
            // iFilenameLabel
            // 
            this.iFilenameLabel.AutoSize = true;
            this.iFilenameLabel.Location = new System.Drawing.Point(11, 15);
            this.iFilenameLabel.Name = "iFilenameLabel";
            this.iFilenameLabel.Size = new System.Drawing.Size(52, 13);
            this.iFilenameLabel.TabIndex = 0;
            this.iFilenameLabel.Text = "Filename:";
            // 
            // iFilenameTextBox
            // 
            this.iFilenameTextBox.Location = new System.Drawing.Point(65, 12);
            this.iFilenameTextBox.Name = "iFilenameTextBox";
            this.iFilenameTextBox.Size = new System.Drawing.Size(411, 20);
            this.iFilenameTextBox.TabIndex = 0;
            // 
            // iFlightsDataGridView
            // 
            this.iFlightsDataGridView.AllowUserToAddRows = false;
            this.iFlightsDataGridView.AllowUserToDeleteRows = false;
            this.iFlightsDataGridView.AllowUserToOrderColumns = true;
            this.iFlightsDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iFlightsDataGridView.AutoGenerateColumns = false;
            this.iFlightsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.iFlightsDataGridView.BackgroundColor = System.Drawing.SystemColors.ActiveBorder;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.iFlightsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.iFlightsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.iFlightsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.flightNumberDataGridViewTextBoxColumn,
            this.iAircraftRegistration,
            this.iStatusColumn,
            this.detectionDateTimeDataGridViewTextBoxColumn,
            this.iCurrentAltitudeColumn,
            this.iAverageAltitudeColumn,
            this.iExtrudeDataGridViewCheckBoxColumn,
            this.saveFlightDataGridViewCheckBoxColumn});
            this.iFlightsDataGridView.DataSource = this.iFlightDataGridBindingSource;
            this.iFlightsDataGridView.Location = new System.Drawing.Point(13, 138);
            this.iFlightsDataGridView.MultiSelect = false;
            this.iFlightsDataGridView.Name = "iFlightsDataGridView";
            this.iFlightsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.iFlightsDataGridView.ShowEditingIcon = false;
            this.iFlightsDataGridView.Size = new System.Drawing.Size(711, 285);
            this.iFlightsDataGridView.TabIndex = 4;
            this.iFlightsDataGridView.VirtualMode = true;
            this.iFlightsDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnColumnHeaderMouseClick);
            this.iFlightsDataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.OnCellValueNeeded);
            // 
            // flightNumberDataGridViewTextBoxColumn
            // 
            this.flightNumberDataGridViewTextBoxColumn.DataPropertyName = "FlightNumber";
            this.flightNumberDataGridViewTextBoxColumn.FillWeight = 80F;
            this.flightNumberDataGridViewTextBoxColumn.HeaderText = KFlightIDTxt;
            this.flightNumberDataGridViewTextBoxColumn.Name = "flightNumberDataGridViewTextBoxColumn";
            this.flightNumberDataGridViewTextBoxColumn.ReadOnly = true;
            this.flightNumberDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.flightNumberDataGridViewTextBoxColumn.Width = 66;
            // 
            // iAircraftRegistration
            // 
            this.iAircraftRegistration.DataPropertyName = "AircraftRegistration";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.iAircraftRegistration.DefaultCellStyle = dataGridViewCellStyle2;
            this.iAircraftRegistration.FillWeight = 50F;
            this.iAircraftRegistration.HeaderText = KAircraftRegTxt;
            this.iAircraftRegistration.Name = "iAircraftRegistration";
            this.iAircraftRegistration.ReadOnly = true;
            this.iAircraftRegistration.Width = 84;
            // 
            // iStatusColumn
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.iStatusColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.iStatusColumn.HeaderText = KStatusTxt;
            this.iStatusColumn.MinimumWidth = 85;
            this.iStatusColumn.Name = "iStatusColumn";
            this.iStatusColumn.ReadOnly = true;
            this.iStatusColumn.Width = 85;
            // 
            // detectionDateTimeDataGridViewTextBoxColumn
            // 
            this.detectionDateTimeDataGridViewTextBoxColumn.DataPropertyName = "DetectionDateTime";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.detectionDateTimeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.detectionDateTimeDataGridViewTextBoxColumn.HeaderText = "Acquisition";
            this.detectionDateTimeDataGridViewTextBoxColumn.MinimumWidth = 120;
            this.detectionDateTimeDataGridViewTextBoxColumn.Name = "detectionDateTimeDataGridViewTextBoxColumn";
            this.detectionDateTimeDataGridViewTextBoxColumn.ReadOnly = true;
            this.detectionDateTimeDataGridViewTextBoxColumn.Width = 120;
            // 
            // iCurrentAltitudeColumn
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.iCurrentAltitudeColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.iCurrentAltitudeColumn.FillWeight = 60F;
            this.iCurrentAltitudeColumn.HeaderText = "Current Altitude(ft)";
            this.iCurrentAltitudeColumn.Name = "iCurrentAltitudeColumn";
            this.iCurrentAltitudeColumn.ReadOnly = true;
            this.iCurrentAltitudeColumn.Width = 106;
            // 
            // iAverageAltitudeColumn
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.iAverageAltitudeColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.iAverageAltitudeColumn.FillWeight = 60F;
            this.iAverageAltitudeColumn.HeaderText = KAvAltitudeTxt;
            this.iAverageAltitudeColumn.Name = "iAverageAltitudeColumn";
            this.iAverageAltitudeColumn.ReadOnly = true;
            this.iAverageAltitudeColumn.Width = 101;
            // 
            // iExtrudeDataGridViewCheckBoxColumn
            // 
            this.iExtrudeDataGridViewCheckBoxColumn.DataPropertyName = "Extrude";
            this.iExtrudeDataGridViewCheckBoxColumn.HeaderText = "Extrude";
            this.iExtrudeDataGridViewCheckBoxColumn.Name = "iExtrudeDataGridViewCheckBoxColumn";
            this.iExtrudeDataGridViewCheckBoxColumn.Width = 49;
            // 
            // saveFlightDataGridViewCheckBoxColumn
            // 
            this.saveFlightDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.saveFlightDataGridViewCheckBoxColumn.DataPropertyName = "SaveFlight";
            this.saveFlightDataGridViewCheckBoxColumn.HeaderText = "Save Flight";
            this.saveFlightDataGridViewCheckBoxColumn.Name = "saveFlightDataGridViewCheckBoxColumn";
            // 
            // iFlightDataGridBindingSource
            // 
            this.iFlightDataGridBindingSource.DataMember = "MyFlights";
            this.iFlightDataGridBindingSource.DataSource = typeof(SquawkBox.GoogleEarthKMLDialog);
            // 
            // iToggleExtrudeButton
            // 
            this.iToggleExtrudeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iToggleExtrudeButton.Location = new System.Drawing.Point(614, 436);
            this.iToggleExtrudeButton.Name = "iToggleExtrudeButton";
            this.iToggleExtrudeButton.Size = new System.Drawing.Size(55, 37);
            this.iToggleExtrudeButton.TabIndex = 8;
            this.iToggleExtrudeButton.Text = "&Toggle Extrude";
            this.iToggleExtrudeButton.UseVisualStyleBackColor = true;
            this.iToggleExtrudeButton.Click += new System.EventHandler(this.OnToggleExtrudeClicked);
            // 
            // iToggleSaveFlightButton
            // 
            this.iToggleSaveFlightButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iToggleSaveFlightButton.Location = new System.Drawing.Point(675, 436);
            this.iToggleSaveFlightButton.Name = "iToggleSaveFlightButton";
            this.iToggleSaveFlightButton.Size = new System.Drawing.Size(49, 37);
            this.iToggleSaveFlightButton.TabIndex = 9;
            this.iToggleSaveFlightButton.Text = "Toggle &Save";
            this.iToggleSaveFlightButton.UseVisualStyleBackColor = true;
            this.iToggleSaveFlightButton.Click += new System.EventHandler(this.OnToggleSaveClicked);
            // 
            // iAutoExtrudeButton
            // 
            this.iAutoExtrudeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iAutoExtrudeButton.Location = new System.Drawing.Point(614, 478);
            this.iAutoExtrudeButton.Name = "iAutoExtrudeButton";
            this.iAutoExtrudeButton.Size = new System.Drawing.Size(54, 36);
            this.iAutoExtrudeButton.TabIndex = 11;
            this.iAutoExtrudeButton.Text = "Auto &Extrude";
            this.iAutoExtrudeButton.UseVisualStyleBackColor = true;
            this.iAutoExtrudeButton.Click += new System.EventHandler(this.OnAutoExtrudeClicked);
            // 
            // iFlightCountLabel
            // 
            this.iFlightCountLabel.Location = new System.Drawing.Point(482, 8);
            this.iFlightCountLabel.Name = "iFlightCountLabel";
            this.iFlightCountLabel.Size = new System.Drawing.Size(242, 13);
            this.iFlightCountLabel.TabIndex = 10;
            this.iFlightCountLabel.Text = "No. of flights available:";
            this.iFlightCountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // iOnSavingGroupBox
            // 
            this.iOnSavingGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iOnSavingGroupBox.Controls.Add(this.iDeleteAllFlightsRadioButton);
            this.iOnSavingGroupBox.Controls.Add(this.iDeleteSavedFlightsRadioButton);
            this.iOnSavingGroupBox.Controls.Add(this.iLeaveDataUnchangedRadioButton);
            this.iOnSavingGroupBox.Location = new System.Drawing.Point(14, 465);
            this.iOnSavingGroupBox.Name = "iOnSavingGroupBox";
            this.iOnSavingGroupBox.Size = new System.Drawing.Size(397, 41);
            this.iOnSavingGroupBox.TabIndex = 10;
            this.iOnSavingGroupBox.TabStop = false;
            this.iOnSavingGroupBox.Text = "On Saving";
            // 
            // iDeleteAllFlightsRadioButton
            // 
            this.iDeleteAllFlightsRadioButton.AutoSize = true;
            this.iDeleteAllFlightsRadioButton.Location = new System.Drawing.Point(282, 14);
            this.iDeleteAllFlightsRadioButton.Name = "iDeleteAllFlightsRadioButton";
            this.iDeleteAllFlightsRadioButton.Size = new System.Drawing.Size(99, 17);
            this.iDeleteAllFlightsRadioButton.TabIndex = 2;
            this.iDeleteAllFlightsRadioButton.TabStop = true;
            this.iDeleteAllFlightsRadioButton.Text = "Delete &all flights";
            this.iDeleteAllFlightsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iDeleteSavedFlightsRadioButton
            // 
            this.iDeleteSavedFlightsRadioButton.AutoSize = true;
            this.iDeleteSavedFlightsRadioButton.Location = new System.Drawing.Point(154, 14);
            this.iDeleteSavedFlightsRadioButton.Name = "iDeleteSavedFlightsRadioButton";
            this.iDeleteSavedFlightsRadioButton.Size = new System.Drawing.Size(118, 17);
            this.iDeleteSavedFlightsRadioButton.TabIndex = 1;
            this.iDeleteSavedFlightsRadioButton.TabStop = true;
            this.iDeleteSavedFlightsRadioButton.Text = "Delete sa&ved flights";
            this.iDeleteSavedFlightsRadioButton.UseVisualStyleBackColor = true;
            // 
            // iLeaveDataUnchangedRadioButton
            // 
            this.iLeaveDataUnchangedRadioButton.AutoSize = true;
            this.iLeaveDataUnchangedRadioButton.Location = new System.Drawing.Point(6, 14);
            this.iLeaveDataUnchangedRadioButton.Name = "iLeaveDataUnchangedRadioButton";
            this.iLeaveDataUnchangedRadioButton.Size = new System.Drawing.Size(142, 17);
            this.iLeaveDataUnchangedRadioButton.TabIndex = 0;
            this.iLeaveDataUnchangedRadioButton.TabStop = true;
            this.iLeaveDataUnchangedRadioButton.Text = "&Leave flights unchanged";
            this.iLeaveDataUnchangedRadioButton.UseVisualStyleBackColor = true;
            // 
            // iTimeDataAvailableForLabel
            // 
            this.iTimeDataAvailableForLabel.Location = new System.Drawing.Point(486, 24);
            this.iTimeDataAvailableForLabel.Name = "iTimeDataAvailableForLabel";
            this.iTimeDataAvailableForLabel.Size = new System.Drawing.Size(237, 13);
            this.iTimeDataAvailableForLabel.TabIndex = 13;
            this.iTimeDataAvailableForLabel.Text = "Data available for:";
            this.iTimeDataAvailableForLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // iShowFlightPathsCheckBox
            // 
            this.iShowFlightPathsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iShowFlightPathsCheckBox.AutoSize = true;
            this.iShowFlightPathsCheckBox.Location = new System.Drawing.Point(129, 16);
            this.iShowFlightPathsCheckBox.Name = "iShowFlightPathsCheckBox";
            this.iShowFlightPathsCheckBox.Size = new System.Drawing.Size(80, 17);
            this.iShowFlightPathsCheckBox.TabIndex = 1;
            this.iShowFlightPathsCheckBox.Text = "Flight &paths";
            this.iShowFlightPathsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iVORPanel
            // 
            this.iVORPanel.CountriesChosen = "";
            this.iVORPanel.Location = new System.Drawing.Point(48, 36);
            this.iVORPanel.Name = "iVORPanel";
            this.iVORPanel.Size = new System.Drawing.Size(414, 55);
            this.iVORPanel.TabIndex = 1;
            this.iVORPanel.UseVORAbbreviation = true;
            this.iVORPanel.UseVORFullName = false;
            // 
            // iSigPointPanel
            // 
            this.iSigPointPanel.CountriesChosen = "";
            this.iSigPointPanel.Location = new System.Drawing.Point(463, 36);
            this.iSigPointPanel.Name = "iSigPointPanel";
            this.iSigPointPanel.Size = new System.Drawing.Size(226, 55);
            this.iSigPointPanel.TabIndex = 2;
            // 
            // iShowFlightLevelsCheckBox
            // 
            this.iShowFlightLevelsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iShowFlightLevelsCheckBox.AutoSize = true;
            this.iShowFlightLevelsCheckBox.Location = new System.Drawing.Point(216, 16);
            this.iShowFlightLevelsCheckBox.Name = "iShowFlightLevelsCheckBox";
            this.iShowFlightLevelsCheckBox.Size = new System.Drawing.Size(81, 17);
            this.iShowFlightLevelsCheckBox.TabIndex = 2;
            this.iShowFlightLevelsCheckBox.Text = "Flight &levels";
            this.iShowFlightLevelsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowAircraftRegistrationsCheckBox
            // 
            this.iShowAircraftRegistrationsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iShowAircraftRegistrationsCheckBox.AutoSize = true;
            this.iShowAircraftRegistrationsCheckBox.Location = new System.Drawing.Point(6, 16);
            this.iShowAircraftRegistrationsCheckBox.Name = "iShowAircraftRegistrationsCheckBox";
            this.iShowAircraftRegistrationsCheckBox.Size = new System.Drawing.Size(118, 17);
            this.iShowAircraftRegistrationsCheckBox.TabIndex = 0;
            this.iShowAircraftRegistrationsCheckBox.Text = "Aircraft &registrations";
            this.iShowAircraftRegistrationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowGroupBox
            // 
            this.iShowGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iShowGroupBox.Controls.Add(this.iShowFlightPathsCheckBox);
            this.iShowGroupBox.Controls.Add(this.iShowAircraftRegistrationsCheckBox);
            this.iShowGroupBox.Controls.Add(this.iShowFlightLevelsCheckBox);
            this.iShowGroupBox.Location = new System.Drawing.Point(14, 426);
            this.iShowGroupBox.Name = "iShowGroupBox";
            this.iShowGroupBox.Size = new System.Drawing.Size(490, 39);
            this.iShowGroupBox.TabIndex = 5;
            this.iShowGroupBox.TabStop = false;
            this.iShowGroupBox.Text = "Show";
            // 
            // iApplyFilterButton
            // 
            this.iApplyFilterButton.Location = new System.Drawing.Point(531, 11);
            this.iApplyFilterButton.Name = "iApplyFilterButton";
            this.iApplyFilterButton.Size = new System.Drawing.Size(75, 23);
            this.iApplyFilterButton.TabIndex = 3;
            this.iApplyFilterButton.Text = "Apply";
            this.iApplyFilterButton.UseVisualStyleBackColor = true;
            this.iApplyFilterButton.Click += new System.EventHandler(this.OnApplyFilterButtonClicked);
            // 
            // iFilterGroupBox
            // 
            this.iFilterGroupBox.Controls.Add(this.iFilterHideRadioButton);
            this.iFilterGroupBox.Controls.Add(this.iFilterShowRadioButton);
            this.iFilterGroupBox.Controls.Add(this.iFilterItemsComboBox);
            this.iFilterGroupBox.Controls.Add(this.iRelationshipComboBox);
            this.iFilterGroupBox.Controls.Add(this.iFilterTextBox);
            this.iFilterGroupBox.Controls.Add(this.iApplyFilterButton);
            this.iFilterGroupBox.Location = new System.Drawing.Point(48, 92);
            this.iFilterGroupBox.Name = "iFilterGroupBox";
            this.iFilterGroupBox.Size = new System.Drawing.Size(640, 40);
            this.iFilterGroupBox.TabIndex = 3;
            this.iFilterGroupBox.TabStop = false;
            this.iFilterGroupBox.Text = "Filter";
            // 
            // iFilterHideRadioButton
            // 
            this.iFilterHideRadioButton.AutoSize = true;
            this.iFilterHideRadioButton.Location = new System.Drawing.Point(87, 16);
            this.iFilterHideRadioButton.Name = "iFilterHideRadioButton";
            this.iFilterHideRadioButton.Size = new System.Drawing.Size(47, 17);
            this.iFilterHideRadioButton.TabIndex = 1;
            this.iFilterHideRadioButton.TabStop = true;
            this.iFilterHideRadioButton.Text = "&Hide";
            this.iFilterHideRadioButton.UseVisualStyleBackColor = true;
            // 
            // iFilterShowRadioButton
            // 
            this.iFilterShowRadioButton.AutoSize = true;
            this.iFilterShowRadioButton.Location = new System.Drawing.Point(25, 16);
            this.iFilterShowRadioButton.Name = "iFilterShowRadioButton";
            this.iFilterShowRadioButton.Size = new System.Drawing.Size(52, 17);
            this.iFilterShowRadioButton.TabIndex = 0;
            this.iFilterShowRadioButton.TabStop = true;
            this.iFilterShowRadioButton.Text = "&Show";
            this.iFilterShowRadioButton.UseVisualStyleBackColor = true;
            // 
            // iFilterItemsComboBox
            // 
            this.iFilterItemsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iFilterItemsComboBox.FormattingEnabled = true;
            this.iFilterItemsComboBox.Location = new System.Drawing.Point(152, 13);
            this.iFilterItemsComboBox.Name = "iFilterItemsComboBox";
            this.iFilterItemsComboBox.Size = new System.Drawing.Size(121, 21);
            this.iFilterItemsComboBox.TabIndex = 0;
            this.iFilterItemsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnFilterFieldSelectedIndexChanged);
            // 
            // iRelationshipComboBox
            // 
            this.iRelationshipComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.iRelationshipComboBox.FormattingEnabled = true;
            this.iRelationshipComboBox.Items.AddRange(new object[] {
            ">",
            "=",
            "<",
            ">=",
            "<="});
            this.iRelationshipComboBox.Location = new System.Drawing.Point(299, 13);
            this.iRelationshipComboBox.Name = "iRelationshipComboBox";
            this.iRelationshipComboBox.Size = new System.Drawing.Size(90, 21);
            this.iRelationshipComboBox.TabIndex = 1;
            // 
            // iFilterTextBox
            // 
            this.iFilterTextBox.Location = new System.Drawing.Point(407, 13);
            this.iFilterTextBox.Name = "iFilterTextBox";
            this.iFilterTextBox.Size = new System.Drawing.Size(100, 20);
            this.iFilterTextBox.TabIndex = 2;
            // 
            // iShowAircraftRoutesCheckBox
            // 
            this.iShowAircraftRoutesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iShowAircraftRoutesCheckBox.AutoSize = true;
            this.iShowAircraftRoutesCheckBox.Location = new System.Drawing.Point(314, 442);
            this.iShowAircraftRoutesCheckBox.Name = "iShowAircraftRoutesCheckBox";
            this.iShowAircraftRoutesCheckBox.Size = new System.Drawing.Size(91, 17);
            this.iShowAircraftRoutesCheckBox.TabIndex = 6;
            this.iShowAircraftRoutesCheckBox.Text = "Aircraft &routes";
            this.iShowAircraftRoutesCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowAircraftTypesCheckBox
            // 
            this.iShowAircraftTypesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iShowAircraftTypesCheckBox.AutoSize = true;
            this.iShowAircraftTypesCheckBox.Location = new System.Drawing.Point(411, 442);
            this.iShowAircraftTypesCheckBox.Name = "iShowAircraftTypesCheckBox";
            this.iShowAircraftTypesCheckBox.Size = new System.Drawing.Size(87, 17);
            this.iShowAircraftTypesCheckBox.TabIndex = 7;
            this.iShowAircraftTypesCheckBox.Text = "Aircraft &types";
            this.iShowAircraftTypesCheckBox.UseVisualStyleBackColor = true;
            // 
            // GoogleEarthKMLDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(736, 539);
            this.Controls.Add(this.iShowAircraftTypesCheckBox);
            this.Controls.Add(this.iShowAircraftRoutesCheckBox);
            this.Controls.Add(this.iFilterGroupBox);
            this.Controls.Add(this.iShowGroupBox);
            this.Controls.Add(this.iSigPointPanel);
            this.Controls.Add(this.iVORPanel);
            this.Controls.Add(this.iTimeDataAvailableForLabel);
            this.Controls.Add(this.iOnSavingGroupBox);
            this.Controls.Add(this.iFlightCountLabel);
            this.Controls.Add(this.iAutoExtrudeButton);
            this.Controls.Add(this.iToggleSaveFlightButton);
            this.Controls.Add(this.iToggleExtrudeButton);
            this.Controls.Add(this.iFlightsDataGridView);
            this.Controls.Add(this.iFilenameTextBox);
            this.Controls.Add(this.iFilenameLabel);
            this.Controls.Add(this.iCancelButton);
            this.Controls.Add(this.iOKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GoogleEarthKMLDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Flights to save to Google Earth KML";
            this.Load += new System.EventHandler(this.OnDialogLoad);
            ((System.ComponentModel.ISupportInitialize)(this.iFlightsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iFlightDataGridBindingSource)).EndInit();
            this.iOnSavingGroupBox.ResumeLayout(false);
            this.iOnSavingGroupBox.PerformLayout();
            this.iShowGroupBox.ResumeLayout(false);
            this.iShowGroupBox.PerformLayout();
            this.iFilterGroupBox.ResumeLayout(false);
            this.iFilterGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Get or set the flights to display. 
        /// </summary>
        public List<KMLFlight> MyFlights
        {
            // Each read builds a fresh list, so a loop that indexes MyFlights copies the list on
            // every access. The flight objects are shared, so setting Extrude or SaveFlight on an
            // element changes the flight the grid shows, while adding or removing items has no
            // effect on the dialog.
            get 
            {
                List<KMLFlight> myList = new List<KMLFlight>();
                for (int i = 0; i < iMyFlights.Count; i++)
                {
                    myList.Add(iMyFlights[i]);
                }
                return myList;
            }
            set 
            {
                // This must be set before the dialog loads, because OnDialogLoad binds the grid to
                // the list made here and the count label and the filter read it. Every flight
                // starts unextruded and marked to save.
                iMyFlights = new BindingList<KMLFlight>();
                for (int i = 0; i < value.Count; i++)
                {
                    iMyFlights.Add(value[i]);
                }
                // Now i must go through the list and set the flights to not extrude
                // and saving by default and get the earliest detection date/time
                DateTime mostRecent = DateTime.Now;
                for (int i = 0; i < iMyFlights.Count; i++)
                {
                    iMyFlights[i].Extrude = false;
                    iMyFlights[i].SaveFlight = true;
                    if (DateTime.Compare(iMyFlights[i].DetectionDateTime, mostRecent) < 0)
                    {
                        mostRecent = iMyFlights[i].DetectionDateTime;
                    }
                }
                TimeSpan span = DateTime.Now.Subtract(mostRecent);
                string displayText=string.Empty;
                // Whole hours come from TotalHours, so days are counted as hours: a 26 h 5 min
                // span reads "26 hours 5 minutes", and 45 minutes reads "45 minutes" with no hour
                // part.
                if ((int)span.TotalHours > 0)
                {
                    displayText += (int)span.TotalHours + " hour";
                    if ((int)span.TotalHours != 1)
                    {
                        displayText += "s";
                    }
                    displayText += " ";
                }
                displayText += span.Minutes + " minute";
                if (span.Minutes != 1)
                {
                    displayText += "s";
                }
                // Less than a minute of data, which includes an empty list, leaves the label
                // blank.
                if (span.Hours ==0 && span.Minutes == 0)
                {
                    iTimeDataAvailableForLabel.Text = string.Empty;
                }
                else
                {
                    iTimeDataAvailableForLabel.Text = "Data available for last: " + displayText;
                }
                // set the flight count
                UpdateNoOfFlightsLabel();
            }
        }

        public string FilenameForSavingData
        {
            get { return iFilenameForSavingData; }
            set { iFilenameForSavingData = value; }
        }

        public string CountrySelectedForVORs
        {
            get { return iVORPanel.CountriesChosen; }
            set { iVORPanel.CountriesChosen = value; }
        }

        public string CountrySelectedForSigPoints
        {
            get { return iSigPointPanel.CountriesChosen; }
            set { iSigPointPanel.CountriesChosen = value; }
        }

        public DisplayOptions DisplaySettings
        {
            get { return iDisplayOptions; }
            set { iDisplayOptions = value; }
        }

        public bool UseVORFullName
        {
            get { return iVORPanel.UseVORFullName; }
            set
            {
                iVORPanel.UseVORFullName = value;
            }
        }

        public bool UseVORAbbreviation
        {
            get { return iVORPanel.UseVORAbbreviation; }
            set
            {
                iVORPanel.UseVORAbbreviation = value;
            }
        }

        public ProcessAction DataProcessAction
        {
            get { return iProcessAction; }
            set { iProcessAction = value; }
        }

        public bool SetForAnimatedFlightPaths
        {
            get
            {
                return iSetForAnimatedFlightPaths;
            }
            set
            {
                iSetForAnimatedFlightPaths = value;
                // Animated paths hide every extrude control and show the path and level boxes;
                // otherwise the reverse. The column name must match the Name set in
                // InitializeComponent.
                iToggleExtrudeButton.Visible =
                    iAutoExtrudeButton.Visible =
                       iFlightsDataGridView.Columns["iExtrudeDataGridViewCheckBoxColumn"].Visible
                        = !value;

                iShowFlightPathsCheckBox.Visible =
                     iShowFlightLevelsCheckBox.Visible
                    = value;

                // The route and type boxes move 170 pixels left into the space the hidden boxes
                // leave. The move is relative, so every assignment of false moves them again.
                if (!value)
                {
                    System.Drawing.Point newPos;
                    newPos = iShowAircraftRoutesCheckBox.Location;
                    newPos.X = newPos.X - 170;
                    iShowAircraftRoutesCheckBox.Location = newPos;
                    newPos = iShowAircraftTypesCheckBox.Location;
                    newPos.X = newPos.X - 170;
                    iShowAircraftTypesCheckBox.Location = newPos;
                }
                int width = 486;
                if (!value)
                {
                    width = 320;
                }
                iShowGroupBox.Size = new System.Drawing.Size(width,39);
            }
        }

        #endregion

        public GoogleEarthKMLDialog()
        {
            InitializeComponent();
            // The time parts are joined with underscores because a colon would fail the
            // invalid-character check in OnOKButtonClicked.
            iFilenameTextBox.Text = "All_flights_" + DateTime.Now.ToLongDateString() + "_" + DateTime.Now.Hour.ToString("00") + "_" + DateTime.Now.Minute.ToString("00") + "_" + DateTime.Now.Second.ToString("00");
            iLeaveDataUnchangedRadioButton.Checked = true;
            iDeleteSavedFlightsRadioButton.Checked = false;
            iDeleteAllFlightsRadioButton.Checked = false;


        }

        private void OnDialogLoad(object sender, System.EventArgs e)
        {
            // bind the fligts to the data grid.
            iFlightsDataGridView.DataSource = iMyFlights;
            iFlightsDataGridView.AutoGenerateColumns = false;
            iFilterShowRadioButton.Checked = true; iFilterHideRadioButton.Checked = false;
            // There is one entry per grid column, all Descending, so the first click on any other
            // header sorts ascending.
            iColumnSortDirections = new SortOrder[iFlightsDataGridView.ColumnCount];
            for (int i = 0; i < iColumnSortDirections.Length; i++)
            {
                iColumnSortDirections[i] = SortOrder.Descending;
            }

            iFilterItemsComboBox.Items.Add(KFlightIDTxt);
            iFilterItemsComboBox.Items.Add(KAircraftRegTxt);
            iFilterItemsComboBox.Items.Add(KStatusTxt);
            iFilterItemsComboBox.Items.Add(KDetectTimeTxt);
            iFilterItemsComboBox.Items.Add(KAltitudeTxt);
            iFilterItemsComboBox.Items.Add(KAvAltitudeTxt);

            // The list opens oldest detection first, and the next click on that header sorts it
            // newest first.
            SortColumnsOnColumn(KAcquisitionDateTime);
            iColumnSortDirections[KAcquisitionDateTime] = SortOrder.Ascending;
            iVORPanel.UseVORFullName = iVORPanel.UseVORAbbreviation = false;
            iShowFlightPathsCheckBox.Checked = false;
            iShowFlightLevelsCheckBox.Checked = false;
            iShowAircraftRegistrationsCheckBox.Checked = false;
            iShowAircraftRoutesCheckBox.Checked = false;
            iShowAircraftTypesCheckBox.Checked = false;

            // The checkboxes and VOR options take the bits the caller stored in DisplaySettings.
            iVORPanel.UseVORFullName = GetBit(iDisplayOptions, DisplayOptions.UseVORFullName);

            iVORPanel.UseVORAbbreviation = GetBit(iDisplayOptions, DisplayOptions.UseVORAbbreviation);
            iShowFlightPathsCheckBox.Checked = GetBit(iDisplayOptions, DisplayOptions.ShowFlightPaths);
            iShowFlightLevelsCheckBox.Checked = GetBit(iDisplayOptions, DisplayOptions.ShowFlightLevels);
            iShowAircraftRegistrationsCheckBox.Checked = GetBit(iDisplayOptions, DisplayOptions.ShowAircraftReg);
            iShowAircraftRoutesCheckBox.Checked = GetBit(iDisplayOptions, DisplayOptions.ShowAircraftRoute);
            iShowAircraftTypesCheckBox.Checked = GetBit(iDisplayOptions, DisplayOptions.ShowAircraftType);

            

        }

        /// <summary>
        /// Toggle the extrusion value against all available flights in the list.
        /// </summary>
        private void OnToggleExtrudeClicked(object sender, System.EventArgs e)
        {
            for (int i = 0; i < MyFlights.Count; i++)
            {
                // Each flight is flipped on its own, so a mixed set stays mixed, only inverted.
                MyFlights[i].Extrude = !MyFlights[i].Extrude;
            }
            iFlightsDataGridView.Refresh();
        }

        /// <summary>
        /// Set all the flights that have a gradient beyond +/-30, an average altitude
        /// of less than 15000ft or a current altitude of 5000ft or less, and at least
        /// 8 coordinates to extrude
        /// </summary>
        private void OnAutoExtrudeClicked(object sender, System.EventArgs e)
        {
            for (int i = 0; i < MyFlights.Count; i++)
            {
                // Every flight is reset first, so choices made by hand are overwritten. Altitudes
                // become feet by dividing by KMetresToFeet, the same conversion the altitude
                // columns display.
                MyFlights[i].Extrude = false;
                // if its climbing or descending
                if ((MyFlights[i].Gradient > KDescendingGradientThreshold) || (MyFlights[i].Gradient < KAscendingGradientThreshold))
                {
                    // if it's been below 15000ft on average
                    // or is at or below 5000ft now
                    if ((MyFlights[i].AverageAltitude / KMetresToFeet < 15000) ||
                        (MyFlights[i].CurrentAltitude / KMetresToFeet <= 5000))
                    {
                        // A flight with fewer than 8 coordinates is never extruded.
                        if (MyFlights[i].Coordinates.Count >= 8)
                        {
                            MyFlights[i].Extrude = true;
                        }
                    }
                }
            }
            iFlightsDataGridView.Refresh();
        }

        /// <summary>
        /// Toggle the save value against all available flights in the list
        /// </summary>
        private void OnToggleSaveClicked(object sender, System.EventArgs e)
        {
            for (int i = 0; i < MyFlights.Count; i++)
            {
                MyFlights[i].SaveFlight = !MyFlights[i].SaveFlight;
            }
            iFlightsDataGridView.Refresh();
        }

        private void OnFilterFieldSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clearing the items also clears the selection, so Apply does nothing until a
            // relationship is chosen for the new field.
            iRelationshipComboBox.Items.Clear();
            if ((iFilterItemsComboBox.Text == KAltitudeTxt) ||
                (iFilterItemsComboBox.Text == KAvAltitudeTxt))
            {
                iRelationshipComboBox.Items.Add(">");
                iRelationshipComboBox.Items.Add("=");
                iRelationshipComboBox.Items.Add("<");
                iRelationshipComboBox.Items.Add(">=");
                iRelationshipComboBox.Items.Add("<=");
            }
            else if (iFilterItemsComboBox.Text == KDetectTimeTxt)
            {
                iRelationshipComboBox.Items.Add(KBeforeMinsTxt);
                iRelationshipComboBox.Items.Add(KAfterMinsTxt);
                iRelationshipComboBox.Items.Add(KBeforeHoursTxt);
                iRelationshipComboBox.Items.Add(KAfterHoursTxt);
            }
            else
            {
                iRelationshipComboBox.Items.Add(KBeginsWithTxt);
                iRelationshipComboBox.Items.Add(KEndsWithTxt);
                iRelationshipComboBox.Items.Add(KIsTxt);
            }
        }

        /// <summary>
        /// Apply the filter to the flights
        /// </summary>
        private void OnApplyFilterButtonClicked(object sender, System.EventArgs e)
        {
            // Without a relationship nothing matches, and Show mode would then remove every flight
            if (iRelationshipComboBox.SelectedIndex < 0)
            {
                return;
            }
            float fltr_alt = 0;
            double fltr_time = 0;
            string stringValue = string.Empty;
            DateTime now = DateTime.Now;
            // Text that doesn't parse as a number leaves the list unchanged, and parsing follows
            // the current culture.
            if ((iFilterItemsComboBox.Text == KDetectTimeTxt))
            {
                try
                {
                    fltr_time = double.Parse(iFilterTextBox.Text);
                }
                catch
                {
                    return;
                }
            }
            else if ((iFilterItemsComboBox.Text == KAltitudeTxt) ||  (iFilterItemsComboBox.Text == KAvAltitudeTxt))
            {
                try
                {
                    fltr_alt = float.Parse(iFilterTextBox.Text);
                }
                catch
                {
                    return;
                }
                // The entry is in feet. Multiplying by KMetresToFeet puts it in the unit that
                // CurrentAltitude and AverageAltitude hold, so the comparisons run in that unit.
                fltr_alt = fltr_alt * KMetresToFeet;
            }
            else
            {
                stringValue = iFilterTextBox.Text;
            }
            int i = 0;
            while (i < iMyFlights.Count)
            {
                bool remove = false;
                float flight_alt = 0;
                string string_to_check = string.Empty;
                TimeSpan timeDiff = TimeSpan.MinValue;
                if (iFilterItemsComboBox.Text == KFlightIDTxt)
                {
                    string_to_check = iMyFlights[i].FlightNumber;
                }
                if (iFilterItemsComboBox.Text == KAircraftRegTxt)
                {
                    string_to_check = iMyFlights[i].AircraftRegistration;
                }
                if (iFilterItemsComboBox.Text == KStatusTxt)
                {
                    string_to_check = iMyFlights[i].GradientStrg.ToLower();
                }
                if (iFilterItemsComboBox.Text == KAltitudeTxt)
                {
                    flight_alt = iMyFlights[i].CurrentAltitude;
                }
                if (iFilterItemsComboBox.Text == KAvAltitudeTxt)
                {
                    flight_alt = iMyFlights[i].AverageAltitude;
                }
                if (iFilterItemsComboBox.Text == KDetectTimeTxt)
                {
                    timeDiff = now.Subtract(iMyFlights[i].DetectionDateTime);
                }
                if ((iFilterItemsComboBox.Text == KAltitudeTxt)
                    || (iFilterItemsComboBox.Text == KAvAltitudeTxt))
                {
                    if (iRelationshipComboBox.Text == "=")
                    {
                        // check if the flight altitude is within 1cm of the filter
                        // altitude to give a 'sane' equality comparison.
                        remove = Math.Abs(flight_alt - fltr_alt) < 0.01;
                    }
                    if (iRelationshipComboBox.Text == ">")
                    {
                        remove = flight_alt > fltr_alt;
                    }
                    if (iRelationshipComboBox.Text == "<")
                    {
                        remove = flight_alt < fltr_alt;
                    }
                    if (iRelationshipComboBox.Text == ">=")
                    {
                        remove = flight_alt >= fltr_alt;
                    }
                    if (iRelationshipComboBox.Text == "<=")
                    {
                        remove = flight_alt <= fltr_alt;
                    }
                }
                else if (iFilterItemsComboBox.Text == KDetectTimeTxt)
                {
                    if (iRelationshipComboBox.Text == KBeforeMinsTxt)
                    {
                        // With 30 entered, a flight seen 12 minutes ago matches (12 <= 30) and one
                        // seen 45 minutes ago does not.
                        remove = timeDiff.TotalMinutes <= fltr_time;
                    }
                    if (iRelationshipComboBox.Text == KAfterMinsTxt)
                    {
                        remove = timeDiff.TotalMinutes >= fltr_time;
                    }
                    if (iRelationshipComboBox.Text == KBeforeHoursTxt)
                    {
                        remove = timeDiff.TotalHours <= fltr_time;
                    }
                    if (iRelationshipComboBox.Text == KAfterHoursTxt)
                    {
                        remove = timeDiff.TotalHours >= fltr_time;
                    }
                }
                else
                {
                    if (iRelationshipComboBox.Text == KBeginsWithTxt)
                    {
                        // The comparisons ignore case. An empty filter text matches every flight
                        // under begins with and ends with, but under is it matches only flights
                        // whose value is empty.
                        remove = string_to_check.ToLower().StartsWith(stringValue.ToLower());
                    }
                    if (iRelationshipComboBox.Text == KEndsWithTxt)
                    {
                        remove = string_to_check.ToLower().EndsWith(stringValue.ToLower());
                    }
                    if (iRelationshipComboBox.Text == KIsTxt)
                    {
                        remove = string_to_check.ToLower() == stringValue.ToLower();
                    }
                }
                // Hide removes the matching flights and Show removes all the others. Either way
                // the flights stay removed for this dialog and come back only when MyFlights is
                // set again.
                if (iFilterShowRadioButton.Checked)
                {
                    remove = !remove;
                }
                // The index moves on only when nothing was removed, because RemoveAt shifts the
                // next flight into position i.
                if (remove)
                {
                    iMyFlights.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            iFlightsDataGridView.Refresh();
            UpdateNoOfFlightsLabel();
        }

        private void UpdateNoOfFlightsLabel()
        {
            // This counts every flight still in the list, whether or not its Save box is ticked.
            iFlightCountLabel.Text = "No. of saved flights: " + iMyFlights.Count;
        }

        private void OnOKButtonClicked(object sender, System.EventArgs e)
        {
            // we need to get the setting for the kml filename.
            if (iFilenameTextBox.Text.Length == 0)
            {
                MessageBox.Show("A filename must be supplied");
                // Setting None keeps the dialog open after each failed check; only the last line
                // of this handler sets OK and closes it.
                this.DialogResult = DialogResult.None;
                return;
            }

            // the VOR panel needs at least one naming option selected
            if (iVORPanel.NoVORNamingSelected)
            {
                MessageBox.Show("If you want navigational aids included you must choose to see either Names and/or Abbreviations");
                this.DialogResult = DialogResult.None;
                return;
            }

            // we need at least one flight selected to save
            bool flightMarkedToSave = false;
            // An empty list, or one with no flight ticked to save, fails here.
            for (int i = 0; i < iMyFlights.Count; i++)
            {
                if (iMyFlights[i].SaveFlight)
                {
                    flightMarkedToSave = true;
                    break;
                }
            }
            if (!flightMarkedToSave)
            {
                MessageBox.Show("You need to select at least one flight to save");
                this.DialogResult = DialogResult.None;
                return;
            }

            // Check to see that the filename chosen
            // doesn't contain any illegal filename characters.
            char badChar;
            bool legalFilename = false;
            // The file-name set is checked first, and badChar reports the first offending
            // character of whichever check fails. On Windows the file-name set includes the path
            // separators, so the text can't name a directory.
            legalFilename = FilenameIsLegal(iFilenameTextBox.Text, System.IO.Path.GetInvalidFileNameChars(), out badChar);
            if (legalFilename)
            {
                legalFilename = FilenameIsLegal(iFilenameTextBox.Text, System.IO.Path.GetInvalidPathChars(), out badChar);
            }
            if (!legalFilename)
            {
                String sMessage;
                sMessage = "The filename '" + iFilenameTextBox.Text + "'\ncontains the illegal filename character '" + badChar + "'\nand can not be used in its present form.";
                MessageBox.Show(sMessage, "Filename error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.DialogResult = DialogResult.None;
                return;
            }
            FilenameForSavingData = iFilenameTextBox.Text;
            // strip off the '.kml' ending. We'll add it so that we can set it according to where and how
            // we're storing the data.
            int fpos = 0;
            string tmp = iFilenameTextBox.Text.ToLower();
            fpos = tmp.LastIndexOf(".kml");
            // A trailing ".kml" is stripped in any case, so "Flights.KML" becomes "Flights". A
            // name that is only ".kml" (fpos 0) is kept as it is.
            if (fpos > 0 && fpos == tmp.Length - 4)
            {
                FilenameForSavingData = FilenameForSavingData.Remove(fpos);
            }
            // The dialog's choices are written back into the stored bits, and bits with no control
            // here keep their values.
            SetClearBit(ref iDisplayOptions,iVORPanel.UseVORFullName, DisplayOptions.UseVORFullName);
            SetClearBit(ref iDisplayOptions,iVORPanel.UseVORAbbreviation, DisplayOptions.UseVORAbbreviation);
            SetClearBit(ref iDisplayOptions,iShowFlightPathsCheckBox.Checked, DisplayOptions.ShowFlightPaths);
            SetClearBit(ref iDisplayOptions, iShowFlightLevelsCheckBox.Checked, DisplayOptions.ShowFlightLevels);
            SetClearBit(ref iDisplayOptions, iShowAircraftRegistrationsCheckBox.Checked, DisplayOptions.ShowAircraftReg);
            SetClearBit(ref iDisplayOptions, iShowAircraftRoutesCheckBox.Checked, DisplayOptions.ShowAircraftRoute);
            SetClearBit(ref iDisplayOptions, iShowAircraftTypesCheckBox.Checked, DisplayOptions.ShowAircraftType);


            // set the process action
            DataProcessAction = ProcessAction.LeaveData;
            // The three radios share a group box, so at most one is checked; with neither delete
            // option checked the data is left.
            if (iDeleteSavedFlightsRadioButton.Checked)
            {
                DataProcessAction = ProcessAction.DeleteSavedFlights;
            }
            if (iDeleteAllFlightsRadioButton.Checked)
            {
                DataProcessAction = ProcessAction.DeleteAllFlights;
            }
            this.DialogResult = DialogResult.OK;

        }

        private void OnCellValueNeeded(object sender, System.Windows.Forms.DataGridViewCellValueEventArgs e)
        {
            // massage the data for display
            if (iFlightsDataGridView.Columns[e.ColumnIndex].Name == "iStatusColumn")
            {
                // The colour is set again whenever the cell's value is requested, so it follows
                // the flight's current gradient.
                iFlightsDataGridView.Rows[e.RowIndex].Cells["iStatusColumn"].Style.ForeColor = KMLFlight.GradientColour(iMyFlights[e.RowIndex].Gradient);
                e.Value = KMLFlight.GradientString(iMyFlights[e.RowIndex].Gradient,iMyFlights[e.RowIndex].CurrentAltitude);
            }
            if (iFlightsDataGridView.Columns[e.ColumnIndex].Name == "iCurrentAltitudeColumn")
            {
                // Adding 0.5 before the cast rounds positive values to the nearest foot: 10499.5
                // shows as 10500 and 10499.4 as 10499.
                e.Value = (int)((iMyFlights[e.RowIndex].CurrentAltitude / KMetresToFeet) + 0.5);
            }
            if (iFlightsDataGridView.Columns[e.ColumnIndex].Name == "iAverageAltitudeColumn")
            {
                e.Value = (int)(((iMyFlights[e.RowIndex].AverageAltitude / KMetresToFeet)) + 0.5);
            }
        }

        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // e.ColumnIndex is the column's index in the collection, not its display position, so
            // columns reordered by the user still match the constants. The two checkbox columns
            // don't sort.
            if (e.ColumnIndex > KAverageAltitude)
            {
                return;
            }
            SortColumnsOnColumn(e.ColumnIndex);
            iFlightsDataGridView.Refresh();

        }

        /// <summary>
        /// A copy is sorted and then iMyFlights is refilled from it, because clearing the binding
        /// list would empty the source. List.Sort isn't stable, so flights with equal keys may
        /// change places between clicks.
        /// </summary>
        private void SortColumnsOnColumn(int columnIndex)
        {
            // populate an array from the binding list
            List<KMLFlight> flightsToSort = new List<KMLFlight>();
            for (int i = 0; i < iMyFlights.Count; i++)
            {
                flightsToSort.Add(iMyFlights[i]);
            }
           
            if (iColumnSortDirections[columnIndex] == SortOrder.Ascending)
            {
                switch (columnIndex)
                {
                    case KAircraftRegistration:
                       flightsToSort.Sort((f1, f2) => (f2.AircraftRegistration.CompareTo(f1.AircraftRegistration)));
                        break;
                    case KStatusText:
                       flightsToSort.Sort((f1, f2) => (f2.GradientStrg.CompareTo(f1.GradientStrg)));
                        break;
                    case KAcquisitionDateTime:
                       flightsToSort.Sort((f1, f2) => (f2.DetectionDateTime.CompareTo(f1.DetectionDateTime)));
                       break;
                    case KCurrentAltitude:
                       flightsToSort.Sort((f1, f2) => (f2.CurrentAltitude.CompareTo(f1.CurrentAltitude)));
                       break;
                    case KAverageAltitude:
                       flightsToSort.Sort((f1, f2) => (f2.AverageAltitude.CompareTo(f1.AverageAltitude)));
                       break;
                    default:
                       flightsToSort.Sort((f1, f2) => (f2.FlightNumber.CompareTo(f1.FlightNumber)));
                       break;
                }
                iColumnSortDirections[columnIndex] = SortOrder.Descending;
            }
            else
            {
                switch (columnIndex)
                {
                    case KAircraftRegistration:
                       flightsToSort.Sort((f1, f2) => (f1.AircraftRegistration.CompareTo(f2.AircraftRegistration)));
                       break;
                    case KStatusText:
                       flightsToSort.Sort((f1, f2) => (f1.GradientStrg.CompareTo(f2.GradientStrg)));
                       break;
                    case KAcquisitionDateTime:
                       flightsToSort.Sort((f1, f2) => (f1.DetectionDateTime.CompareTo(f2.DetectionDateTime)));
                       break;
                    case KCurrentAltitude:
                       flightsToSort.Sort((f1, f2) => (f1.CurrentAltitude.CompareTo(f2.CurrentAltitude)));
                       break;
                    case KAverageAltitude:
                       flightsToSort.Sort((f1, f2) => (f1.AverageAltitude.CompareTo(f2.AverageAltitude)));
                       break;
                    default:
                       flightsToSort.Sort((f1, f2) => (f1.FlightNumber.CompareTo(f2.FlightNumber)));
                       break;
                }
                iColumnSortDirections[columnIndex] = SortOrder.Ascending;
            }
            // clear the binding list
            iMyFlights.Clear();
            // add back the flights in the new order.
            for (int i = 0; i < flightsToSort.Count; i++)
            {
                iMyFlights.Add(flightsToSort[i]);
            }
        }

        /// 
        ///Check to see if the string 'filename' contains any illegal char's from the 
        ///array 'charSetToTest'.
        ///
        ///The filename to check.
        ///The set of charcaters to compare against. Should be either System.IO.Path.GetInvalidFileNameChars() or 
        ///System.IO.Path.GetInvalidPathChars();
        ///The first character found to be in the bad character set.
        ///TRUE if the filename contained only good characters, False if at least one filename was contained in the bad character set.
        private bool FilenameIsLegal(string filename, char[] charSetToTest, out char badChar)
        {
            // This reports the first bad character in filename order. On success badChar is '\0'
            // because an out parameter must always be assigned.
            for (int fileNameCharIndex = 0; fileNameCharIndex < filename.Length; fileNameCharIndex++)
            {
                for (int badCharTestIndex = 0; badCharTestIndex < charSetToTest.Length; badCharTestIndex++)
                {
                    if (filename[fileNameCharIndex] == charSetToTest[badCharTestIndex])
                    {
                        // filename contained a bad character.
                        badChar = charSetToTest[badCharTestIndex];
                        return false;
                    }
                }
            }
            badChar = '\0';
            return true;
        }

        /// <summary>
        /// I need to be able to log to a file so that I can debug any problems that
        /// may arise after we go live because we can not be there. I need something that
        /// I can enable/disable as the file being written to can become very big.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugIt(string debugString)
        {
            // Calls to this method, including their argument evaluation, are removed from builds
            // without DEBUG defined. Each call appends one time-stamped line to Debugit.txt beside
            // the executable.
            string debugFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";
            StreamWriter debuggerStream = new StreamWriter(debugFile, true);
            debuggerStream.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
            debuggerStream.Close();
        }
    }
}
