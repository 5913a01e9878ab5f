using System;
using System.Collections.Generic;
using System.Drawing;

namespace SquawkBox
{
    /// <summary>
    /// Binary serialization writes every private field, so adding, removing, renaming or retyping a
    /// field changes what older saved files can be read into. The spare and reserved fields keep
    /// the stored layout in place.
    /// </summary>
    [Serializable()]
    public class GoogleMapsOptions
    {
        #region Const's

        //Key to access the Google Maps API. Must be replaced periodically
        private const string KGoogleMapKey = "YOUR_GOOGLE_MAPS_API_KEY";

        #endregion Const's

        #region Enums

        public enum LabelViewType : byte
        {
            /// <summary>
            /// These byte values are written to settings files, so changing the numbers or
            /// reordering members changes how stored settings are read back.
            /// </summary>
            ClickToView = 0,
            MouseOver,
            Permanent
        }

        public enum StartupMapType : byte
        {
            /// <summary>
            /// Stored as a byte in the serialized settings, so keep the existing member order.
            /// </summary>
            RoadMap = 0,
            Satellite,
            Hybrid,
            Terrain
        }

        public enum GEPluginOp : byte
        {
            /// <summary>
            /// Stored as a byte, so new members should be added at the end.
            /// </summary>
            ButtonOnPhotoPanel = 0, //Default: GEPlugin's can be displayed by clicking a button on the Photo Panel
            WhenAircraftClicked,    //GEPlugin's can be shown by clicking an aircraft's photo, or the GEPlugin Buton in the glance panel
            NeverShown
        }

        #endregion Enums

        #region Variable Declarations

        private bool            iGoogleMapsEnabled;             //Whether or not to use browser-based Google Maps tab
        private float           iHomeLatitude, iHomeLongitude;  //Coordinates for the Home marker
        private int             iTransitionAltitude;            //Altitude in ft at which to switch the Level label to one of the other types
        private LabelViewType   iLabelView;                     //How to view the label. MouseOver/ClickToView/Permanent as LabelViewType
        private bool            iUseLabelBoxBackgroundColour;   //If Method = LabelBox, use the labelbackgroundcolour, if not, use transparency level
        private bool            iShowLabelBoxBorder;
        /// <summary>
        /// Used when UseLabelBoxBackgroundColour is false. Nothing here limits the value, so the 0
        /// to 100 range has to be kept by whoever sets it.
        /// </summary>
        private int             iLabelTransparency;             //The amount of transparency for the labels when Method = LabelBox(Background), range 0 - 100
        private Color           iLabelTextColour;               //The text colour to use for the label. See http://www.w3schools.com/TAGS/ref_colorpicker.asp for formatting
        private int             iTextSize;                      //The text size. TextUtils.FontSize(65) = 3x speed without the browser expanding the text size, so label looks smaller
        private Color           iLabelBoxBackGroundColour;      //The label backgroundcolour. RGB format
        private Color           iAscendingColour;               //The colour to be used for a plane that is ascending
        private Color           iDescendingColour;              //The colour to be used for a plane that is descending
        private Color           iLevelColour;                   //The colour to be used for a plane that is steady
        private bool            iShowContrails;                 //Show the contrail of a selected plane on Google Maps
        private Color           iContrailColour;                //The colour of a contrail. RGB format
        /// <summary>
        /// Zero means no contrail is drawn. Nothing here stops the value going negative.
        /// </summary>
        private int             iContrailTime;                  //The number of minutes to display a contrail. 0 = Don't display contrail
        private int             iContrailWidth;                 //The width of the contrail
        private int             iContrailTransparency;          //The transparency of the Contrail
        /// <summary>
        /// Nothing here prevents zero or a negative value, so any check on the range must be done
        /// by the caller.
        /// </summary>
        private int             iDataOutputUpdateFrequency;     //How many seconds before writing out new data to the HTML files
        private bool            iDebugGoogleMaps;               //Whether or not to enable debugging of Google Maps
        private bool            iPasswordProtected;             //Whether or not the Maps Tab should have a password to unlock it
        private string          iPassword;                      //The Password to unlock the Maps tab
        private string          iGoogleApiKey;                  //The Google Maps API key
        private bool            iInterpolateLatLons;            //Provide a way for users to interpolate where the aircraft would be
        private GEPluginOp      iGEPluginOperation;             //How the GEPlugin Buton should initially behave

