/*
 * Lets the user edit the parent SquawkForm's settings in a modal dialog, and writes them back only
 * when they pass the checks on OK. On load, the form copies the parent's current values into
 * private fields and fills the controls from those fields. It also clears the parent's TopMost
 * while the dialog is open. Control event handlers keep the fields in step with the controls, and
 * three linked priority drop-downs are refilled so that no data item can be chosen twice. OK
 * validates the typed timeouts, copies the fields and picker values to the parent and sets the OK
 * result; any other close puts the parent's TopMost back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Com.Windows.Forms;

namespace SquawkBox
{
	/// <summary>
	/// Summary description for OptionsDialog.
	/// </summary>
	public class OptionsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be assigned before the dialog is shown, because OnFormLoad and every save or cancel
		/// path read and write it with no null check.
		/// </summary>
		public SquawkForm iParentForm;

		/// <summary>
		/// Working copies of the parent's settings. OnFormLoad fills them, the control handlers
		/// change them, and only OnOKButtonClick copies them to the parent. The initial values here
		/// are overwritten on load.
		/// </summary>
		bool iTopMostForm = true;
  		/// <summary>
  		/// Holds the parent's TopMost as it was on opening, and is used to restore it on any close
  		/// other than OK.
  		/// </summary>
  		bool iTempSaveTopMostForm = true;
		bool iShowSquawkCode = false;
  	    bool iAllowInternetLookup = true;
		bool iVerticalScroll = false;

		/// <summary>
		/// Order matters. SavePrioritySetting casts an array index straight to DisplayPriorities,
		/// so entry i must match enum value i, and SetupControls picks entries 0 to 2 by position.
		/// The last entry, "None", is left out of the first list only.
		/// </summary>
		private string[] iDisplayPriorityTexts = new string[] {
			"Flight Number",
			"Aircraft Registration",
			"ModeS",
			"None"
		};
		
		SquawkForm.DisplayPriorities i1stDisplayPriority = SquawkForm.DisplayPriorities.None;
		SquawkForm.DisplayPriorities i2ndDisplayPriority = SquawkForm.DisplayPriorities.None;
		SquawkForm.DisplayPriorities i3rdDisplayPriority = SquawkForm.DisplayPriorities.None;
		// Set while a list is tidied: under Mono, removing an item before the chosen one raises
		// SelectedIndexChanged while Text still reads the removed item, which is no user's choice.
		bool iTidyingPriorityLists = false;
		
		/// <summary>
		/// These match the values OnRestoreDefaultsButtonClicked resets to.
		/// </summary>
		int iTimeOutOnFlights = 60;
		int iScrollAmount = 6;
		int iScrollInterval = 100;
		/// <summary>
		/// Written only on OK, from the trimmed remote address text.
		/// </summary>
		string iIPAddressForFlightData = "127.0.0.1";

		#region Windows controls

		private System.Windows.Forms.Button iOKButton;
		private System.Windows.Forms.Button iCancelButton;
		private System.Windows.Forms.CheckBox iAlwaysOnTopCheckBox;
		private System.Windows.Forms.TrackBar iScrollAmountTrackBar;
		private System.Windows.Forms.TrackBar iScrollIntervalTrackBar;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.CheckBox iShowSquawkCodeCheckBox;
		private System.Windows.Forms.Label iTimeoutOnFlightsLabel;
		private System.Windows.Forms.TextBox iTimeoutOnFlightsTextBox;
		private System.Windows.Forms.Label iSecondsLabel;
		private Com.Windows.Forms.FontPicker iFlightNumberFontPicker;
		private Com.Windows.Forms.ColorPicker iFlightNumberColorPicker;
		private System.Windows.Forms.GroupBox iFlightNumberGroupBox;
		private System.Windows.Forms.GroupBox iSquawkDescGroupBox;
		private Com.Windows.Forms.FontPicker iSquawkDescFontPicker;
		private Com.Windows.Forms.ColorPicker iSquawkDescColorPicker;
		private System.Windows.Forms.GroupBox iSquawkCodeGroupBox;
		private Com.Windows.Forms.FontPicker iSquawkCodeFontPicker;
		private Com.Windows.Forms.ColorPicker iSquawkCodeColorPicker;
		private System.Windows.Forms.Button iRestoreDefaultsButton;
		private System.Windows.Forms.Label iScrollDirLabel;
		private System.Windows.Forms.RadioButton iHorizontalRadioButton;
		private System.Windows.Forms.RadioButton iVerticalRadioButton;
		private System.Windows.Forms.GroupBox iDisplayPrioritiesGroupBox;
		private System.Windows.Forms.ComboBox iThirdPriorityComboBox;
		private System.Windows.Forms.ComboBox iSecondPriorityComboBox;
		private System.Windows.Forms.ComboBox iFirstPriorityComboBox;
		private System.Windows.Forms.Label iThirdPriorityLabel;
		private System.Windows.Forms.Label iSecondPriorityLabel;
		private System.Windows.Forms.Label iFirstPriorityLabel;
		private System.Windows.Forms.GroupBox iScrollingTextGroupBox;
		private System.Windows.Forms.Label iDatabasePath;
		private System.Windows.Forms.Label iDatabasePathLabel;
		private System.Windows.Forms.CheckBox iAllowInternetLookupCheckBox;
		private System.Windows.Forms.GroupBox iFlightDataLocationGroupBox;
		private System.Windows.Forms.TextBox iRemoteIPAddressTextBox;
		private System.Windows.Forms.RadioButton iGetDataRemotelyRadioButton;
		private System.Windows.Forms.RadioButton iGetDataFromThisComnputerRadioButton;
		private System.Windows.Forms.Label iIntLookuptimeoutLabel;
		private System.Windows.Forms.TextBox iInternetLookupTimeoutTextBox;
		private System.Windows.Forms.Label iTOutSLabel;
		private System.Windows.Forms.GroupBox groupBox1;

		#endregion

		/// <summary>
		/// Checked for null in Dispose before it is disposed.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Form code

		public OptionsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Form event handlers

		/// <summary>
		/// Runs once on Load. Copying the parent's values into the fields must come before
		/// SetupControls, because that method fills the controls from them.
		/// </summary>
		private void OnFormLoad(object sender, System.EventArgs e)
		{
			// Save previous parameters for restoring if cancelled
			iTopMostForm = iParentForm.TopMost;
			iShowSquawkCode = iParentForm.ShowSquawkCode;
			iAllowInternetLookup = iParentForm.AllowInternetAccess;
			i1stDisplayPriority = iParentForm.FirstDisplayPriority;
			i2ndDisplayPriority = iParentForm.SecondDisplayPriority;
			i3rdDisplayPriority = iParentForm.ThirdDisplayPriority;
			iDatabasePath.Text = iParentForm.AircraftDatabasePath;
			iTimeOutOnFlights = iParentForm.TimeoutOnFlights;
			iScrollAmount = iParentForm.MarqueeScrollAmount;
			iScrollInterval = iParentForm.MarqueeScrollInterval;
			iVerticalScroll = iParentForm.ScrollVertically;
			// Initialise the control state to match
			SetupControls();
			// Save topmost state so we can put it back if cancelled
			iTempSaveTopMostForm = iParentForm.TopMost;
			// Set the form to no topmost in case dragging dialaog is hidden
			iParentForm.TopMost = false;
		}

		/// <summary>
		/// Fills every control from the fields and the parent, and also refreshes the controls
		/// after Restore Defaults. Setting a priority box's Text selects the matching item and
		/// raises its SelectedIndexChanged handler, which refills the later boxes; that is why the
		/// first box is set before the second and third. The tidy calls come last to strip already
		/// chosen items. Example: first Flight Number, second Aircraft Registration, third ModeS
		/// leaves the second list as Registration and None, and the third as ModeS and None.
		/// </summary>
		private void SetupControls()
		{
			iAlwaysOnTopCheckBox.CheckState = (iTopMostForm == true) ? CheckState.Checked : CheckState.Unchecked;
			iShowSquawkCodeCheckBox.CheckState = (iShowSquawkCode == true) ? CheckState.Checked : CheckState.Unchecked;
			iAllowInternetLookupCheckBox.CheckState = (iAllowInternetLookup == true) ? CheckState.Checked : CheckState.Unchecked;
			// "0.0#" shows up to two decimal places, so a stored 0.05 appears as 0.05 and is saved
			// that way if OK is pressed unchanged.
			iInternetLookupTimeoutTextBox.Text = iParentForm.InternetLookupTimeout.ToString("0.0#"); 

			// Show display priority check box options we've got
			iFirstPriorityComboBox.Items.Clear();
			for (int ii = 0; ii < iDisplayPriorityTexts.Length; ii++)
			{
				// Don't load the last one "None" as its not allowed on the first drop down
				if (ii < iDisplayPriorityTexts.Length - 1)
					iFirstPriorityComboBox.Items.Add(iDisplayPriorityTexts[ii]);
			}
			
			FillOtherPriorityCombos(iSecondPriorityComboBox);
			FillOtherPriorityCombos(iThirdPriorityComboBox);

			// Set the 1st,2nd,3rd priority info
			switch (i1stDisplayPriority)
			{
				// There is no None case here because the first list lacks "None", so a stored None
				// leaves this box blank.
				case SquawkForm.DisplayPriorities.FlightNumber:
					iFirstPriorityComboBox.Text = iDisplayPriorityTexts[0];
					break;
				case SquawkForm.DisplayPriorities.Registration:
					iFirstPriorityComboBox.Text = iDisplayPriorityTexts[1];
					break;
				case SquawkForm.DisplayPriorities.ModeS:
					iFirstPriorityComboBox.Text = iDisplayPriorityTexts[2];
					break;
			}
			
			switch (i2ndDisplayPriority)
			{
				case SquawkForm.DisplayPriorities.FlightNumber:
					iSecondPriorityComboBox.Text = iDisplayPriorityTexts[0];
					break;
				case SquawkForm.DisplayPriorities.Registration:
					iSecondPriorityComboBox.Text = iDisplayPriorityTexts[1];
					break;
				case SquawkForm.DisplayPriorities.ModeS:
					iSecondPriorityComboBox.Text = iDisplayPriorityTexts[2];
					break;
				case SquawkForm.DisplayPriorities.None:
					iSecondPriorityComboBox.Text = "None";
					break;
			}
			
			switch (i3rdDisplayPriority)
			{
				case SquawkForm.DisplayPriorities.FlightNumber:
					iThirdPriorityComboBox.Text = iDisplayPriorityTexts[0];
					break;
				case SquawkForm.DisplayPriorities.Registration:
					iThirdPriorityComboBox.Text = iDisplayPriorityTexts[1];
					break;
				case SquawkForm.DisplayPriorities.ModeS:
					iThirdPriorityComboBox.Text = iDisplayPriorityTexts[2];
					break;
				case SquawkForm.DisplayPriorities.None:
					iThirdPriorityComboBox.Text = "None";
					break;
			}
			
			TidyUpSecondPriorityComboOptions();
			TidyUpThirdPriorityComboOptions();
			
			iTimeoutOnFlightsTextBox.Text = iTimeOutOnFlights.ToString();
			// Assigning outside the track bar's Minimum..Maximum throws, so the parent's values
			// must lie within 0..20 for the amount and 10..500 for the interval.
			iScrollAmountTrackBar.Value = iScrollAmount;
			iScrollIntervalTrackBar.Value = iScrollInterval;
			iHorizontalRadioButton.Checked = !iVerticalScroll;
			iVerticalRadioButton.Checked = iVerticalScroll;
			iFlightNumberFontPicker.Value = iParentForm.MarqueeFlightNumberFont;
			iSquawkDescFontPicker.Value = iParentForm.MarqueeDescriptionFont;
			iSquawkCodeFontPicker.Value = iParentForm.MarqueeSquawkCodeFont;
			iFlightNumberColorPicker.Value = iParentForm.MarqueeFlightNumberColour;
			iSquawkDescColorPicker.Value = iParentForm.MarqueeDescriptionColour;
			iSquawkCodeColorPicker.Value = iParentForm.MarqueeSquawkCodeColour;
			// The loopback address means data comes from this computer, and any other value means
			// a remote source. OK writes the same literal back when the local option is chosen.
			if (iParentForm.IpAddressToUse != "127.0.0.1")
			{
				iGetDataRemotelyRadioButton.Checked = true;
			}
			else
			{
				iGetDataFromThisComnputerRadioButton.Checked = true;
			}
			// The remote address box is filled whichever radio button is on, so a stored remote
			// address is still shown while the local option is chosen.
			iRemoteIPAddressTextBox.Text = iParentForm.RemoteIpAddressToUse;
			
			// The squawk code pickers are usable only when the code is shown, the same rule
			// OnSquawkCodeCheckedChanged applies.
			iSquawkCodeFontPicker.Enabled = iShowSquawkCode;
			iSquawkCodeColorPicker.Enabled = iShowSquawkCode;
			iSquawkCodeGroupBox.Enabled = iShowSquawkCode;
		}

		/// <summary>
		/// The checks run in a fixed order and stop at the first failure, so nothing reaches the
		/// parent unless all of them pass. Setting DialogResult to OK at the end closes the modal
		/// dialog, since the OK button carries no DialogResult of its own.
		/// </summary>
		private void OnOKButtonClick(object sender, System.EventArgs e)
		{
			int	timeoutOnFlights = 0;
			try
			{
				// A non-number and an empty box both fall to 0 through the catch, and 0 then fails
				// the range test below. The box's MaxLength of 3 keeps typed values under 1000.
				timeoutOnFlights = int.Parse(iTimeoutOnFlightsTextBox.Text);
			}
			catch
			{
				timeoutOnFlights = 0;
			}
			if ((timeoutOnFlights < 1) || (timeoutOnFlights > 999))
			{
				MessageBox.Show("Entered timeout value is illegal. Enter 1-999 only");
				// The dialog stays open, with no result, so the user can correct the entry; only
				// a passing OK sets the OK result.
				DialogResult = DialogResult.None;
				return;
			}
			if (iSecondPriorityComboBox.Text.Length == 0)
			{
				MessageBox.Show("Select a secondary display priority");
				DialogResult = DialogResult.None;
				return;
			}

			// When the second priority is None the third box is hidden, so an empty third is
			// accepted in that case.
			if ((iThirdPriorityComboBox.Text.Length == 0) && (iSecondPriorityComboBox.Text != "None"))
			{
				MessageBox.Show("Select a third display priority");
				DialogResult = DialogResult.None;
				return;
			}
			float	internetLookupTimeout = 0;
			if (iInternetLookupTimeoutTextBox.Text.Trim().Length == 0)
			{
				MessageBox.Show("No internet timeout supplied, enter decimal seconds");
				DialogResult = DialogResult.None;
				return;
			}

			try
			{
				// Parsed with the current culture's decimal separator. For example, 0.5 passes the
				// range test below, while 0.005 and 12 are refused.
				internetLookupTimeout = float.Parse(iInternetLookupTimeoutTextBox.Text);
			}
			catch
			{
				MessageBox.Show("Illegal internet timeout supplied, enter decimal seconds");
				DialogResult = DialogResult.None;
				return;
			}

			if ((internetLookupTimeout < 0.01f) || (internetLookupTimeout > 9.9f))
			{
				MessageBox.Show("The range on the internet timeout is 0.01 to 9.99s");
				DialogResult = DialogResult.None;
				return;
			}

			// store values
			iParentForm.TopMost = iTopMostForm;
			iParentForm.ShowSquawkCode = iShowSquawkCode;
			iParentForm.AllowInternetAccess = iAllowInternetLookup;
			iParentForm.InternetLookupTimeout = internetLookupTimeout;
			iParentForm.FirstDisplayPriority = i1stDisplayPriority;
			iParentForm.SecondDisplayPriority = i2ndDisplayPriority;
			iParentForm.ThirdDisplayPriority = i3rdDisplayPriority;
			iParentForm.TimeoutOnFlights = timeoutOnFlights;
			iParentForm.MarqueeScrollAmount = iScrollAmount;
			iParentForm.MarqueeScrollInterval = iScrollInterval;
			// Read from the radio button directly. iVerticalScroll holds the same value, because
			// both radio handlers copy this button's state.
			iParentForm.ScrollVertically = iVerticalRadioButton.Checked;
			// Saved even when the local option is chosen, so SetupControls shows this address
			// again next time through RemoteIpAddressToUse.
			iIPAddressForFlightData = iRemoteIPAddressTextBox.Text.Trim();
			iParentForm.RemoteIpAddressToUse = iIPAddressForFlightData;
			if (iGetDataRemotelyRadioButton.Checked)
			{
				iParentForm.IpAddressToUse = iIPAddressForFlightData;
			}
			else
			{
				iParentForm.IpAddressToUse = "127.0.0.1";
			}
			iParentForm.MarqueeFlightNumberFont = iFlightNumberFontPicker.Value;
			iParentForm.MarqueeDescriptionFont = iSquawkDescFontPicker.Value;
			iParentForm.MarqueeSquawkCodeFont = iSquawkCodeFontPicker.Value;
			iParentForm.MarqueeFlightNumberColour = iFlightNumberColorPicker.Value;
			iParentForm.MarqueeDescriptionColour = iSquawkDescColorPicker.Value;
			iParentForm.MarqueeSquawkCodeColour = iSquawkCodeColorPicker.Value;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The Cancel button also carries DialogResult.Cancel, so the dialog closes even without
		/// Close(). OnFormClosed then restores TopMost again, setting the same value.
		/// </summary>
		private void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			// started using topmost to see dragged dialogs behind form - put the value
			// back as it was before the dialog was started
			iParentForm.TopMost = iTempSaveTopMostForm;
			Close();
		}

		/// <summary>
		/// This also runs after OK, but then it leaves alone the TopMost value that OK wrote.
		/// </summary>
		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// Closed by anything but OK, the title bar's close button too: put topmost back
			if (DialogResult != DialogResult.OK)
				iParentForm.TopMost = iTempSaveTopMostForm;
		}

		private void OnAlwaysOnTopCheckedChanged(object sender, System.EventArgs e)
		{
			iTopMostForm = false;
			if (iAlwaysOnTopCheckBox.CheckState == CheckState.Checked)
				iTopMostForm = true;
		}

		private void OnSquawkCodeCheckedChanged(object sender, System.EventArgs e)
		{
			iShowSquawkCode = false;
			if (iShowSquawkCodeCheckBox.CheckState == CheckState.Checked)
				iShowSquawkCode = true;
			
			// The squawk code pickers and their group follow the check box, greying out while the
			// code is hidden.
			iSquawkCodeFontPicker.Enabled = iShowSquawkCode;
			iSquawkCodeColorPicker.Enabled = iShowSquawkCode;
			iSquawkCodeGroupBox.Enabled = iShowSquawkCode;
		}

		private void OnAllowInternetLookupCheckBoxCheckedChanged(object sender, System.EventArgs e)
		{
			iAllowInternetLookup = true;
			if (iAllowInternetLookupCheckBox.CheckState != CheckState.Checked)
				iAllowInternetLookup = false;
		}

		private void OnScrollAmountValueChanged(object sender, System.EventArgs e)
		{
			iScrollAmount = iScrollAmountTrackBar.Value;
		}

		private void OnScrollIntervalValueChanged(object sender, System.EventArgs e)
		{
			iScrollInterval = iScrollIntervalTrackBar.Value;
		}

		/// <summary>
		/// After confirmation, SetMarqueeDefaults is called on the parent at once, before OK or
		/// Cancel. The fields are then reset, and SetupControls reloads the controls, including the
		/// fonts, colours, lookup timeout and addresses it reads straight from the parent.
		/// </summary>
		private void OnRestoreDefaultsButtonClicked(object sender, System.EventArgs e)
		{
			if ( MessageBox.Show( "Restore defaults, are you sure?", "Restore defaults", MessageBoxButtons.YesNo ) == DialogResult.Yes )
			{
				iParentForm.SetMarqueeDefaults();
				iTopMostForm = true;
				iShowSquawkCode = false;
				i1stDisplayPriority = SquawkForm.DisplayPriorities.FlightNumber;
				i2ndDisplayPriority = SquawkForm.DisplayPriorities.Registration;
				i3rdDisplayPriority = SquawkForm.DisplayPriorities.ModeS;
				iTimeOutOnFlights = 60;
				iScrollAmount = 6;
				iScrollInterval = 100;
				iVerticalScroll = false;
				SetupControls();
			}
		}

		/// <summary>
		/// Both radio handlers read the vertical button, so whichever of the pair fires, the field
		/// ends up with the same value.
		/// </summary>
		private void OnHorizScrollCheckedChanged(object sender, System.EventArgs e)
		{
			iVerticalScroll = iVerticalRadioButton.Checked;
		}

		private void OnVertScrollCheckedChanged(object sender, System.EventArgs e)
		{
			iVerticalScroll = iVerticalRadioButton.Checked;
		}

		/// <summary>
		/// Fills a box with all four texts, None included. Items.Clear first drops the box's
		/// current selection.
		/// </summary>
		private void FillOtherPriorityCombos(ComboBox combo)
		{
			combo.Items.Clear();
			for (int ii = 0; ii < iDisplayPriorityTexts.Length; ii++)
			{
				combo.Items.Add(iDisplayPriorityTexts[ii]);
			}
		}

		/// <summary>
		/// Removes from the second list whatever the first and third boxes show. The index advances
		/// only when an item stays, because RemoveAt shifts the later items down; advancing after a
		/// removal would skip the next item. The flag mutes the list handlers while items are
		/// removed.
		/// </summary>
		private void TidyUpSecondPriorityComboOptions()
		{
			iTidyingPriorityLists = true;
			int index = 0;
			while (index < iSecondPriorityComboBox.Items.Count)
			{
				if (iSecondPriorityComboBox.Items[index].ToString() == iFirstPriorityComboBox.Text)
				{
					iSecondPriorityComboBox.Items.RemoveAt(index);
				}
				else if (iSecondPriorityComboBox.Items[index].ToString() == iThirdPriorityComboBox.Text)
				{
					iSecondPriorityComboBox.Items.RemoveAt(index);
				}
				else
				{
					index++;
				}
			}
			iTidyingPriorityLists = false;
		}
		
		/// <summary>
		/// Uses the same scheme for the third list, checked against the first and second boxes.
		/// </summary>
		private void TidyUpThirdPriorityComboOptions()
		{
			iTidyingPriorityLists = true;
			int	index = 0;
			while (index < iThirdPriorityComboBox.Items.Count)
			{
				if (iThirdPriorityComboBox.Items[index].ToString() == iFirstPriorityComboBox.Text)
				{
					iThirdPriorityComboBox.Items.RemoveAt(index);
				}
				else if (iThirdPriorityComboBox.Items[index].ToString() == iSecondPriorityComboBox.Text)
				{
					iThirdPriorityComboBox.Items.RemoveAt(index);
				}
				else
				{
					index++;
				}
			}
			iTidyingPriorityLists = false;
		}

		/// <summary>
		/// Maps a box's text back to a priority by its position in iDisplayPriorityTexts. "None"
		/// gives index 3 cast to the enum, and empty or unmatched text falls back to None.
		/// </summary>
		private SquawkForm.DisplayPriorities SavePrioritySetting(ComboBox comboBox)
		{
			// Find which priority is set
			for (int ii = 0; ii < iDisplayPriorityTexts.Length; ii++)
			{
				if (comboBox.Text == iDisplayPriorityTexts[ii])
				{
					return (SquawkForm.DisplayPriorities)ii;
				}
			}
			return SquawkForm.DisplayPriorities.None;
		}

		/// <summary>
		/// Rebuilds both later lists from the full set, which clears their selections, so the user
		/// picks the 2nd and 3rd priorities again; OK rejects an empty 2nd. No tidy-flag check is
		/// needed here because the first list is never tidied.
		/// </summary>
		private void FirstDispPrioritySelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillOtherPriorityCombos(iSecondPriorityComboBox);
			FillOtherPriorityCombos(iThirdPriorityComboBox);
			TidyUpSecondPriorityComboOptions();
			TidyUpThirdPriorityComboOptions();
			i1stDisplayPriority = SavePrioritySetting(iFirstPriorityComboBox);
		}
		
		/// <summary>
		/// Ignores events raised by tidying. Otherwise it refills only the third list, records the
		/// choice, and hides the third box and its label when the second is None.
		/// </summary>
		private void SecondDispPrioritySelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (iTidyingPriorityLists)
				return;
			FillOtherPriorityCombos(iThirdPriorityComboBox);
			TidyUpThirdPriorityComboOptions();
			i2ndDisplayPriority = SavePrioritySetting(iSecondPriorityComboBox);
			bool visibleOption = iSecondPriorityComboBox.Text != "None";
			iThirdPriorityComboBox.Visible = visibleOption;
			iThirdPriorityLabel.Visible = visibleOption;
		}
		
		private void ThirdDispPrioritySelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (iTidyingPriorityLists)
				return;
			// Records the third choice; events raised by tidying return before reaching this line.
			i3rdDisplayPriority = SavePrioritySetting(iThirdPriorityComboBox);
		}
		
		/// <summary>
		/// The event also fires when the remote button is unchecked, and that case does nothing
		/// here.
		/// </summary>
		private void OnUseRemoteIPCheckedChanged(object sender, System.EventArgs e)
		{
			// If click on check box is done because its gone to remote option, put
			// the mouse cursor in the IP address text box
			if (iGetDataRemotelyRadioButton.Checked)
			{
				iRemoteIPAddressTextBox.Focus();
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// When called with disposing true, disposes the designer components and then lets the base
		/// form release its own resources.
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
		/// Builds and lays out the controls and wires each handler to its event. The priority boxes
		/// use DropDownList, so their Text is always a list item or empty. The scroll track bars
		/// get ranges of 0 to 20 and 10 to 500. The Cancel button carries DialogResult.Cancel,
		/// while OK carries none.
		/// </summary>
		private void InitializeComponent()
		{
			this.iOKButton = new System.Windows.Forms.Button();
			this.iCancelButton = new System.Windows.Forms.Button();
			this.iAlwaysOnTopCheckBox = new System.Windows.Forms.CheckBox();
			this.iScrollAmountTrackBar = new System.Windows.Forms.TrackBar();
			this.iScrollIntervalTrackBar = new System.Windows.Forms.TrackBar();
			this.Label1 = new System.Windows.Forms.Label();
			this.Label2 = new System.Windows.Forms.Label();
			this.iShowSquawkCodeCheckBox = new System.Windows.Forms.CheckBox();
			this.iTimeoutOnFlightsLabel = new System.Windows.Forms.Label();
			this.iTimeoutOnFlightsTextBox = new System.Windows.Forms.TextBox();
			this.iSecondsLabel = new System.Windows.Forms.Label();
			this.iFlightNumberGroupBox = new System.Windows.Forms.GroupBox();
			this.iFlightNumberFontPicker = new Com.Windows.Forms.FontPicker();
			this.iFlightNumberColorPicker = new Com.Windows.Forms.ColorPicker();
			this.iSquawkDescGroupBox = new System.Windows.Forms.GroupBox();
			this.iSquawkDescFontPicker = new Com.Windows.Forms.FontPicker();
			this.iSquawkDescColorPicker = new Com.Windows.Forms.ColorPicker();
			this.iSquawkCodeGroupBox = new System.Windows.Forms.GroupBox();
			this.iSquawkCodeFontPicker = new Com.Windows.Forms.FontPicker();
			this.iSquawkCodeColorPicker = new Com.Windows.Forms.ColorPicker();
			this.iRestoreDefaultsButton = new System.Windows.Forms.Button();
			this.iScrollDirLabel = new System.Windows.Forms.Label();
			this.iHorizontalRadioButton = new System.Windows.Forms.RadioButton();
			this.iVerticalRadioButton = new System.Windows.Forms.RadioButton();
			this.iDisplayPrioritiesGroupBox = new System.Windows.Forms.GroupBox();
			this.iThirdPriorityComboBox = new System.Windows.Forms.ComboBox();
			this.iSecondPriorityComboBox = new System.Windows.Forms.ComboBox();
			this.iFirstPriorityComboBox = new System.Windows.Forms.ComboBox();
			this.iThirdPriorityLabel = new System.Windows.Forms.Label();
			this.iSecondPriorityLabel = new System.Windows.Forms.Label();
			this.iFirstPriorityLabel = new System.Windows.Forms.Label();
			this.iScrollingTextGroupBox = new System.Windows.Forms.GroupBox();
			this.iDatabasePath = new System.Windows.Forms.Label();
			this.iDatabasePathLabel = new System.Windows.Forms.Label();
			this.iAllowInternetLookupCheckBox = new System.Windows.Forms.CheckBox();
			this.iFlightDataLocationGroupBox = new System.Windows.Forms.GroupBox();
			this.iRemoteIPAddressTextBox = new System.Windows.Forms.TextBox();
			this.iGetDataRemotelyRadioButton = new System.Windows.Forms.RadioButton();
			this.iGetDataFromThisComnputerRadioButton = new System.Windows.Forms.RadioButton();
			this.iIntLookuptimeoutLabel = new System.Windows.Forms.Label();
			this.iInternetLookupTimeoutTextBox = new System.Windows.Forms.TextBox();
			this.iTOutSLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.iScrollAmountTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.iScrollIntervalTrackBar)).BeginInit();
			this.iFlightNumberGroupBox.SuspendLayout();
			this.iSquawkDescGroupBox.SuspendLayout();
			this.iSquawkCodeGroupBox.SuspendLayout();
			this.iDisplayPrioritiesGroupBox.SuspendLayout();
			this.iScrollingTextGroupBox.SuspendLayout();
			this.iFlightDataLocationGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// iOKButton
			// 
			this.iOKButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.iOKButton.Location = new System.Drawing.Point(202, 367);
			this.iOKButton.Name = "iOKButton";
			this.iOKButton.Size = new System.Drawing.Size(75, 23);
			this.iOKButton.TabIndex = 10;
			this.iOKButton.Text = "OK";
			this.iOKButton.UseVisualStyleBackColor = true;
			this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClick);
			// 
			// iCancelButton
			// 
			this.iCancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.iCancelButton.Location = new System.Drawing.Point(300, 367);
			this.iCancelButton.Name = "iCancelButton";
			this.iCancelButton.Size = new System.Drawing.Size(75, 23);
			this.iCancelButton.TabIndex = 11;
			this.iCancelButton.Text = "Cancel";
			this.iCancelButton.UseVisualStyleBackColor = true;
			this.iCancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
			// 
			// iAlwaysOnTopCheckBox
			// 
			this.iAlwaysOnTopCheckBox.AutoSize = true;
			this.iAlwaysOnTopCheckBox.Location = new System.Drawing.Point(10, 9);
			this.iAlwaysOnTopCheckBox.Name = "iAlwaysOnTopCheckBox";
			this.iAlwaysOnTopCheckBox.Size = new System.Drawing.Size(92, 17);
			this.iAlwaysOnTopCheckBox.TabIndex = 0;
			this.iAlwaysOnTopCheckBox.Text = "Always on top";
			this.iAlwaysOnTopCheckBox.UseVisualStyleBackColor = true;
			this.iAlwaysOnTopCheckBox.CheckedChanged += new System.EventHandler(this.OnAlwaysOnTopCheckedChanged);
			// 
			// iScrollAmountTrackBar
			// 
			this.iScrollAmountTrackBar.Location = new System.Drawing.Point(57, 13);
			this.iScrollAmountTrackBar.Maximum = 20;
			this.iScrollAmountTrackBar.Name = "iScrollAmountTrackBar";
			this.iScrollAmountTrackBar.Size = new System.Drawing.Size(207, 45);
			this.iScrollAmountTrackBar.TabIndex = 0;
			this.iScrollAmountTrackBar.Value = 10;
			this.iScrollAmountTrackBar.ValueChanged += new System.EventHandler(this.OnScrollAmountValueChanged);
			// 
			// iScrollIntervalTrackBar
			// 
			this.iScrollIntervalTrackBar.Location = new System.Drawing.Point(57, 54);
			this.iScrollIntervalTrackBar.Maximum = 500;
			this.iScrollIntervalTrackBar.Minimum = 10;
			this.iScrollIntervalTrackBar.Name = "iScrollIntervalTrackBar";
			this.iScrollIntervalTrackBar.Size = new System.Drawing.Size(207, 45);
			this.iScrollIntervalTrackBar.TabIndex = 1;
			this.iScrollIntervalTrackBar.TickFrequency = 10;
			this.iScrollIntervalTrackBar.Value = 100;
			this.iScrollIntervalTrackBar.ValueChanged += new System.EventHandler(this.OnScrollIntervalValueChanged);
			// 
			// Label1
			// 
			this.Label1.Location = new System.Drawing.Point(5, 24);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(46, 23);
			this.Label1.TabIndex = 7;
			this.Label1.Text = "Amount:";
			// 
			// Label2
			// 
			this.Label2.Location = new System.Drawing.Point(6, 64);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(45, 23);
			this.Label2.TabIndex = 8;
			this.Label2.Text = "Interval:";
			// 
			// iShowSquawkCodeCheckBox
			// 
			this.iShowSquawkCodeCheckBox.AutoSize = true;
			this.iShowSquawkCodeCheckBox.Location = new System.Drawing.Point(112, 9);
			this.iShowSquawkCodeCheckBox.Name = "iShowSquawkCodeCheckBox";
			this.iShowSquawkCodeCheckBox.Size = new System.Drawing.Size(120, 17);
			this.iShowSquawkCodeCheckBox.TabIndex = 1;
			this.iShowSquawkCodeCheckBox.Text = "Show squawk code";
			this.iShowSquawkCodeCheckBox.UseVisualStyleBackColor = true;
			this.iShowSquawkCodeCheckBox.CheckedChanged += new System.EventHandler(this.OnSquawkCodeCheckedChanged);
			// 
			// iTimeoutOnFlightsLabel
			// 
			this.iTimeoutOnFlightsLabel.AutoSize = true;
			this.iTimeoutOnFlightsLabel.Location = new System.Drawing.Point(282, 256);
			this.iTimeoutOnFlightsLabel.Name = "iTimeoutOnFlightsLabel";
			this.iTimeoutOnFlightsLabel.Size = new System.Drawing.Size(93, 13);
			this.iTimeoutOnFlightsLabel.TabIndex = 10;
			this.iTimeoutOnFlightsLabel.Text = "Timeout on flights:";
			// 
			// iTimeoutOnFlightsTextBox
			// 
			this.iTimeoutOnFlightsTextBox.Location = new System.Drawing.Point(379, 252);
			this.iTimeoutOnFlightsTextBox.MaxLength = 3;
			this.iTimeoutOnFlightsTextBox.Name = "iTimeoutOnFlightsTextBox";
			this.iTimeoutOnFlightsTextBox.Size = new System.Drawing.Size(28, 20);
			this.iTimeoutOnFlightsTextBox.TabIndex = 8;
			// 
			// iSecondsLabel
			// 
			this.iSecondsLabel.AutoSize = true;
			this.iSecondsLabel.Location = new System.Drawing.Point(411, 256);
			this.iSecondsLabel.Name = "iSecondsLabel";
			this.iSecondsLabel.Size = new System.Drawing.Size(146, 13);
			this.iSecondsLabel.TabIndex = 12;
			this.iSecondsLabel.Text = "seconds (999=Never timeout)";
			// 
			// iFlightNumberGroupBox
			// 
			this.iFlightNumberGroupBox.Controls.Add(this.iFlightNumberFontPicker);
			this.iFlightNumberGroupBox.Controls.Add(this.iFlightNumberColorPicker);
			this.iFlightNumberGroupBox.Location = new System.Drawing.Point(286, 9);
			this.iFlightNumberGroupBox.Name = "iFlightNumberGroupBox";
			this.iFlightNumberGroupBox.Size = new System.Drawing.Size(286, 74);
			this.iFlightNumberGroupBox.TabIndex = 5;
			this.iFlightNumberGroupBox.TabStop = false;
			this.iFlightNumberGroupBox.Text = "Flight number font and colour";
			// 
			// iFlightNumberFontPicker
			// 
			this.iFlightNumberFontPicker.BackColor = System.Drawing.SystemColors.Window;
			this.iFlightNumberFontPicker.Context = null;
			this.iFlightNumberFontPicker.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iFlightNumberFontPicker.Location = new System.Drawing.Point(6, 19);
			this.iFlightNumberFontPicker.Name = "iFlightNumberFontPicker";
			this.iFlightNumberFontPicker.ReadOnly = false;
			this.iFlightNumberFontPicker.Size = new System.Drawing.Size(273, 20);
			this.iFlightNumberFontPicker.TabIndex = 0;
			this.iFlightNumberFontPicker.Text = "Microsoft Sans Serif, 8.25pt";
			this.iFlightNumberFontPicker.Value = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			// 
			// iFlightNumberColorPicker
			// 
			this.iFlightNumberColorPicker.BackColor = System.Drawing.SystemColors.Window;
			this.iFlightNumberColorPicker.Context = null;
			this.iFlightNumberColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iFlightNumberColorPicker.Location = new System.Drawing.Point(6, 45);
			this.iFlightNumberColorPicker.Name = "iFlightNumberColorPicker";
			this.iFlightNumberColorPicker.ReadOnly = false;
			this.iFlightNumberColorPicker.Size = new System.Drawing.Size(273, 20);
			this.iFlightNumberColorPicker.TabIndex = 1;
			this.iFlightNumberColorPicker.Text = "White";
			this.iFlightNumberColorPicker.Value = System.Drawing.Color.White;
			// 
			// iSquawkDescGroupBox
			// 
			this.iSquawkDescGroupBox.Controls.Add(this.iSquawkDescFontPicker);
			this.iSquawkDescGroupBox.Controls.Add(this.iSquawkDescColorPicker);
			this.iSquawkDescGroupBox.Location = new System.Drawing.Point(286, 169);
			this.iSquawkDescGroupBox.Name = "iSquawkDescGroupBox";
			this.iSquawkDescGroupBox.Size = new System.Drawing.Size(286, 74);
			this.iSquawkDescGroupBox.TabIndex = 7;
			this.iSquawkDescGroupBox.TabStop = false;
			this.iSquawkDescGroupBox.Text = "Squawk description font and colour";
			// 
			// iSquawkDescFontPicker
			// 
			this.iSquawkDescFontPicker.BackColor = System.Drawing.SystemColors.Window;
			this.iSquawkDescFontPicker.Context = null;
			this.iSquawkDescFontPicker.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iSquawkDescFontPicker.Location = new System.Drawing.Point(6, 19);
			this.iSquawkDescFontPicker.Name = "iSquawkDescFontPicker";
			this.iSquawkDescFontPicker.ReadOnly = false;
			this.iSquawkDescFontPicker.Size = new System.Drawing.Size(273, 20);
			this.iSquawkDescFontPicker.TabIndex = 0;
			this.iSquawkDescFontPicker.Text = "Microsoft Sans Serif, 8.25pt";
			this.iSquawkDescFontPicker.Value = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			// 
			// iSquawkDescColorPicker
			// 
			this.iSquawkDescColorPicker.BackColor = System.Drawing.SystemColors.Window;
			this.iSquawkDescColorPicker.Context = null;
			this.iSquawkDescColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iSquawkDescColorPicker.Location = new System.Drawing.Point(6, 45);
			this.iSquawkDescColorPicker.Name = "iSquawkDescColorPicker";
			this.iSquawkDescColorPicker.ReadOnly = false;
			this.iSquawkDescColorPicker.Size = new System.Drawing.Size(273, 20);
			this.iSquawkDescColorPicker.TabIndex = 1;
			this.iSquawkDescColorPicker.Text = "White";
			this.iSquawkDescColorPicker.Value = System.Drawing.Color.White;
			// 
			// iSquawkCodeGroupBox
			// 
			this.iSquawkCodeGroupBox.Controls.Add(this.iSquawkCodeFontPicker);
			this.iSquawkCodeGroupBox.Controls.Add(this.iSquawkCodeColorPicker);
			this.iSquawkCodeGroupBox.Location = new System.Drawing.Point(286, 89);
			this.iSquawkCodeGroupBox.Name = "iSquawkCodeGroupBox";
			this.iSquawkCodeGroupBox.Size = new System.Drawing.Size(286, 74);
			this.iSquawkCodeGroupBox.TabIndex = 6;
			this.iSquawkCodeGroupBox.TabStop = false;
			this.iSquawkCodeGroupBox.Text = "Squawk code font and colour";
			// 
			// iSquawkCodeFontPicker
			// 
			this.iSquawkCodeFontPicker.BackColor = System.Drawing.SystemColors.Window;
			this.iSquawkCodeFontPicker.Context = null;
			this.iSquawkCodeFontPicker.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iSquawkCodeFontPicker.Location = new System.Drawing.Point(6, 19);
			this.iSquawkCodeFontPicker.Name = "iSquawkCodeFontPicker";
			this.iSquawkCodeFontPicker.ReadOnly = false;
			this.iSquawkCodeFontPicker.Size = new System.Drawing.Size(273, 20);
			this.iSquawkCodeFontPicker.TabIndex = 0;
			this.iSquawkCodeFontPicker.Text = "Microsoft Sans Serif, 8.25pt";
			this.iSquawkCodeFontPicker.Value = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			// 
			// iSquawkCodeColorPicker
			// 
			this.iSquawkCodeColorPicker.BackColor = System.Drawing.SystemColors.Window;
			this.iSquawkCodeColorPicker.Context = null;
			this.iSquawkCodeColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
			this.iSquawkCodeColorPicker.Location = new System.Drawing.Point(6, 45);
			this.iSquawkCodeColorPicker.Name = "iSquawkCodeColorPicker";
			this.iSquawkCodeColorPicker.ReadOnly = false;
			this.iSquawkCodeColorPicker.Size = new System.Drawing.Size(273, 20);
			this.iSquawkCodeColorPicker.TabIndex = 1;
			this.iSquawkCodeColorPicker.Text = "White";
			this.iSquawkCodeColorPicker.Value = System.Drawing.Color.White;
			// 
			// iRestoreDefaultsButton
			// 
			this.iRestoreDefaultsButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.iRestoreDefaultsButton.Location = new System.Drawing.Point(466, 364);
			this.iRestoreDefaultsButton.Name = "iRestoreDefaultsButton";
			this.iRestoreDefaultsButton.Size = new System.Drawing.Size(106, 23);
			this.iRestoreDefaultsButton.TabIndex = 12;
			this.iRestoreDefaultsButton.Text = "Restore Defaults...";
			this.iRestoreDefaultsButton.UseVisualStyleBackColor = true;
			this.iRestoreDefaultsButton.Click += new System.EventHandler(this.OnRestoreDefaultsButtonClicked);
			// 
			// iScrollDirLabel
			// 
			this.iScrollDirLabel.Location = new System.Drawing.Point(6, 102);
			this.iScrollDirLabel.Name = "iScrollDirLabel";
			this.iScrollDirLabel.Size = new System.Drawing.Size(53, 16);
			this.iScrollDirLabel.TabIndex = 13;
			this.iScrollDirLabel.Text = "Direction:";
			// 
			// iHorizontalRadioButton
			// 
			this.iHorizontalRadioButton.AutoSize = true;
			this.iHorizontalRadioButton.Location = new System.Drawing.Point(65, 100);
			this.iHorizontalRadioButton.Name = "iHorizontalRadioButton";
			this.iHorizontalRadioButton.Size = new System.Drawing.Size(72, 17);
			this.iHorizontalRadioButton.TabIndex = 2;
			this.iHorizontalRadioButton.TabStop = true;
			this.iHorizontalRadioButton.Text = "&Horizontal";
			this.iHorizontalRadioButton.UseVisualStyleBackColor = true;
			this.iHorizontalRadioButton.CheckedChanged += new System.EventHandler(this.OnHorizScrollCheckedChanged);
			// 
			// iVerticalRadioButton
			// 
			this.iVerticalRadioButton.AutoSize = true;
			this.iVerticalRadioButton.Location = new System.Drawing.Point(151, 100);
			this.iVerticalRadioButton.Name = "iVerticalRadioButton";
			this.iVerticalRadioButton.Size = new System.Drawing.Size(60, 17);
			this.iVerticalRadioButton.TabIndex = 3;
			this.iVerticalRadioButton.TabStop = true;
			this.iVerticalRadioButton.Text = "&Vertical";
			this.iVerticalRadioButton.UseVisualStyleBackColor = true;
			this.iVerticalRadioButton.CheckedChanged += new System.EventHandler(this.OnVertScrollCheckedChanged);
			// 
			// iDisplayPrioritiesGroupBox
			// 
			this.iDisplayPrioritiesGroupBox.Controls.Add(this.iThirdPriorityComboBox);
			this.iDisplayPrioritiesGroupBox.Controls.Add(this.iSecondPriorityComboBox);
			this.iDisplayPrioritiesGroupBox.Controls.Add(this.iFirstPriorityComboBox);
			this.iDisplayPrioritiesGroupBox.Controls.Add(this.iThirdPriorityLabel);
			this.iDisplayPrioritiesGroupBox.Controls.Add(this.iSecondPriorityLabel);
			this.iDisplayPrioritiesGroupBox.Controls.Add(this.iFirstPriorityLabel);
			this.iDisplayPrioritiesGroupBox.Location = new System.Drawing.Point(10, 64);
			this.iDisplayPrioritiesGroupBox.Margin = new System.Windows.Forms.Padding(0);
			this.iDisplayPrioritiesGroupBox.Name = "iDisplayPrioritiesGroupBox";
			this.iDisplayPrioritiesGroupBox.Padding = new System.Windows.Forms.Padding(0);
			this.iDisplayPrioritiesGroupBox.Size = new System.Drawing.Size(269, 93);
			this.iDisplayPrioritiesGroupBox.TabIndex = 3;
			this.iDisplayPrioritiesGroupBox.TabStop = false;
			this.iDisplayPrioritiesGroupBox.Text = "Display priorities";
			// 
			// iThirdPriorityComboBox
			// 
			this.iThirdPriorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.iThirdPriorityComboBox.FormattingEnabled = true;
			this.iThirdPriorityComboBox.Location = new System.Drawing.Point(75, 67);
			this.iThirdPriorityComboBox.Name = "iThirdPriorityComboBox";
			this.iThirdPriorityComboBox.Size = new System.Drawing.Size(147, 21);
			this.iThirdPriorityComboBox.TabIndex = 2;
			this.iThirdPriorityComboBox.SelectedIndexChanged += new System.EventHandler(this.ThirdDispPrioritySelectedIndexChanged);
			// 
			// iSecondPriorityComboBox
			// 
			this.iSecondPriorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.iSecondPriorityComboBox.FormattingEnabled = true;
			this.iSecondPriorityComboBox.Location = new System.Drawing.Point(75, 41);
			this.iSecondPriorityComboBox.Name = "iSecondPriorityComboBox";
			this.iSecondPriorityComboBox.Size = new System.Drawing.Size(147, 21);
			this.iSecondPriorityComboBox.TabIndex = 1;
			this.iSecondPriorityComboBox.SelectedIndexChanged += new System.EventHandler(this.SecondDispPrioritySelectedIndexChanged);
			// 
			// iFirstPriorityComboBox
			// 
			this.iFirstPriorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.iFirstPriorityComboBox.FormattingEnabled = true;
			this.iFirstPriorityComboBox.Location = new System.Drawing.Point(75, 16);
			this.iFirstPriorityComboBox.Name = "iFirstPriorityComboBox";
			this.iFirstPriorityComboBox.Size = new System.Drawing.Size(147, 21);
			this.iFirstPriorityComboBox.TabIndex = 0;
			this.iFirstPriorityComboBox.SelectedIndexChanged += new System.EventHandler(this.FirstDispPrioritySelectedIndexChanged);
			// 
			// iThirdPriorityLabel
			// 
			this.iThirdPriorityLabel.AutoSize = true;
			this.iThirdPriorityLabel.Location = new System.Drawing.Point(45, 70);
			this.iThirdPriorityLabel.Name = "iThirdPriorityLabel";
			this.iThirdPriorityLabel.Size = new System.Drawing.Size(25, 13);
			this.iThirdPriorityLabel.TabIndex = 2;
			this.iThirdPriorityLabel.Text = "3rd:";
			// 
			// iSecondPriorityLabel
			// 
			this.iSecondPriorityLabel.AutoSize = true;
			this.iSecondPriorityLabel.Location = new System.Drawing.Point(45, 44);
			this.iSecondPriorityLabel.Name = "iSecondPriorityLabel";
			this.iSecondPriorityLabel.Size = new System.Drawing.Size(28, 13);
			this.iSecondPriorityLabel.TabIndex = 1;
			this.iSecondPriorityLabel.Text = "2nd:";
			// 
			// iFirstPriorityLabel
			// 
			this.iFirstPriorityLabel.AutoSize = true;
			this.iFirstPriorityLabel.Location = new System.Drawing.Point(45, 19);
			this.iFirstPriorityLabel.Name = "iFirstPriorityLabel";
			this.iFirstPriorityLabel.Size = new System.Drawing.Size(24, 13);
			this.iFirstPriorityLabel.TabIndex = 0;
			this.iFirstPriorityLabel.Text = "1st:";
			// 
			// iScrollingTextGroupBox
			// 
			this.iScrollingTextGroupBox.Controls.Add(this.Label2);
			this.iScrollingTextGroupBox.Controls.Add(this.iScrollAmountTrackBar);
			this.iScrollingTextGroupBox.Controls.Add(this.iVerticalRadioButton);
			this.iScrollingTextGroupBox.Controls.Add(this.iScrollIntervalTrackBar);
			this.iScrollingTextGroupBox.Controls.Add(this.iHorizontalRadioButton);
			this.iScrollingTextGroupBox.Controls.Add(this.Label1);
			this.iScrollingTextGroupBox.Controls.Add(this.iScrollDirLabel);
			this.iScrollingTextGroupBox.Location = new System.Drawing.Point(10, 157);
			this.iScrollingTextGroupBox.Name = "iScrollingTextGroupBox";
			this.iScrollingTextGroupBox.Size = new System.Drawing.Size(269, 123);
			this.iScrollingTextGroupBox.TabIndex = 4;
			this.iScrollingTextGroupBox.TabStop = false;
			this.iScrollingTextGroupBox.Text = "Scrolling text";
			// 
			// iDatabasePath
			// 
			this.iDatabasePath.Location = new System.Drawing.Point(10, 338);
			this.iDatabasePath.Name = "iDatabasePath";
			this.iDatabasePath.Size = new System.Drawing.Size(562, 14);
			this.iDatabasePath.TabIndex = 15;
			this.iDatabasePath.Text = "<Full database path>";
			// 
			// iDatabasePathLabel
			// 
			this.iDatabasePathLabel.AutoSize = true;
			this.iDatabasePathLabel.Location = new System.Drawing.Point(10, 323);
			this.iDatabasePathLabel.Name = "iDatabasePathLabel";
			this.iDatabasePathLabel.Size = new System.Drawing.Size(167, 13);
			this.iDatabasePathLabel.TabIndex = 16;
			this.iDatabasePathLabel.Text = "Database in use was copied from:";
			// 
			// iAllowInternetLookupCheckBox
			// 
			this.iAllowInternetLookupCheckBox.AutoSize = true;
			this.iAllowInternetLookupCheckBox.Location = new System.Drawing.Point(10, 16);
			this.iAllowInternetLookupCheckBox.Name = "iAllowInternetLookupCheckBox";
			this.iAllowInternetLookupCheckBox.Size = new System.Drawing.Size(124, 17);
			this.iAllowInternetLookupCheckBox.TabIndex = 2;
			this.iAllowInternetLookupCheckBox.Text = "Allow internet lookup";
			this.iAllowInternetLookupCheckBox.UseVisualStyleBackColor = true;
			this.iAllowInternetLookupCheckBox.CheckedChanged += new System.EventHandler(this.OnAllowInternetLookupCheckBoxCheckedChanged);
			// 
			// iFlightDataLocationGroupBox
			// 
			this.iFlightDataLocationGroupBox.Controls.Add(this.iRemoteIPAddressTextBox);
			this.iFlightDataLocationGroupBox.Controls.Add(this.iGetDataRemotelyRadioButton);
			this.iFlightDataLocationGroupBox.Controls.Add(this.iGetDataFromThisComnputerRadioButton);
			this.iFlightDataLocationGroupBox.Location = new System.Drawing.Point(10, 282);
			this.iFlightDataLocationGroupBox.Name = "iFlightDataLocationGroupBox";
			this.iFlightDataLocationGroupBox.Size = new System.Drawing.Size(562, 38);
			this.iFlightDataLocationGroupBox.TabIndex = 9;
			this.iFlightDataLocationGroupBox.TabStop = false;
			this.iFlightDataLocationGroupBox.Text = "Flight information location";
			// 
			// iRemoteIPAddressTextBox
			// 
			this.iRemoteIPAddressTextBox.Location = new System.Drawing.Point(431, 14);
			this.iRemoteIPAddressTextBox.Name = "iRemoteIPAddressTextBox";
			this.iRemoteIPAddressTextBox.Size = new System.Drawing.Size(89, 20);
			this.iRemoteIPAddressTextBox.TabIndex = 2;
			// 
			// iGetDataRemotelyRadioButton
			// 
			this.iGetDataRemotelyRadioButton.AutoSize = true;
			this.iGetDataRemotelyRadioButton.Location = new System.Drawing.Point(248, 15);
			this.iGetDataRemotelyRadioButton.Name = "iGetDataRemotelyRadioButton";
			this.iGetDataRemotelyRadioButton.Size = new System.Drawing.Size(183, 17);
			this.iGetDataRemotelyRadioButton.TabIndex = 1;
			this.iGetDataRemotelyRadioButton.TabStop = true;
			this.iGetDataRemotelyRadioButton.Text = "Computer with remote IP address:";
			this.iGetDataRemotelyRadioButton.UseVisualStyleBackColor = true;
			this.iGetDataRemotelyRadioButton.CheckedChanged += new System.EventHandler(this.OnUseRemoteIPCheckedChanged);
			// 
			// iGetDataFromThisComnputerRadioButton
			// 
			this.iGetDataFromThisComnputerRadioButton.AutoSize = true;
			this.iGetDataFromThisComnputerRadioButton.Location = new System.Drawing.Point(9, 15);
			this.iGetDataFromThisComnputerRadioButton.Name = "iGetDataFromThisComnputerRadioButton";
			this.iGetDataFromThisComnputerRadioButton.Size = new System.Drawing.Size(221, 17);
			this.iGetDataFromThisComnputerRadioButton.TabIndex = 0;
			this.iGetDataFromThisComnputerRadioButton.TabStop = true;
			this.iGetDataFromThisComnputerRadioButton.Text = "This computer via RadarBox/BaseStation";
			this.iGetDataFromThisComnputerRadioButton.UseVisualStyleBackColor = true;
			// 
			// iIntLookuptimeoutLabel
			// 
			this.iIntLookuptimeoutLabel.AutoSize = true;
			this.iIntLookuptimeoutLabel.Location = new System.Drawing.Point(145, 17);
			this.iIntLookuptimeoutLabel.Name = "iIntLookuptimeoutLabel";
			this.iIntLookuptimeoutLabel.Size = new System.Drawing.Size(48, 13);
			this.iIntLookuptimeoutLabel.TabIndex = 17;
			this.iIntLookuptimeoutLabel.Text = "Timeout:";
			// 
			// iInternetLookupTimeoutTextBox
			// 
			this.iInternetLookupTimeoutTextBox.Location = new System.Drawing.Point(195, 14);
			this.iInternetLookupTimeoutTextBox.Name = "iInternetLookupTimeoutTextBox";
			this.iInternetLookupTimeoutTextBox.Size = new System.Drawing.Size(28, 20);
			this.iInternetLookupTimeoutTextBox.TabIndex = 18;
			// 
			// iTOutSLabel
			// 
			this.iTOutSLabel.AutoSize = true;
			this.iTOutSLabel.Location = new System.Drawing.Point(225, 17);
			this.iTOutSLabel.Name = "iTOutSLabel";
			this.iTOutSLabel.Size = new System.Drawing.Size(12, 13);
			this.iTOutSLabel.TabIndex = 19;
			this.iTOutSLabel.Text = "s";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.iAllowInternetLookupCheckBox);
			this.groupBox1.Controls.Add(this.iTOutSLabel);
			this.groupBox1.Controls.Add(this.iIntLookuptimeoutLabel);
			this.groupBox1.Controls.Add(this.iInternetLookupTimeoutTextBox);
			this.groupBox1.Location = new System.Drawing.Point(10, 26);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(269, 38);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Internet lookup of aircraft data";
			// 
			// OptionsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(579, 399);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.iFlightDataLocationGroupBox);
			this.Controls.Add(this.iDatabasePathLabel);
			this.Controls.Add(this.iDatabasePath);
			this.Controls.Add(this.iScrollingTextGroupBox);
			this.Controls.Add(this.iDisplayPrioritiesGroupBox);
			this.Controls.Add(this.iRestoreDefaultsButton);
			this.Controls.Add(this.iSquawkCodeGroupBox);
			this.Controls.Add(this.iSquawkDescGroupBox);
			this.Controls.Add(this.iFlightNumberGroupBox);
			this.Controls.Add(this.iSecondsLabel);
			this.Controls.Add(this.iTimeoutOnFlightsTextBox);
			this.Controls.Add(this.iTimeoutOnFlightsLabel);
			this.Controls.Add(this.iShowSquawkCodeCheckBox);
			this.Controls.Add(this.iAlwaysOnTopCheckBox);
			this.Controls.Add(this.iCancelButton);
			this.Controls.Add(this.iOKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			((System.ComponentModel.ISupportInitialize)(this.iScrollAmountTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.iScrollIntervalTrackBar)).EndInit();
			this.iFlightNumberGroupBox.ResumeLayout(false);
			this.iSquawkDescGroupBox.ResumeLayout(false);
			this.iSquawkCodeGroupBox.ResumeLayout(false);
			this.iDisplayPrioritiesGroupBox.ResumeLayout(false);
			this.iDisplayPrioritiesGroupBox.PerformLayout();
			this.iScrollingTextGroupBox.ResumeLayout(false);
			this.iScrollingTextGroupBox.PerformLayout();
			this.iFlightDataLocationGroupBox.ResumeLayout(false);
			this.iFlightDataLocationGroupBox.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
