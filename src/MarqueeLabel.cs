using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace SquawkBox
{
    /// <summary>
    /// Scrolls entries of the form "flight|squawk|hex|description", each ended by a tab, either
    /// leftwards or upwards, and raises ScrollCompleted each time the whole text has left the
    /// control.
    /// </summary>
    public class MarqueeLabel : Control
    {
        public Timer tmrScroll;
        public event ScrollComplete ScrollCompleted;

        private enum OutputTextAction
        {
            Measure = 0,
            Display = 1
        }

        public string displayText = string.Empty;
        public int iScrollPixelAmount = 6;
        private int iSeparationOfFlightDetails = 12;
        private string iLastVisibleFlightNumber = string.Empty;
        private int iXposition;
        private int iYposition;
        private bool iShowingSquawkCodes;
        private bool iVerticalScroll;
        private System.ComponentModel.IContainer components;
        private System.Drawing.Font iFlightNumberFont = new System.Drawing.Font("Verdana", 9.0f, System.Drawing.FontStyle.Bold);
        private System.Drawing.Font iDescriptionFont = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Regular);
        private System.Drawing.Font iSquawkCodeFont = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Regular);
        private System.Drawing.Color iFlightNumberColour = System.Drawing.Color.Black;
        private System.Drawing.Color iDescriptionColour = System.Drawing.Color.Black;
        private System.Drawing.Color iSquawkCodeColour = System.Drawing.Color.Blue;
        private List<SpecialSquawkDisplayDefinition> iSpecialCodes = new List<SpecialSquawkDisplayDefinition>();
        public MarqueeLabel()
        {
            SetDefaults();

            // The timer starts with the Windows Forms default interval until ScrollInterval is
            // set. Each tick moves the text by ScrollAmount pixels.
            tmrScroll = new Timer(components = new System.ComponentModel.Container());
            tmrScroll.Tick += new EventHandler(tmrScroll_Tick);
            this.Size = new Size(360, 104);
            // iVerticalScroll is still false here, so the text starts at the right edge (x = 360).
            iXposition = this.Width;
            if (iVerticalScroll)
            {
                iXposition = 0;
            }
            iYposition = 0;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            tmrScroll.Enabled = true;

            // No handler can be attached while the constructor runs, so this never raises the
            // event.
            if (ScrollCompleted != null)
                ScrollCompleted();
        }

        public void SetDefaults()
        {
            iFlightNumberFont = new System.Drawing.Font("Verdana", 9.0f, System.Drawing.FontStyle.Bold);
            iDescriptionFont = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Regular);
            iSquawkCodeFont = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Regular);
            iFlightNumberColour = System.Drawing.Color.Black;
            iDescriptionColour = System.Drawing.Color.Black;
            iSquawkCodeColour = System.Drawing.Color.Blue;
        }

        #region Properties
        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        public string LastVisibleFlightNumber
        {
            get { return iLastVisibleFlightNumber; }
            set { iLastVisibleFlightNumber = value; }
        }

        public int ScrollAmount
        {
            get { return iScrollPixelAmount; }
            set { iScrollPixelAmount = value; }
        }

        public int ScrollInterval
        {
            get { return tmrScroll.Interval; }
            set { tmrScroll.Interval = value; }
        }

        public bool ScrollVertically
        {
            get { return iVerticalScroll; }
            set
            {
                iVerticalScroll = value;
                // Changing the direction restarts the text from the edge it enters from.
                ResetScrollPosition();
            }
        }

        public bool ShowingSquawkCodes
        {
            get { return iShowingSquawkCodes; }
            set { iShowingSquawkCodes = value; }
        }

        public Font FlightNumberFont
        {
            get { return iFlightNumberFont; }
            set { iFlightNumberFont = value; }
        }

        public Font DescriptionFont
        {
            get { return iDescriptionFont; }
            set { iDescriptionFont = value; }
        }
        public Font SquawkCodeFont
        {
            get { return iSquawkCodeFont; }
            set { iSquawkCodeFont = value; }
        }

        public Color FlightNumberColour
        {
            get { return iFlightNumberColour; }
            set { iFlightNumberColour = value; }
        }

        public Color DescriptionColour
        {
            get { return iDescriptionColour; }
            set { iDescriptionColour = value; }
        }
        public Color SquawkCodeColour
        {
            get { return iSquawkCodeColour; }
            set { iSquawkCodeColour = value; }
        }
        #endregion

        /// <summary>
        /// This only moves the position and repaints; wrapping back to the edge and raising
        /// ScrollCompleted happen in OnPaint.
        /// </summary>
        private void tmrScroll_Tick(object sender, System.EventArgs e)
        {
            if (iVerticalScroll)
            {
                iYposition -= iScrollPixelAmount;
            }
            else
            {
                iXposition -= iScrollPixelAmount;
            }
            this.Invalidate();
        }

        public bool ScrollingEnabled
        {
            get { return tmrScroll.Enabled; }
            set { tmrScroll.Enabled = value; }
        }

        public void ResetScrollPosition()
        {
            if (iVerticalScroll)
            {
                iXposition = 0;
                iYposition = this.Height;
            }
            else
            {
                iXposition = this.Width;
                // Centres the squawk font vertically, e.g. (104 - 14) / 2 = 45.
                iYposition = (this.Height - iSquawkCodeFont.Height) / 2;
            }
        }

        public void ClearSpecialCodes()
        {
            iSpecialCodes.Clear();
        }

        public void AddASpecialCode(SpecialSquawkDisplayDefinition specialSquawkCode)
        {
            iSpecialCodes.Add(specialSquawkCode);
        }
        #region Overrides (onPaint, addTextFlight, ResetPosIfOverBoundaries)
        /// <summary>
        /// Paints in two passes. The measure pass sizes the whole text, so the wrap test knows when
        /// the last entry has left. The display pass then draws it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // measure the length of the text to display
            int refTmpMaxFlightNumberWidth = 0;
            // These start at 0 on every paint. The measure pass fills them with the widest flight
            // number and squawk code, plus 6, and the display pass uses them as fixed column
            // widths in vertical mode.
            int refTmpMaxSquawkCodeWidth = 0;
            Size TextSize = OutputAndMeasureText(e.Graphics, OutputTextAction.Measure, ref refTmpMaxFlightNumberWidth, ref refTmpMaxSquawkCodeWidth);
            if (iVerticalScroll)
            {
                // reset position if close to edge
                if (this.iYposition < -TextSize.Height)
                {
                    this.iYposition = this.Height;

                    // Raise event if we have just finished scrolling:
                    if (this.ScrollCompleted != null)
                    {
                        this.ScrollCompleted();
                    }
                }
            }
            else
            {
                // reset position if close to edge
                if (this.iXposition < -TextSize.Width)
                {
                    this.iXposition = this.Width;

                    // Raise event if we have just finished scrolling:
                    if (this.ScrollCompleted != null)
                    {
                        this.ScrollCompleted();
                    }
                }
            }
            // Now display the text in any open areas:
            OutputAndMeasureText(e.Graphics, OutputTextAction.Display, ref refTmpMaxFlightNumberWidth, ref refTmpMaxSquawkCodeWidth);
        }

        /// <summary>
        /// Walks the entries in displayText. In horizontal mode it returns the total width of one
        /// row. In vertical mode it returns the stacked height, and the width is reset to 0 after
        /// each row.
        /// </summary>
        private Size OutputAndMeasureText(Graphics graphics, OutputTextAction action, ref int refMaxFlightNumWidth, ref int refMaxSquawkCodeWidth)
        {
            string strTemp = displayText;

            int width = 0; // running count of the width of this component.

            // Find the first occurence of '|' in strTemp
            int indexOfPipe = strTemp.IndexOf('|');

            int height = 0;

            int maxFlightNumWidth = 0;
            int maxSquawkCodeWidth = 0;

            int areaFlightNumberWidth;
            int areaSquawkCodeWidth;

            // In vertical mode the height starts at 0, or at the squawk font height, and grows by
            // each description height below.
            if (!iVerticalScroll)
            {
                // Get the height of the section:
                height = iFlightNumberFont.Height;
                if (iDescriptionFont.Height > height)
                    height = iDescriptionFont.Height;
            }
            if ((iShowingSquawkCodes) && (iSquawkCodeFont.Height > height))
                height = iSquawkCodeFont.Height;

            // Find what height above the top we have to be positioned to place the text vertically in the middle:
            int yoffset = 0;
            if (!iVerticalScroll)
                yoffset = (this.Height - height) / 2;

            // Loop if more details exist
            while (indexOfPipe >= 0)
            {
                // The flight number is everything up to the first pipe:
                string flightNumberStr = strTemp.Substring(0, indexOfPipe);
                string squawkCodeStr = string.Empty;
                string hexCodeStr = string.Empty;
                string descriptionStr = string.Empty;
                strTemp = strTemp.Remove(0, indexOfPipe + 1);

                // Find what we have left:
                indexOfPipe = strTemp.IndexOf('|');
                // A missing second or third pipe leaves the squawk code or hex code empty rather
                // than failing.
                if (indexOfPipe >= 0)
                {
                    // Extract the squawk code:
                    squawkCodeStr = strTemp.Substring(0, indexOfPipe);
                    // Clear all of the first word so that we are on the next one
                    strTemp = strTemp.Remove(0, indexOfPipe + 1);
                }

                indexOfPipe = strTemp.IndexOf('|');
                if (indexOfPipe >= 0)
                {
                    // Extract the hex code:
                    hexCodeStr = strTemp.Substring(0, indexOfPipe);
                    // Clear all of the first word so that we are on the next one
                    strTemp = strTemp.Remove(0, indexOfPipe + 1);
                }
                
                // A tab ends the entry. Without one, the rest of the string is the description and
                // this is the last entry.
                int tabIndex = strTemp.IndexOf('\t');
                if (tabIndex < 0)
                    tabIndex = strTemp.Length;
                descriptionStr = strTemp.Substring(0, tabIndex);
                if (tabIndex == strTemp.Length)
                    strTemp = string.Empty;
                else
                    strTemp = strTemp.Remove(0, tabIndex+1);

                Color flightNumberColour = iFlightNumberColour;
                Color squawkCodeColour = iSquawkCodeColour;
                Color descriptionColour = iDescriptionColour;

                if (action == OutputTextAction.Display)
                {
                    // check for special code and assign colours accordingly
                    int squawkCodeInt = -1;
                    int hexCodeInt = -1;
                    try
                    {
                        // Unparsable or empty codes stay -1, so they match no special range.
                        squawkCodeInt = int.Parse(squawkCodeStr);
                    }
                    catch
                    {
                    }
                    try
                    {
                        hexCodeInt = int.Parse(hexCodeStr, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                    }

                    if (iSpecialCodes != null && iSpecialCodes.Count > 0)
                    {
                        // Every matching definition is applied in turn, so the last matching one
                        // decides the colour.
                        for (int i = 0; i < iSpecialCodes.Count; i++)
                        {
                            int codeToMatch = squawkCodeInt;
                            if (iSpecialCodes[i].Type == FilterType.Hex)
                            {
                                codeToMatch = hexCodeInt;
                            }
                            // Both range ends are inclusive.
                            if (codeToMatch >= iSpecialCodes[i].FromSquawkCode && codeToMatch <= iSpecialCodes[i].ToSquawkCode)
                            {
                                Color col = iSpecialCodes[i].SquawkTextColor;
                                descriptionColour = col;
                                squawkCodeColour = col;
                                flightNumberColour = col;
                            }
                        }
                    }

                    // Display in this order: Flight number, squawk code, description:
                    if (!iVerticalScroll)
                    {
                        // Always place in the middle - in fact adjust the others to be by this!!!
                        iYposition = (height - iFlightNumberFont.Height) / 2;
                    }
                    using (Brush brush = new System.Drawing.SolidBrush(flightNumberColour))
                        graphics.DrawString(flightNumberStr, iFlightNumberFont, brush, iXposition + width, iYposition + yoffset);
                    // After the loop this holds the last flight number drawn before the break, or
                    // the final one if there was no break.
                    iLastVisibleFlightNumber = flightNumberStr;

                    if (iVerticalScroll)
                    {
                        // Once this entry starts past the far edge, nothing more can be visible.
                        // Only the display pass breaks, so the measured size always covers every
                        // entry.
                        if (this.iYposition + yoffset > this.Height)
                            break;
                    }
                    else
                    {
                        if (this.iXposition + width > this.Width)
                            break;
                    }
                }
                SizeF size = graphics.MeasureString(flightNumberStr, iFlightNumberFont);
                areaFlightNumberWidth = (int)size.Width;
                if (areaFlightNumberWidth > maxFlightNumWidth)
                    maxFlightNumWidth = areaFlightNumberWidth;
                if (!iVerticalScroll)
                {
                    width += areaFlightNumberWidth;
                }
                else
                {
                    // In vertical mode every row uses the widest flight number width from the
                    // measure pass, so the columns line up.
                    width += refMaxFlightNumWidth;    // output it at the point that the maximum width had been found, NOT width + thisFlightNumberWidth, 
                    // as the squawk codes will then always start at the same x point.
                }

                if (iShowingSquawkCodes && squawkCodeStr.Length > 0)
                {
                    if (action == OutputTextAction.Display)
                    {
                        if (!iVerticalScroll)
                        {
                            // Always place in the middle - in fact adjust the others to be by this!!!
                            iYposition = (height - iSquawkCodeFont.Height) / 2;
                        }
                        using (Brush brush = new System.Drawing.SolidBrush(squawkCodeColour))
                            graphics.DrawString(squawkCodeStr, iSquawkCodeFont, brush, iXposition + width, iYposition + yoffset);
                    }
                    size = graphics.MeasureString(squawkCodeStr, iSquawkCodeFont);
                    areaSquawkCodeWidth = (int)size.Width;
                    if (areaSquawkCodeWidth > maxSquawkCodeWidth)
                        maxSquawkCodeWidth = areaSquawkCodeWidth;
                    if (!iVerticalScroll)
                    {
                        width += areaSquawkCodeWidth;
                    }
                    else
                    {
                        width += refMaxSquawkCodeWidth;    // output it at the point that the maximum width had been found, NOT width + thisSquawkCodeWidth, 
                        // as the flight descriptions will then always start at the same x point.
                    }
                }

                // Now the 3rd line
                if (action == OutputTextAction.Display)
                {
                    // Always place in the middle - in fact adjust the others to be by this!!!
                    if (!iVerticalScroll)
                    {
                        iYposition = (height - iDescriptionFont.Height) / 2;
                    }
                    using (Brush brush = new System.Drawing.SolidBrush(descriptionColour))
                        graphics.DrawString(descriptionStr, iDescriptionFont, brush, iXposition + width, iYposition + yoffset);
                }
                // Entries are spaced 12 pixels apart.
                width += (int)graphics.MeasureString(descriptionStr, iDescriptionFont).Width + iSeparationOfFlightDetails;

                if (iVerticalScroll)
                {
                    int descriptionHeight = (int)graphics.MeasureString(descriptionStr, iDescriptionFont).Height;
                    yoffset += descriptionHeight;
                    height += descriptionHeight;
                    width = 0;
                }

                // Find the first occurence of '|' now in strTemp
                indexOfPipe = strTemp.IndexOf('|');
            }
            // The 6 pixel padding keeps the vertical columns from touching.
            refMaxFlightNumWidth = maxFlightNumWidth + 6;   // Make it wider than it need be
            refMaxSquawkCodeWidth = maxSquawkCodeWidth + 6;   // Make it wider than it need be
            return new Size(width, height);
        }
        #endregion  // Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