        //Reserve some space for future enhancements:
        private string          iSpareString, iSpareString2;    //39 character buffer for settings in other versions to be able to read this file, and not reset to default
        /// <summary>
        /// Being shorts, the width and height must stay within -32768 to 32767.
        /// </summary>
        private short           iCockpitViewWidth, iCockpitViewHeight;    //The Cockpit View iFrame's Width & Height. Default is (350 * 270). Written in this format so can be accessed by C#
        private int             iSpare1, iSpare2, iSpare3;      //12 bytes ^
        private short           iSpare4;                        //4 bytes ^
        private byte            iSpare6;                        //1 byte ^
        private bool            iShowRealTimeClouds;
        private float           iHorizonOffsetTilt;
        private bool            iShowDaylightSunControl;        //Whether to display the Daylight and Sun Control in the map
        private bool            iHideScaleControl;
        private bool            iHideZoomPanControl;

        //Reserved for versions of SQAWKBOX prior to 3.5.x.x
        private byte            iHoursMapsLastRun, iMinsMapsLastRun, iSecondsMapsLastRun;
        private byte            iDayMapsLastRun, iMonthMapsLastRun;
        private short           iYearMapsLastRun;

        private StartupMapType      iInitialMapType;    //The startup map type to be displayed when SB is loaded

        #endregion Variable Declarations

        /// <summary>
        /// The list order is the order of the label items, and the list is never null after
        /// construction. Duplicates are not rejected.
        /// </summary>
        private List<GoogleMapLabelItem.LabelItem> iLabelItems; //Which items get added to the label. What they are and their order.

        #region Constructor

        //Constructor
        public GoogleMapsOptions() 
        {

            // The same home coordinates are set again in ResetToDefaults. Change both places
            // together so a new object and a reset agree.
            iHomeLatitude = 51.48147f;
            iHomeLongitude = -0.449899f;
            iTransitionAltitude = 5000;
            iUseLabelBoxBackgroundColour = true;
            iShowLabelBoxBorder = true;
            iLabelTransparency = 30;
            iLabelTextColour = Color.Black;
            iTextSize = 65;
            iLabelBoxBackGroundColour = Color.LightYellow;   //#ffffaa - LightYellow
            iAscendingColour = Color.Red;
            iDescendingColour = Color.Green;
            iLevelColour = Color.Blue;
            iShowContrails = true;
            iContrailColour = Color.Black;
            iContrailTime = 60;
            iContrailWidth = 2;
            iContrailTransparency = 50;
            iDataOutputUpdateFrequency = 5;
            iPassword = string.Empty;
            // The key starts as the placeholder constant, and ResetToDefaults puts it back, which
            // throws away any key the user has entered.
            iGoogleApiKey = KGoogleMapKey;
            iSpareString = string.Empty;
            iSpareString2 = string.Empty;
            iCockpitViewWidth = 350;
            iCockpitViewHeight = 270;
            // These fields are stored as separate bytes and a short rather than a DateTime. Each
            // value must fit its type, and the DateTime.MinValue parts all do.
            iHoursMapsLastRun = (byte)DateTime.MinValue.Hour;
            iMinsMapsLastRun = (byte)DateTime.MinValue.Minute;
            iSecondsMapsLastRun = (byte)DateTime.MinValue.Second;
            iDayMapsLastRun = (byte)DateTime.MinValue.Day;
            iMonthMapsLastRun = (byte)DateTime.MinValue.Month;
            iYearMapsLastRun = (short)DateTime.MinValue.Year;
            // The startup map type is set only here, so ResetToDefaults leaves the user's choice
            // unchanged.
            iInitialMapType = StartupMapType.Terrain;

            //Create the list containing the contents for the LableString.
            iLabelItems = new List<GoogleMapLabelItem.LabelItem>();

            // This runs after the field setup above, so any value set both here and in
            // ResetToDefaults ends up with the ResetToDefaults value. The label list must be
            // created first, because ResetToDefaults clears and fills it.
            ResetToDefaults();
        }

        #endregion Constructor

        #region Functions

