/*
 * Edits a GoogleMapsOptions object through a tabbed form. On load, SetDialogControls copies the
 * stored options into the controls, and OnOKButtonClicked reads them back, checks them and writes
 * them into the same object. The label layout is an 8 by 8 grid whose cells hold label item
 * numbers as ints. The unused items sit in a list box that is kept in step with iLabelElements,
 * and Add and Remove move items between the two at the cell named by iActiveCellRow and
 * iActiveCellColumn. The grid and the list are drawn by hand, with GoogleMapLabelItem.Item turning
 * each number into text. The GoogleMapsOptions property must be set before the form loads, and
 * Reset to defaults changes that object at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Com.Windows.Forms;
using System.Diagnostics;
using System.Globalization;

namespace SquawkBox
{
    public partial class GoogleMapOptionsDialog : Form
    {
        #region Constructor

        /// <summary>
        /// Builds the controls only. No options are read until the Load event, so the
        /// GoogleMapsOptions property can be set after construction but must be set before the form
        /// is shown.
        /// </summary>
        public GoogleMapOptionsDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Runs when the form first loads and fills the controls from iGoogleMapsOptions, so a null
        /// options object fails on the first property read.
        /// </summary>
        private void OnDialogLoad(object sender, EventArgs e)
        {
            SetDialogControls();
        }

        /// <summary>
        /// A DialogResult of None keeps the dialog open, and only a pass through every check sets
        /// OK, which closes it. Each check follows this pattern. Values written to
        /// iGoogleMapsOptions before a later check rejects the input stay written.
        /// </summary>
        private void OnOKButtonClicked(object sender, EventArgs e)
        {
            // get latitude and longitude

            if (iHomeLatitudeTextBox.Text.Length == 0 || iHomeLongitudeTextBox.Text.Length == 0)
            {
                // Empty fields are rejected before any parsing, so the user gets this prompt
                // rather than the Invalid messages below.
                MessageBox.Show("To have your home location added you must supply a latitude and longitude");
                DialogResult = DialogResult.None;
                return;
            }

            // Both coordinates are zeroed first, so if a parse below fails, the stored home
            // position is left at 0 rather than at its old value.
            iGoogleMapsOptions.HomeLatitude = iGoogleMapsOptions.HomeLongitude = 0.0f; // clear

            // The combo box index is cast straight to the enum, so its four items must stay in the
            // same order as StartupMapType; SetDialogControls casts back the same way.
            iGoogleMapsOptions.InitialMapType = (GoogleMapsOptions.StartupMapType) iInitialMapTypeComboBox.SelectedIndex;
            iGoogleMapsOptions.HideZoomPanControl = iHideZoomPanControlCheckBox.Checked;
            iGoogleMapsOptions.HideScaleControl = iHideMapScaleCheckBox.Checked;
            iGoogleMapsOptions.InterpolateLatLons = iInterpolatePositionsCheckBox.Checked;

            try
            {
                // Parsed with the current culture, matching the format SetDialogControls writes,
                // so a value shown as 51,50000 under a comma-decimal culture reads back as 51.5.
                iGoogleMapsOptions.HomeLatitude = float.Parse(iHomeLatitudeTextBox.Text, CultureInfo.CurrentCulture);
            }
            catch
            {
                MessageBox.Show("Invalid home latitude supplied");
                DialogResult = DialogResult.None;
                return;
            }
            try
            {
                iGoogleMapsOptions.HomeLongitude = float.Parse(iHomeLongitudeTextBox.Text, CultureInfo.CurrentCulture);
            }
            catch
            {
                MessageBox.Show("Invalid home longitude supplied");
                DialogResult = DialogResult.None;
                return;
            }

            // get transition level
            if (iTransitionAltTextBox.Text.Length == 0)
            {
                MessageBox.Show("Enter a transition altitude");
                DialogResult = DialogResult.None;
                return;
            }
            try
            {
                // No range check follows, so any integer the five-character box can hold is
                // stored, up to 99999.
                iGoogleMapsOptions.TransitionAltitude = int.Parse(iTransitionAltTextBox.Text);
            }
            catch
            {
                MessageBox.Show("Invalid transition altitude");
                DialogResult = DialogResult.None;
                return;
            }
            // get contrail time and width

            if (iShowContrailsRadioButton.Checked == true)
            {
                // Contrail fields are read and checked only when Show is selected. With Hide
                // selected, the stored time, width, colour and transparency stay as they were.
                if (iContrailTimeTextBox.Text.Length == 0)
                {
                    MessageBox.Show("Enter a contrail time");
                    DialogResult = DialogResult.None;
                    return;
                }
                if (iContrailWidthTextBox.Text.Length == 0)
                {
                    MessageBox.Show("Enter a contrail width");
                    DialogResult = DialogResult.None;
                    return;
                }

                int contrailTime = 0;

                try
                {
                    contrailTime = int.Parse(iContrailTimeTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid contrail time");
                    DialogResult = DialogResult.None;
                    return;
                }
                // Length is limited to 10 through 600 seconds; the three-character box would
                // otherwise allow up to 999.
                if (contrailTime < 10 || contrailTime > 600)
                {
                    MessageBox.Show("Contrail time out of range 10-600");
                    DialogResult = DialogResult.None;
                    return;
                }
                int contrailWidth = 0;
                try
                {
                    contrailWidth = int.Parse(iContrailWidthTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid contrail width");
                    DialogResult = DialogResult.None;
                    return;
                }
                // The width box holds one character, so among single digits only 0 is caught here.
                if (contrailWidth < 1 || contrailWidth > 9)
                {
                    MessageBox.Show("Contrail width out of range 1-9");
                    DialogResult = DialogResult.None;
                    return;
                }
                // No empty check comes before this parse, so an empty transparency box gives the
                // Invalid message rather than an Enter prompt.
                int contrailTransparency = 0;
                try
                {
                    contrailTransparency = int.Parse(iContrailTransparencyTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid contrail transparency");
                    DialogResult = DialogResult.None;
                    return;
                }
                if (contrailTransparency < 0 || contrailTransparency > 99)
                {
                    MessageBox.Show("Contrail transparency out of range 0-99");
                    DialogResult = DialogResult.None;
                    return;
                }

                // The contrail values are copied only after all three have passed, so a rejected
                // contrail entry leaves the stored contrail settings untouched.
                iGoogleMapsOptions.ContrailTime = contrailTime;
                iGoogleMapsOptions.ContrailWidth = contrailWidth;
                iGoogleMapsOptions.ContrailTransparency = contrailTransparency;
                iGoogleMapsOptions.ShowContrails = true;
                iGoogleMapsOptions.ContrailColour = iContrailsColorPicker.Value;
            }
            else
            {
                iGoogleMapsOptions.ShowContrails = false;
            }

            if (iLabelTransparencyTextBox.Text.Length == 0)
            {
                MessageBox.Show("Enter a label transparency");
                DialogResult = DialogResult.None;
                return;
            }

            int transparency = 0;
            try
            {
                transparency = int.Parse(iLabelTransparencyTextBox.Text);
            }
            catch
            {
                MessageBox.Show("Invalid label transparency");
                DialogResult = DialogResult.None;
                return;
            }
            // Label transparency allows 0 to 100 inclusive, one more than the contrail range.
            if (transparency < 0 || transparency > 100)
            {
                MessageBox.Show("Label transparency must be a percentage between 0 and 100");
                DialogResult = DialogResult.None;
                return;
            }
            if (iTextSizeTextBox.Text.Length == 0)
            {
                MessageBox.Show("Enter a text size");
                DialogResult = DialogResult.None;
                return;
            }
            int textSize = 0;
            try
            {
                textSize = int.Parse(iTextSizeTextBox.Text);
            }
            catch
            {
                MessageBox.Show("Invalid text size");
                DialogResult = DialogResult.None;
                return;
            }
            if (textSize < 20 || textSize > 120)
            {
                MessageBox.Show("Text size must be a percentage between 20 and 120");
                DialogResult = DialogResult.None;
                return;
            }

            // The password is checked here but stored further down. An illegal character therefore
            // stops the dialog before any label or colour settings are written.
            if (iPasswordCheckBox.Checked == true)
            {
                if (iPasswordTextBox.Text.Length == 0)
                {
                    MessageBox.Show("Enter a password");
                    DialogResult = DialogResult.None;
                    return;
                }
                else
                {
                    char badChar = '\0';
                    ValidatePasswords validator = new ValidatePasswords();
                    // Validate returns false and sets badChar to a character it rejects, which the
                    // message shows in quotes.
                    if (!validator.Validate(iPasswordTextBox.Text, out badChar))
                    {
                        MessageBox.Show("Password contains illegal character: '" + badChar + "'");
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
            }

            // Label settings are written only once transparency, text size and password have all
            // passed.
            iGoogleMapsOptions.LabelTransparency = transparency;
            iGoogleMapsOptions.TextSize = textSize;
            iGoogleMapsOptions.LabelBoxBackGroundColour = iBoxBackGroundColorPicker.Value;
            iGoogleMapsOptions.LabelTextColour = iLabelTextColorPicker.Value;
            iGoogleMapsOptions.UseLabelBoxBackgroundColour = iUseLabelBkgndColourCheckBox.Checked;
            iGoogleMapsOptions.ShowLabelBoxBorder = iShowLabelBorderCheckBox.Checked;

            // get data grid values

            iGoogleMapsOptions.ClearLabelItems();
            // Rebuilds the label item list row by row. Each non-empty cell adds its item number,
            // and a row that added any item ends with a NewLine marker. For example, a row holding
            // 3 and 5 adds 3, 5, NewLine, while an empty row adds nothing, so blank rows between
            // filled ones are dropped.
            for (int row = 0; row < iLabelDataGridView.RowCount; row++)
            {
                // -1 marks a row with no items yet; any stored item, including number 0, makes it
                // non-negative and earns the row its NewLine.
                int nextValue = -1;
                for (int column = 0; column < iLabelDataGridView.ColumnCount; column++)
                {
                    if (iLabelDataGridView.Rows[row].Cells[column].Value != null)
                    {
                        string c = iLabelDataGridView.Rows[row].Cells[column].Value.ToString();
                        if (c.Length > 0)
                        {
                            // Cells hold boxed ints put there by SetDialogControls or the Add
                            // button, which is what this unboxing cast relies on.
                            nextValue = (int) (iLabelDataGridView.Rows[row].Cells[column].Value);
                            iGoogleMapsOptions.AddLabelItem((GoogleMapLabelItem.LabelItem)nextValue);
                        }
                    }
                }
                if (nextValue >= 0)
                {
                    iGoogleMapsOptions.AddLabelItem(GoogleMapLabelItem.LabelItem.NewLine);
                }
            }
            #region Picker

            // get mouse over  values
            iGoogleMapsOptions.LabelView = GoogleMapsOptions.LabelViewType.ClickToView;
            // ClickToView is kept unless one of the other two label buttons is checked.
            if (iPopupLabelsRadioButton.Checked == true)
            {
                iGoogleMapsOptions.LabelView = GoogleMapsOptions.LabelViewType.MouseOver;
            }
            if (iPermanentLabelsRadioButton.Checked == true)
            {
                iGoogleMapsOptions.LabelView = GoogleMapsOptions.LabelViewType.Permanent;
            }
            // get aircraft colours

            iGoogleMapsOptions.LevelColour = iLevelColorPicker.Value;
            iGoogleMapsOptions.AscendingColour = iAscendingColorPicker.Value;
            iGoogleMapsOptions.DescendingColour = iDescendingColorPicker.Value;

            // get update frequency

            iGoogleMapsOptions.DataOutputUpdateFrequency = (int)iUpdateFrequencyNumericUpDown.Value;

            // get password
            if (iGoogleMapsOptions.PasswordProtected = iPasswordCheckBox.Checked)
            {
                // The assignment in the condition stores the protected flag either way. The
                // password text is copied only when protection is on, so turning it off keeps the
                // old stored password.
                iGoogleMapsOptions.Password = iPasswordTextBox.Text;
            }
            // The API key is required in every case, even when the cockpit view is never shown.
            if(iGoogleAPIKeyTextBox.Text.Length == 0)
            {
                MessageBox.Show("Enter a Google Map API key");
                DialogResult = DialogResult.None;
                return;
            }
            iGoogleMapsOptions.GoogleApiKey = iGoogleAPIKeyTextBox.Text;
            // get when the cockpit view is shown
            iGoogleMapsOptions.GEPluginOperation = GoogleMapsOptions.GEPluginOp.ButtonOnPhotoPanel;
            // ButtonOnPhotoPanel is the default, replaced by whichever of the other two options is
            // checked.
            if (iWhenAircraftClickedRadioButton.Checked == true)
            {
                iGoogleMapsOptions.GEPluginOperation = GoogleMapsOptions.GEPluginOp.WhenAircraftClicked;
            }
            if (iNeverShowCockpitViewRadioButton.Checked == true)
            {
                iGoogleMapsOptions.GEPluginOperation = GoogleMapsOptions.GEPluginOp.NeverShown;
            }
            // get cockpit view parameters

            if (iGoogleMapsOptions.GEPluginOperation != GoogleMapsOptions.GEPluginOp.NeverShown)
            {
                // The size, tilt and cloud values are read and checked only when the cockpit view
                // can be shown. With Never, the stored values stay as they were.
                if (iCockpitViewWidthTextBox.Text.Length == 0)
                {
                    MessageBox.Show("Enter a width for the cockpit view");
                    DialogResult = DialogResult.None;
                    return;
                }
                if (iCockpitViewHeightTextBox.Text.Length == 0)
                {
                    MessageBox.Show("Enter a height for the cockpit view");
                    DialogResult = DialogResult.None;
                    return;
                }
                if (iHorizonOffsetTextBox.Text.Length == 0)
                {
                    MessageBox.Show("Enter a horizon offset tilt");
                    DialogResult = DialogResult.None;
                    return;
                }
                try
                {
                    // Int16.Parse throws on text outside -32768 to 32767 as well as on
                    // non-numbers, so both give this message; the four-character box keeps input
                    // within that limit.
                    iGoogleMapsOptions.CockpitViewWidth = Int16.Parse(iCockpitViewWidthTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Bad cockpit view width entered");
                    DialogResult = DialogResult.None;
                    return;
                }
                try
                {
                    iGoogleMapsOptions.CockpitViewHeight = Int16.Parse(iCockpitViewHeightTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Bad cockpit view height entered");
                    DialogResult = DialogResult.None;
                    return;
                }
                // Both sides must lie from 50 to 4000 pixels. For example, 30 by 600 fails here
                // and 5000 by 600 fails the next check.
                if (iGoogleMapsOptions.CockpitViewWidth < 50 || iGoogleMapsOptions.CockpitViewHeight < 50)
                {
                    MessageBox.Show("Cockpit view width/height is too small, minimum is 50 pixels ");
                    DialogResult = DialogResult.None;
                    return;
                }
                if (iGoogleMapsOptions.CockpitViewWidth > 4000 || iGoogleMapsOptions.CockpitViewHeight > 4000)
                {
                    MessageBox.Show("Cockpit view width/height is too large, maximum is 4000 pixels ");
                    DialogResult = DialogResult.None;
                    return;
                }
                // The daylight flag is stored by the assignment in the condition before the width
                // is tested. With a width under 420, Yes sets both the text box and the stored
                // width to 420, No keeps the smaller width and carries on, and Cancel keeps the
                // dialog open.
                if ((iGoogleMapsOptions.ShowDaylightSunControl = iShowDaylightControlCheckbox.Checked) &&
                    iGoogleMapsOptions.CockpitViewWidth < 420)
                {
                    DialogResult result =
                        MessageBox.Show("To see the daylight control correctly the cockpit view\n" +
                        "width needs to be at least 420 pixels width.\n\n" +
                        "Correct this now?", "Cockpit view width", MessageBoxButtons.YesNoCancel);

                    if (result == DialogResult.Cancel)
                    {
                        DialogResult = DialogResult.None;
                        return;
                    }
                    if (result == DialogResult.Yes)
                    {
                        iCockpitViewWidthTextBox.Text = "420";
                        iGoogleMapsOptions.CockpitViewWidth = 420;
                    }
                }
                iGoogleMapsOptions.ShowRealTimeClouds = iRealTimeCloudLayerCheckBox.Checked;
                float horizonOffset = 0.0f;
                try
                {
                    // Parsed with the current culture by default, the same culture the one-decimal
                    // format in SetDialogControls uses.
                    horizonOffset = float.Parse(iHorizonOffsetTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Bad horizon offset tilt entered");
                    DialogResult = DialogResult.None;
                    return;
                }
                // Limits the tilt to a quarter turn either way; -90 and +90 themselves are
                // accepted.
                if (horizonOffset < -90.0f || horizonOffset > 90.0f)
                {
                    MessageBox.Show("Horizon offset tilt out of range -90 to +90");
                    DialogResult = DialogResult.None;
                    return;
                }
                iGoogleMapsOptions.HorizonOffsetTilt = horizonOffset;
            }
            // The enable flag is written last, so it changes only when the whole dialog is
            // accepted.
            iGoogleMapsOptions.GoogleMapsEnabled = iEnableGoogleMapsCheckBox.Checked;
            DialogResult = DialogResult.OK;


            #endregion
        }

        /// <summary>
        /// The designer gives this button a DialogResult of Cancel, which closes the form. This
        /// handler writes nothing, though a Reset to defaults made earlier has already changed the
        /// options object.
        /// </summary>
        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
        }
        private void OnApplyButtonClicked(object sender, EventArgs e)
        {
        }

        private void OnRestoreDefaultsButtonClicked(object sender, EventArgs e)
        {
            // Asks first, with No as the default button. On Yes, the shared options object is
            // reset at once and every control is reloaded from it, so pressing Cancel afterwards
            // does not undo the reset.
            if (MessageBox.Show("Do you want to reset all fields to defaults?", "Reset to Defaults",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                iGoogleMapsOptions.ResetToDefaults();
                SetDialogControls();
            }
        }

        /// <summary>
        /// Moves the selected unused item into the active cell. The cell gets the item's number,
        /// and the same index is removed from iLabelElements and from the list box so the two stay
        /// aligned.
        /// </summary>
        private void OnAddButtonClicked(object sender, EventArgs e)
        {
            if (iItemsToShowListBox.SelectedIndex >= 0)
            {
                iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value = iLabelElements[iItemsToShowListBox.SelectedIndex];
                iLabelElements.RemoveAt(iItemsToShowListBox.SelectedIndex);
                iItemsToShowListBox.Items.RemoveAt(iItemsToShowListBox.SelectedIndex);
                iRemoveItemButton.Enabled = true;

                // Advances to the next cell in reading order. Past column 7 it moves to column 0
                // of the next row, and past row 7 it wraps to row 0, so (2,7) becomes (3,0) and
                // (7,7) becomes (0,0).
                if (++iActiveCellColumn >= KMaxLabelColumns)
                {
                    iActiveCellColumn = 0;
                    if (++iActiveCellRow >= KMaxLabelRows)
                    {
                        iActiveCellRow = 0;
                    }
                }

                // Selects the new active cell so the grid shows where the next item will go.
                HighlightCell(iActiveCellRow, iActiveCellColumn);
            }
        }

        /// <summary>
        /// Returns the active cell's item to the unused list and closes the gap in its row by
        /// shifting later cells one column left.
        /// </summary>
        private void OnRemoveButtonClicked(object sender, EventArgs e)
        {
            if (iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value ==null)
            {
                return;   
            }
            int elementToRemove = (int) iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value;
 
            // The cell is blanked first, then overwritten by the shift loop below with its right
            // neighbour's value or null.
            iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value = string.Empty;

            iLabelElements.Add(elementToRemove);
            // The list box entry is the raw number, but OnDrawItem draws from iLabelElements, so
            // the item's name is still what shows. Returned items go to the end of both lists.
            iItemsToShowListBox.Items.Add(elementToRemove);

            // For example, with A, B and C in columns 0 to 2 and column 1 active, C moves to
            // column 1 and column 2 becomes null.
            for (int column = iActiveCellColumn; column < KMaxLabelColumns - 1; column++)
            {
                if (iLabelDataGridView.Rows[iActiveCellRow].Cells[column + 1].Value != null)
                {
                    iLabelDataGridView.Rows[iActiveCellRow].Cells[column].Value =
                        iLabelDataGridView.Rows[iActiveCellRow].Cells[column + 1].Value;
                }
                else
                {
                    iLabelDataGridView.Rows[iActiveCellRow].Cells[column].Value = null;
                }
            }
            // The last column has no right neighbour to copy from, so it is cleared here.
            iLabelDataGridView.Rows[iActiveCellRow].Cells[KMaxLabelColumns - 1].Value = null;

            // Remove stays enabled only if a value slid into the active cell.
            if (iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value == null)
            {
                iRemoveItemButton.Enabled = false;
            }
        }


        /// <summary>
        /// Draws list entries by hand, looking up the entry's index in iLabelElements rather than
        /// using the object stored in the list box.
        /// </summary>
        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // An empty list box draws with index -1, which has no item
            if (e.Index < 0 || e.Index >= iLabelElements.Count)
            {
                return;
            }
            // Item turns a label item number into its display text.
            string item = GoogleMapLabelItem.Item(iLabelElements[e.Index]);
            e.DrawBackground();
            e.DrawFocusRectangle();
            e.Graphics.DrawString(item, e.Font, Brushes.Black, e.Bounds);
        }

        private void OnMeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 10;
        }

        /// <summary>
        /// Records the entered cell as the active cell and sets Add and Remove from what it holds.
        /// An empty cell allows Add only, a filled cell allows Remove only, and cell (0,0) allows
        /// neither. Add is also disabled while no list entry is selected.
        /// </summary>
        private void OnCellEnter(object sender, DataGridViewCellEventArgs e)
        {
            iActiveCellColumn = e.ColumnIndex;
            iActiveCellRow = e.RowIndex;
            bool addEnabled = true;
            bool removeEnabled = true;

            if (iActiveCellRow == 0 && iActiveCellColumn == 0)
            {
                addEnabled = removeEnabled = false;
            }
            else if (iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value == null)
            {
                removeEnabled = false;
            }
            else if (iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value.ToString().Length == 0)
            {
                // An empty string counts as empty, the same as null.
                removeEnabled = false;
            }
            else
            {
                addEnabled = false;
            }

            if(iItemsToShowListBox.SelectedIndex < 0) 
            { 
                addEnabled = false; 
            }

            iAddItemButton.Enabled = addEnabled;
            iRemoveItemButton.Enabled = removeEnabled;
        }

        /// <summary>
        /// Paints every grid cell itself and sets Handled so the default painting is skipped. The
        /// active cell is filled with the selection colour and the others with the normal
        /// background. Only the bottom and right edges get grid lines, so neighbouring cells supply
        /// the rest.
        /// </summary>
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            using (Brush gridLineBrush = new SolidBrush(iLabelDataGridView.GridColor))
            {
                using (Brush backGroundBrush = new SolidBrush(e.CellStyle.BackColor))
                {
                    using (Brush cellBackgroudBrush = new SolidBrush(e.CellStyle.SelectionBackColor))
                    {
                        using (Pen gridLinePen = new Pen(gridLineBrush))
                        {
                            Brush brush = backGroundBrush;
                            if (e.RowIndex == iActiveCellRow && e.ColumnIndex == iActiveCellColumn)
                            {
                                brush = cellBackgroudBrush;
                            }
                            e.Graphics.FillRectangle(brush, e.CellBounds);
                            e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1,
                                e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                            e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top,
                                e.CellBounds.Right - 1, e.CellBounds.Bottom);

                            if (e.Value != null)
                            {
                                // Non-null values are item numbers; the name is drawn 2 pixels in
                                // from the cell's top-left corner.
                                string item = GoogleMapLabelItem.Item((int)e.Value);
                                e.Graphics.DrawString(item, e.CellStyle.Font,
                                    Brushes.Black, e.CellBounds.X + 2,
                                    e.CellBounds.Y + 2, StringFormat.GenericDefault);
                            }
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // After each row paints, auto-sizing is turned off and every row is set back to
            // iDataGridRowHeight, so rows stay at the measured text height plus 4.
            iLabelDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            for (int rows = iLabelDataGridView.Rows.Count, i = 0; i < rows; i++)
            {
                iLabelDataGridView.Rows[i].Height = iDataGridRowHeight;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            string cellValue = string.Empty;
            if (iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value != null)
            {
                cellValue = iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn].Value.ToString();
            }
            // Add is allowed only when an unused item is selected and the active cell holds null
            // or an empty string.
            iAddItemButton.Enabled = (iItemsToShowListBox.SelectedIndex >= 0 && cellValue.Length == 0);
        }

        private void OnPasswordCheckedChanged(object sender, EventArgs e)
        {
            // The password box is editable only while the check box is ticked; a change made by
            // SetDialogControls reaches here too.
            iPasswordTextBox.Enabled = iPasswordCheckBox.Checked;
        }

        private void OnGetApiKeyLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)        
        {
            // Opens the API key page in an external program and marks the link as visited.
            Process process = new Process();
            process.StartInfo.FileName = "IExplore";
            process.StartInfo.Arguments = "http://code.google.com/apis/maps/";
            process.Start();
            iGoogleAPILinkLabel.LinkVisited = true;
        }

        private void OnFromButtonOnPhotoPanelRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            // Both options that show the cockpit view enable its settings; the Never handler
            // disables them.
            SetCockpitViewControls(true);
        }

        private void OnWhenAircraftClickedRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            SetCockpitViewControls(true);
        }

        private void OnNeverShowCockpitViewRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            SetCockpitViewControls(false);
        }

        private void SetCockpitViewControls(bool enable)
        {
            // Enables or disables the size, tilt, daylight and cloud controls together. These are
            // the fields OnOKButtonClicked skips when Never is chosen.
            iCockpitViewDimensionsGroupBox.Enabled = enable;
            iHorizonOffsetTextBox.Enabled = enable;
            iShowDaylightControlCheckbox.Enabled = enable;
            iRealTimeCloudLayerCheckBox.Enabled = enable;
        }

        private void OnRealTimeCloudLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the cloud layer source's page in an external program and marks the link as
            // visited.
            Process process = new Process();
            process.StartInfo.FileName = "IExplore";
            process.StartInfo.Arguments = "http://www.live-clouds.example/live-global-clouds-for-google-earth/";
            process.Start();
            iRealTimeCloudsLinkLabel.LinkVisited = true;
        }
        #endregion

        private void HighlightCell(int row, int column)
        {
            // The old current cell is deselected before the target is selected and made current,
            // so only one cell shows as selected.
            iLabelDataGridView.CurrentCell.Selected = false;
            iLabelDataGridView.Rows[row].Cells[column].Selected = true;
            iLabelDataGridView.CurrentCell = iLabelDataGridView.SelectedCells[0];
        }

        /// <summary>
        /// Method to set controls to current options
        /// </summary>
        private void SetDialogControls()
        {
            // Coordinates are written with five decimals in the current culture, so 51.5 shows as
            // 51.50000, and OnOKButtonClicked parses them back with the same culture.
            iHomeLatitudeTextBox.Text = iGoogleMapsOptions.HomeLatitude.ToString("0.00000", CultureInfo.CurrentCulture);
            iHomeLongitudeTextBox.Text = iGoogleMapsOptions.HomeLongitude.ToString("0.00000", CultureInfo.CurrentCulture);
            iInitialMapTypeComboBox.SelectedIndex =  (int)iGoogleMapsOptions.InitialMapType;
            iHideZoomPanControlCheckBox.Checked = iGoogleMapsOptions.HideZoomPanControl;
            iHideMapScaleCheckBox.Checked = iGoogleMapsOptions.HideScaleControl;
            
            // NumericUpDown throws if the stored frequency lies outside its 2 to 99 range.
            iUpdateFrequencyNumericUpDown.Value = iGoogleMapsOptions.DataOutputUpdateFrequency;
            iInterpolatePositionsCheckBox.Checked = iGoogleMapsOptions.InterpolateLatLons;
            #region Picker
            // set contrail parameters

            iHideContrailsRadioButton.Checked = iShowContrailsRadioButton.Checked = false;
            // Both contrail buttons are cleared first, then one is checked from the stored flag.
            if (iGoogleMapsOptions.ShowContrails)
            {
                iShowContrailsRadioButton.Checked = true;
            }
            else
            {
                iHideContrailsRadioButton.Checked = true;
            }
            iContrailsColorPicker.Value = iGoogleMapsOptions.ContrailColour;
            iContrailTimeTextBox.Text = iGoogleMapsOptions.ContrailTime.ToString();
            iContrailWidthTextBox.Text = iGoogleMapsOptions.ContrailWidth.ToString();
            iContrailTransparencyTextBox.Text = iGoogleMapsOptions.ContrailTransparency.ToString();

            // set label parameters

            iHideLabelsRadioButton.Checked = iPopupLabelsRadioButton.Checked = iPermanentLabelsRadioButton.Checked =
                false;
            // If LabelView matches none of the three values, all three label buttons stay
            // unchecked and OnOKButtonClicked will store ClickToView.
            if (iGoogleMapsOptions.LabelView == GoogleMapsOptions.LabelViewType.ClickToView)
            {
                iHideLabelsRadioButton.Checked = true;
            }
            if (iGoogleMapsOptions.LabelView == GoogleMapsOptions.LabelViewType.MouseOver)
            {
                iPopupLabelsRadioButton.Checked = true;
            }
            if (iGoogleMapsOptions.LabelView == GoogleMapsOptions.LabelViewType.Permanent)
            {
                iPermanentLabelsRadioButton.Checked = true;
            }
            iUseLabelBkgndColourCheckBox.Checked = iGoogleMapsOptions.UseLabelBoxBackgroundColour;
            iShowLabelBorderCheckBox.Checked = iGoogleMapsOptions.ShowLabelBoxBorder;
            iBoxBackGroundColorPicker.Value = iGoogleMapsOptions.LabelBoxBackGroundColour;
            iLabelTextColorPicker.Value = iGoogleMapsOptions.LabelTextColour;
            #endregion
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // Measures the longest label item name in the grid's font to size every column and
            // row. For example, a width of 57.6 rounds to 58 pixels, and a height of 13.4 rounds
            // to 13, giving rows of 17.
            Graphics g = iLabelDataGridView.CreateGraphics();

            string longestString = GoogleMapLabelItem.LongestString();
            SizeF size = g.MeasureString(longestString, iLabelDataGridView.Font);
            int stringWidth = (int)(size.Width + 0.5);
            int stringHeight = (int)(g.MeasureString(longestString, iLabelDataGridView.Font).Height + 0.5);

            // The Graphics object from CreateGraphics is released as soon as measuring is done.
            g.Dispose();

            // create a data grid view with 8 columns, in place of those of an earlier call
            iLabelDataGridView.Columns.Clear();

            for (int column = 0; column < KMaxLabelColumns; column++)
            {
                // Each column is built from the same text box cell template, all at the measured
                // width.
                DataGridViewColumn dataGridColumn = new DataGridViewColumn(cell);
                dataGridColumn.Width = stringWidth;
                iLabelDataGridView.Columns.Add(dataGridColumn);
            }
            // set the row height and add 8 rows

            iDataGridRowHeight = stringHeight + 4;
            // The template height is set before the rows are added so they take the measured
            // height.
            iLabelDataGridView.RowTemplate.Height = iDataGridRowHeight;
            iLabelDataGridView.Rows.Add(KMaxLabelRows);

            iAddItemButton.Enabled = iRemoveItemButton.Enabled = false;

            // initialise row and column values

            for (int row = 0; row < KMaxLabelRows; row++)
            {
                for (int column = 0; column < KMaxLabelColumns; column++)
                {
                    // Every cell starts as null, the value the Add, Remove and OK code treat as
                    // empty.
                    iLabelDataGridView.Rows[row].Cells[column].Value = null;
                }
            }

            // populate with current GoogleMapsOptions

            iActiveCellRow = 0;
            iActiveCellColumn = 0;
            // Rebuilds the layout from the stored item list, the reverse of the OK loop. Items
            // fill the current row from left to right, and NewLine moves to column 0 of the next
            // row. For example, 3, 5, NewLine, 7, NewLine fills row 0 with 3 and 5 and row 1 with
            // 7.
            for (int i = 0; i < iGoogleMapsOptions.NumberOfLabelItems(); i++)
            {
                GoogleMapLabelItem.LabelItem item = iGoogleMapsOptions.ItemAt(i);
                if (item != GoogleMapLabelItem.LabelItem.NewLine)
                {
                    iLabelDataGridView.Rows[iActiveCellRow].Cells[iActiveCellColumn++].Value = (int)item;
                }
                else
                {
                    iActiveCellRow++;
                    iActiveCellColumn = 0;
                }
            }

            // add in the unused label elements

            iItemsToShowListBox.Items.Clear();
            int numberOfElements = GoogleMapLabelItem.NumberOfLabelTypes();
            iLabelElements.Clear();

            for (int i = 0; i < numberOfElements; i++)
            {
                // Each label type number not already in the options goes into both the list box
                // and iLabelElements in the same order, so list index i names iLabelElements[i].
                if (iGoogleMapsOptions.Contains((GoogleMapLabelItem.LabelItem)i) == false)
                {
                    iLabelElements.Add(i);
                    iItemsToShowListBox.Items.Add(GoogleMapLabelItem.Item(i));
                }
            }
            // After loading, the active cell is set to row 0, column 2 whatever items were placed,
            // and that cell is highlighted.
            iActiveCellRow = 0;
            iActiveCellColumn = 2;
            HighlightCell(iActiveCellRow, iActiveCellColumn);
            iEnableGoogleMapsCheckBox.Checked = iGoogleMapsOptions.GoogleMapsEnabled;

            iTransitionAltTextBox.Text = iGoogleMapsOptions.TransitionAltitude.ToString();
            iTextSizeTextBox.Text = iGoogleMapsOptions.TextSize.ToString();
            iLabelTransparencyTextBox.Text = iGoogleMapsOptions.LabelTransparency.ToString();

            iLevelColorPicker.Value = iGoogleMapsOptions.LevelColour;
            iAscendingColorPicker.Value = iGoogleMapsOptions.AscendingColour;
            iDescendingColorPicker.Value = iGoogleMapsOptions.DescendingColour;

            // The assignment in the condition ticks the check box from the stored flag; when that
            // changes the tick, OnPasswordCheckedChanged also enables or disables the password
            // box. An unprotected setup shows an empty box.
            if (iPasswordCheckBox.Checked = iGoogleMapsOptions.PasswordProtected)
            {
                iPasswordTextBox.Text = iGoogleMapsOptions.Password;
            }
            else
            {
                iPasswordTextBox.Text = string.Empty;
            }
            iGoogleAPIKeyTextBox.Text = iGoogleMapsOptions.GoogleApiKey;
            // Checking a cockpit radio button raises its CheckedChanged handler, which enables or
            // disables the cockpit settings below.
            if (iGoogleMapsOptions.GEPluginOperation == GoogleMapsOptions.GEPluginOp.NeverShown)
            {
                iNeverShowCockpitViewRadioButton.Checked = true;
            }
            else if (iGoogleMapsOptions.GEPluginOperation == GoogleMapsOptions.GEPluginOp.WhenAircraftClicked)
            {
                iWhenAircraftClickedRadioButton.Checked = true;
            }
            else
            {
                iFromButtonOnPhotoPanelRadioButton.Checked = true;
            }
            iCockpitViewWidthTextBox.Text = iGoogleMapsOptions.CockpitViewWidth.ToString();
            iCockpitViewHeightTextBox.Text = iGoogleMapsOptions.CockpitViewHeight.ToString();
            // The tilt is shown to one decimal place, so 12.34 appears as 12.3 and is stored as
            // 12.3 if OK is pressed.
            iHorizonOffsetTextBox.Text = iGoogleMapsOptions.HorizonOffsetTilt.ToString("0.0");
            iShowDaylightControlCheckbox.Checked = iGoogleMapsOptions.ShowDaylightSunControl;
            iRealTimeCloudLayerCheckBox.Checked = iGoogleMapsOptions.ShowRealTimeClouds;
            }
        #endregion

        #region Properties
        /// <summary>
        /// The GoogleMapsOptions for reading and writing options
        /// </summary>
        public GoogleMapsOptions GoogleMapsOptions
        {
            // Must be set before the form loads. OnOKButtonClicked and Reset to defaults write
            // into the object held here.
            get { return iGoogleMapsOptions; }
            set { iGoogleMapsOptions = value; }
        }
        #endregion

        #region private data
        

        /// <summary>
        /// The label layout grid is 8 rows by 8 columns; Add wraps and Remove shifts within these
        /// bounds.
        /// </summary>
        const int KMaxLabelRows = 8;
        const int KMaxLabelColumns = 8;

        /// <summary>
        /// The cell that Add and Remove act on, set by OnCellEnter and advanced by Add.
        /// SetDialogControls also uses these two fields as a write position while loading.
        /// </summary>
        private int iActiveCellColumn;
        private int iActiveCellRow;

        /// <summary>
        /// Row height measured in SetDialogControls and applied again by OnRowPostPaint.
        /// </summary>
        private int iDataGridRowHeight;

        /// <summary>
        /// Label type numbers not on the grid, kept at the same indexes as the list box entries.
        /// </summary>
        private List<int> iLabelElements = new List<int>();

        private GoogleMapsOptions iGoogleMapsOptions;

        #endregion

    }
}
