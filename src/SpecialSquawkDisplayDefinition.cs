using System;
using System.Drawing;

namespace SquawkBox
{
    /// <summary>
    /// Definition of a Special Squawk Display Settings
    /// </summary>
    public class SpecialSquawkDisplayDefinition
    {
        /// <summary>
        /// Defines an inclusive squawk range and the text colour used to highlight codes in it;
        /// both bounds start at 0 and are not checked against each other.
        /// </summary>
        private int iFromSquawkCode;
        private int iToSquawkCode;
        /// <summary>
        /// Black is the default colour until a caller sets one.
        /// </summary>
        private Color iSquawkTextColour = Color.Black;
        private FilterType iType;

        /// <summary>
        /// Constructor
        /// </summary>
        public SpecialSquawkDisplayDefinition()
        {
            this.iFromSquawkCode = 0;
            this.iToSquawkCode = 0;
            this.iSquawkTextColour = Color.Black;
            // The filter type defaults to Squawk, so a new definition matches on squawk code
            // unless changed.
            this.iType = FilterType.Squawk;
        }

        #region Public Properties

        /// <summary>
        /// From sqwawk code
        /// </summary>
        public int FromSquawkCode
        {
            get { return this.iFromSquawkCode; }
            set { this.iFromSquawkCode = value; }
        }

        /// <summary>
        /// To sqwawk code
        /// </summary>
        public int ToSquawkCode
        {
            get { return this.iToSquawkCode; }
            set { this.iToSquawkCode = value; }
        }

        /// <summary>
        /// Color of the squawk code given
        /// </summary>
        public Color SquawkTextColor
        {
            get { return this.iSquawkTextColour; }
            set { this.iSquawkTextColour = value; }
        }

        public FilterType Type
        {
            get { return this.iType; }
            set { this.iType = value; }
        }
        #endregion
    }
}