        //Returns all options to their default (original) values
        public void ResetToDefaults() {
            // Only some fields are reset here. The update frequency, debug flag, startup map type,
            // GEPlugin option, clouds, tilt, hide-control flags and spare fields keep their
            // current values.
            iGoogleMapsEnabled = false;     //Default is false
            iHomeLatitude = 51.48147f;
            iHomeLongitude = -0.449899f;
            iAscendingColour = Color.Red;
            iDescendingColour = Color.Green;
            iLevelColour = Color.Blue;
            iShowContrails = true;
            iContrailColour = Color.Black;
            iContrailTime = 60;
            iContrailWidth = 2;
            iContrailTransparency = 50;
            // The field default, 0, is also ClickToView, so a new object and a reset give the same
            // label view.
            iLabelView = LabelViewType.ClickToView;
            iUseLabelBoxBackgroundColour = true;
            iShowLabelBoxBorder = true;
            iLabelTransparency = 30;
            iLabelTextColour = Color.Black;
            iTextSize = 65;
            iLabelBoxBackGroundColour = Color.LightYellow;
            iGoogleApiKey = KGoogleMapKey;
            iInterpolateLatLons = false;
            iCockpitViewWidth = 350;
            iCockpitViewHeight = 270;
            iShowDaylightSunControl = false;

            // Both are reset together so that protection is never left switched on with the
            // password cleared.
            iPasswordProtected = false; iPassword = string.Empty;
            iTransitionAltitude = 5000;

            // Clearing first stops repeated resets from adding duplicate entries. After a reset
            // the label always holds FlightNumber followed by FlightLevel, in that order.
            iLabelItems.Clear();    //Empty the list
            iLabelItems.Add(GoogleMapLabelItem.LabelItem.FlightNumber);
            iLabelItems.Add(GoogleMapLabelItem.LabelItem.FlightLevel);
        }

        #endregion Functions

        #region Properties

        //Whether or not to use browser-based Google Maps tab
        public bool GoogleMapsEnabled
        {
            get { return iGoogleMapsEnabled; }
            set { iGoogleMapsEnabled = value; }
        }

        public float HomeLatitude
        {
            get { return iHomeLatitude; }
            set { iHomeLatitude = value; }
        }

        public float HomeLongitude
        {
            get { return iHomeLongitude; }
            set { iHomeLongitude = value; }
        }

        public int TransitionAltitude
        {
            get { return iTransitionAltitude; }
            set { iTransitionAltitude = value; }
        }

        public LabelViewType LabelView
        {
            get { return iLabelView; }
            set { iLabelView = value; }
        }

        public bool UseLabelBoxBackgroundColour
        {
            get { return iUseLabelBoxBackgroundColour; }
            set { iUseLabelBoxBackgroundColour = value; }
        }

        public bool ShowLabelBoxBorder
        {
            get { return iShowLabelBoxBorder; }
            set { iShowLabelBoxBorder = value; }
        }

        public int LabelTransparency
        {
            get { return iLabelTransparency; }
            set { iLabelTransparency = value; }
        }

        public Color LabelTextColour
        {
            get { return iLabelTextColour; }
            set { iLabelTextColour = value; }
        }

        public Color LabelBoxBackGroundColour
        {
            get { return iLabelBoxBackGroundColour; }
            set { iLabelBoxBackGroundColour = value; }
        }

        public int TextSize
        {
            get { return iTextSize; }
            set { iTextSize = value; }
        }

        public bool ShowContrails
        {
            get { return iShowContrails; }
            set { iShowContrails = value; }
        }

        public Color ContrailColour
        {
            get { return iContrailColour; }
            set { iContrailColour = value; }
        }

        public Color AscendingColour
        {
            get { return iAscendingColour; }
            set { iAscendingColour = value; }
        }

        public Color DescendingColour
        {
            get { return iDescendingColour; }
            set { iDescendingColour = value; }
        }

        public Color LevelColour
        {
            get { return iLevelColour; }
            set { iLevelColour = value; }
        }

        public int ContrailTime
        {
            get { return iContrailTime; }
            set { iContrailTime = value; }
        }

        public int ContrailWidth
        {
            get { return iContrailWidth; }
            set { iContrailWidth = value; }
        }

        public int ContrailTransparency
        {
            get { return iContrailTransparency; }
            set { iContrailTransparency = value; }
        }

        public int DataOutputUpdateFrequency
        {
            get { return iDataOutputUpdateFrequency; }
            set { iDataOutputUpdateFrequency = value; }
        }

