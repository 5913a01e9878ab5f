/*
 * Lets the user edit how flight paths are drawn for Google Earth output: colours, path width,
 * label position and font size, arrows, transition altitude and an optional home location. The
 * caller sets the public properties, shows the form, and reads the properties back when the result
 * is OK. On Load, SetDialogControls copies the private fields into the controls. Save reads the
 * controls back into the same fields and validates them. Reset writes default values into the
 * fields and then reruns SetDialogControls. ColorPickerRows is the one shared mapping from the
 * three shade arrays to the picker columns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SquawkBox {
	public class GoogleOptionsDialog : System.Windows.Forms.Form {

		/// <summary>
		/// These defaults match the values OnResetToDefaultsButtonClicked restores. The width is
		/// assigned to the up-down control's Value on load, which throws if it is outside that
		/// control's 1 to 10 range.
		/// </summary>
		private byte iFlightPathWidth = 4;
		private bool iShowArrowsOnStaticFile = true;
		private int iTransitionAltitude = 5000;
		/// <summary>
		/// A label is only preselected on load if this value is within 0.0001 of one of the
		/// generated combo entries, 1.00 down to 0.40 in steps of 0.05.
		/// </summary>
		private float iFlightLabelFontSize = 1.000f;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button iCancelButton;
		private System.Windows.Forms.Button iOKButton;
		private Com.Windows.Forms.ColorPicker iLevelColorPicker1;
		private Com.Windows.Forms.ColorPicker iUpColorPicker1;
		private Com.Windows.Forms.ColorPicker iDownColorPicker1;
		private System.Windows.Forms.Label iLevelFlightLabel;
		private System.Windows.Forms.Label iAscendingLabel;
		private System.Windows.Forms.Label iDescendingLabel;
		private System.Windows.Forms.Label iLiveLabel;
		private System.Windows.Forms.Label iOneLabel;
		private Com.Windows.Forms.ColorPicker iDownColorPicker2;
		private Com.Windows.Forms.ColorPicker iUpColorPicker2;
		private Com.Windows.Forms.ColorPicker iLevelColorPicker2;
		private System.Windows.Forms.Label iTwoLabel;
		private Com.Windows.Forms.ColorPicker iDownColorPicker3;
		private Com.Windows.Forms.ColorPicker iUpColorPicker3;
		private Com.Windows.Forms.ColorPicker iLevelColorPicker3;
		private System.Windows.Forms.Label iThreeLabel;
		private Com.Windows.Forms.ColorPicker iDownColorPicker4;
		private Com.Windows.Forms.ColorPicker iUpColorPicker4;
		private Com.Windows.Forms.ColorPicker iLevelColorPicker4;
		private System.Windows.Forms.Label iFourLabel;
		private Com.Windows.Forms.ColorPicker iDownColorPicker5;
		private Com.Windows.Forms.ColorPicker iUpColorPicker5;
		private Com.Windows.Forms.ColorPicker iLevelColorPicker5;
		private System.Windows.Forms.Label iFiveLabel;
		private Com.Windows.Forms.ColorPicker iDownColorPicker6;
		private Com.Windows.Forms.ColorPicker iUpColorPicker6;
		private Com.Windows.Forms.ColorPicker iLevelColorPicker6;
		private System.Windows.Forms.GroupBox iColoursGroupBox;
		private System.Windows.Forms.NumericUpDown iFlightPathWidthNumericUpDown;
		private System.Windows.Forms.Label iFlightPathWidthLabel;
		private System.Windows.Forms.GroupBox iStaticFlightFilesGroupBox;
		private System.Windows.Forms.RadioButton iEndRadioButton;
		private System.Windows.Forms.RadioButton iMiddleRadioButton;
		private System.Windows.Forms.CheckBox iAddArrowCheckBox;
		private System.Windows.Forms.Label iLabelPathAtLabel;
		private System.Windows.Forms.Button iResetToDefaultsButton;
		private System.Windows.Forms.GroupBox iHomeLocationGroupBox;
		private System.Windows.Forms.CheckBox iShowHomeCheckBox;
		private System.Windows.Forms.Label iLongitudeLabel;
		private System.Windows.Forms.Label iLatitudeLabel;
		private System.Windows.Forms.TextBox iHomeLatitudeTextBox;
		private System.Windows.Forms.TextBox iHomeLongitudeTextBox;
		private System.Windows.Forms.Label iTransitionLabel;
		private System.Windows.Forms.TextBox iTransitionAltTextBox;
		private System.Windows.Forms.Label iFeetLabel;
		private System.Windows.Forms.Label iFontSizeLabel;
		private System.Windows.Forms.ComboBox iFlightLabelFontSizeComboBox;

		/// <summary>
		/// Blue shades feed the level column, red the ascending column and green the descending
		/// column, in both SetDialogControls and OnSaveButtonClicked.
		/// </summary>
		private int[] iBlueShades;
		private int[] iGreenShades;
		private int[] iRedShades;
		/// <summary>
		/// Only AtMostRecentPosition shows as End. Any other value shows, and is saved, as Middle.
		/// </summary>
		private GoogleEarthKML.LabelPosition iFlightLabelPosition;
		private bool iShowHomeLocation;
		/// <summary>
		/// These coordinates only matter while iShowHomeLocation is true. Save sets them to zero
		/// whenever the Show box is left unchecked.
		/// </summary>
		private float iHomeLatitude;
		private float iHomeLongitude;

		/// <summary>
		/// The constructor only builds the controls. The values are copied into them at Load, so
		/// the properties must be set before the form is shown.
		/// </summary>
		public GoogleOptionsDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent never assigns components, so it stays null and only the base
		/// disposal runs.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) )	{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The dialog works on copies of the shade arrays, so the caller's change only when it
		/// takes them back after Save. It reads six entries from each on load: a null array
		/// throws when set, a shorter one when the dialog loads.
		/// </summary>
		public int[] BlueShades {
			get { return iBlueShades; }
			set { iBlueShades = (int[])value.Clone(); }
		}

		public int[] GreenShades {
			get { return iGreenShades; }
			set { iGreenShades = (int[])value.Clone(); }
		}

		public int[] RedShades {
			get { return iRedShades; }
			set { iRedShades = (int[])value.Clone(); }
		}

		public byte FlightPathWidth {
			get { return iFlightPathWidth; }
			set { iFlightPathWidth = value; }
		}

		public bool ShowArrowsOnStaticFile {
			get { return iShowArrowsOnStaticFile; }
			set { iShowArrowsOnStaticFile = value; }
		}

		public int TransitionAltitude {
			get { return iTransitionAltitude; }
			set { iTransitionAltitude = value; }
		}

		public float FlightLabelFontSize {
			get { return iFlightLabelFontSize; }
			set { iFlightLabelFontSize = value; }
		}

		public bool ShowHomeLocation {
			get { return iShowHomeLocation; }
			set { iShowHomeLocation = value; }
		}

		public float HomeLatitude {
			get { return iHomeLatitude; }
			set { iHomeLatitude = value; }
		}

		public float HomeLongitude {
			get { return iHomeLongitude; }
			set { iHomeLongitude = value; }
		}

		public GoogleEarthKML.LabelPosition FlightLabelPosition {
			get { return iFlightLabelPosition; }
			set { iFlightLabelPosition = value; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.iCancelButton = new System.Windows.Forms.Button();
			this.iOKButton = new System.Windows.Forms.Button();
			this.iLevelFlightLabel = new System.Windows.Forms.Label();
			this.iAscendingLabel = new System.Windows.Forms.Label();
			this.iDescendingLabel = new System.Windows.Forms.Label();
			this.iLiveLabel = new System.Windows.Forms.Label();
			this.iOneLabel = new System.Windows.Forms.Label();
			this.iTwoLabel = new System.Windows.Forms.Label();
			this.iThreeLabel = new System.Windows.Forms.Label();
			this.iFourLabel = new System.Windows.Forms.Label();
			this.iFiveLabel = new System.Windows.Forms.Label();
			this.iColoursGroupBox = new System.Windows.Forms.GroupBox();
			this.iUpColorPicker1 = new Com.Windows.Forms.ColorPicker();
			this.iLevelColorPicker1 = new Com.Windows.Forms.ColorPicker();
			this.iDownColorPicker1 = new Com.Windows.Forms.ColorPicker();
			this.iLevelColorPicker2 = new Com.Windows.Forms.ColorPicker();
			this.iUpColorPicker2 = new Com.Windows.Forms.ColorPicker();
			this.iLevelColorPicker3 = new Com.Windows.Forms.ColorPicker();
			this.iDownColorPicker2 = new Com.Windows.Forms.ColorPicker();
			this.iDownColorPicker6 = new Com.Windows.Forms.ColorPicker();
			this.iUpColorPicker3 = new Com.Windows.Forms.ColorPicker();
			this.iDownColorPicker3 = new Com.Windows.Forms.ColorPicker();
			this.iUpColorPicker6 = new Com.Windows.Forms.ColorPicker();
			this.iLevelColorPicker4 = new Com.Windows.Forms.ColorPicker();
			this.iLevelColorPicker6 = new Com.Windows.Forms.ColorPicker();
			this.iUpColorPicker4 = new Com.Windows.Forms.ColorPicker();
			this.iDownColorPicker5 = new Com.Windows.Forms.ColorPicker();
			this.iLevelColorPicker5 = new Com.Windows.Forms.ColorPicker();
			this.iUpColorPicker5 = new Com.Windows.Forms.ColorPicker();
			this.iDownColorPicker4 = new Com.Windows.Forms.ColorPicker();
			this.iFlightPathWidthNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.iFlightPathWidthLabel = new System.Windows.Forms.Label();
			this.iStaticFlightFilesGroupBox = new System.Windows.Forms.GroupBox();
			this.iLabelPathAtLabel = new System.Windows.Forms.Label();
			this.iEndRadioButton = new System.Windows.Forms.RadioButton();
			this.iMiddleRadioButton = new System.Windows.Forms.RadioButton();
			this.iAddArrowCheckBox = new System.Windows.Forms.CheckBox();
			this.iResetToDefaultsButton = new System.Windows.Forms.Button();
			this.iHomeLocationGroupBox = new System.Windows.Forms.GroupBox();
			this.iShowHomeCheckBox = new System.Windows.Forms.CheckBox();
			this.iLongitudeLabel = new System.Windows.Forms.Label();
			this.iLatitudeLabel = new System.Windows.Forms.Label();
			this.iHomeLatitudeTextBox = new System.Windows.Forms.TextBox();
			this.iHomeLongitudeTextBox = new System.Windows.Forms.TextBox();
			this.iTransitionLabel = new System.Windows.Forms.Label();
			this.iTransitionAltTextBox = new System.Windows.Forms.TextBox();
			this.iFeetLabel = new System.Windows.Forms.Label();
			this.iFontSizeLabel = new System.Windows.Forms.Label();
			this.iFlightLabelFontSizeComboBox = new System.Windows.Forms.ComboBox();
			this.iColoursGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iFlightPathWidthNumericUpDown)).BeginInit();
			this.iStaticFlightFilesGroupBox.SuspendLayout();
			this.iHomeLocationGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// iCancelButton
			// 
			this.iCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.iCancelButton.Location = new System.Drawing.Point(226, 307);
			this.iCancelButton.Name = "iCancelButton";
			this.iCancelButton.Size = new System.Drawing.Size(75, 23);
			this.iCancelButton.TabIndex = 7;
			this.iCancelButton.Text = "&Cancel";
			this.iCancelButton.UseVisualStyleBackColor = true;
			// 
			// iOKButton
			// 
			this.iOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.iOKButton.Location = new System.Drawing.Point(134, 307);
			this.iOKButton.Name = "iOKButton";
			this.iOKButton.Size = new System.Drawing.Size(75, 23);
			this.iOKButton.TabIndex = 6;
			this.iOKButton.Text = "Sa&ve";
			this.iOKButton.UseVisualStyleBackColor = true;
			this.iOKButton.Click += new System.EventHandler(this.OnSaveButtonClicked);
			// 
			// iLevelFlightLabel
			// 
			this.iLevelFlightLabel.AutoSize = true;
			this.iLevelFlightLabel.Location = new System.Drawing.Point(78, 13);
			this.iLevelFlightLabel.Name = "iLevelFlightLabel";
			this.iLevelFlightLabel.Size = new System.Drawing.Size(33, 13);
			this.iLevelFlightLabel.TabIndex = 15;
			this.iLevelFlightLabel.Text = "Level";
			// 
			// iAscendingLabel
			// 
			this.iAscendingLabel.AutoSize = true;
			this.iAscendingLabel.Location = new System.Drawing.Point(193, 13);
			this.iAscendingLabel.Name = "iAscendingLabel";
			this.iAscendingLabel.Size = new System.Drawing.Size(57, 13);
			this.iAscendingLabel.TabIndex = 16;
			this.iAscendingLabel.Text = "Ascending";
			// 
			// iDescendingLabel
			// 
			this.iDescendingLabel.AutoSize = true;
			this.iDescendingLabel.Location = new System.Drawing.Point(317, 13);
			this.iDescendingLabel.Name = "iDescendingLabel";
			this.iDescendingLabel.Size = new System.Drawing.Size(64, 13);
			this.iDescendingLabel.TabIndex = 17;
			this.iDescendingLabel.Text = "Descending";
			// 
			// iLiveLabel
			// 
			this.iLiveLabel.AutoSize = true;
			this.iLiveLabel.Location = new System.Drawing.Point(3, 37);
			this.iLiveLabel.Name = "iLiveLabel";
			this.iLiveLabel.Size = new System.Drawing.Size(30, 13);
			this.iLiveLabel.TabIndex = 18;
			this.iLiveLabel.Text = "Live:";
			// 
			// iOneLabel
			// 
			this.iOneLabel.AutoSize = true;
			this.iOneLabel.Location = new System.Drawing.Point(3, 63);
			this.iOneLabel.Name = "iOneLabel";
			this.iOneLabel.Size = new System.Drawing.Size(16, 13);
			this.iOneLabel.TabIndex = 22;
			this.iOneLabel.Text = "1:";
			// 
			// iTwoLabel
			// 
			this.iTwoLabel.AutoSize = true;
			this.iTwoLabel.Location = new System.Drawing.Point(3, 89);
			this.iTwoLabel.Name = "iTwoLabel";
			this.iTwoLabel.Size = new System.Drawing.Size(16, 13);
			this.iTwoLabel.TabIndex = 22;
			this.iTwoLabel.Text = "2:";
			// 
			// iThreeLabel
			// 
			this.iThreeLabel.AutoSize = true;
			this.iThreeLabel.Location = new System.Drawing.Point(3, 115);
			this.iThreeLabel.Name = "iThreeLabel";
			this.iThreeLabel.Size = new System.Drawing.Size(16, 13);
			this.iThreeLabel.TabIndex = 22;
			this.iThreeLabel.Text = "3:";
			// 
			// iFourLabel
			// 
			this.iFourLabel.AutoSize = true;
			this.iFourLabel.Location = new System.Drawing.Point(3, 141);
			this.iFourLabel.Name = "iFourLabel";
			this.iFourLabel.Size = new System.Drawing.Size(16, 13);
			this.iFourLabel.TabIndex = 22;
			this.iFourLabel.Text = "4:";
			// 
			// iFiveLabel
			// 
			this.iFiveLabel.AutoSize = true;
			this.iFiveLabel.Location = new System.Drawing.Point(3, 167);
			this.iFiveLabel.Name = "iFiveLabel";
			this.iFiveLabel.Size = new System.Drawing.Size(16, 13);
			this.iFiveLabel.TabIndex = 22;
			this.iFiveLabel.Text = "5:";
			// 
			// iColoursGroupBox
			// 
			this.iColoursGroupBox.Controls.Add(this.iUpColorPicker1);
			this.iColoursGroupBox.Controls.Add(this.iLevelColorPicker1);
			this.iColoursGroupBox.Controls.Add(this.iDownColorPicker1);
			this.iColoursGroupBox.Controls.Add(this.iLevelFlightLabel);
			this.iColoursGroupBox.Controls.Add(this.iAscendingLabel);
			this.iColoursGroupBox.Controls.Add(this.iLevelColorPicker2);
			this.iColoursGroupBox.Controls.Add(this.iFiveLabel);
			this.iColoursGroupBox.Controls.Add(this.iUpColorPicker2);
			this.iColoursGroupBox.Controls.Add(this.iDescendingLabel);
			this.iColoursGroupBox.Controls.Add(this.iFourLabel);
			this.iColoursGroupBox.Controls.Add(this.iLevelColorPicker3);
			this.iColoursGroupBox.Controls.Add(this.iDownColorPicker2);
			this.iColoursGroupBox.Controls.Add(this.iDownColorPicker6);
			this.iColoursGroupBox.Controls.Add(this.iUpColorPicker3);
			this.iColoursGroupBox.Controls.Add(this.iLiveLabel);
			this.iColoursGroupBox.Controls.Add(this.iThreeLabel);
			this.iColoursGroupBox.Controls.Add(this.iDownColorPicker3);
			this.iColoursGroupBox.Controls.Add(this.iUpColorPicker6);
			this.iColoursGroupBox.Controls.Add(this.iLevelColorPicker4);
			this.iColoursGroupBox.Controls.Add(this.iLevelColorPicker6);
			this.iColoursGroupBox.Controls.Add(this.iUpColorPicker4);
			this.iColoursGroupBox.Controls.Add(this.iDownColorPicker5);
			this.iColoursGroupBox.Controls.Add(this.iOneLabel);
			this.iColoursGroupBox.Controls.Add(this.iTwoLabel);
			this.iColoursGroupBox.Controls.Add(this.iLevelColorPicker5);
			this.iColoursGroupBox.Controls.Add(this.iUpColorPicker5);
			this.iColoursGroupBox.Controls.Add(this.iDownColorPicker4);
			this.iColoursGroupBox.Location = new System.Drawing.Point(9, 2);
			this.iColoursGroupBox.Name = "iColoursGroupBox";
			this.iColoursGroupBox.Size = new System.Drawing.Size(416, 190);
			this.iColoursGroupBox.TabIndex = 0;
			this.iColoursGroupBox.TabStop = false;
			this.iColoursGroupBox.Text = "Flight path colours";
			// 
			// iUpColorPicker1
			// 
			this.iUpColorPicker1.BackColor = System.Drawing.SystemColors.Window;
			this.iUpColorPicker1.Context = null;
			this.iUpColorPicker1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iUpColorPicker1.Location = new System.Drawing.Point(164, 34);
			this.iUpColorPicker1.Name = "iUpColorPicker1";
			this.iUpColorPicker1.ReadOnly = false;
			this.iUpColorPicker1.Size = new System.Drawing.Size(119, 20);
			this.iUpColorPicker1.TabIndex = 1;
			this.iUpColorPicker1.Text = "White";
			this.iUpColorPicker1.Value = System.Drawing.Color.White;
			// 
			// iLevelColorPicker1
			// 
			this.iLevelColorPicker1.BackColor = System.Drawing.SystemColors.Window;
			this.iLevelColorPicker1.Context = null;
			this.iLevelColorPicker1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iLevelColorPicker1.Location = new System.Drawing.Point(39, 34);
			this.iLevelColorPicker1.Name = "iLevelColorPicker1";
			this.iLevelColorPicker1.ReadOnly = false;
			this.iLevelColorPicker1.Size = new System.Drawing.Size(119, 20);
			this.iLevelColorPicker1.TabIndex = 0;
			this.iLevelColorPicker1.Text = "White";
			this.iLevelColorPicker1.Value = System.Drawing.Color.White;
			// 
			// iDownColorPicker1
			// 
			this.iDownColorPicker1.BackColor = System.Drawing.SystemColors.Window;
			this.iDownColorPicker1.Context = null;
			this.iDownColorPicker1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iDownColorPicker1.Location = new System.Drawing.Point(289, 34);
			this.iDownColorPicker1.Name = "iDownColorPicker1";
			this.iDownColorPicker1.ReadOnly = false;
			this.iDownColorPicker1.Size = new System.Drawing.Size(119, 20);
			this.iDownColorPicker1.TabIndex = 2;
			this.iDownColorPicker1.Text = "White";
			this.iDownColorPicker1.Value = System.Drawing.Color.White;
			// 
			// iLevelColorPicker2
			// 
			this.iLevelColorPicker2.BackColor = System.Drawing.SystemColors.Window;
			this.iLevelColorPicker2.Context = null;
			this.iLevelColorPicker2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iLevelColorPicker2.Location = new System.Drawing.Point(39, 60);
			this.iLevelColorPicker2.Name = "iLevelColorPicker2";
			this.iLevelColorPicker2.ReadOnly = false;
			this.iLevelColorPicker2.Size = new System.Drawing.Size(119, 20);
			this.iLevelColorPicker2.TabIndex = 3;
			this.iLevelColorPicker2.Text = "White";
			this.iLevelColorPicker2.Value = System.Drawing.Color.White;
			// 
			// iUpColorPicker2
			// 
			this.iUpColorPicker2.BackColor = System.Drawing.SystemColors.Window;
			this.iUpColorPicker2.Context = null;
			this.iUpColorPicker2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iUpColorPicker2.Location = new System.Drawing.Point(164, 60);
			this.iUpColorPicker2.Name = "iUpColorPicker2";
			this.iUpColorPicker2.ReadOnly = false;
			this.iUpColorPicker2.Size = new System.Drawing.Size(119, 20);
			this.iUpColorPicker2.TabIndex = 4;
			this.iUpColorPicker2.Text = "White";
			this.iUpColorPicker2.Value = System.Drawing.Color.White;
			// 
			// iLevelColorPicker3
			// 
			this.iLevelColorPicker3.BackColor = System.Drawing.SystemColors.Window;
			this.iLevelColorPicker3.Context = null;
			this.iLevelColorPicker3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iLevelColorPicker3.Location = new System.Drawing.Point(39, 86);
			this.iLevelColorPicker3.Name = "iLevelColorPicker3";
			this.iLevelColorPicker3.ReadOnly = false;
			this.iLevelColorPicker3.Size = new System.Drawing.Size(119, 20);
			this.iLevelColorPicker3.TabIndex = 6;
			this.iLevelColorPicker3.Text = "White";
			this.iLevelColorPicker3.Value = System.Drawing.Color.White;
			// 
			// iDownColorPicker2
			// 
			this.iDownColorPicker2.BackColor = System.Drawing.SystemColors.Window;
			this.iDownColorPicker2.Context = null;
			this.iDownColorPicker2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iDownColorPicker2.Location = new System.Drawing.Point(289, 60);
			this.iDownColorPicker2.Name = "iDownColorPicker2";
			this.iDownColorPicker2.ReadOnly = false;
			this.iDownColorPicker2.Size = new System.Drawing.Size(119, 20);
			this.iDownColorPicker2.TabIndex = 5;
			this.iDownColorPicker2.Text = "White";
			this.iDownColorPicker2.Value = System.Drawing.Color.White;
			// 
			// iDownColorPicker6
			// 
			this.iDownColorPicker6.BackColor = System.Drawing.SystemColors.Window;
			this.iDownColorPicker6.Context = null;
			this.iDownColorPicker6.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iDownColorPicker6.Location = new System.Drawing.Point(289, 164);
			this.iDownColorPicker6.Name = "iDownColorPicker6";
			this.iDownColorPicker6.ReadOnly = false;
			this.iDownColorPicker6.Size = new System.Drawing.Size(119, 20);
			this.iDownColorPicker6.TabIndex = 17;
			this.iDownColorPicker6.Text = "White";
			this.iDownColorPicker6.Value = System.Drawing.Color.White;
			// 
			// iUpColorPicker3
			// 
			this.iUpColorPicker3.BackColor = System.Drawing.SystemColors.Window;
			this.iUpColorPicker3.Context = null;
			this.iUpColorPicker3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iUpColorPicker3.Location = new System.Drawing.Point(164, 86);
			this.iUpColorPicker3.Name = "iUpColorPicker3";
			this.iUpColorPicker3.ReadOnly = false;
			this.iUpColorPicker3.Size = new System.Drawing.Size(119, 20);
			this.iUpColorPicker3.TabIndex = 7;
			this.iUpColorPicker3.Text = "White";
			this.iUpColorPicker3.Value = System.Drawing.Color.White;
			// 
			// iDownColorPicker3
			// 
			this.iDownColorPicker3.BackColor = System.Drawing.SystemColors.Window;
			this.iDownColorPicker3.Context = null;
			this.iDownColorPicker3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iDownColorPicker3.Location = new System.Drawing.Point(289, 86);
			this.iDownColorPicker3.Name = "iDownColorPicker3";
			this.iDownColorPicker3.ReadOnly = false;
			this.iDownColorPicker3.Size = new System.Drawing.Size(119, 20);
			this.iDownColorPicker3.TabIndex = 8;
			this.iDownColorPicker3.Text = "White";
			this.iDownColorPicker3.Value = System.Drawing.Color.White;
			// 
			// iUpColorPicker6
			// 
			this.iUpColorPicker6.BackColor = System.Drawing.SystemColors.Window;
			this.iUpColorPicker6.Context = null;
			this.iUpColorPicker6.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iUpColorPicker6.Location = new System.Drawing.Point(164, 164);
			this.iUpColorPicker6.Name = "iUpColorPicker6";
			this.iUpColorPicker6.ReadOnly = false;
			this.iUpColorPicker6.Size = new System.Drawing.Size(119, 20);
			this.iUpColorPicker6.TabIndex = 16;
			this.iUpColorPicker6.Text = "White";
			this.iUpColorPicker6.Value = System.Drawing.Color.White;
			// 
			// iLevelColorPicker4
			// 
			this.iLevelColorPicker4.BackColor = System.Drawing.SystemColors.Window;
			this.iLevelColorPicker4.Context = null;
			this.iLevelColorPicker4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iLevelColorPicker4.Location = new System.Drawing.Point(39, 112);
			this.iLevelColorPicker4.Name = "iLevelColorPicker4";
			this.iLevelColorPicker4.ReadOnly = false;
			this.iLevelColorPicker4.Size = new System.Drawing.Size(119, 20);
			this.iLevelColorPicker4.TabIndex = 9;
			this.iLevelColorPicker4.Text = "White";
			this.iLevelColorPicker4.Value = System.Drawing.Color.White;
			// 
			// iLevelColorPicker6
			// 
			this.iLevelColorPicker6.BackColor = System.Drawing.SystemColors.Window;
			this.iLevelColorPicker6.Context = null;
			this.iLevelColorPicker6.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iLevelColorPicker6.Location = new System.Drawing.Point(39, 164);
			this.iLevelColorPicker6.Name = "iLevelColorPicker6";
			this.iLevelColorPicker6.ReadOnly = false;
			this.iLevelColorPicker6.Size = new System.Drawing.Size(119, 20);
			this.iLevelColorPicker6.TabIndex = 15;
			this.iLevelColorPicker6.Text = "White";
			this.iLevelColorPicker6.Value = System.Drawing.Color.White;
			// 
			// iUpColorPicker4
			// 
			this.iUpColorPicker4.BackColor = System.Drawing.SystemColors.Window;
			this.iUpColorPicker4.Context = null;
			this.iUpColorPicker4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iUpColorPicker4.Location = new System.Drawing.Point(164, 112);
			this.iUpColorPicker4.Name = "iUpColorPicker4";
			this.iUpColorPicker4.ReadOnly = false;
			this.iUpColorPicker4.Size = new System.Drawing.Size(119, 20);
			this.iUpColorPicker4.TabIndex = 10;
			this.iUpColorPicker4.Text = "White";
			this.iUpColorPicker4.Value = System.Drawing.Color.White;
			// 
			// iDownColorPicker5
			// 
			this.iDownColorPicker5.BackColor = System.Drawing.SystemColors.Window;
			this.iDownColorPicker5.Context = null;
			this.iDownColorPicker5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iDownColorPicker5.Location = new System.Drawing.Point(289, 138);
			this.iDownColorPicker5.Name = "iDownColorPicker5";
			this.iDownColorPicker5.ReadOnly = false;
			this.iDownColorPicker5.Size = new System.Drawing.Size(119, 20);
			this.iDownColorPicker5.TabIndex = 14;
			this.iDownColorPicker5.Text = "White";
			this.iDownColorPicker5.Value = System.Drawing.Color.White;
			// 
			// iLevelColorPicker5
			// 
			this.iLevelColorPicker5.BackColor = System.Drawing.SystemColors.Window;
			this.iLevelColorPicker5.Context = null;
			this.iLevelColorPicker5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iLevelColorPicker5.Location = new System.Drawing.Point(39, 138);
			this.iLevelColorPicker5.Name = "iLevelColorPicker5";
			this.iLevelColorPicker5.ReadOnly = false;
			this.iLevelColorPicker5.Size = new System.Drawing.Size(119, 20);
			this.iLevelColorPicker5.TabIndex = 12;
			this.iLevelColorPicker5.Text = "White";
			this.iLevelColorPicker5.Value = System.Drawing.Color.White;
			// 
			// iUpColorPicker5
			// 
			this.iUpColorPicker5.BackColor = System.Drawing.SystemColors.Window;
			this.iUpColorPicker5.Context = null;
			this.iUpColorPicker5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iUpColorPicker5.Location = new System.Drawing.Point(164, 138);
			this.iUpColorPicker5.Name = "iUpColorPicker5";
			this.iUpColorPicker5.ReadOnly = false;
			this.iUpColorPicker5.Size = new System.Drawing.Size(119, 20);
			this.iUpColorPicker5.TabIndex = 13;
			this.iUpColorPicker5.Text = "White";
			this.iUpColorPicker5.Value = System.Drawing.Color.White;
			// 
			// iDownColorPicker4
			// 
			this.iDownColorPicker4.BackColor = System.Drawing.SystemColors.Window;
			this.iDownColorPicker4.Context = null;
			this.iDownColorPicker4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iDownColorPicker4.Location = new System.Drawing.Point(289, 112);
			this.iDownColorPicker4.Name = "iDownColorPicker4";
			this.iDownColorPicker4.ReadOnly = false;
			this.iDownColorPicker4.Size = new System.Drawing.Size(119, 20);
			this.iDownColorPicker4.TabIndex = 11;
			this.iDownColorPicker4.Text = "White";
			this.iDownColorPicker4.Value = System.Drawing.Color.White;
			// 
			// iFlightPathWidthNumericUpDown
			// 
			this.iFlightPathWidthNumericUpDown.Location = new System.Drawing.Point(338, 221);
			this.iFlightPathWidthNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.iFlightPathWidthNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.iFlightPathWidthNumericUpDown.Name = "iFlightPathWidthNumericUpDown";
			this.iFlightPathWidthNumericUpDown.Size = new System.Drawing.Size(38, 20);
			this.iFlightPathWidthNumericUpDown.TabIndex = 3;
			this.iFlightPathWidthNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// iFlightPathWidthLabel
			// 
			this.iFlightPathWidthLabel.AutoSize = true;
			this.iFlightPathWidthLabel.Location = new System.Drawing.Point(246, 224);
			this.iFlightPathWidthLabel.Name = "iFlightPathWidthLabel";
			this.iFlightPathWidthLabel.Size = new System.Drawing.Size(87, 13);
			this.iFlightPathWidthLabel.TabIndex = 29;
			this.iFlightPathWidthLabel.Text = "Flight path width:";
			// 
			// iStaticFlightFilesGroupBox
			// 
			this.iStaticFlightFilesGroupBox.Controls.Add(this.iLabelPathAtLabel);
			this.iStaticFlightFilesGroupBox.Controls.Add(this.iEndRadioButton);
			this.iStaticFlightFilesGroupBox.Controls.Add(this.iMiddleRadioButton);
			this.iStaticFlightFilesGroupBox.Controls.Add(this.iAddArrowCheckBox);
			this.iStaticFlightFilesGroupBox.Location = new System.Drawing.Point(9, 192);
			this.iStaticFlightFilesGroupBox.Name = "iStaticFlightFilesGroupBox";
			this.iStaticFlightFilesGroupBox.Size = new System.Drawing.Size(209, 72);
			this.iStaticFlightFilesGroupBox.TabIndex = 1;
			this.iStaticFlightFilesGroupBox.TabStop = false;
			this.iStaticFlightFilesGroupBox.Text = "Static flight files";
			// 
			// iLabelPathAtLabel
			// 
			this.iLabelPathAtLabel.AutoSize = true;
			this.iLabelPathAtLabel.Location = new System.Drawing.Point(6, 41);
			this.iLabelPathAtLabel.Name = "iLabelPathAtLabel";
			this.iLabelPathAtLabel.Size = new System.Drawing.Size(72, 13);
			this.iLabelPathAtLabel.TabIndex = 3;
			this.iLabelPathAtLabel.Text = "Label path at:";
			// 
			// iEndRadioButton
			// 
			this.iEndRadioButton.AutoSize = true;
			this.iEndRadioButton.Location = new System.Drawing.Point(147, 39);
			this.iEndRadioButton.Name = "iEndRadioButton";
			this.iEndRadioButton.Size = new System.Drawing.Size(44, 17);
			this.iEndRadioButton.TabIndex = 2;
			this.iEndRadioButton.TabStop = true;
			this.iEndRadioButton.Text = "End";
			this.iEndRadioButton.UseVisualStyleBackColor = true;
			// 
			// iMiddleRadioButton
			// 
			this.iMiddleRadioButton.AutoSize = true;
			this.iMiddleRadioButton.Location = new System.Drawing.Point(83, 39);
			this.iMiddleRadioButton.Name = "iMiddleRadioButton";
			this.iMiddleRadioButton.Size = new System.Drawing.Size(56, 17);
			this.iMiddleRadioButton.TabIndex = 1;
			this.iMiddleRadioButton.TabStop = true;
			this.iMiddleRadioButton.Text = "Middle";
			this.iMiddleRadioButton.UseVisualStyleBackColor = true;
			// 
			// iAddArrowCheckBox
			// 
			this.iAddArrowCheckBox.AutoSize = true;
			this.iAddArrowCheckBox.Location = new System.Drawing.Point(9, 17);
			this.iAddArrowCheckBox.Name = "iAddArrowCheckBox";
			this.iAddArrowCheckBox.Size = new System.Drawing.Size(193, 17);
			this.iAddArrowCheckBox.TabIndex = 0;
			this.iAddArrowCheckBox.Text = "Add arrow to path to show direction";
			this.iAddArrowCheckBox.UseVisualStyleBackColor = true;
			// 
			// iResetToDefaultsButton
			// 
			this.iResetToDefaultsButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.iResetToDefaultsButton.Location = new System.Drawing.Point(329, 307);
			this.iResetToDefaultsButton.Name = "iResetToDefaultsButton";
			this.iResetToDefaultsButton.Size = new System.Drawing.Size(96, 23);
			this.iResetToDefaultsButton.TabIndex = 8;
			this.iResetToDefaultsButton.Text = "Reset to defaults";
			this.iResetToDefaultsButton.UseVisualStyleBackColor = true;
			this.iResetToDefaultsButton.Click += new System.EventHandler(this.OnResetToDefaultsButtonClicked);
			// 
			// iHomeLocationGroupBox
			// 
			this.iHomeLocationGroupBox.Controls.Add(this.iShowHomeCheckBox);
			this.iHomeLocationGroupBox.Controls.Add(this.iLongitudeLabel);
			this.iHomeLocationGroupBox.Controls.Add(this.iLatitudeLabel);
			this.iHomeLocationGroupBox.Controls.Add(this.iHomeLatitudeTextBox);
			this.iHomeLocationGroupBox.Controls.Add(this.iHomeLongitudeTextBox);
			this.iHomeLocationGroupBox.Location = new System.Drawing.Point(6, 267);
			this.iHomeLocationGroupBox.Name = "iHomeLocationGroupBox";
			this.iHomeLocationGroupBox.Size = new System.Drawing.Size(419, 34);
			this.iHomeLocationGroupBox.TabIndex = 5;
			this.iHomeLocationGroupBox.TabStop = false;
			this.iHomeLocationGroupBox.Text = "Home location";
			// 
			// iShowHomeCheckBox
			// 
			this.iShowHomeCheckBox.AutoSize = true;
			this.iShowHomeCheckBox.Location = new System.Drawing.Point(12, 13);
			this.iShowHomeCheckBox.Name = "iShowHomeCheckBox";
			this.iShowHomeCheckBox.Size = new System.Drawing.Size(53, 17);
			this.iShowHomeCheckBox.TabIndex = 0;
			this.iShowHomeCheckBox.Text = "&Show";
			this.iShowHomeCheckBox.UseVisualStyleBackColor = true;
			// 
			// iLongitudeLabel
			// 
			this.iLongitudeLabel.AutoSize = true;
			this.iLongitudeLabel.Location = new System.Drawing.Point(251, 13);
			this.iLongitudeLabel.Name = "iLongitudeLabel";
			this.iLongitudeLabel.Size = new System.Drawing.Size(57, 13);
			this.iLongitudeLabel.TabIndex = 3;
			this.iLongitudeLabel.Text = "Longitude:";
			// 
			// iLatitudeLabel
			// 
			this.iLatitudeLabel.AutoSize = true;
			this.iLatitudeLabel.Location = new System.Drawing.Point(94, 13);
			this.iLatitudeLabel.Name = "iLatitudeLabel";
			this.iLatitudeLabel.Size = new System.Drawing.Size(48, 13);
			this.iLatitudeLabel.TabIndex = 2;
			this.iLatitudeLabel.Text = "Latitude:";
			// 
			// iHomeLatitudeTextBox
			// 
			this.iHomeLatitudeTextBox.Location = new System.Drawing.Point(142, 10);
			this.iHomeLatitudeTextBox.Name = "iHomeLatitudeTextBox";
			this.iHomeLatitudeTextBox.Size = new System.Drawing.Size(100, 20);
			this.iHomeLatitudeTextBox.TabIndex = 1;
			// 
			// iHomeLongitudeTextBox
			// 
			this.iHomeLongitudeTextBox.Location = new System.Drawing.Point(311, 10);
			this.iHomeLongitudeTextBox.Name = "iHomeLongitudeTextBox";
			this.iHomeLongitudeTextBox.Size = new System.Drawing.Size(100, 20);
			this.iHomeLongitudeTextBox.TabIndex = 2;
			// 
			// iTransitionLabel
			// 
			this.iTransitionLabel.AutoSize = true;
			this.iTransitionLabel.Location = new System.Drawing.Point(245, 199);
			this.iTransitionLabel.Name = "iTransitionLabel";
			this.iTransitionLabel.Size = new System.Drawing.Size(104, 13);
			this.iTransitionLabel.TabIndex = 30;
			this.iTransitionLabel.Text = "Transition FL to ft at:";
			// 
			// iTransitionAltTextBox
			// 
			this.iTransitionAltTextBox.Location = new System.Drawing.Point(350, 197);
			this.iTransitionAltTextBox.Name = "iTransitionAltTextBox";
			this.iTransitionAltTextBox.Size = new System.Drawing.Size(38, 20);
			this.iTransitionAltTextBox.TabIndex = 2;
			// 
			// iFeetLabel
			// 
			this.iFeetLabel.AutoSize = true;
			this.iFeetLabel.Location = new System.Drawing.Point(391, 199);
			this.iFeetLabel.Name = "iFeetLabel";
			this.iFeetLabel.Size = new System.Drawing.Size(16, 13);
			this.iFeetLabel.TabIndex = 32;
			this.iFeetLabel.Text = "ft.";
			// 
			// iFontSizeLabel
			// 
			this.iFontSizeLabel.AutoSize = true;
			this.iFontSizeLabel.Location = new System.Drawing.Point(245, 251);
			this.iFontSizeLabel.Name = "iFontSizeLabel";
			this.iFontSizeLabel.Size = new System.Drawing.Size(102, 13);
			this.iFontSizeLabel.TabIndex = 33;
			this.iFontSizeLabel.Text = "Flight label font size:";
			// 
			// iFlightLabelFontSizeComboBox
			// 
			this.iFlightLabelFontSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.iFlightLabelFontSizeComboBox.FormattingEnabled = true;
			this.iFlightLabelFontSizeComboBox.Items.AddRange(new object[] {
            "1.0",
            "0.95",
            "0.9",
            "0.85",
            "0.8",
            "0.75",
            "0.7",
            "0.65",
            "0.6",
            "0.55",
            "0.5",
            "0.45",
            "0.4"});
			this.iFlightLabelFontSizeComboBox.Location = new System.Drawing.Point(354, 248);
			this.iFlightLabelFontSizeComboBox.Name = "iFlightLabelFontSizeComboBox";
			this.iFlightLabelFontSizeComboBox.Size = new System.Drawing.Size(46, 21);
			this.iFlightLabelFontSizeComboBox.TabIndex = 4;
			// 
			// GoogleOptionsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(435, 336);
			this.Controls.Add(this.iFlightLabelFontSizeComboBox);
			this.Controls.Add(this.iFontSizeLabel);
			this.Controls.Add(this.iFeetLabel);
			this.Controls.Add(this.iTransitionAltTextBox);
			this.Controls.Add(this.iTransitionLabel);
			this.Controls.Add(this.iHomeLocationGroupBox);
			this.Controls.Add(this.iResetToDefaultsButton);
			this.Controls.Add(this.iStaticFlightFilesGroupBox);
			this.Controls.Add(this.iFlightPathWidthLabel);
			this.Controls.Add(this.iFlightPathWidthNumericUpDown);
			this.Controls.Add(this.iColoursGroupBox);
			this.Controls.Add(this.iCancelButton);
			this.Controls.Add(this.iOKButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GoogleOptionsDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Google Earth Options";
			this.Load += new System.EventHandler(this.OnDialogLoad);
			this.iColoursGroupBox.ResumeLayout(false);
			this.iColoursGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iFlightPathWidthNumericUpDown)).EndInit();
			this.iStaticFlightFilesGroupBox.ResumeLayout(false);
			this.iStaticFlightFilesGroupBox.PerformLayout();
			this.iHomeLocationGroupBox.ResumeLayout(false);
			this.iHomeLocationGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Load fires once, when the form is first shown. Property changes made after that point do
		/// not refresh the controls.
		/// </summary>
		private void OnDialogLoad(object sender, System.EventArgs e) {
			this.SetDialogControls();
		}

		/// <summary>
		/// The level, ascending and descending colour pickers, row by row.
		/// </summary>
		private Com.Windows.Forms.ColorPicker[][] ColorPickerRows() {
			// Index i in each array is display row i; row 0 is the Live row.
			Com.Windows.Forms.ColorPicker[] aLevel = {iLevelColorPicker1, iLevelColorPicker2, iLevelColorPicker3, iLevelColorPicker4, iLevelColorPicker5, iLevelColorPicker6 };
			Com.Windows.Forms.ColorPicker[] aUp = { iUpColorPicker1, iUpColorPicker2, iUpColorPicker3, iUpColorPicker4, iUpColorPicker5, iUpColorPicker6 };
			Com.Windows.Forms.ColorPicker[] aDown = { iDownColorPicker1, iDownColorPicker2, iDownColorPicker3, iDownColorPicker4, iDownColorPicker5, iDownColorPicker6 };
			return new Com.Windows.Forms.ColorPicker[][] { aLevel, aUp, aDown };
		}

		private void SetDialogControls() {
			
			Com.Windows.Forms.ColorPicker[][] rows = this.ColorPickerRows();
			Com.Windows.Forms.ColorPicker[] aLevel = rows[0], aUp = rows[1], aDown = rows[2];
			// The loop runs once per picker, six times, so each shade array must have at least six
			// entries.
			for (int lCount = 0; lCount < aLevel.Length; lCount++) {
				this.SetColorPickerWithColor(aLevel[lCount], this.BlueShades[lCount]);
				this.SetColorPickerWithColor(aUp[lCount], this.RedShades[lCount]);
				this.SetColorPickerWithColor(aDown[lCount], this.GreenShades[lCount]);
			}
			this.iAddArrowCheckBox.Checked = this.ShowArrowsOnStaticFile;
			// Middle is the starting choice, and End overrides it only for AtMostRecentPosition.
			this.iMiddleRadioButton.Checked = true;
			this.iEndRadioButton.Checked = false;
			if (this.iFlightLabelPosition == GoogleEarthKML.LabelPosition.AtMostRecentPosition) {
				this.iMiddleRadioButton.Checked = false;
				this.iEndRadioButton.Checked = true;
			}
			// The byte widens to decimal implicitly. A stored width of 0, for example, would throw
			// here.
			this.iFlightPathWidthNumericUpDown.Value = this.iFlightPathWidth;
			this.iShowHomeCheckBox.Checked = this.iShowHomeLocation;
			this.iTransitionAltTextBox.Text = this.iTransitionAltitude.ToString();

			// set font size combo box
			float fSize = 1.0f;
			// The designer's items are replaced here. Repeatedly subtracting 0.05f may drift in
			// the last float digits, but the "0.00" format rounds each entry back to two places.
			this.iFlightLabelFontSizeComboBox.Items.Clear();
			for (int sizeCount = 0; sizeCount < 13; sizeCount++) {
				this.iFlightLabelFontSizeComboBox.Items.Add(fSize.ToString("0.00"));
				fSize -= 0.05f;
			}
			// If no entry matches, SelectedIndex stays -1 and nothing is selected. Save then
			// parses empty text, fails, and keeps 1.0.
			int currentSize = -1;
			for (int sizeCount = 0; sizeCount < this.iFlightLabelFontSizeComboBox.Items.Count; sizeCount++) {
				float candidate = 0.0f;
				try {
					// Both the formatting above and this parse use the current culture, so entries
					// round-trip even where the decimal separator is a comma.
					candidate = float.Parse(this.iFlightLabelFontSizeComboBox.Items[sizeCount].ToString());
				}
				catch {
					candidate = 0.0f;
				}
				// The candidate > 0 test skips entries whose parse failed and fell back to 0. The
				// tolerance absorbs float rounding, for example 0.95 stored as 0.95f.
				if( candidate > 0.0 && Math.Abs(candidate - this.iFlightLabelFontSize) < 0.0001) {
					currentSize = sizeCount;
					break;
				}
			}
			this.iFlightLabelFontSizeComboBox.SelectedIndex = currentSize;

			// When home is hidden, the boxes keep whatever text they already hold. That includes
			// text left in place by a Reset.
			if (this.iShowHomeLocation) {
				this.iHomeLatitudeTextBox.Text = this.iHomeLatitude.ToString("0.00000", System.Globalization.CultureInfo.CurrentCulture);
				this.iHomeLongitudeTextBox.Text = this.iHomeLongitude.ToString("0.00000", System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Rebuilds the code in the shade format, red in the low byte, green next, blue next, while
		/// keeping the old top byte. For example, an old value of 0x7FFF0000 with the picker set to
		/// (0,255,0) becomes 0x7F000000 + 0xFF00 = 0x7F00FF00.
		/// </summary>
		private void GetColorFromColorPicker(Com.Windows.Forms.ColorPicker colorPickerControl, ref int colourCode) {
			Color candidateColour = colorPickerControl.Value;
			// The unchecked cast is required because 0xFF000000 exceeds int.MaxValue. The
			// additions below act like a bitwise OR because the bytes never overlap.
			int newColourCode = colourCode & unchecked((int)0xFF000000);
			newColourCode = newColourCode + candidateColour.R;
			newColourCode = newColourCode + (candidateColour.G << 8);
			newColourCode = newColourCode + (candidateColour.B << 16);
			colourCode = newColourCode;
		}

		/// <summary>
		/// Unpacks the shade format, where the low byte is red. For example, 0x7F0000FF shows as pure
		/// red. The top byte is ignored.
		/// </summary>
		private void SetColorPickerWithColor(Com.Windows.Forms.ColorPicker colorPickerControl, int colorCode) {
			byte blueShade = (byte)((colorCode & 0x00FF0000) >> 16);
			byte greenShade = (byte)((colorCode & 0x0000FF00) >> 8);
			byte redShade = (byte)(colorCode & 0x000000FF);
			// The three-argument FromArgb gives alpha 255, so the picker never shows the top byte.
			colorPickerControl.Value = Color.FromArgb(redShade, greenShade, blueShade);
		}	

		private void OnResetToDefaultsButtonClicked(object sender, System.EventArgs e) {
			// The second button, No, is the default, so pressing Enter leaves everything
			// unchanged.
			if (MessageBox.Show("Do you want to reset all fields to defaults?", "Reset to Defaults",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
				return;
			}

			// Home latitude and longitude are left as they are; only the Show flag is cleared.
			this.iFlightPathWidth = 4;
			this.iShowArrowsOnStaticFile = true;
			this.iFlightLabelPosition = GoogleEarthKML.LabelPosition.InMiddle;
			this.iShowHomeLocation = false;
			this.iTransitionAltitude = 5000;
			this.iFlightLabelFontSize = 1.0f;

			// The writes go into the dialog's cloned arrays, so the caller sees them only by
			// reading the properties afterwards.
			this.BlueShades[0] = unchecked((int)0x7FFF0000);
			this.BlueShades[1] = unchecked((int)0x7F800000);
			this.BlueShades[2] = unchecked((int)0x7FFF4040);
			this.BlueShades[3] = unchecked((int)0x7FEB4D49);
			this.BlueShades[4] = unchecked((int)0x7FF77669);
			this.BlueShades[5] = unchecked((int)0x7FF76969);
			this.GreenShades[0] = unchecked((int)0x7F00FF00);
			this.GreenShades[1] = unchecked((int)0x7F008000);
			this.GreenShades[2] = unchecked((int)0x7F059D01);
			this.GreenShades[3] = unchecked((int)0x7F39BD33);
			this.GreenShades[4] = unchecked((int)0x7F81E97F);
			this.GreenShades[5] = unchecked((int)0x7F065C04);
			this.RedShades[0] = unchecked((int)0x7F0000FF);
			this.RedShades[1] = unchecked((int)0x7F000080);
			this.RedShades[2] = unchecked((int)0x7F4359FF);
			this.RedShades[3] = unchecked((int)0x7F051273);
			this.RedShades[4] = unchecked((int)0x7F5133E9);
			this.RedShades[5] = unchecked((int)0x7F594BDF);
			// Pushes the reset values back into the controls; without this the form would still
			// show the old values.
			this.SetDialogControls();
		}

		private void OnSaveButtonClicked(object sender, System.EventArgs e) {
			
			// Every row that SetDialogControls fills is read back.
			Com.Windows.Forms.ColorPicker[][] rows = this.ColorPickerRows();
			// The row indices must follow SetDialogControls: 0 for blue, 1 for red, 2 for green.
			// Otherwise colours would be saved into the wrong arrays.
			for (int lCount = 0; lCount < rows[0].Length; lCount++) {
				this.GetColorFromColorPicker(rows[0][lCount], ref this.BlueShades[lCount]);
				this.GetColorFromColorPicker(rows[1][lCount], ref this.RedShades[lCount]);
				this.GetColorFromColorPicker(rows[2][lCount], ref this.GreenShades[lCount]);
			}

			// These fields are overwritten before any check runs. A later failed check leaves them
			// holding the new values even though the dialog stays open.
			this.iShowArrowsOnStaticFile = this.iAddArrowCheckBox.Checked;
			this.iFlightLabelPosition = GoogleEarthKML.LabelPosition.InMiddle;
			if (this.iEndRadioButton.Checked) {
				this.iFlightLabelPosition = GoogleEarthKML.LabelPosition.AtMostRecentPosition;
			}
			// The control's bounds of 1 to 10 and its whole-number steps keep this within a byte.
			this.iFlightPathWidth = Decimal.ToByte(this.iFlightPathWidthNumericUpDown.Value);
			this.iFlightLabelFontSize = 1.0f;
			try {
				// With no selection the Text is empty, the parse throws, and the 1.0 set above
				// remains.
				this.iFlightLabelFontSize = float.Parse(this.iFlightLabelFontSizeComboBox.Text);
			}
			catch {
				; // keep default
			}

			// validate
			this.iHomeLatitude = this.iHomeLongitude = 0.0f;
			this.iShowHomeLocation = false;
			if (this.iShowHomeCheckBox.Checked) {
				// Empty boxes get their own message before any parse is attempted.
				if (this.iHomeLatitudeTextBox.Text.Length == 0 || this.iHomeLongitudeTextBox.Text.Length == 0) {
					MessageBox.Show("To have your home location added you must supply a latitude and longitude");
					// DialogResult None keeps the dialog open, so the user can correct the input;
					// only a pass through every check sets OK.
					this.DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
				try {
					this.iHomeLatitude = float.Parse(this.iHomeLatitudeTextBox.Text, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch {
					MessageBox.Show("Invalid home latitude supplied");
					this.DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
				try {
					this.iHomeLongitude = float.Parse(this.iHomeLongitudeTextBox.Text, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch {
					MessageBox.Show("Invalid home longitude supplied");
					this.DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
				// The flag is set only once both coordinates have parsed.
				this.iShowHomeLocation = true;
			}

			if (this.iTransitionAltTextBox.Text.Length == 0) {
				MessageBox.Show("Enter a transition altitude");
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			try {
				// Parses with the current culture. Text such as "5000.5" or a number beyond the
				// int range fails and keeps the dialog open.
				this.iTransitionAltitude = int.Parse(this.iTransitionAltTextBox.Text);
			}
			catch {
				MessageBox.Show("Invalid transition altitude");
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			// The Save button has no DialogResult in the designer, so this assignment is the step
			// that closes the form with OK.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