        public bool DebugGoogleMaps
        {
            get { return iDebugGoogleMaps; }
            set { iDebugGoogleMaps = value; }
        }

        public bool PasswordProtected
        {
            get { return iPasswordProtected; }
            set { iPasswordProtected = value; }
        }

        /// <summary>
        /// Kept as plain text and serialized along with the other fields. It can be set to null,
        /// though construction and reset always leave it as an empty string.
        /// </summary>
        public string Password
        {
            get { return iPassword; }
            set { iPassword = value; }
        }

        public string GoogleApiKey
        {
            get { return iGoogleApiKey; }
            set { iGoogleApiKey = value; }
        }

        public bool InterpolateLatLons
        {
            get { return iInterpolateLatLons; }
            set { iInterpolateLatLons = value; }
        }

        public GEPluginOp GEPluginOperation
        {
            get { return iGEPluginOperation; }
            set { iGEPluginOperation = value; }
        }

        public bool HideScaleControl
        {
            get { return iHideScaleControl; }
            set { iHideScaleControl = value; }
        }

        public bool HideZoomPanControl
        {
            get { return iHideZoomPanControl; }
            set { iHideZoomPanControl = value; }
        }

        public StartupMapType InitialMapType
        {
            get { return iInitialMapType; }
            set { iInitialMapType = value; }
        }

        public short CockpitViewWidth
        {
            get { return iCockpitViewWidth; }
            set { iCockpitViewWidth = value; }
        }

        public short CockpitViewHeight
        {
            get { return iCockpitViewHeight; }
            set { iCockpitViewHeight = value; }
        }

        public bool ShowDaylightSunControl
        {
            get
            {
                return iShowDaylightSunControl;
            }
            set
            {
                iShowDaylightSunControl = value;
            }
        }

        public bool ShowRealTimeClouds
        {
            get
            {
                return iShowRealTimeClouds;
            }
            set
            {
                iShowRealTimeClouds = value;
            }
        }

        public float HorizonOffsetTilt
        {
            get
            {
                return iHorizonOffsetTilt;
            }
            set
            {
                iHorizonOffsetTilt = value;
            }
        }

        #region Label Items

        //Clears the label items list
        public void ClearLabelItems()
        {
            iLabelItems.Clear();
        }

        //Returns the number of items in the list
        public int NumberOfLabelItems()
        {
            return iLabelItems.Count;
        }

        //Add an item to the list
        public void AddLabelItem(GoogleMapLabelItem.LabelItem labelItem)
        {
            // No check is made for an item that is already in the list, so callers wanting unique
            // items should call Contains first.
            iLabelItems.Add(labelItem);
        }

        //Returns an item from the list
        public GoogleMapLabelItem.LabelItem ItemAt(int index)
        {
            // Throws ArgumentOutOfRangeException when index is negative or not below
            // NumberOfLabelItems().
            return iLabelItems[index];
        }

        //Checks to see if the item is in the list
        public bool Contains(GoogleMapLabelItem.LabelItem item)
        {
            // Uses the enum's equality, so it tells whether the item appears at least once, not
            // how many times.
            return iLabelItems.Contains(item);
        }

        #endregion Label Items

        public DateTime BroadcastLastAvailable 
        {
            // The DateTime constructor needs a valid date, so year must be 1 to 9999, month 1 to
            // 12 and day in range. Defaults from DateTime.MinValue give 1/1/0001 00:00:00, which
            // is valid; all-zero fields would make this throw ArgumentOutOfRangeException.
            get { return new DateTime(iYearMapsLastRun, iMonthMapsLastRun, iDayMapsLastRun, iHoursMapsLastRun, iMinsMapsLastRun, iSecondsMapsLastRun); }
            set 
            {
                // Only whole seconds are stored, so milliseconds and ticks are lost, and the Kind
                // is not kept. A value read back equals the one written only to the second, e.g.
                // 12:30:15.750 comes back as 12:30:15.
                iYearMapsLastRun = (short)value.Year;
                iMonthMapsLastRun = (byte)value.Month;
                iDayMapsLastRun = (byte)value.Day;
                iHoursMapsLastRun = (byte)value.Hour;
                iMinsMapsLastRun = (byte)value.Minute;
                iSecondsMapsLastRun = (byte)value.Second;
            }
        }

        #endregion Properties
    }
}
