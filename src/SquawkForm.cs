/*
 * Shows the aircraft reported by a local or remote flight-data feed as a sorted, scrolling
 * marquee, adds details to each aircraft from a database or Internet lookups, and raises alerts
 * for chosen squawk or hex ranges. The constructor reads the options file and opens the aircraft
 * database. A timer then finds the host program's window with EnumWindows, places the form and
 * opens one socket per configured address. OnDataReceived cuts the stream into newline-ended lines
 * and hands each to SetText, which runs on the UI thread and feeds iSquawkCodeDatabase and the KML
 * and map writers. Each completed marquee scroll ages out old flights, reads any new lines of a
 * loaded recorded file and rebuilds the text in BuildSquawkText, which applies display priorities,
 * filters and alerts. Commands appended to the window's system menu arrive in WndProc, and
 * settings live in one binary file whose field order ReadOptions and WriteOptions must keep
 * identical.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Diagnostics;

namespace SquawkBox
{
	/// <summary>
	/// This is the main Squawkbox form
	/// </summary>
	public class SquawkForm : System.Windows.Forms.Form
	{
        #region Unmanaged Code
        #region Private Delegates

        /// <summary>
        /// Lets SetText call itself again through Control.Invoke when a socket callback thread
        /// delivers a message, so all parsing and display work happens on the UI thread.
        /// </summary>
        private delegate void SetTextCallback(string text);
        /// <summary>
        /// Callback shape for EnumWindows; EvalWindow returns false to end the enumeration at the
        /// first matching window and true to keep looking.
        /// </summary>
        private delegate bool EnumWindowsProc(Int32 hWnd, Int32 lParam);

        #endregion Private Delegates

        // Define the structure to receive the Rect (viz. the size of the window)

        #region Public Structures
        public struct RECT
        {
            /// <summary>
            /// GetWindowRect writes four ints into this struct by position, so the field order and
            /// types must stay as declared.
            /// </summary>
            public int X;
            public int Y;
            public int Width;
            public int Height;
        }

        // Define Flash structure for calling FlashWIndowEx
        public struct FLASHWINFO
        {
            /// <summary>
            /// FlashWindow fills this with Marshal.SizeOf of the struct, which FlashWindowEx needs
            /// in order to accept the call.
            /// </summary>
            public uint cbSize;
            /// <summary>
            /// FlashWindow sets this to the form's own handle, so only this window flashes.
            /// </summary>
            public IntPtr hwnd;
            /// <summary>
            /// Receives FLASH_CAPTION to start flashing or STOP_FLASHING to end it.
            /// </summary>
            public Int32 dwFlags;
            /// <summary>
            /// FlashWindow sets uint.MaxValue, so a started flash goes on until StopFlashingAlert
            /// sends STOP_FLASHING.
            /// </summary>
            public uint uCount;
            /// <summary>
            /// Left at zero, which makes FlashWindowEx use the cursor blink rate between flashes.
            /// </summary>
            public Int32 dwTimeout;
        }

        // Define the enum type for the host program
        public enum Programs : byte { RadarBox = 0, BaseStation };

        #endregion Public Structures

#pragma warning disable 618
        /// User32.dll interface for EnumWindows
        [DllImport("user32.dll")]
        private static extern int EnumWindows(EnumWindowsProc ewp, int lParam);

        /// User32.dll interface for GetWindowText
        [DllImport("user32.dll")]
        private static extern int GetWindowText(int hWnd, StringBuilder title, int size );

        /// User32.dll interface for GetWindowRect
        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(Int32 hWnd, out RECT rect);

        /// User32.dll interface for GetSystemMenu
        [DllImport("user32.dll")]
        private static extern int GetSystemMenu(int hwnd, int bRevert);

        /// User32.dll interface for GetSystemMenu
        [DllImport("USER32", EntryPoint = "GetSystemMenu", ExactSpelling = true, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)] 
        private static extern IntPtr apiGetSystemMenu(IntPtr WindowHandle, int bReset); 

        /// User32.dll interface for CreateMenu
        [DllImport("user32.dll")]
        private static extern int CreateMenu();

        /// User32.dll interface for DestroyMenu
        [DllImport("user32.dll")]
        private static extern int DestroyMenu(int hMenu);

        /// User32.dll interface for AppendMenu
        [DllImport("user32.dll")]
        private static extern int AppendMenu( int hMenu, int Flagsw, int IDNewItem, string lpNewItem);

        /// User32.dll interface for ModifyMenu
        [DllImport("user32.dll")]
        private static extern int ModifyMenu(int hMenu, int pos, int flags, int newPos, string text);

        /// User32.dll interface for IsWindow
        [DllImport("user32.dll")]
        private static extern bool IsWindow(int hwnd);

        /// User32.dll interface for FlashWindowEx
        [DllImport("user32.dll")]
        private static extern int FlashWindowEx(ref FLASHWINFO pwfi);
#pragma warning restore 618

        /// Flag used for making the SquawkBox window flash
        const int FLASH_CAPTION = 1;

        /// Flag used for stopping the SquawkBox window flashing
        const int STOP_FLASHING = 0;

        /// Menu flag for a popup menu
        private const int MF_POPUP = 16;

        /// Menu flag for addressing items by command
        private const int MF_BYCOMMAND = 0;

        /// Menu flag for a string item
        private const int MF_STRING = 0;

        #endregion Unmanaged Code

        #region Windows Form Instance Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Scrolling display whose ScrollCompleted event paces the rebuild of the flight list; the
        /// form's marquee properties read and write its settings directly, so WriteOptions saves
        /// them from here.
        /// </summary>
        private MarqueeLabel iMarqueeLabel;
        /// <summary>
        /// Fills the form over the marquee and starts hidden; the timer shows it while no host
        /// window is found or when a connection attempt fails, replacing its text with the attempt
        /// count.
        /// </summary>
        private Label iPleaseStartLabel;
        /// <summary>
        /// Started in OnFormShown at 500 ms; each tick disables it, does its work and enables it
        /// again at KConnectionAttemptInterval, so ticks never overlap.
        /// </summary>
        private System.Windows.Forms.Timer iCheckConnectionTimer;
        #endregion

        #region Program Instance Variables

        /// Temporary database name
        public const string iTemporaryDatabaseFilename = "NavDataCopy.db3";

        /// Size of old Google Map options structure used for skiping old format options files
        private const int KSizeOfOldGoogleMapOptions = 1961; // bytes

        #region Program Instance Constants


        /// <summary>
        /// Highest valid squawk code
        /// </summary>
        public const int KMaxSquawkCode = 7777;

	/// <summary>
        /// int const representing an unknown altitude and invalid squawk code
        /// </summary>
        public const int KUnknownCode    = 0x1000000;    // This const is > 24bit - Used for returning an unknown code to indicate no alert was triggered

        /// Window title prefix of AirNav RadarBox
        const string iRadarBoxProgramName    = "AirNav RadarBox";

        /// Window title prefix of BaseStation
        const string iBaseStationProgramName  = "BaseStation ";

        /// input filename
        private const string iOptionsFilename = "SquawkboxOptions.dat";

        /// Aircraft database name
        private const string iRadarBoxAircraftDatabaseName = "NavData.db3";

        /// Aircraft database name
        private const string iBaseStationAircraftDatabaseName = "BaseStation.sqb";

        /// <summary>
        /// Used as a delay on incomming network flights before acting on them
        /// </summary>
        private const int kMinuteDelayOnNetworkFlights = 5;

        /// Constant used for disabling flight timeouts
        private const int kNeverTimeout = 999;

        /// Registry location of the RadarBox '09' install location
        private const string kRadarBox2009InstallLocation = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\AirNav RadarBox 2009_is1";

        /// Registry location of the RadarBox '010' install location
        private const string kRadarBox2010InstallLocation = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\AirNav RadarBox 2010_is1";

        /** Connection retry interval */
        private const int KConnectionAttemptInterval = 3000; // milliseconds

        /** Maximum number of connection retries after  connection failure */
        private const int KMaxConnectionAttempts = 100;

        /** Code for windows context menu-Connect to 30003 */
        const int kMenuConnectToPort30003           = 6001;

        /** Code for windows context menu-Load a recorded file */
        const int kMenuLoadARecordedFile            = 6002;

        /** Code for windows context menu-Look-up squawk code */
        const int kMenuLookupASquawkCode            = 6003;

        /** Code for windows context menu-Filters and alerts */
        const int kMenuFiltersAndAlerts             = 6004;

        /** Code for windows context menu-Cancel alert */
        const int kMenuCancelAlert                  = 6005;

        /** Code for windows context menu-Remember window position */
        const int kMenuRememberWindowPosition       = 6006;

        /** Code for windows context menu-Restore default window position */
        const int kMenuRestoreDefaultWindowPosition = 6007;

        /** Code for windows context menu-Save flight paths */
        const int kMenuGoogleEarthFlightPathsKML        = 6008;

        /** Code for windows context menu-Save animated flight paths */
        const int kMenuGoogleEarthAnimatedFlightPathsKML = 6009;

        /** Code for windows context menu-Watch/broadcast active flights */
        const int kMenuGoogleEarthActiveLiveFlightPathsKML = 6010;

        /** Code for windows context menu-Google Earth options */
        const int kMenuGoogleEarthOptions              = 6011;

        /** Code for windows context menu-Make NavAid file */
        const int kMenuGoogleEarthMakeNavAidFile       = 6012;

        /** Code for windows context menu-Make ICAO code output */
        const int kMenuGoogleEarthMakeICAOCodes       = 6013;

        /** Code for windows context menu-Google Map Options */
        const int kMenuGoogleMaps                      = 6014;

        /** Code for windows context menu-Options */
        const int kMenuOptions                         = 6015;

        /** Code for windows context menu-About */
        const int kMenuAboutSquawkBox                  = 6016;

        #endregion Program Instance Constants

        #region Public Enumerations

        /** Display priorities, order of display preference */
        public enum DisplayPriorities : byte {FlightNumber, Registration, ModeS, None} ;

        #endregion

        #region Program Instance Variables

        /// Culture used for US number formats
        public static System.Globalization.CultureInfo iUSNumberCulture = new System.Globalization.CultureInfo("en-US");

        /// Read permission for the RadarBox '09' install location
        private static System.Security.Permissions.RegistryPermission kRadarBox2009RegistryPermission = new System.Security.Permissions.RegistryPermission(System.Security.Permissions.RegistryPermissionAccess.Read, kRadarBox2009InstallLocation);

        /// Read permission for the RadarBox '010' install location
        private static System.Security.Permissions.RegistryPermission kRadarBox2010RegistryPermission = new System.Security.Permissions.RegistryPermission(System.Security.Permissions.RegistryPermissionAccess.Read, kRadarBox2010InstallLocation);

        /// <summary>
        /// Text of the live-flights submenu item while not exporting; WndProc switches the item
        /// between this and a stop text with ModifyMenu, and SetupSystemMenu builds the item with
        /// this text.
        /// </summary>
        private string    KLiveFlightsMenuText = "Watch/Broadcast live flights...";

        /// AirNav Radarbox home directory
        public string     iRadarBoxHomeDirectory = string.Empty;

        /// Program name
        private string        iProgramName = "SquawkBox";

        /// 1st display priority
        private DisplayPriorities i1stDisplayPriority     = DisplayPriorities.FlightNumber;

        /// 2nd display priority
        private DisplayPriorities i2ndDisplayPriority     = DisplayPriorities.Registration;

        /// 3rd display priority
        private DisplayPriorities i3rdDisplayPriority     = DisplayPriorities.ModeS;

        /// Alerts triggered
        private bool          iAlertTriggered                = false;

        /// Google menu handle
        private int iGoogleMenu = 0;

        /// Google Maps options
        private GoogleMapsOptions iGoogleMapsOptions  = new GoogleMapsOptions();

        /// time of last live update
        DateTime iLastLiveUpdate = DateTime.MinValue;

        /// Specifies if we are exporting live flights for Google Earth
        bool iExportingLiveFlights = false;

        /// FilterType triggering an alert
        FilterType iFilterTypeTriggeringAlert = FilterType.Squawk ;

        /// Squawkcode triggering an alert
        int iCodeTriggeringAlert             = KUnknownCode;

        /// Flight number triggering an alert
        String iFlightNumberTriggeringAlert  = String.Empty ;

        /// Which program we are assuming we are talking to
        Programs iHostProgram                = Programs.RadarBox;

        /// thread for playing sound when alerting
        Thread iSoundThread                      = null ;

        /// diagnostic flag
        bool   iDebugMessages                    = false;

        /// handle for the RadarBox main window
        public int iRadarBoxhWnd                     = 0;

        /// Vapour trail time
        int    iVapourTrailTime                  = 60;

        /// Whether live flights lacking positional updates stop being output
        private bool            iLiveFlightTimeout            = true;

        /// Time we specify for a live flight lacking positional updates to continue being output
        private int             iLiveFlightTimeoutTime        = 60;

		/// Squawkbox guess of assumed program to talk to
		Programs iAssumedProgram                 = Programs.RadarBox;

        /// RadarBox size and location
        public RECT iHostProgramPosition               = new RECT();

        /// Position reached in the recorded file
        long   iRecordedFilePosition             = 0;

		/// Handle to the squawk codes file
		SquawkCodes       iSquawkCodes           = new SquawkCodes();

		/// Helps work out which country a plane is from
		CountryFromModeS  iCountryFromModeS      = new CountryFromModeS();

        /// Does route ICAO lookups
        RouteICAOLookup   iRouteICAOLookup       = new RouteICAOLookup();

        /// Contains plane info we can indentify with
        SquawkCodeDatabase iSquawkCodeDatabase   = new SquawkCodeDatabase();

        /// The database we query
        SQLNavData            iSQLNavData            = null;

        /// path to the squawk aircraft database
        string                iAircraftDatabasePath  = String.Empty;

        /// Use the squawk code aircraft database
        bool                  iUseAircraftDatabase   = true;

        /// <summary>
        /// Holds the last tab-separated list from BuildSquawkText; connecting to the live feed from
        /// the menu clears it together with the marquee.
        /// </summary>
        string                iScrollingText         = String.Empty;

        /// <summary>
        /// When non-empty, SetTitleBarText shows this name in place of the connection description;
        /// reconnecting to the live feed from the menu clears it.
        /// </summary>
        string                iRecordedFilename      = String.Empty;

        /// <summary>
        /// When non-empty, each completed scroll calls ProcessRecordedFile on this path to pick up
        /// lines added since the last read.
        /// </summary>
        string                iRecordedFilenameFullPath = String.Empty;

        /// current program version
        private float         iCurrentProgramVersion  = 3.17f;

        /// How long to hold flight data for
        private int           iTimeoutOnFlights       = 60;

        /// Is the user allowing box to go to Internet to gather data about the flight?
        private bool          iAllowInternetAccess    = true;

        /// Are we displaying how many secs since last message?
        private bool          iShowLastMessageTime    = false;

        /// Are we displaying squawk codes instead of flight numbers?
        private bool          iShowSquawkCode         = false;

        /// Remembered location
        private Point         iRememberedLocation     = new Point();
        /// <summary>
        /// Saved and restored with iRememberedLocation; the timer applies both in place of
        /// host-relative placement when iLocationIsRemembered is set.
        /// </summary>
        private Size          iRememberedSize         = new Size();
        /// <summary>
        /// Decides whether the timer places the form at the remembered position or next to the host
        /// window, and whether the system menu offers to forget the position.
        /// </summary>
        private bool          iLocationIsRemembered   = false;
        /// <summary>
        /// Set once the timer has placed the window, so placement happens only on the first tick
        /// that finds a host.
        /// </summary>
        private bool          iSetWindowLocation      = false;

        /// <summary>
        /// Filter ranges; FilteredOut takes the show-or-hide mode from the first entry's Action
        /// alone and applies it to every range in the list.
        /// </summary>
        private List<FilterDefinition>
                              iFilter                 = new List<FilterDefinition>();
        /// <summary>
        /// Alert ranges tested by CheckAlerts on each rebuild; the same entries also supply marquee
        /// colours and the minimize-on-start behaviour.
        /// </summary>
        private List<AlertDefinition>
                              iAlert                  = new List<AlertDefinition>();
        /// <summary>
        /// Switches the filter list on or off without discarding it; both the marquee and the title
        /// ignore filters while false.
        /// </summary>
        private bool          iFilterIsActive         = false;
        /// <summary>
        /// Switches the alert list on or off; CheckAlerts, marquee colouring and start-up
        /// minimizing all ignore alerts while false.
        /// </summary>
        private bool          iAlertIsActive          = false;

        /// <summary>
        /// Created by the constructor before ReadOptions runs, so the null-guarded sections of
        /// ReadOptions and WriteOptions find it set.
        /// </summary>
        private GoogleEarthKML
                              iGoogleEarthKML         = null;

        /// <summary>
        /// Writes the live map output; the constructor gives it the host's home directory when one
        /// was found in the registry.
        /// </summary>
        private GoogleMaps    iGoogleMaps             = null;

        /// <summary>
        /// Stays null until the first timer tick that finds a host, which creates it from the host
        /// window's title, or from a fixed title in remote mode.
        /// </summary>
        private InternetLookup
                              iInternetLookup         = null;
        /// <summary>
        /// Passed to InternetLookup when it is created and copied to it again after the Options
        /// dialog closes with OK.
        /// </summary>
        private float         iInternetLookupTimeout  = 2.5f;

        /// <summary>
        /// One entry per address that connected; OnDataReceived finds the entry that received data
        /// by comparing socket handles.
        /// </summary>
        List<SocketDefinition>
                              iSocket                 = new List<SocketDefinition>();
        /// <summary>
        /// Counts the addresses connected by the last ConnectToSocket call; the title shows the
        /// count when it is above one.
        /// </summary>
        private int           iNumOfConnections       = 0;
        /// <summary>
        /// May hold several addresses separated by commas, each tried in turn by ConnectToSocket;
        /// any value other than the loopback address switches on remote access after the Options
        /// dialog.
        /// </summary>
        private string        iIpAddressToUse         = "127.0.0.1";
        /// <summary>
        /// Saved in the options file; on loading it replaces iIpAddressToUse when remote access is
        /// on and it is neither empty nor the loopback address.
        /// </summary>
        private string        iRemoteIpAddressToUse   = String.Empty;
        /// <summary>
        /// While true, the timer skips the host-window check and iRadarBoxhWnd holds 1 in place of
        /// a real window handle.
        /// </summary>
        private bool          iRemoteAccess           = false;
	    /// <summary>
	    /// Parsed to a number on each ConnectToSocket call and used for every address in the list.
	    /// </summary>
	    private string        iPortToUse              = "30003";



        /// <summary>
        /// Counted down by each failed timer connection attempt; once it reaches zero the timer
        /// stops calling ConnectToSocket but keeps polling for the host window.
        /// </summary>
        private int           iConnectionAttemptsLeft = KMaxConnectionAttempts;
        #endregion Program Instance Variables


        #endregion Public Instance Variables

		#region Windows Form constructor and destructor code
		/// <summary>
		/// Steps run in a fixed order: designer controls first, then the output directories, then
		/// the KML and map objects that ReadOptions writes into, then the options, the database
		/// that depends on them, and last the scroll handler that drives updates.
		/// </summary>
		public SquawkForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            //
            // Check we have the root directories we need
            //
            if( !System.IO.Directory.Exists(GoogleEarthKML.KGoogleEarthOutputDir))
            {
                // Created before the warning, so the message appears only on the run that finds
                // the directory missing.
                System.IO.Directory.CreateDirectory(GoogleEarthKML.KGoogleEarthOutputDir);
                // Modal, so construction waits until the user dismisses it.
                MessageBox.Show( "Directory: GoogleEarth is missing\n\n" + 
                                 "Did you forgot to unzip the archive with 'Use Folder Names' checked?\n\n" + 
                                 "This directory has now been created but you will need to place the file\n" + 
                                 "'WATCH_LIVE_FLIGHTS.kml' in it if you want to monitor live flights in\nGoogle Earth.", 
                                 "Missing directory warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if( !System.IO.Directory.Exists(GoogleEarthKML.KNavAidsDirectory))
            {
                // Same handling as the output directory above: create it, then warn once.
                System.IO.Directory.CreateDirectory(GoogleEarthKML.KNavAidsDirectory);
                MessageBox.Show( "Directory: NavAids is missing\n\n" +
                                 "Did you forgot to unzip the archive with 'Use Folder Names' checked?\n\n" + 
                                 "This directory has now been created but you will need to move the files\n" + 
                                 "ending in '_NavAids.dat' and '_SigPoints.dat' to this directory if you want\n" + 
                                 "to add navigational aid data to Google Earth.", 
                                 "Missing directory warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Must exist before ReadOptions, whose KML sections only load when these objects are
            // present.
            iGoogleEarthKML = new GoogleEarthKML();
            iGoogleMaps     = new GoogleMaps();
            try
            {
                // May set iAircraftDatabasePath, iUseAircraftDatabase and iAssumedProgram, which
                // OpenAircraftDatabase uses just below.
                ReadOptions();
            }
            catch( Exception )
            {
                // A truncated or unreadable options file keeps what was read before the error;
                // the rest keeps its defaults, and the file is written afresh on closing.
            }

			// At construction iSQLNavData is still null, so in practice only the option read from
			// the file decides whether a database is opened.
			if (iUseAircraftDatabase && iSQLNavData == null )
			{
                // Also reads the host's home directory from the registry into
                // iRadarBoxHomeDirectory, which is tested right after.
                iSQLNavData = this.OpenAircraftDatabase();
                // A database that could not be copied or opened is no database at all
                if( !AircraftRegInfoAvailable )
                {
                    // Every later query first tests iSQLNavData against null, so clearing it turns
                    // all database lookups off for this run.
                    iSQLNavData = null;
                }
			}
			// Registry.GetValue returns null when the key is absent, hence the null test before
			// the length test.
			if( iRadarBoxHomeDirectory != null  &&  iRadarBoxHomeDirectory.Length > 0 )
			{
				iGoogleMaps.RadarBoxHomeDirectory = iRadarBoxHomeDirectory;
			}
            // Subscribed last so the first completed scroll sees the loaded options and database.
            iMarqueeLabel.ScrollCompleted += new ScrollComplete(this.OnMarqueeLabelScrollCompleted);
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components holds the connection timer, so disposing it also disposes the timer.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SquawkForm));
            this.iPleaseStartLabel = new System.Windows.Forms.Label();
            this.iCheckConnectionTimer = new System.Windows.Forms.Timer(this.components);
            this.iMarqueeLabel = new MarqueeLabel();
            this.SuspendLayout();
            // 
            // iPleaseStartLabel
            // 
            this.iPleaseStartLabel.BackColor = System.Drawing.SystemColors.Control;
            this.iPleaseStartLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iPleaseStartLabel.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.iPleaseStartLabel.Location = new System.Drawing.Point(0, 0);
            this.iPleaseStartLabel.Name = "iPleaseStartLabel";
            this.iPleaseStartLabel.Size = new System.Drawing.Size(586, 23);
            this.iPleaseStartLabel.TabIndex = 1;
            this.iPleaseStartLabel.Text = "Please start AirNav RadarBox or SBS-1 BaseStation";
            this.iPleaseStartLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.iPleaseStartLabel.Visible = false;
            // 
            // iCheckConnectionTimer
            // 
            this.iCheckConnectionTimer.Interval = 500;
            this.iCheckConnectionTimer.Tick += new System.EventHandler(this.OnCheckConnectionTimerTick);
            // 
            // iMarqueeLabel
            // 
            this.iMarqueeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.iMarqueeLabel.DescriptionColour = System.Drawing.Color.Black;
            this.iMarqueeLabel.DescriptionFont = new System.Drawing.Font("Arial", 9F);
            this.iMarqueeLabel.DisplayText = "";
            this.iMarqueeLabel.FlightNumberColour = System.Drawing.Color.Black;
            this.iMarqueeLabel.FlightNumberFont = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.iMarqueeLabel.LastVisibleFlightNumber = "";
            this.iMarqueeLabel.Location = new System.Drawing.Point(0, 0);
            this.iMarqueeLabel.Name = "iMarqueeLabel";
            this.iMarqueeLabel.ScrollAmount = 6;
            this.iMarqueeLabel.ScrollingEnabled = true;
            this.iMarqueeLabel.ScrollInterval = 100;
            this.iMarqueeLabel.ScrollVertically = false;
            this.iMarqueeLabel.ShowingSquawkCodes = false;
            this.iMarqueeLabel.Size = new System.Drawing.Size(586, 23);
            this.iMarqueeLabel.SquawkCodeColour = System.Drawing.Color.Blue;
            this.iMarqueeLabel.SquawkCodeFont = new System.Drawing.Font("Arial", 9F);
            this.iMarqueeLabel.TabIndex = 0;
            this.iMarqueeLabel.Click += new System.EventHandler(this.OnMarqueeClicked);
            // 
            // SquawkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 23);
            this.Controls.Add(this.iPleaseStartLabel);
            this.Controls.Add(this.iMarqueeLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SquawkForm";
            this.Text = "SquawkBox - Disconnected";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Runs once, when the form first appears.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            // The database object can ask for shutdown during its setup; the application then
            // quits before the timer or menu are started.
            if (iSQLNavData != null && iSQLNavData.RequestToTerminate)
            {
                Application.Exit();
                return;
            }
            // Begins the 500 ms polling that finds the host window and connects.
            iCheckConnectionTimer.Enabled = true;
            // Done here because it appends items to the native system menu of the now-shown
            // window.
            SetupSystemMenu();
        }

        /// Search for Radar_Box
        private bool EvalWindow(Int32 hWnd, Int32 lParam) 
        {
            // Titles longer than 255 characters are cut, which leaves the prefix tests below
            // unaffected.
            StringBuilder s = new StringBuilder(256);
            GetWindowText(hWnd, s, 256);
            // The first enumerated top-level window whose title starts with either prefix wins;
            // later windows are not visited.
            if( s.ToString().StartsWith(iRadarBoxProgramName) )
            {
                // Records the host's rectangle for window placement and its handle, which later
                // ticks check with IsWindow.
                GetWindowRect(hWnd, out iHostProgramPosition);
                iRadarBoxhWnd = hWnd;
                iHostProgram = Programs.RadarBox;
                return false;
            }
            else if( s.ToString().StartsWith(iBaseStationProgramName) )
            {
                // This prefix ends with a space, so the title must have a space right after the
                // name to match.
                GetWindowRect(hWnd, out iHostProgramPosition);
                iRadarBoxhWnd = hWnd;
                iHostProgram = Programs.BaseStation;
                return false;
            }
            // No match, so the enumeration goes on to the next window.
            return true;
        }

        /// Make the socket connection
        private bool ConnectToSocket( ref String errorMessage)
        {
            // Read from the string option on every call, so a port changed in the Options dialog
            // applies to the next attempt.
            int port = System.Convert.ToInt16(this.iPortToUse);
            String host = iIpAddressToUse;
            // For example "a,b" yields two attempts, one per element; each element is passed on
            // exactly as typed.
            String[] addresses = host.Split(',');
            // Reset because each call counts afresh; every successful address adds one.
            iNumOfConnections = 0;
            for( int i=0; i<addresses.Length; i++)
            {
                SocketDefinition socketDefinition = new SocketDefinition(this);
                // Listed before it connects: its first data can arrive in OnDataReceived at once
                iSocket.Add(socketDefinition);
                // The title names the address for the duration of its attempt.
                this.Text = iProgramName + " - Connect to " + addresses[i];
                // Runs on the calling thread, so each address adds at least a second to the call,
                // during which the form does not respond.
                Thread.Sleep(1000);
                // On failure the entry is removed from iSocket again, so the list only keeps
                // sockets that connected.
                if( ! socketDefinition.ConnectToSocket( addresses[i], port) )
                {
                    iSocket.Remove(socketDefinition);
                    this.Text = iProgramName;
                    continue;
                }
                this.Text = iProgramName;
                iNumOfConnections++;
            }
            // Success is at least one socket connected; otherwise the caller counts a failed attempt.
            this.UpdateTitle(iNumOfConnections > 0);
            return iNumOfConnections > 0;
        }

        /// Data Arrived, from the socket see if it contains anything we want
        public void OnDataReceived(IAsyncResult asyn)
        {
            // Stays 0, the first socket, if no handle matches.
            int index = 0;
            try 
            {
                // AsyncState carries the packet given when the receive was started, holding the
                // socket and its data buffer.
                SocketDefinition.SocketPacket theSockId = (SocketDefinition.SocketPacket)asyn.AsyncState ;
                for( int i=0; i<iSocket.Count; i++)
                {
                    if (theSockId.thisSocket.Handle == iSocket[i].Handle)
                    {
                        index = i;
                        break;
                    }
                }
                // The byte count of this read; zero bytes yields no characters and no messages,
                // but listening still resumes below.
                int iRx  = theSockId.thisSocket.EndReceive (asyn);
                // One spare element beyond the decoded count.
                char[] chars = new char[iRx +  1];
                System.Text.Decoder d = System.Text.Encoding.UTF8.GetDecoder();
                // Decodes the received bytes as UTF-8; for plain ASCII input each byte becomes one
                // character.
                d.GetChars(theSockId.dataBuffer, 0, iRx, chars, 0);

                // Count how many new messages we have
                int newMessageCount = 0;
                // Every character goes into that socket's own buffer, so a line split across two
                // reads is completed by the next callback; the newline count says how many whole
                // lines are now buffered.
                for(int loop=0; loop<iRx; loop++ )
                {
                    iSocket[index].StoreChar(chars[loop]);
                    if(chars[loop] == '\n')
                        newMessageCount++;
                }
                // One pass per complete line; text after the last newline stays buffered for later
                // callbacks.
                for(; newMessageCount>0; newMessageCount-- )
                {
                    int messageSize = 0;
                    // Finds the first newline in the buffer; messageSize includes it, so a buffer
                    // holding "MSG,1\nMS" gives messageSize 6 and leaves "MS" behind.
                    for(int loop=0;  loop<iSocket[index].CharsInBuffer(); loop++)
                    {
                        if(iSocket[index].CharAtBufferPosn(loop) == '\n')
                        {
                            messageSize = loop + 1;
                            break;
                        }
                    }
                    // With logging on, the raw line is written to MessageLog.txt before any number
                    // fix.
                    if(iDebugMessages)
                    {
                        String tempStr = iSocket[index].GetCompleteMessage(messageSize);
                        DebugMessages(tempStr.Trim());
                    }
                    // FixEuropeanNumbers edits the buffered line in place; when it changed
                    // something and logging is on, the edited line is logged again with an " e: "
                    // prefix.
                    if( iSocket[index].FixEuropeanNumbers(messageSize) && iDebugMessages )
                    {
                        String tempStr = iSocket[index].GetCompleteMessage(messageSize);
                        DebugMessages(" e: " + tempStr.Trim());
                    }
			        // Read after the fix, so SetText sees the corrected text.
			        String message = iSocket[index].GetCompleteMessage(messageSize);
                    // Blocks this thread until the UI thread has parsed the line.
                    SetText(message);
                    // Drops exactly the processed line, so the next pass finds the following
                    // newline from the start of the buffer.
                    iSocket[index].RemoveMessage(messageSize);
                }

                //Continue listening for any more messages
                iSocket[index].WaitForData();
            }
            catch(ObjectDisposedException) 
            {
                // Closing a socket completes its pending receive with this exception; the callback
                // ends without asking for more data, which stops reading from that socket.
                Debugger.Log(0, "1", "\nOnDataReceived: Socket has been closed\n");
            }
            catch(SocketException se)
            {
                // Other socket errors are shown to the user and, as above, end reading from this
                // socket.
                MessageBox.Show(se.Message);
            }
        }

        #region Private Instance Methods


        /// Should we be displaying the squawk codes or flight numbers
        public bool ShowSquawkCode
        {
            get
            {
                return iShowSquawkCode;
            }
            set
            {
                // The old value is kept so the marquee is rebuilt only when the setting really
                // changes.
                bool tempCurrentValue = iShowSquawkCode;
                iShowSquawkCode = value;
                // Rebuild label if necessary
                if( tempCurrentValue != iShowSquawkCode )
                {
                    // BuildSquawkText re-filters and re-sorts the whole flight list, so an
                    // unchanged value skips that work.
                    iMarqueeLabel.DisplayText = this.BuildSquawkText();
                }
            }
        }

        /// Are we allowed to connect to the Internet to gather data?
        public bool AllowInternetAccess
        {
            get
            {
                return iAllowInternetAccess;
            }
            set
            {
                iAllowInternetAccess = value;
            }
        }

        /// Check we managed to open the database
        public bool AircraftRegInfoAvailable
        {
            get
            {
                // With no database object there is nothing to query; otherwise the answer reflects
                // whether that object holds an open connection.
                if( iSQLNavData == null )
                {
                    return false;
                }
                return iSQLNavData.GotAConnection();
            }
        }
    
        /// Get or set first display priority
        public DisplayPriorities FirstDisplayPriority
        {
            // Read by BuildSquawkText on each rebuild; WndProc forces a rebuild after the Options
            // dialog only when one of the three priorities changed.
            get
            {
                return i1stDisplayPriority;
            }
            set
            {
                i1stDisplayPriority = value;
            }
        }

        /// Get or set second display priority
        public DisplayPriorities SecondDisplayPriority
        {
            get
            {
                return i2ndDisplayPriority;
            }
            set
            {
                i2ndDisplayPriority = value;
            }
        }

        /// Get or set third display priority
        public DisplayPriorities ThirdDisplayPriority
        {
            get
            {
                return i3rdDisplayPriority;
            }
            set
            {
                i3rdDisplayPriority = value;
            }
        }

        /// Get or set holding time for flights
        public int TimeoutOnFlights
        {
            // kNeverTimeout (999) turns off ageing both in OnMarqueeLabelScrollCompleted and in
            // the age test of ProcessRecordedFile.
            get
            {
                return iTimeoutOnFlights;
            }
            set
            {
                iTimeoutOnFlights = value;
            }
        }

        /// Get or set marquee scroll amount
        public int MarqueeScrollAmount
        {
            get
            {
                // The label holds the value; nothing is cached on the form, so WriteOptions saves
                // whatever the label has.
                return iMarqueeLabel.ScrollAmount;
            }
            set
            {
                iMarqueeLabel.ScrollAmount = value;
            }
        }

        /// Get or set marquee scroll interval
        public int MarqueeScrollInterval
        {
            get
            {
                return iMarqueeLabel.ScrollInterval;
            }
            set
            {
                iMarqueeLabel.ScrollInterval = value;
            }
        }

        /// Get or set marquee scrolling direction
        public bool ScrollVertically
        {
            get
            {
                return iMarqueeLabel.ScrollVertically;
            }
            set
            {
                iMarqueeLabel.ScrollVertically = value;
            }
        }

        /// Get or set IP address to use
        public string IpAddressToUse
        {
            // Setting the address does not reconnect; after the Options dialog, WndProc
            // disconnects only when remote access switches on or off.
            get
            {
                return iIpAddressToUse ;
            }
            set
            {
                iIpAddressToUse = value ;
            }
        }

        /// Get or set remote IP address to use
        public string RemoteIpAddressToUse
        {
            get
            {
                return iRemoteIpAddressToUse ;
            }
            set
            {
                iRemoteIpAddressToUse = value ;
            }
        }

        /// Sets the marquee properties back to their defaults
        public void SetMarqueeDefaults()
        {
            // Only the label's settings change; they are saved by the next WriteOptions call.
            iMarqueeLabel.SetDefaults();
        }

        /// Get or set marquee flight number font
        public Font MarqueeFlightNumberFont
        {
            get
            {
                return iMarqueeLabel.FlightNumberFont;
            }
            set
            {
                iMarqueeLabel.FlightNumberFont = value;
             }
        }

        /// Get or set marquee description font
        public Font MarqueeDescriptionFont
        {
            get
            {
                return iMarqueeLabel.DescriptionFont;
            }
            set
            {
                iMarqueeLabel.DescriptionFont = value;
            }
        }

        /// Get or set marquee squawk code font
        public Font MarqueeSquawkCodeFont
        {
            get
            {
                return iMarqueeLabel.SquawkCodeFont;
            }
            set
            {
                iMarqueeLabel.SquawkCodeFont = value;
            }
        }

        /// Get or set marquee flight number font colour
        public Color MarqueeFlightNumberColour
        {
            get
            {
                return iMarqueeLabel.FlightNumberColour;
            }
            set
            {
                iMarqueeLabel.FlightNumberColour = value;
            }
        }

        /// Get or set marquee description colour
        public Color MarqueeDescriptionColour
        {
            get
            {
                return iMarqueeLabel.DescriptionColour;
            }
            set
            {
                iMarqueeLabel.DescriptionColour = value;
            }
        }

        /// Get or set marquee squawk code colour
        public Color MarqueeSquawkCodeColour
        {
            get
            {
                return iMarqueeLabel.SquawkCodeColour;
            }
            set
            {
                iMarqueeLabel.SquawkCodeColour = value;
            }
        }

        /// Get or set Internet lookup timeout
        public float InternetLookupTimeout
        {
            get
            {
                return iInternetLookupTimeout;
            }
            set
            {
                iInternetLookupTimeout = value;
            }
        }

        /// Aircraft database access
        public string AircraftDatabasePath
        {
            // Set by ReadOptions and by OpenAircraftDatabase, which clears it when the remembered
            // file no longer exists.
            get
            {
                return iAircraftDatabasePath;
            }
        }

        /// Host aircraft database to access
        public string AssumedProgram
        {
            get
            {
                // Returns the enum member's name, for example "BaseStation" for
                // Programs.BaseStation.
                return iAssumedProgram.ToString();
            }
        }

        /// Are we outputting debugging information
        public bool DebugMessagesEnabled
        {
            get
            {
                // Toggled from the About dialog; while true, OnDataReceived appends every raw line
                // to MessageLog.txt.
                return iDebugMessages;
            }
        }


        /// Receive data and display in marquee
	    public void SetText(string text)
	    {
		    // Socket callbacks arrive on worker threads; Invoke runs this method again on the UI
		    // thread and waits for it, so lines from one socket are handled in order.
		    if (this.InvokeRequired)
		    {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                // Parse the string and extract the data bits we are interested in. The data
                // we are interested in is currently of the type MSG
                String[] data = text.Split(',');
                // Replaced by the parsed type below; a line that fails parsing returns before the
                // value is used.
                ushort messageType     = 0;
                ushort squawkCode = 9999;
                // Check if we are about to get valid data
                if( data[0] != "MSG")
                {
                    // Only MSG records are used; the first field must be exactly "MSG", with no
                    // surrounding spaces.
                    return;
                }
                if( data.Length < 18 )
                {
                    // Fields up to index 17 are read below, so shorter lines are dropped before
                    // any index could fail.
                    return;
                }

                try
                {
                    // A non-numeric type drops the line.
                    messageType     = ushort.Parse( data[1] );
                }
                catch
                {
                    return;
                }
                // Types above 6 are dropped; type 0 passes this test but matches none of the
                // branches below, so it only triggers the title update and the lookups.
                if( messageType > 6 )
                {
                    return;
                }

                // An empty data[17] leaves squawkCode at 9999, which is above KMaxSquawkCode,
                // so BuildSquawkText skips that entry unless a later message supplies a real code.
                if( data[17].Length > 0 )
                {
                    try
                    {
                        // Parsed as a decimal number, so "7700" is held as 7700 and "0023" as 23;
                        // a non-numeric value or one outside 0 to 65535 drops the whole line.
                        squawkCode = ushort.Parse( data[17] );
                    }
                    catch
                    {
                        return;
                    }
                }

                // Update the title bar if it needs updating
                this.SetTitleBarText();
                // Field 10 carries the call sign and field 4 the hex transponder address, which
                // keys every database entry below.
                String flightNumber  = data[10];
                String modeS         = data[4];

                // A negative result means no country is stored yet, so the address-to-country
                // lookup runs once per aircraft.
                if( iSquawkCodeDatabase.GetAircraftCountryFromModeS( modeS ) < 0)
                {
                    iSquawkCodeDatabase.SetAircraftCountry( modeS, iCountryFromModeS.modeSToCountryCode(modeS) );
                }
                // The registration comes from the local database, then, if still empty and
                // allowed, from the Internet; without a database object neither lookup runs.
                if( iSquawkCodeDatabase.GetAircraftRegistrationFromModeS( modeS ).Length == 0 && iSQLNavData != null)
                {
                    String registration = iSQLNavData.GetAircraftRegistrationFromModeS( modeS );
                    
                    // Connect to the Internet if we have been told to
                    if( iAllowInternetAccess && registration.Length == 0 )
                    {
                        // The title gets " - Network" while the lookup blocks the UI thread;
                        // Update repaints it at once, and Remove(length) cuts it back to exactly
                        // the previous title.
                        int length = this.Text.Length;
                        this.Text  = this.Text + " - Network";
                        this.Update();
                        registration = iInternetLookup.GetAircraftRegistration(modeS);
                        this.Text = this.Text.Remove( length );
                        this.Update();
                    }
                    // A miss stores SquawkCodeDatabaseDef.KUnknownData in place of a registration.
                    if( registration.Length > 0 )
                    {
                        iSquawkCodeDatabase.SetAircraftRegistration( modeS, registration );
                    }
                    else
                    {
                        iSquawkCodeDatabase.SetAircraftRegistration( modeS, SquawkCodeDatabaseDef.KUnknownData );
                    }
                }

                // Same chain for the aircraft type: database, then Internet if allowed, then
                // KUnknownData on a miss.
                if( iSquawkCodeDatabase.GetAircraftTypeFromModeS( modeS ).Length == 0 && iSQLNavData != null)
                {
                    String registrationType = iSQLNavData.GetAircraftTypeFromModeS( modeS );

                    // Connect to the Internet if we have been told to
                    if( iAllowInternetAccess && registrationType.Length == 0 )
                    {
                        int length = this.Text.Length;
                        this.Text  = this.Text + " - Network";
                        this.Update();
                        registrationType = iInternetLookup.GetAircraftType(modeS);
                        this.Text = this.Text.Remove( length );
                        this.Update();
                    }
                    if( registrationType.Length > 0 )
                    {
                        iSquawkCodeDatabase.SetAircraftType( modeS, registrationType );
                    }
                    else
                    {
                        iSquawkCodeDatabase.SetAircraftType( modeS, SquawkCodeDatabaseDef.KUnknownData );
                    }
                }

                if( iSquawkCodeDatabase.GetAircraftRouteFromModeS( modeS ).Length == 0 && iSQLNavData != null)
                {
                    // A route needs a call sign already stored for this aircraft, so no route is
                    // looked up until an earlier message has supplied a flight number.
                    String callSign = iSquawkCodeDatabase.GetFlightNumberFromModeS(modeS);
                    if( callSign.Length > 0 )
                    {
                        // Routes are found by call sign rather than by hex address.
                        String route = iSQLNavData.GetAircraftRouteFromFlightNumber( callSign );

                        // Connect to the Internet if we have been told to
                        if( iAllowInternetAccess && route.Length == 0 )
                        {
                            int length = this.Text.Length;
                            this.Text  = this.Text + " - Network";
                            this.Update();
                            route = iInternetLookup.GetFlightRoute(callSign);
                            this.Text = this.Text.Remove( length );
                            this.Update();
                        }
                        if( route.Length > 0 )
                        {
                            iSquawkCodeDatabase.SetAircraftRoute( modeS, route );
                        }
                        else
                        {
                            iSquawkCodeDatabase.SetAircraftRoute( modeS, SquawkCodeDatabaseDef.KUnknownData );
                        }
                    }
                }
                else
                {
                    String route = iSquawkCodeDatabase.GetAircraftRouteFromModeS( modeS );
                    // Known routes are passed to iRouteICAOLookup on every later message, so
                    // AddRoute sees the same route many times. Without a database no route is
                    // looked up, and an empty one names no airport.
                    if( route.Length > 0 && route != SquawkCodeDatabaseDef.KUnknownData )
                    {
                        iRouteICAOLookup.AddRoute( route );
                    }
                }

                // Flight number - store against the mode S transponder
                if( messageType == 1 )
                {
                    // Only a non-empty call sign reaches the KML flight list; the database call
                    // below runs even with an empty one and carries the squawk, which is 9999 when
                    // field 17 was empty.
                    if( flightNumber.Length > 0 )
                    {
                        iGoogleEarthKML.AddFlightNumber( modeS, flightNumber);
                    }
                    iSquawkCodeDatabase.AddFlightNumber(squawkCode, modeS, flightNumber);
                }
                // Airborne Position - store against the mode S transponder
                if( messageType == 3 )
                {
                    // Position messages also refresh the call sign, in the same way as type 1.
                    if( flightNumber.Length > 0 )
                    {
                        iGoogleEarthKML.AddFlightNumber( modeS, flightNumber);
                    }
                    iSquawkCodeDatabase.AddFlightNumber(squawkCode, modeS, flightNumber);
                    // Coordinates are only added for aircraft that already have a database entry;
                    // fields 15, 14 and 11 are passed in that order.
                    SquawkCodeDatabaseDef dbItem = iSquawkCodeDatabase.GetAircraftDetailsFromModeS( modeS );
                    if( dbItem != null)
                    {
                        iGoogleEarthKML.AddCoordinate( dbItem, modeS, data[15], data[14], data[11] );
                    }
                    if( iGoogleMapsOptions.GoogleMapsEnabled )
                    {
                        // While map output is on, the live map file is rewritten on every position
                        // message; this method applies no time limit.
                        iGoogleMaps.MakeLiveFile(iHostProgram, iGoogleMapsOptions, iRouteICAOLookup, iGoogleEarthKML.KMLFlights, iLiveFlightTimeoutTime);
                    }
                    // Speed and heading are stored when either field 13 or field 12 is present.
                    if( data[13].Length > 0 || data[12].Length > 0)
                    {
                        iSquawkCodeDatabase.AddSpeedAndHeading( modeS, data[13], data[12] );
                    }

                    if( iExportingLiveFlights)
                    {
                        // iLastLiveUpdate starts at DateTime.MinValue, so the first position
                        // message writes at once; with DataUpdateFrequency 5, the next write comes
                        // with the first position message at least 5 seconds later.
                        TimeSpan duration   = DateTime.Now.Subtract(iLastLiveUpdate);
                        if( duration.TotalSeconds >= iGoogleEarthKML.DataUpdateFrequency)
                        {
                            iGoogleEarthKML.MakeLiveFile( iVapourTrailTime, iLiveFlightTimeout, iLiveFlightTimeoutTime, iGoogleEarthKML.CountrySelectedForVORs, iGoogleEarthKML.DisplaySettings );
                            // Stamped after writing, so the interval counts from the end of the
                            // last write.
                            iLastLiveUpdate = DateTime.Now;
                        }
                    }
                }
                // Receipt of Airborne position - Add altitude to database
                if( messageType == 1 || messageType == 2 || messageType == 3 || messageType == 5 || messageType == 6)
                {
                    // Types 1, 2, 3, 5 and 6 can carry altitude in field 11; type 4 never reaches
                    // this block.
                    if( data[11].Length > 0 ) // Add altitude if we have it
                    {
                        SquawkCodeDatabaseDef dbItem = iSquawkCodeDatabase.GetAircraftDetailsFromModeS( modeS );
                        // Creates the entry when missing, so AddAltitude always receives an item.
                        if( dbItem == null )
                        {
                            iSquawkCodeDatabase.CreateDataBaseItemIfNonExistant(modeS);
                            dbItem = iSquawkCodeDatabase.GetAircraftDetailsFromModeS( modeS );
                        }
                        iGoogleEarthKML.AddAltitude( dbItem, modeS, data[11] );
                    }
                }
                // Airborne velocity - Add speed and heading to database
                if( messageType == 4 )
                {
                    // Type 4 carries velocity: field 16 goes to the vertical rate, fields 13 and
                    // 12 to speed and heading.
                    iSquawkCodeDatabase.AddVerticalVelocity( modeS, data[16]);
                    iSquawkCodeDatabase.AddSpeedAndHeading( modeS, data[13], data[12] );
                }
                // Airborne squawk code reply - Add squawk and flight number if we have it
                if( messageType == 6 )
                {
		            // Type 6 stores the squawk with whatever call sign field 10 holds, which may
		            // be empty.
		            iSquawkCodeDatabase.AddFlightNumber(squawkCode, modeS, flightNumber);
                }
            }
	    }

        /// update the title bar
        private void SetTitleBarText()
        {
            // Kept so the title is only reassigned when the built text differs.
            String saveTitle  = this.Text;
            String newTitle   = String.Empty;

            newTitle = iProgramName + " - ";
            // In remote mode there is no host window to test, so the connection part is built from
            // the flag alone.
            if( IsWindow(iRadarBoxhWnd) || iRemoteAccess )
            {
                if( iRecordedFilename.Length > 0 )
                {
                    // A loaded recorded file's name replaces the connection description.
                    newTitle += iRecordedFilename;
                }
                else
                {
                    // Examples: two sockets give "SquawkBox - 2 connections", one local socket
                    // "SquawkBox - Local connection", remote mode with one socket "SquawkBox -
                    // Remote connection".
                    if(iNumOfConnections > 1)
                    {
                        newTitle += iNumOfConnections;
                    }
                    else if(iRemoteAccess)
                    {
                        newTitle += "Remote";
                    }
                    else
                    {
                        newTitle += "Local";
                    }
                    newTitle += " connection";
                    if(iNumOfConnections > 1)
                    {
                        newTitle += "s";
                    }
                }
            }
            else if( iNumOfConnections == 0 )
            {
                // When the host window is gone but connections are still counted, the state part
                // stays empty and the title is "SquawkBox - " plus any extras below.
                newTitle += "Disconnected";
            }

            // Update title bar with alert if we are in alert mode
            if( iCodeTriggeringAlert < KUnknownCode )
            {
                // KUnknownCode means no alert, so any smaller value is a pending alert; squawk 23
                // prints as "SquawkCode:0023".
                string alertCode = "SquawkCode:" + iCodeTriggeringAlert.ToString("0000");
                if(iFilterTypeTriggeringAlert == FilterType.Hex)
                {
                    // Hex alerts print six upper-case hex digits, so 0x4CA123 prints as
                    // "ModeS:4CA123".
                    alertCode = "ModeS:" + iCodeTriggeringAlert.ToString("X6");
                }
                // iFlightNumberTriggeringAlert already starts with ", " and ends with the trigger
                // time, as set by BuildSquawkText.
                newTitle = newTitle + " - " + alertCode + iFlightNumberTriggeringAlert ;
            }

            // Add filtering info if it is switched on
            if( iFilterIsActive && iFilter.Count > 0 )
            {
                // Shown and hidden codes are listed separately, for example " -
                // Filter(Show:7000-7077)".
                String filtersShown  = GetFilterCodes(FilterAction.Show);
                String filtersHidden = GetFilterCodes(FilterAction.Hide);
                newTitle += " - Filter";
                if( filtersShown.Length > 0 )
                {
                    newTitle += "(Show:" + filtersShown + ")";
                }
                if( filtersHidden.Length > 0 )
                {
                    newTitle += "(Hide:" + filtersHidden + ")";
                }
            }

            // Add paused if the marquee is paused
            if( !iMarqueeLabel.ScrollingEnabled)
            {
                // Clicking the marquee pauses it; the title says so until it is clicked again.
                newTitle += " - Paused";
            }

            // Set the title bar to the new string
            if( newTitle != saveTitle)
            {
                // Setting Text repaints the caption, so an unchanged title is left alone.
                this.Text = newTitle;
            }
        }

        /// get list of filter codes
        private String GetFilterCodes(FilterAction action)
        {
            // Builds a comma-separated list; for example a squawk range 7000 to 7077 and a single
            // hex code 0x400000 give "7000-7077,400000".
            String codes = String.Empty;
            for(int i=0; i<iFilter.Count; i++)
            {
                if(iFilter[i].Action == action)
                {
                    // A range whose bounds are equal prints as a single code.
                    if(iFilter[i].From != iFilter[i].To)
                    {
                        if(iFilter[i].Type == FilterType.Squawk)
                        {
                            codes += iFilter[i].From.ToString() + "-" + iFilter[i].To.ToString();
                        }
                        else
                        {
                            // Hex bounds print as six upper-case hex digits.
                            codes += iFilter[i].From.ToString("X6") + "-" + iFilter[i].To.ToString("X6");
                        }
                    }
                    else
                    {
                        if(iFilter[i].Type == FilterType.Squawk)
                        {
                            codes += iFilter[i].From.ToString();
                        }
                        else
                        {
                            codes += iFilter[i].From.ToString("X6");
                        }
                    }
                    // Each entry is followed by a comma; the last one is trimmed on return, and no
                    // matching entries give an empty string.
                    codes += ",";
                }
            }
            return codes.TrimEnd(',');
        }

        #endregion

        #region Form and Control Event Handlers - Main form code

        /// Called when we have completed one scroll of the marquee
        private void OnMarqueeLabelScrollCompleted()
        {
            // Timeout old flights if needs be
            if( iTimeoutOnFlights != kNeverTimeout )
            {
                // Old flights are removed before the rebuild, so expired aircraft disappear on
                // this pass.
                iSquawkCodeDatabase.RemoveOldData( iTimeoutOnFlights );
            }

            // While no socket is connected the marquee keeps its last text.
            if(this.GotAConnection())
            {
                iMarqueeLabel.DisplayText = this.BuildSquawkText();
            }
            if( iRecordedFilenameFullPath.Length > 0 )
            {
                // Reads only the lines appended since the previous call, then rebuilds the text
                // from the updated flights.
                if( this.ProcessRecordedFile( iRecordedFilenameFullPath ) )
                {
                    iMarqueeLabel.DisplayText = this.BuildSquawkText();
                }
            }
        }

        /// Build the string for display on the scrolling display
        private String BuildSquawkText()
        {
            // Collects one record per shown aircraft, each ending in '~', then sorts them into the
            // tab-separated string returned.
            String text = String.Empty;

            // Look up aircraft registrations if any display priority needs them
            if(iSQLNavData != null && iSQLNavData.GotAConnection() )
            {
                // Registrations are fetched in bulk only when one of the three priorities uses
                // them.
                if(    i1stDisplayPriority == DisplayPriorities.Registration 
                    || i2ndDisplayPriority == DisplayPriorities.Registration 
                    || i3rdDisplayPriority == DisplayPriorities.Registration )
                {
                    iSQLNavData.FindAircraftRegistrations( iSquawkCodeDatabase );
                }
            }

            // Build the string
            for(int i=0; i<iSquawkCodeDatabase.NumOfFlightsHeld(); i++)
            {
                // Each index reads the squawk, hex value, flight number, hex string and
                // registration of the same held flight.
                ushort squawkCode = iSquawkCodeDatabase.GetSquawkCode(i);
                int    hexCode    = iSquawkCodeDatabase.GetModeSAsHexValue(i);
                // Squawks above 7777, including the 9999 left by messages without a code, and
                // filtered aircraft are neither shown nor checked for alerts.
                if(squawkCode <= KMaxSquawkCode  && !FilteredOut(squawkCode, hexCode) )
                {
                    String flightNumber = iSquawkCodeDatabase.GetFlightNumber(i);
                    String modeS        = iSquawkCodeDatabase.GetModeS(i);
                    String airframe     = iSquawkCodeDatabase.GetAircraftRegistration(i);
                    String displayPriority1 = "Flight";
                    // Starts from the flight number; the blocks below pick a fallback only when it
                    // is empty.
                    String prioritySource   = flightNumber;

                    // Work out what the 1st priority should be
                    if(prioritySource.Length == 0)
                    {
                        // This chain assumes flight number first and runs whatever the first
                        // priority is; when the first priority is Registration or ModeS, the
                        // blocks after it overwrite the result.
                        if( i2ndDisplayPriority == DisplayPriorities.Registration )
                        {
                            displayPriority1 = "Reg.";
                            prioritySource   = airframe;
                            if(prioritySource.Length == 0)
                            {
                                if( i3rdDisplayPriority == DisplayPriorities.ModeS )
                                {
                                    displayPriority1 = "ModeS";
                                    prioritySource   = modeS;
                                }
                                // Example with priorities FlightNumber, Registration, ModeS: no
                                // call sign and no registration give the label "ModeS" and the hex
                                // address as text.
                                if(i3rdDisplayPriority == DisplayPriorities.None)
                                {
                                    // None as the third priority leaves nothing to show, so the
                                    // aircraft is left out.
                                    prioritySource = String.Empty;
                                }
                            }
                        }
                        if(i2ndDisplayPriority == DisplayPriorities.ModeS)
                        {
                            displayPriority1 = "ModeS";
                            prioritySource    = modeS;
                            if(prioritySource.Length == 0)
                            {
                                if( i3rdDisplayPriority == DisplayPriorities.Registration )
                                {
                                    displayPriority1 = "Reg.";
                                    prioritySource = airframe;
                                }
                                if(i3rdDisplayPriority == DisplayPriorities.None)
                                {
                                    prioritySource = String.Empty;
                                }
                            }
                        }
                        // None as the second priority leaves the aircraft out whenever its flight
                        // number is empty.
                        if(i2ndDisplayPriority == DisplayPriorities.None)
                        {
                            prioritySource = String.Empty;
                        }
                    }

                    // A 1st priority of registration or Mode S overrides the above

                    if(i1stDisplayPriority == DisplayPriorities.Registration)
                    {
                        // Registration first: the flight number and hex address are then tried in
                        // the order given by the second and third priorities.
                        displayPriority1 = "Reg.";
                        prioritySource = airframe;
                        if(prioritySource.Length == 0)
                        {
                            if( i2ndDisplayPriority == DisplayPriorities.FlightNumber )
                            {
                                displayPriority1 = "Flight";
                                prioritySource   = flightNumber;
                                if(prioritySource.Length == 0)
                                {
                                    if( i3rdDisplayPriority == DisplayPriorities.ModeS )
                                    {
                                        displayPriority1 = "ModeS";
                                        prioritySource   = modeS;
                                    }
                                    if(i3rdDisplayPriority == DisplayPriorities.None)
                                    {
                                        prioritySource = String.Empty;
                                    }
                                }
                            }
                            if(i2ndDisplayPriority == DisplayPriorities.ModeS)
                            {
                                displayPriority1 = "ModeS";
                                prioritySource    = modeS;
                                if(prioritySource.Length == 0)
                                {
                                    if( i3rdDisplayPriority == DisplayPriorities.FlightNumber )
                                    {
                                        displayPriority1 = "Flight";
                                        prioritySource   = flightNumber;
                                    }
                                    if(i3rdDisplayPriority == DisplayPriorities.None)
                                    {
                                        prioritySource = String.Empty;
                                    }
                                }
                            }
                            if(i2ndDisplayPriority == DisplayPriorities.None)
                            {
                                prioritySource = String.Empty;
                            }
                        }
                    }
                    if(i1stDisplayPriority == DisplayPriorities.ModeS)
                    {
                        // ModeS first: the fallbacks below only apply when the hex address string
                        // is empty.
                        displayPriority1 = "ModeS";
                        prioritySource    = modeS;
                        if(prioritySource.Length == 0)
                        {
                            if( i2ndDisplayPriority == DisplayPriorities.FlightNumber )
                            {
                                displayPriority1 = "Flight";
                                prioritySource   = flightNumber;
                                if(prioritySource.Length == 0)
                                {
                                    if( i3rdDisplayPriority == DisplayPriorities.Registration )
                                    {
                                        displayPriority1 = "Reg.";
                                        prioritySource = airframe;
                                    }
                                    if(i3rdDisplayPriority == DisplayPriorities.None)
                                    {
                                        prioritySource = String.Empty;
                                    }
                                }
                            }
                            if(i2ndDisplayPriority == DisplayPriorities.Registration)
                            {
                                displayPriority1 = "Reg.";
                                prioritySource = airframe;
                                if(prioritySource.Length == 0)
                                {
                                    if( i3rdDisplayPriority == DisplayPriorities.FlightNumber )
                                    {
                                        displayPriority1 = "Flight";
                                        prioritySource   = flightNumber;
                                    }
                                    if(i3rdDisplayPriority == DisplayPriorities.None)
                                    {
                                        prioritySource = String.Empty;
                                    }
                                }
                            }
                            if(i2ndDisplayPriority == DisplayPriorities.None)
                            {
                                prioritySource = String.Empty;
                            }
                        }
                    }
		
                    // An empty result drops the aircraft from the marquee and also skips its alert
                    // check.
                    if( prioritySource.Length > 0 )
                    {

                        // Check values to see if an alert is triggered. If it is then set up the text message in the title bar  
                        FilterType alertTriggeredEvalResult = FilterType.Squawk;
                        // Checked on every rebuild, so while a matching aircraft stays shown the
                        // title's trigger time moves forward each time; with several matches, the
                        // last one in the loop fills the title.
                        if( CheckAlerts( squawkCode, hexCode, out alertTriggeredEvalResult ) )
                        {
                            iFilterTypeTriggeringAlert = alertTriggeredEvalResult;
                            if(iFilterTypeTriggeringAlert == FilterType.Squawk)
                            {
                                // Squawk alerts record the squawk and hex alerts the hex value,
                                // matching how SetTitleBarText formats each type.
                                iCodeTriggeringAlert = squawkCode;
                            }
                            else
                            {
                                iCodeTriggeringAlert = hexCode;
                            }
                            this.iFlightNumberTriggeringAlert   = ", ";
                            if(iFilterTypeTriggeringAlert == FilterType.Squawk)
                            {
                                // Squawk alerts name the aircraft by its chosen display text, for
                                // example ", Flight:ABC123".
                                iFlightNumberTriggeringAlert += displayPriority1 + ":" + prioritySource;
                            }
                            else
                            {
                                // Hex alerts ignore the display priorities: registration first,
                                // then flight number, otherwise no name at all.
                                if(airframe.Length > 0)
                                {
                                    iFlightNumberTriggeringAlert += "Reg.:" + airframe;
                                }
                                else if(flightNumber.Length > 0)
                                {
                                    iFlightNumberTriggeringAlert += "Flight:" + flightNumber;
                                }
                            }
                            // The time is written as 24-hour HH:mm:ss.
                            iFlightNumberTriggeringAlert += " triggered alert at " + DateTime.Now.ToString("HH:mm:ss");
                            // Updates the title at once rather than waiting for the next message.
                            this.SetTitleBarText();
                        }

                        // Add flight number in first priority
                        text += prioritySource;

                        // Add squawk code
                        text  = text + "|" + squawkCode.ToString("0000");

                        // Add Mode S transponder hex address
                        text  = text + "|" + modeS;

                        // Add squawk code description
                        text = text + "|" + iSquawkCodes.CodeDescription(iSquawkCodeDatabase.GetSquawkCode(i)) + "~";
                    }
                }
            }
            // Records look like "ABC123|7700|4CA123|description"; this loop is a selection sort:
            // each pass finds the smallest non-empty record, appends it with a tab and blanks it,
            // until none is left.
            iScrollingText = String.Empty;
            // Splitting on '~' leaves an empty last element, which the Length test below skips.
            String[] splitText = text.Split('~');
            int     smallestItemPosn;
            String  smallestItem;
            bool    itemFound;
            do
            {
                // Only records that compare below this sentinel can be picked.
                smallestItem     = "ZZZZZZZZZZ";
                smallestItemPosn = -1;
                for(int i=0; i<splitText.Length; i++)
                {
                    // CompareTo is culture-sensitive, so the order follows the current culture's
                    // string rules rather than raw character codes.
                    if(splitText[i].Length > 0 && splitText[i].CompareTo(smallestItem) < 0)
                    {
                        smallestItem = splitText[i];
                        smallestItemPosn = i;
                    }
                }
                if(smallestItemPosn >= 0)
                {
                    itemFound   = true;
                    if(itemFound)
                    {
                        iScrollingText += splitText[smallestItemPosn] + "\t";
                    }
                    // Blanking the picked record removes it from later passes; n records take n +
                    // 1 passes, each scanning the whole array.
                    splitText[smallestItemPosn] = String.Empty;
                }
            } while(smallestItemPosn >= 0);
            // Trim removes the tab after the last record.
            return iScrollingText.Trim();
        }

        /// Determines if this item is being filters out
        private bool FilteredOut(ushort squawkCode, int hexCode)
        {
            // With filtering off or no filters, nothing is hidden.
            if( iFilterIsActive && iFilter.Count > 0 )
            {
                // The first filter's Action sets the mode for the whole list; the Action of later
                // entries is not read.
                if(iFilter[0].Action == FilterAction.Hide)
                {
                    for(int j=0; j<iFilter.Count; j++)
                    {
                        if(iFilter[j].Type == FilterType.Squawk)
                        {
                            // Ranges include both bounds; a hide range 7000 to 7077 hides 7000,
                            // 7077 and everything between.
                            if( iFilter[j].From <= squawkCode  &&  squawkCode <= iFilter[j].To )
                            {
                                return true;
                            }
                        }
                        else // Hex? type
                        {
                            // Any type other than Squawk compares the hex value instead.
                            if( iFilter[j].From <= hexCode  &&  hexCode <= iFilter[j].To )
                            {
                                return true;
                            }
                        }
                    }
                }
                else // FilterAction.Show
                {
                    // Show mode keeps an aircraft only if at least one range matches; with the
                    // single show range 7000 to 7077, squawk 1200 is hidden.
                    bool keep = false;
                    for(int j=0; j<iFilter.Count; j++)
                    {
                        if(iFilter[j].Type == FilterType.Squawk)
                        {
                            if( iFilter[j].From <= squawkCode  &&  squawkCode <= iFilter[j].To )
                            {
                                keep = true;
                                break;
                            }
                        }
                        else // Hex? type
                        {
                            if( iFilter[j].From <= hexCode  &&  hexCode <= iFilter[j].To )
                            {
                                keep = true;
                                break;
                            }
                        }
                    }
                    if( !keep )
                    {
                        return true;    // The item should be filtered out
                    }
                }
            }
            return false;   // The item should NOT be filtered out
        }

        /// Evaluate the candidate squawk code against the alert criteria and flash window if needed
        private bool CheckAlerts(ushort squawkCode, int hexCode, out FilterType typeTriggeringAlert)
        {
            // Every alert is tested, without stopping at the first match; the out value ends as
            // the type of the last matching alert.
            bool retVal = false;
            typeTriggeringAlert = FilterType.Squawk;
            if( iAlertIsActive && iAlert.Count > 0 )
            {
                for( int j=0; j<iAlert.Count; j++ )
                {
                    if(iAlert[j].Type == FilterType.Squawk)
                    {
                        // Inclusive ranges: an alert 7500 to 7700 fires for 7500 and for 7700.
                        if( squawkCode < iAlert[j].From || iAlert[j].To < squawkCode )
                        {
                            continue;   // This alert is not triggered
                        }
                    }
                    else
                    {
                        if( hexCode < iAlert[j].From || iAlert[j].To < hexCode  )
                        {
                            continue;   // This alert is not triggered
                        }
                    }
                    // Alert triggered
                    retVal = true;
                    // Makes SetupSystemMenu below add the "Cancel alert" item.
                    this.iAlertTriggered = true;
                    typeTriggeringAlert  = iAlert[j].Type;

                    // Update the GUI to show we have triggered an alert
                    if( iAlert[j].RestoreMinimizedWindow && this.WindowState == FormWindowState.Minimized )
                    {
                        // Only a minimized window is restored; a normal or maximized one is left
                        // as it is.
                        this.WindowState = FormWindowState.Normal;
                    }
                    // Flashing starts once; after StopFlashingAlert sets FlashComplete, this alert
                    // does not flash again until "Cancel alert" resets it to Ready.
                    if( iAlert[j].FlashWindow && iAlert[j].FlashState != AlertDefinition.FlashingState.FlashComplete )
                    {
                        this.FlashWindow(FLASH_CAPTION);
                        iAlert[j].FlashState = AlertDefinition.FlashingState.Flashing;
                    }

                    // Play any soundfiles associated with this alert
                    if( iAlert[j].SoundFile.Length > 0 && !iAlert[j].SoundPlayed )
                    {
                        // The sound plays once per alert until "Cancel alert" clears SoundPlayed.
                        PlayWav wavPlayer = new PlayWav( iAlert[j].SoundFile, iAlert[j].TimesToPlaySound );
                        if( iSoundThread != null )
                        {
                            // Only one sound thread runs at a time; a new alert sound aborts the
                            // previous thread.
                            iSoundThread.Abort();
                        }
                        iSoundThread = new Thread( new ThreadStart(wavPlayer.PlaySoundFile) );
                        // Playback runs off the UI thread, so the rebuild does not wait for it.
                        iSoundThread.Start();
                        iAlert[j].SoundPlayed = true;
                    }
                    // Called for each matching alert on each rebuild; SetupSystemMenu starts from
                    // the reverted default menu every time, so its items do not pile up.
                    this.SetupSystemMenu();
                }
            }
            return retVal;
        }

        private void UpdateTitle(bool connected)
        {
            // Temporary status; SetTitleBarText replaces it when the first message arrives.
            var socketState = connected ? "Connected, Waiting for flights" : "Not Connected" ;
            this.Text = iProgramName + " - " + socketState;
        }

        /// The squawkbox is closing save options and release resources
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Sockets are closed before the database is closed and its copy deleted.
            DisconnectFromSocket();
            if( this.iSQLNavData != null )
            {
                // The connection is closed before the file is deleted below.
                iSQLNavData.CloseConnectionToDatabase();
                iSQLNavData = null;
            }
            // A relative name, so it is deleted from the current directory; File.Delete raises no
            // error when the file does not exist.
            File.Delete(iTemporaryDatabaseFilename);
            if(e.CloseReason == CloseReason.UserClosing)
            {
                // Options are saved here only when the user closes the window, not when Windows
                // shuts down or the application exits.
                WriteOptions();
            }
        }

        private void DisconnectFromSocket()
        {
            for(int i=0; i<iSocket.Count; i++)
            {
                // Each entry is disconnected and the connection count lowered by one per entry.
                iSocket[i].DisconnectFromSocket();
                iNumOfConnections--;
            }
            // The title shows "Not Connected" until a message or reconnect changes it.
            UpdateTitle(false);
        }

        /// Toggle to stop/start marquee list
        private void OnMarqueeClicked(object sender, EventArgs e)
        {
            // A click pauses or resumes scrolling, and the title is updated to show the state.
            iMarqueeLabel.ScrollingEnabled = !iMarqueeLabel.ScrollingEnabled;
            this.SetTitleBarText();
        }

        #endregion

        #region Form and Control Event Handlers - Context menu

        /// Add some menus to the system menu
        private void SetupSystemMenu()
        {
            // Destroy the current GoogleEarth menu as we will create this afresh
            if( iGoogleMenu != 0 )
            {
                // The previous submenu is destroyed because a new one is created further down on
                // every call.
                DestroyMenu(iGoogleMenu);
                iGoogleMenu = 0;
            }

            // Set up the context menu we see with a right click
            apiGetSystemMenu(this.Handle, 1); 
            // After the revert just before, this returns the default window menu, so each call
            // appends to the same base.
            int hmenu = GetSystemMenu(this.Handle.ToInt32(), 0); 
            // The connect item is offered only while the connection timer is stopped, as it is
            // after a recorded file has been loaded.
            if( !iCheckConnectionTimer.Enabled)
            {
                // 0x0A00 appends a separator; MF_POPUP below attaches iGoogleMenu as a
                // submenu.
                AppendMenu(hmenu, 0x0A00, 0, null);
                AppendMenu(hmenu, MF_STRING, kMenuConnectToPort30003, "Connect to Port 30003 data");
            }
            AppendMenu(hmenu, 0x0A00, 0, null);
            AppendMenu(hmenu, MF_STRING, kMenuLoadARecordedFile, "Load a recorded file...");
            AppendMenu(hmenu, 0x0A00, 0, null);
            AppendMenu(hmenu, MF_STRING, kMenuLookupASquawkCode, "Look-up a squawk code...");
            AppendMenu(hmenu, 0x0A00, 0, null);
            AppendMenu(hmenu, MF_STRING, kMenuFiltersAndAlerts, "Filters and Alerts...");
            // "Cancel alert" appears only while an alert has fired and has not been cancelled.
            if( iAlertTriggered )
            {
                AppendMenu(hmenu, 0x0A00, 0, null);
                AppendMenu(hmenu, MF_STRING, kMenuCancelAlert, "Cancel alert");
            }
            AppendMenu(hmenu, 0x0A00, 0, null);
            AppendMenu(hmenu, MF_STRING, kMenuRememberWindowPosition, "Remember current window position...");
            // Forgetting the position is only offered once one has been remembered.
            if( iLocationIsRemembered )
            {
                AppendMenu(hmenu, MF_STRING, kMenuRestoreDefaultWindowPosition, "Restore default startup window position...");
            }
            // Kept in iGoogleMenu so the next call can destroy it and WndProc can relabel its
            // live-flights item.
            iGoogleMenu = CreateMenu();
            AppendMenu(iGoogleMenu,    MF_STRING, kMenuGoogleEarthFlightPathsKML,      "Save flight paths...");
            AppendMenu(iGoogleMenu,    MF_STRING, kMenuGoogleEarthAnimatedFlightPathsKML, "Save animated flight paths...");
            AppendMenu(iGoogleMenu,    MF_STRING, kMenuGoogleEarthActiveLiveFlightPathsKML, KLiveFlightsMenuText);
            AppendMenu(iGoogleMenu, 0x0A00, 0, null);
            AppendMenu(iGoogleMenu,    MF_STRING, kMenuGoogleEarthOptions,       "Options...");
            AppendMenu(hmenu,       0x0A00, 0,                                  null);
            // With MF_POPUP the third argument is the submenu handle rather than a command id.
            AppendMenu(hmenu,       MF_POPUP, iGoogleMenu,      "Google Earth");
            AppendMenu(hmenu,       0x0A00, 0,                                  null);
            AppendMenu(hmenu,       MF_STRING, kMenuGoogleMaps,                "Google Maps...");
            AppendMenu(hmenu,       0x0A00, 0,                                  null);
            AppendMenu(hmenu,       MF_STRING, kMenuOptions,                   "Options...");
            AppendMenu(hmenu,       0x0A00, 0,                                  null);
            AppendMenu(hmenu,       MF_STRING, kMenuAboutSquawkBox,            "About SquawkBox...");
        }

        /// Intercepts system messages such as a menu item select
        protected override void WndProc(ref Message m)
        {
            // Default handling runs first, so standard system commands keep working; the ids
            // tested below are those given to AppendMenu.
            base.WndProc(ref m);

            // Process system menu clicks
            if (m.Msg == 0x112) 
            {
                // The command id of the chosen menu item.
                Int32 sysItem = m.WParam.ToInt32();
                //
                // Connect to TCP port 30003
                //
                if (sysItem == kMenuConnectToPort30003)
                {
                    //
                    // This user action indicates the user wants to recommence a live feed. As a consequence any 
                    // variables which are associated with how SquawkBox was last used need to be reset along with
                    // the data from the previously loaded file.
                    //
                    this.iRecordedFilenameFullPath    = String.Empty;
                    // A live feed replaces the recorded file: its read position and all held
                    // flights are cleared.
                    this.iRecordedFilePosition        = 0 ;
                    this.iSquawkCodeDatabase.EraseDatabase();
                    this.iScrollingText               = String.Empty;
                    this.iMarqueeLabel.DisplayText    = this.iScrollingText;
                    // Scrolling restarts even if the marquee had been paused.
                    this.iMarqueeLabel.ScrollingEnabled = true;

                    //
                    // Activate the connection timer again to try out socket connection
                    // 
                    iCheckConnectionTimer.Enabled   = true;
                    // Set to 10 ms for a quick first tick; the tick handler sets it back to
                    // KConnectionAttemptInterval.
                    iCheckConnectionTimer.Interval  = 10;

                    //
                    // Enable terminating and reestablishing socket connection.
                    //
                    string errorMessage = String.Empty;
                    // Tried right away as well as by the timer; on success the rebuilt menu no
                    // longer has the connect item, because the timer is now enabled.
                    if( this.ConnectToSocket(ref errorMessage))
                    {
                        this.iRecordedFilename = String.Empty;
                        this.SetupSystemMenu();
                    }
                    
                }

                //
                // look-up a squawk code
                //
                if (sysItem == kMenuLookupASquawkCode)
                {
                    // Modal; the dialog reaches this form through iParentForm.
                    SquawkLookupDialog dlg = new SquawkLookupDialog();
                    dlg.iParentForm = this;
                    dlg.ShowDialog();
                }

                //
                // Set Filters and Alerts
                //
                if (sysItem == kMenuFiltersAndAlerts )
                {
                    FiltersAndAlertsDialog dlg = new FiltersAndAlertsDialog();
                    dlg.iParentForm        = this;
                    // The dialog receives the form's own lists; on OK the form adopts whatever
                    // lists it hands back.
                    dlg.FilterToApply      = iFilter ;
                    dlg.FilterIsActive     = iFilterIsActive;
                    dlg.AlertToSet         = iAlert ;
                    dlg.AlertIsActive      = iAlertIsActive;
                    // Stops any flashing and clears the alert from the title before the dialog
                    // opens.
                    this.StopFlashingAlert();
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        iFilterIsActive          = dlg.FilterIsActive;
                        iFilter                  = dlg.FilterToApply;
                        iAlert                   = dlg.AlertToSet;
                        iAlertIsActive           = dlg.AlertIsActive;
                        // The new filters apply at once and the scroll restarts from its starting
                        // position.
                        iMarqueeLabel.DisplayText        = this.BuildSquawkText();
                        iMarqueeLabel.ResetScrollPosition();
                        // Alert colours are passed to the marquee again from the new list.
                        GiveMarqueeColourChangeInfo();
                        // Clearing the flag removes "Cancel alert" from the menu rebuilt next.
                        iAlertTriggered          = false ;
                        SetupSystemMenu();
                        // If an alert restores the window, it is minimized now so that alert can
                        // bring it back.
                        this.MinimizeWindowIfRestoreAlertUsed();
                    }
                    // Runs whether the dialog was accepted or cancelled.
                    WriteOptions();
                    SetTitleBarText();
                }

                //
                // Cancel an alert
                //
                if (sysItem == kMenuCancelAlert)
                {
                    // Clears the fired state and stops flashing; SetupSystemMenu below then drops
                    // this item.
                    iAlertTriggered          = false;
                    StopFlashingAlert();
                    for(int i=0; i<iAlert.Count; i++)
                    {
                        if(iAlert[i].FlashState == AlertDefinition.FlashingState.FlashComplete)
                        {
                            // FlashComplete goes back to Ready so the alert can flash again.
                            iAlert[i].FlashState = AlertDefinition.FlashingState.Ready;
                        }
                        if(iAlert[i].RestoreMinimizedWindow)
                        {
                            // Each alert that restores the window minimizes it again, ready for
                            // its next trigger.
                            this.WindowState = FormWindowState.Minimized;
                        }
                        // Cleared for every alert; CheckAlerts only plays a sound for alerts that
                        // have a file.
                        iAlert[i].SoundPlayed = false;
                    }
                    SetupSystemMenu(); // Remove the cancel alert if we have done that
                }

                //
                // Remember the current window position
                //
                if (sysItem == kMenuRememberWindowPosition)
                {
                    iLocationIsRemembered  = true ;
                    // Saved at once, so the position is kept even if the program later ends
                    // without the user closing it.
                    iRememberedLocation    = this.Location ;
                    iRememberedSize        = this.Size ;
                    SetupSystemMenu();
                    WriteOptions();
                    MessageBox.Show("Window position remembered");
                }

                //
                // Forget window position
                //
                if (sysItem == kMenuRestoreDefaultWindowPosition)
                {
                    iLocationIsRemembered  = false ;
                    // Zero values; with iLocationIsRemembered false the timer places the window
                    // next to the host on the next start.
                    iRememberedLocation    = new Point();
                    iRememberedSize        = new Size();
                    SetupSystemMenu();
                    WriteOptions();
                    MessageBox.Show("SquawkBox will start in its default position the next time it is started.");
                }

                //
                // Load a recorded file
                //
                if (sysItem == kMenuLoadARecordedFile )
                {
                    String initialDirectory = Directory.GetCurrentDirectory();
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.CheckFileExists = true;
                    Directory.SetCurrentDirectory(initialDirectory);
                    Directory.GetCurrentDirectory();  // Check we are back where we started!
                    // The file extension and starting folder follow the host found by the timer;
                    // before any host is found, Programs.RadarBox is the default.
                    if( iHostProgram == Programs.BaseStation)
                    {
                        openFileDialog.Filter = "Recorded data (*.bst)|*.bst";
                        openFileDialog.InitialDirectory = Application.StartupPath;
                    }
                    else
                    {
                        openFileDialog.Filter = "Recorded data (*.rbl)|*.rbl";
                        // Registry.GetValue gives null when the key is absent, and null joined
                        // with "Recorder\\" leaves just "Recorder\\", a path relative to the
                        // current directory.
                        openFileDialog.InitialDirectory = (String)Registry.GetValue( kRadarBox2010InstallLocation, "InstallLocation", "") + "Recorder\\" ;
                    }
                    if( openFileDialog.ShowDialog() == DialogResult.OK )
                    {
                        //
                        // Stop attempting connections, terminate connections, clear marquee, clear squawk code database
                        // remember recorded file being played (or file just chosen if it is new)
                        //

                        // This user action indicates the user wants to play back a previously recorded file. As a consequence 
                        // any variables which are associated with how SquawkBox was last used or recorded file need to be reset.
                        iCheckConnectionTimer.Enabled = false;
                        // Stopping the timer first keeps it from reconnecting while the file
                        // plays, and makes the rebuilt menu offer "Connect to Port 30003 data"
                        // again.
                        DisconnectFromSocket();
                        iMarqueeLabel.ResetScrollPosition();
                        this.iMarqueeLabel.ScrollingEnabled = true;
                        // Flights from the feed are discarded so only the file's aircraft are
                        // shown.
                        iSquawkCodeDatabase.EraseDatabase();
                        iRecordedFilenameFullPath = openFileDialog.FileName;
                        // Reading starts at the beginning of the newly chosen file.
                        this.iRecordedFilePosition = 0;
                        
                        //
                        // Process file (don't make operation time-based or it will become unresponsive for larger files)
                        //
                        this.Text = iProgramName + " - Loading...";
                        // Reads the whole file now; later scrolls read only what is appended to
                        // it.
                        if( ProcessRecordedFile( iRecordedFilenameFullPath ) )
                        {
                            this.iMarqueeLabel.DisplayText = this.BuildSquawkText();
                            FileInfo fInfo = new FileInfo( openFileDialog.FileName);
                            this.Text = iProgramName + " - " + fInfo.Name;
                        }
                        SetupSystemMenu();
                    }
                }

                // Write flight paths to .kml file
                if( sysItem == kMenuGoogleEarthFlightPathsKML || sysItem == kMenuGoogleEarthAnimatedFlightPathsKML)
                {
                    // Both save dialogs need at least one flight in the KML list.
                    if( iGoogleEarthKML.KMLFlights.Count == 0 )
                    {
                        MessageBox.Show( "No flights are available yet");
                        return;
                    }
                    if( sysItem == kMenuGoogleEarthFlightPathsKML )
                    {
                        SaveFlightPathsDialog dlg = new SaveFlightPathsDialog();
                        dlg.iParentForm = this;
                        dlg.MyFlights = iGoogleEarthKML.KMLFlights;
                        dlg.DisplaySettings = iGoogleEarthKML.DisplaySettings;
                        dlg.CountrySelectedForVORs   = this.iGoogleEarthKML.CountrySelectedForVORs;
                        dlg.CountrySelectedForSigPoints   = this.iGoogleEarthKML.CountrySelectedForSigPoints;
                        if(dlg.ShowDialog() == DialogResult.OK)
                        {
                            // The dialog's choice of flights, display settings and countries is
                            // applied before the file is written; its DataProcessAction then
                            // decides what ResetData keeps.
                            this.iGoogleEarthKML.SetFlightsToOutput( dlg.MyFlights );
                            this.iGoogleEarthKML.DisplaySettings = dlg.DisplaySettings;
                            this.iGoogleEarthKML.CountrySelectedForVORs = dlg.CountrySelectedForVORs;
                            this.iGoogleEarthKML.CountrySelectedForSigPoints    = dlg.CountrySelectedForSigPoints;
                            this.iGoogleEarthKML.CreateKMLFiles(dlg.FilenameForSavingData);
                            this.iGoogleEarthKML.ResetData( dlg.DataProcessAction );
                            WriteOptions();
                        }
                    }
                    else
                    {
                        SaveAnimatedFlightPathsDialog dlg = new SaveAnimatedFlightPathsDialog();
                        dlg.iParentForm = this;
                        dlg.MyFlights = iGoogleEarthKML.KMLFlights;
                        dlg.DisplaySettings = iGoogleEarthKML.DisplaySettings;
                        dlg.CountrySelectedForVORs   = this.iGoogleEarthKML.CountrySelectedForVORs;
                        dlg.CountrySelectedForSigPoints   = this.iGoogleEarthKML.CountrySelectedForSigPoints;
                        if(dlg.ShowDialog() == DialogResult.OK)
                        {
                            this.iGoogleEarthKML.SetFlightsToOutput( dlg.MyFlights );
                            this.iGoogleEarthKML.DisplaySettings = dlg.DisplaySettings;
                            this.iGoogleEarthKML.CountrySelectedForVORs = dlg.CountrySelectedForVORs;
                            this.iGoogleEarthKML.CountrySelectedForSigPoints    = dlg.CountrySelectedForSigPoints;
                            // Same steps as the static file, but the output is written by
                            // CreateKMLMovie.
                            this.iGoogleEarthKML.CreateKMLMovie(dlg.FilenameForSavingData);
                            this.iGoogleEarthKML.ResetData( dlg.DataProcessAction );
                            WriteOptions();
                        }
                     }
                }

                // Watch/Broadcast live flights
                if( sysItem == kMenuGoogleEarthActiveLiveFlightPathsKML)
                {
                    if( iGoogleEarthKML.KMLFlights.Count == 0 )
                    {
                        MessageBox.Show( "No flights are available yet");
                        return;
                    }
                    // Starts as the start text, which is the label to show once export stops.
                    String menuText = KLiveFlightsMenuText;
                    if( !this.iExportingLiveFlights )
                    {
                        // The stop text reaches the menu only if the dialog is accepted.
                        menuText = "Stop watching/broadcasting flights";
                        LiveFlightsDialog dlg = new LiveFlightsDialog();
                        dlg.DisplayOptions = iGoogleEarthKML.DisplaySettings;
                        dlg.CountrySelectedForVORs = this.iGoogleEarthKML.CountrySelectedForVORs;
                        dlg.VapourTrailTime = this.iVapourTrailTime ;
                        dlg.TimeoutFlights  = this.iLiveFlightTimeout ;
                        dlg.FlightTimeoutTime  = this.iLiveFlightTimeoutTime ;
                        dlg.DataUpdateFrequency   = this.iGoogleEarthKML.DataUpdateFrequency;
                        if(dlg.ShowDialog() == DialogResult.OK)
                        {
                            // Turns on the throttled live-file writing that SetText does for each
                            // position message.
                            this.iExportingLiveFlights = true ;
                            this.iGoogleEarthKML.CountrySelectedForVORs = dlg.CountrySelectedForVORs;
                            this.iGoogleEarthKML.DisplaySettings = dlg.DisplayOptions;
                            this.iVapourTrailTime = dlg.VapourTrailTime ;
                            this.iLiveFlightTimeout = dlg.TimeoutFlights ;
                            this.iLiveFlightTimeoutTime = dlg.FlightTimeoutTime ;
                            this.iGoogleEarthKML.DataUpdateFrequency = dlg.DataUpdateFrequency ;
                            // MF_BYCOMMAND finds the item by its command id inside iGoogleMenu.
                            ModifyMenu( this.iGoogleMenu, kMenuGoogleEarthActiveLiveFlightPathsKML, MF_BYCOMMAND | MF_STRING, kMenuGoogleEarthActiveLiveFlightPathsKML, menuText);
                            WriteOptions();
                        }
                    }
                    else
                    {
                        this.iExportingLiveFlights = false;
                        ModifyMenu( this.iGoogleMenu, kMenuGoogleEarthActiveLiveFlightPathsKML, MF_BYCOMMAND | MF_STRING, kMenuGoogleEarthActiveLiveFlightPathsKML, menuText);
                        // Export is off and the item shows the start label again.
                        iGoogleEarthKML.StopWatchingFlights();
                        WriteOptions();
                    }
                }

                // Set Google Earth options
                if( sysItem == kMenuGoogleEarthOptions)
                {
                    GoogleOptionsDialog dlg = new GoogleOptionsDialog();
                    // Every setting is copied into the dialog and copied back only on OK, so
                    // cancelling leaves the KML object unchanged.
                    dlg.BlueShades = iGoogleEarthKML.BlueShades;
                    dlg.GreenShades = iGoogleEarthKML.GreenShades;
                    dlg.RedShades = iGoogleEarthKML.RedShades;
                    dlg.ShowArrowsOnStaticFile = iGoogleEarthKML.ShowArrowsOnStaticFile;
                    dlg.FlightLabelPosition = iGoogleEarthKML.FlightLabelPosition;
                    dlg.FlightPathWidth = iGoogleEarthKML.FlightPathWidth;
                    dlg.TransitionAltitude = iGoogleEarthKML.TransitionAltitude;
                    dlg.FlightLabelFontSize = iGoogleEarthKML.FlightLabelFontSize;
                    dlg.ShowHomeLocation = iGoogleEarthKML.ShowHomeLocation;
                    dlg.HomeLatitude = iGoogleEarthKML.HomeLatitude;
                    dlg.HomeLongitude = iGoogleEarthKML.HomeLongitude;
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        iGoogleEarthKML.BlueShades = dlg.BlueShades;
                        iGoogleEarthKML.GreenShades = dlg.GreenShades;
                        iGoogleEarthKML.RedShades = dlg.RedShades;
                        iGoogleEarthKML.ShowArrowsOnStaticFile = dlg.ShowArrowsOnStaticFile;
                        iGoogleEarthKML.FlightLabelPosition = dlg.FlightLabelPosition;
                        iGoogleEarthKML.FlightPathWidth = dlg.FlightPathWidth;
                        iGoogleEarthKML.TransitionAltitude = dlg.TransitionAltitude;
                        iGoogleEarthKML.FlightLabelFontSize = dlg.FlightLabelFontSize;
                        iGoogleEarthKML.ShowHomeLocation = dlg.ShowHomeLocation;
                        iGoogleEarthKML.HomeLatitude = dlg.HomeLatitude;
                        iGoogleEarthKML.HomeLongitude = dlg.HomeLongitude;
                        WriteOptions();
                    }
                 }
   
                // Google Map options
                if( sysItem == kMenuGoogleMaps)
                {
                    GoogleMapOptionsDialog dlg = new GoogleMapOptionsDialog();
                    // The dialog gets the current options object itself, so the two values needed
                    // for the comparison below are copied before it can change them.
                    dlg.GoogleMapsOptions = iGoogleMapsOptions;
                    int     dataOutputUpdateFrequency = iGoogleMapsOptions.DataOutputUpdateFrequency;
                    bool    passwordProtected         = iGoogleMapsOptions.PasswordProtected;
                    if( dlg.ShowDialog() == DialogResult.OK)
                    {
                        iGoogleMapsOptions = dlg.GoogleMapsOptions;
                        WriteOptions();
                        if( iGoogleMapsOptions.GoogleMapsEnabled )
                        {
                            // Enabling map output refreshes aircraft images and restarts route
                            // timing; the page is regenerated only when the update frequency or
                            // password setting changed.
                            iGoogleMaps.ModifyAircraftPngs(iGoogleMapsOptions);
                            iRouteICAOLookup.SetRouteOutputStartTime();
                            if(dataOutputUpdateFrequency != iGoogleMapsOptions.DataOutputUpdateFrequency 
                                || passwordProtected != iGoogleMapsOptions.PasswordProtected )
                            {
                                iGoogleMaps.ForceGoogleMapPageRefresh( iGoogleMapsOptions, iHostProgram );
                            }
                        }
                    }
                    // Runs after OK or Cancel, so a disabled setting always stops the output.
                    if( !iGoogleMapsOptions.GoogleMapsEnabled )
                    {
                        iGoogleMaps.StopGoogleMapOutput();
                    }
                }

                // Set program options
                if( sysItem == kMenuOptions)
                {
                    // The dialog edits the form through iParentForm's public properties; the
                    // priorities are copied first so a change can be detected.
                    OptionsDialog dlg = new OptionsDialog();
                    dlg.iParentForm              = this;
                    DisplayPriorities display1   = i1stDisplayPriority;
                    DisplayPriorities display2   = i2ndDisplayPriority;
                    DisplayPriorities display3   = i3rdDisplayPriority;
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        bool remoteAccess = iRemoteAccess;
                        if(iRemoteAccess = (iIpAddressToUse != "127.0.0.1"))
                        {
                            // 1 stands in for a host window handle, so the timer treats the host
                            // as found without a local window.
                            iRadarBoxhWnd = 1;
                            iHostProgram = Programs.RadarBox;
                        }
                        if(remoteAccess != iRemoteAccess)
                        {
                            // A switch between local and remote drops the sockets; the next tick
                            // finds no connection and connects again while attempts remain.
                            DisconnectFromSocket();
                        }
                        if(iInternetLookup != null)
                        {
                            // Only an existing lookup object is updated; one created later reads
                            // the timeout field itself.
                            iInternetLookup.LookupTimeout = this.InternetLookupTimeout;
                        }
                        WriteOptions();
                        // The marquee is rebuilt only when a display priority changed.
                        if( display1 != i1stDisplayPriority || display2 != i2ndDisplayPriority || display3 != i3rdDisplayPriority)
                        {
                            iMarqueeLabel.DisplayText = this.BuildSquawkText();
                            iMarqueeLabel.ResetScrollPosition();
                        }
                    }
                }

                // Look at the about form and see what the user wants us to do next
                if( sysItem == kMenuAboutSquawkBox)
                {
                    AboutBox dlg = new AboutBox();
                    dlg.iParentForm = this;
                    dlg.ShowDialog();
                    if(dlg.DebugOperation == AboutBox.DebugAction.ResetAllDefaults)
                    {
                        // Deleting the options file and restarting makes the next start use all
                        // defaults.
                        string fullPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + iOptionsFilename;
                        File.Delete(fullPath);
                        Application.Restart();
                    }
                    if(dlg.DebugOperation == AboutBox.DebugAction.LogMessages)
                    {
                        // Toggles the raw message log written by OnDataReceived.
                        iDebugMessages = !iDebugMessages;
                    }
                    if(dlg.DebugOperation == AboutBox.DebugAction.DumpDatabase)
                    {
                        // The name uses day_month_year and a 12-hour hh_mm_ss time; all three
                        // dumps go to this same file name.
                        String fileName = "SquawkBox_database_at_" + DateTime.Now.ToString("dd_MM_yyyy") + "_" + DateTime.Now.ToString("hh_mm_ss") + ".txt";
                        iSquawkCodeDatabase.DumpDatabase( fileName);
                        iGoogleEarthKML.DumpKMLFlights( fileName);
                        iRouteICAOLookup.DumpICAOData( fileName);
                    }
                    if(dlg.DebugOperation == AboutBox.DebugAction.SystemDiagnostics)
                    {
                        String fileName    = "SquawkBox_diagnostics_" + DateTime.Now.ToString("dd_MM_yyyy") + "_" + DateTime.Now.ToString("hh_mm_ss") + ".txt";
                        String diagnostics = GetDiagnostics();
                        // Written to the current directory.
                        StreamWriter writer = new StreamWriter(fileName);
                        writer.Write(diagnostics);
                        writer.Close();
                    }
                    if(dlg.DebugOperation == AboutBox.DebugAction.DebugGoogleMaps)
                    {
                        // Not kept across starts, since ReadOptions turns it off.
                        iGoogleMapsOptions.DebugGoogleMaps = !iGoogleMapsOptions.DebugGoogleMaps;
                        iGoogleMaps.ForceGoogleMapPageRefresh( iGoogleMapsOptions, iHostProgram );
                    }

                }
            } // end of if WM_SYSCOMMAND
        }

        #endregion
       
        #region Persisting program options
        
        /// Read the options files from the working directory
	    private void ReadOptions()
        {
            Stream istream = null;
            // The file sits beside the executable, not in the current directory.
            string fullPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + iOptionsFilename;
            try
            {
                // Read whole, so the file is closed however the reading below ends
                istream = new MemoryStream(File.ReadAllBytes(fullPath));
            }
            catch
            {
                // A missing or unreadable file leaves every setting at its default.
                return;
            }

            BinaryReader reader = null ;
            try
            {
                reader  = new BinaryReader(istream);
            }
            catch
            {
                MessageBox.Show("ReadOptions: Fatal error opening BinaryReader on file: " + fullPath );
                return ;
            }
            // The stored version decides further down whether the later optional sections are
            // present.
            float programVersion            = reader.ReadSingle();
            // The order must match WriteOptions exactly: the reader and the formatter share one
            // stream and read in turn from the same position.
            this.TopMost               = reader.ReadBoolean();
            iShowLastMessageTime            = reader.ReadBoolean();
            iShowSquawkCode                 = reader.ReadBoolean();
            iTimeoutOnFlights               = reader.ReadInt32();
            MarqueeScrollAmount             = reader.ReadInt32();
            MarqueeScrollInterval           = reader.ReadInt32();
            IFormatter formatter            = new BinaryFormatter();
            // Fonts and colours are stored as serialized objects between the primitive fields.
            iMarqueeLabel.FlightNumberFont  = (Font)formatter.Deserialize( istream );
            iMarqueeLabel.SquawkCodeFont    = (Font)formatter.Deserialize( istream );
            iMarqueeLabel.DescriptionFont   = (Font)formatter.Deserialize( istream );
            iMarqueeLabel.FlightNumberColour= (Color)formatter.Deserialize( istream );
            iMarqueeLabel.SquawkCodeColour  = (Color)formatter.Deserialize( istream );
            iMarqueeLabel.DescriptionColour = (Color)formatter.Deserialize( istream );
            // Tells the marquee which display mode the loaded setting chose.
            iMarqueeLabel.ShowingSquawkCodes = iShowSquawkCode;

            // Five values hold the remembered position: a flag, x, y, width and height.
            iLocationIsRemembered           = reader.ReadBoolean() ;
            int locationX                   = reader.ReadInt32();
            int locationY                   = reader.ReadInt32();
            int locationWidth               = reader.ReadInt32();
            int locationHeight              = reader.ReadInt32();
            iRememberedLocation             = new Point( locationX, locationY );
            iRememberedSize                 = new Size( locationWidth, locationHeight );
            ScrollVertically                = reader.ReadBoolean();
            reader.ReadBoolean();   // Obsolete - there was a list of ignored modeS transponders
            
            if( iGoogleEarthKML != null )
            {
                // Two strings, three obsolete booleans, then the vapour trail and live-flight
                // timeout settings, in the order WriteOptions writes them.
                iGoogleEarthKML.CountrySelectedForVORs       = reader.ReadString();
                iGoogleEarthKML.CountrySelectedForSigPoints  = reader.ReadString();
                reader.ReadBoolean(); // Obsolete - Google Earth - Show record route
                reader.ReadBoolean(); // Obsolete - Google Earth - Show ACARS data
                reader.ReadBoolean(); // Obsolete - Google Earth - Show flight type
                iVapourTrailTime                             = reader.ReadInt32();
                iLiveFlightTimeout                           = reader.ReadBoolean();
                iLiveFlightTimeoutTime                       = reader.ReadInt32();
            }

            if( iGoogleEarthKML != null )
            {
                // Stored as an int and cast back to the dialog's enum.
                iGoogleEarthKML.DisplaySettings = (GoogleEarthKMLDialog.DisplayOptions)reader.ReadInt32();
            }

            // Altitude colours
            if( iGoogleEarthKML != null )
            {
                // Each colour list is a count followed by that many ints, written into the
                // existing arrays; a count larger than the array throws and ends reading through
                // the constructor's catch.
                int blueShadesRead = reader.ReadInt32();
                for(int i=0; i<blueShadesRead; i++)
                {
                    iGoogleEarthKML.BlueShades[i] = reader.ReadInt32();
                }
                int greenShadesRead = reader.ReadInt32();
                for(int i=0; i<greenShadesRead; i++)
                {
                    iGoogleEarthKML.GreenShades[i] = reader.ReadInt32();
                }
                int redShadesRead = reader.ReadInt32();
                for(int i=0; i<redShadesRead; i++)
                {
                    iGoogleEarthKML.RedShades[i] = reader.ReadInt32();
                }
                iGoogleEarthKML.ShowArrowsOnStaticFile = reader.ReadBoolean();
                // One byte each for label position and path width.
                iGoogleEarthKML.FlightLabelPosition = (GoogleEarthKML.LabelPosition)reader.ReadByte();
                iGoogleEarthKML.FlightPathWidth = reader.ReadByte();
            }

            // Aircraft database
            iAircraftDatabasePath           = reader.ReadString();
            // Decides in the constructor whether a database is opened.
            iUseAircraftDatabase            = reader.ReadBoolean();
            // One byte mapped back to a Programs value.
            iAssumedProgram = (Programs)reader.ReadByte();
            if( iGoogleEarthKML != null )
            {
                iGoogleEarthKML.ShowHomeLocation = reader.ReadBoolean();
                iGoogleEarthKML.HomeLatitude     = reader.ReadSingle();
                iGoogleEarthKML.HomeLongitude    = reader.ReadSingle();
            }
            if( iGoogleEarthKML != null )
            {
                iGoogleEarthKML.TransitionAltitude = reader.ReadInt32();
            }
            if( iGoogleEarthKML != null )
            {
                iGoogleEarthKML.FlightLabelFontSize = reader.ReadSingle();
            }
            // One byte per priority, in first, second, third order.
            i1stDisplayPriority = (DisplayPriorities)reader.ReadByte();
            i2ndDisplayPriority = (DisplayPriorities)reader.ReadByte();
            i3rdDisplayPriority = (DisplayPriorities)reader.ReadByte();

            // Whether the user is allowed internet access
            iAllowInternetAccess = reader.ReadBoolean();

            // skip unused data
            reader.ReadBytes(KSizeOfOldGoogleMapOptions);

            // Filter and alert data
            iFilter.Clear();
            // Files without filter data end before this count; ReadInt32 then throws
            // EndOfStreamException and reading stops with filters cleared and off.
            int numOfFilters = 0;
            iFilterIsActive    = false;
            try
            {
                numOfFilters = reader.ReadInt32();
            }
            catch(EndOfStreamException)
            {
                reader.Close();
                istream.Close();
                return;
            }
            iFilterIsActive = reader.ReadBoolean();
            // Each filter is four Int32 values, 16 bytes: From, To, Action and Type.
            for(int i=0; i<numOfFilters; i++)
            {
                FilterDefinition filter = new FilterDefinition();
                filter.From   = reader.ReadInt32();
                filter.To     = reader.ReadInt32();
                filter.Action = (FilterAction)reader.ReadInt32();
                filter.Type   = (FilterType)reader.ReadInt32();
                iFilter.Add(filter);
            }
            iAlert.Clear();
            int numOfAlerts = reader.ReadInt32();
            iAlertIsActive    = reader.ReadBoolean();
            for(int i=0; i<numOfAlerts; i++)
            {
                AlertDefinition alert = new AlertDefinition();
                alert.From   = reader.ReadInt32();
                alert.To     = reader.ReadInt32();
                alert.RestoreMinimizedWindow  = reader.ReadBoolean();
                alert.FlashWindow  = reader.ReadBoolean();
                alert.ChangeColour = reader.ReadBoolean();
                // A named colour is stored by name; any other colour as three bytes red, green and
                // blue, so it comes back fully opaque.
                bool isNamedColour = reader.ReadBoolean();
                if( isNamedColour )
                {
                    String colourName = reader.ReadString();
                    alert.TextColour = Color.FromName(colourName);
                }
                else
                {
                    byte red     = reader.ReadByte();
                    byte green   = reader.ReadByte();
                    byte blue    = reader.ReadByte();
                    alert.TextColour = Color.FromArgb(red, green, blue); 
                }

                alert.SoundFile = reader.ReadString();
                // Read as UInt16, so WriteOptions must write this field with that width.
                alert.TimesToPlaySound = reader.ReadUInt16();
                // True for alerts without a sound; set false below when a file is named, so its
                // sound plays on the first trigger.
                alert.SoundPlayed = true;
                // Written as an int and read as UInt32; both take four bytes, so non-negative
                // types read back unchanged.
                alert.Type = (FilterType)reader.ReadUInt32();
                if( alert.SoundFile.Length > 0 )
                {
                    alert.SoundPlayed = false;
                }
                iAlert.Add(alert);
            }
            // Applies the loaded alerts to the marquee colours.
            GiveMarqueeColourChangeInfo();
            // Starts minimized when an active alert restores the window.
            MinimizeWindowIfRestoreAlertUsed();

            // Web Service information
            if( iGoogleEarthKML != null )
            {
                // One byte for the web service choice, then a flag.
                iGoogleEarthKML.WebServiceInUse = (WebHosting.WebService)reader.ReadByte();
                iGoogleEarthKML.RememberWebService = reader.ReadBoolean();
            }

            // Options files from version 3.14 onwards may carry the Google Maps options
            if( programVersion >= 3.14f )
            {
                // A file from 3.15, for example, passes this test but not the one below, so it
                // keeps the default options object and only has cockpit sizes under 10 raised to
                // 350 by 270.
                if( programVersion >= iCurrentProgramVersion )
                {
                    formatter            = new BinaryFormatter();
                    iGoogleMapsOptions    = (GoogleMapsOptions)formatter.Deserialize( istream );
                }
                // Correct inconsistancies in the .dat file which have occurred due to .dat format changes since version 3.0
                // One might occur if the .dat is from a 3.14 user or
                // one might occur if it is from the 3.17 upgrade at which point we brought the moving boxes 
                // back into the map itself instead of it being in a separate window
                if(iGoogleMapsOptions.CockpitViewWidth < 10)
                {
                    iGoogleMapsOptions.CockpitViewWidth  = 350;
                }
                if(iGoogleMapsOptions.CockpitViewHeight < 10)
                {
                    iGoogleMapsOptions.CockpitViewHeight = 270;
                }
            }

            // Remote access, the remote address and the lookup timeout are read only from files
            // written at the current version or later.
            if( programVersion >= iCurrentProgramVersion )
            {
                iRemoteAccess = reader.ReadBoolean() ;
                iRemoteIpAddressToUse = reader.ReadString() ;
                // A stored remote address replaces the connection address and marks the host as
                // found, as the Options dialog does.
                if(iRemoteIpAddressToUse.Length > 0 && iRemoteAccess && iRemoteIpAddressToUse != "127.0.0.1" )
                {
                    iIpAddressToUse = iRemoteIpAddressToUse ;
                    iRadarBoxhWnd = 1;
                    iHostProgram = Programs.RadarBox;
                }
                iInternetLookupTimeout = reader.ReadSingle();
            }
            reader.Close();
            istream.Close();

            // Typically you wouldn't want a website up while you were watching flights so we can force this off
            // while leaving the setting in an untrashed state
            iGoogleMapsOptions.GoogleMapsEnabled = false;
            // Map output and its debug mode start off on every run; the map options dialog turns
            // output on.
            iGoogleMapsOptions.DebugGoogleMaps = false;
        }

        /// writes the options to file at application close
	    private void WriteOptions()
        {
            FileStream  ostream    = null;
            string fullPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + iOptionsFilename;
            try
            {
                // FileMode.Create empties any existing file; if it cannot be opened the options
                // are not saved and no error is shown.
                ostream = new FileStream(fullPath, FileMode.Create);
            }
            catch
            {
                return;
            }
            BinaryWriter writer = new BinaryWriter(ostream);
            // Writing the current version tells ReadOptions that every optional section follows.
            writer.Write(iCurrentProgramVersion);
            writer.Write(TopMost);
            writer.Write(this.iShowLastMessageTime);
            writer.Write(this.iShowSquawkCode);
            writer.Write(this.iTimeoutOnFlights);
            writer.Write(MarqueeScrollAmount);
            writer.Write(MarqueeScrollInterval);
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize( ostream, iMarqueeLabel.FlightNumberFont );
            formatter.Serialize( ostream, iMarqueeLabel.SquawkCodeFont );
            formatter.Serialize( ostream, iMarqueeLabel.DescriptionFont );
            formatter.Serialize( ostream, iMarqueeLabel.FlightNumberColour );
            formatter.Serialize( ostream, iMarqueeLabel.SquawkCodeColour );
            formatter.Serialize( ostream, iMarqueeLabel.DescriptionColour );
            // Keeps the marquee's display mode in step with the saved setting.
            iMarqueeLabel.ShowingSquawkCodes = iShowSquawkCode;

            writer.Write(iLocationIsRemembered);
            writer.Write(iRememberedLocation.X);
            writer.Write(iRememberedLocation.Y);
            // The remembered size is stored with the remembered location, whatever size the window
            // has at the time of writing.
            writer.Write(iRememberedSize.Width);
            writer.Write(iRememberedSize.Height);
            writer.Write(this.ScrollVertically);
            // Placeholder for the obsolete boolean that ReadOptions reads and ignores.
            writer.Write(false);
            if( iGoogleEarthKML != null )
            {
                writer.Write(iGoogleEarthKML.CountrySelectedForVORs);
                writer.Write(iGoogleEarthKML.CountrySelectedForSigPoints);
                // Three placeholders for obsolete booleans, read and ignored by ReadOptions.
                writer.Write(false);
                writer.Write(false);
                writer.Write(false);
                writer.Write(iVapourTrailTime);
                writer.Write(iLiveFlightTimeout);
                writer.Write(iLiveFlightTimeoutTime);
                writer.Write((int)iGoogleEarthKML.DisplaySettings);
                // Each colour list is written as its length followed by its values, the layout
                // ReadOptions expects.
                writer.Write(iGoogleEarthKML.BlueShades.Length);
                for(int i=0; i<iGoogleEarthKML.BlueShades.Length; i++)
                {
                    writer.Write(iGoogleEarthKML.BlueShades[i]);
                }
                writer.Write(iGoogleEarthKML.GreenShades.Length);
                for(int i=0; i<iGoogleEarthKML.GreenShades.Length; i++)
                {
                    writer.Write(iGoogleEarthKML.GreenShades[i]);
                }
                writer.Write(iGoogleEarthKML.RedShades.Length);
                for(int i=0; i<iGoogleEarthKML.RedShades.Length; i++)
                {
                    writer.Write(iGoogleEarthKML.RedShades[i]);
                }
                writer.Write(   iGoogleEarthKML.ShowArrowsOnStaticFile );
                writer.Write((byte)iGoogleEarthKML.FlightLabelPosition );
                writer.Write(iGoogleEarthKML.FlightPathWidth);
            }
            else
            {
                // Without a KML object only the two country strings are written.
                writer.Write(string.Empty);
                writer.Write(string.Empty);
            }

            writer.Write(iAircraftDatabasePath);
            writer.Write(iUseAircraftDatabase);
            writer.Write((byte)            iAssumedProgram );
            if( iGoogleEarthKML != null )
            {
                writer.Write(iGoogleEarthKML.ShowHomeLocation);
                writer.Write(iGoogleEarthKML.HomeLatitude);
                writer.Write(iGoogleEarthKML.HomeLongitude);
                writer.Write(iGoogleEarthKML.TransitionAltitude);
                writer.Write(iGoogleEarthKML.FlightLabelFontSize);
            }
            writer.Write((byte)            i1stDisplayPriority );
            writer.Write((byte)            i2ndDisplayPriority );
            writer.Write((byte)            i3rdDisplayPriority );
            writer.Write(iAllowInternetAccess);
            // KSizeOfOldGoogleMapOptions, 1961, zero bytes fill the block that ReadOptions skips.
            writer.Write(new byte[KSizeOfOldGoogleMapOptions]);
            // Count and active flag first, then 16 bytes per filter.
            writer.Write(iFilter.Count);
            writer.Write(iFilterIsActive);
            for(int i=0; i<iFilter.Count; i++)
            {
                writer.Write(iFilter[i].From);
                writer.Write(iFilter[i].To);
                writer.Write((int)iFilter[i].Action);
                writer.Write((int)iFilter[i].Type);
            }
            writer.Write(iAlert.Count);
            writer.Write(iAlertIsActive);
            for(int i=0; i<iAlert.Count; i++)
            {
                writer.Write(iAlert[i].From);
                writer.Write(iAlert[i].To);
                writer.Write(iAlert[i].RestoreMinimizedWindow);
                writer.Write(iAlert[i].FlashWindow);
                writer.Write(iAlert[i].ChangeColour);
                // The flag tells ReadOptions whether a name or three colour bytes follow.
                writer.Write(iAlert[i].TextColour.IsNamedColor);
                Color colour = iAlert[i].TextColour;
                if(colour.IsNamedColor)
                {
                    writer.Write(iAlert[i].TextColour.Name);
                }
                else
                {
                    writer.Write(iAlert[i].TextColour.R);
                    writer.Write(iAlert[i].TextColour.G);
                    writer.Write(iAlert[i].TextColour.B);
                }
                writer.Write(iAlert[i].SoundFile);
                // Written with the field's own type; ReadOptions reads it back as UInt16.
                writer.Write(iAlert[i].TimesToPlaySound);
                writer.Write((int)iAlert[i].Type);
            }
            if( iGoogleEarthKML != null )
            {
                writer.Write((byte)iGoogleEarthKML.WebServiceInUse );
                writer.Write(iGoogleEarthKML.RememberWebService);
            }
            if( iGoogleEarthKML != null )
            {
                formatter  = new BinaryFormatter();
                // The map options object follows as one serialized block.
                formatter.Serialize( ostream, iGoogleMapsOptions );
            }

            writer.Write(iRemoteAccess);
            writer.Write(iRemoteIpAddressToUse);
            writer.Write(iInternetLookupTimeout);
            // Closing the writer also closes the stream it wraps; the second Close has no further
            // effect.
            writer.Close();
            ostream.Close();
        }
        
        #endregion

        
        /// Open the aircraft database
        private SQLNavData OpenAircraftDatabase()
        {
            //
            // Look for the RadarBox home directory in the registry
            //
            iRadarBoxHomeDirectory = (String)Registry.GetValue( kRadarBox2009InstallLocation, "InstallLocation", "");
            // The 2009 key is tried first; the 2010 key only when the first key is absent, since a
            // present key without the value yields "" rather than null.
            if( iRadarBoxHomeDirectory == null )
            {
                iRadarBoxHomeDirectory = (String)Registry.GetValue( kRadarBox2010InstallLocation, "InstallLocation", "");
            }

            //
            // Use the database remembered in the options file
            //
            if(iAircraftDatabasePath.Length > 0 )
            {
                // A remembered path wins when the file still exists; a missing file clears the
                // path and the search below runs.
                if( File.Exists(iAircraftDatabasePath) )
                {
                    iSQLNavData = new SQLNavData( iAircraftDatabasePath, iAssumedProgram );
                }
                else
                {
                    iAircraftDatabasePath = String.Empty;
                }
                if( iSQLNavData != null )
                {
                    return iSQLNavData;
                }
            }

            //
            // Look for the aircraft database BaseStation.sqb - We look for this one before
            // NavData for RadarBox because if users have installed both the RadarBox 'dumb'
            // client as wellAs BaseStation then there will always be a RadarBox NavData detected
            // and BaseStation database will never be used.
            // 
            String databaseFile = Application.StartupPath + "\\" + iBaseStationAircraftDatabaseName;
            // After the remembered path, the order is: the file named by
            // iBaseStationAircraftDatabaseName beside the executable, the
            // iRadarBoxAircraftDatabaseName file beside it, the data folder under the registry
            // home directory, then a file the user picks.
            if( File.Exists(databaseFile) )
            {
                // Each hit also records the program type and path, so both are saved with the
                // options.
                iSQLNavData = new SQLNavData( databaseFile, Programs.BaseStation );
                if( iSQLNavData != null )
                {
                    iAssumedProgram = Programs.BaseStation;
                    iAircraftDatabasePath = databaseFile;
                    return iSQLNavData;
                }
            }

            //
            // Look for a database in the startup path that is the default one for RadarBox
            //
            databaseFile = Application.StartupPath + "\\" + iRadarBoxAircraftDatabaseName;
            if( File.Exists(databaseFile) )
            {
                iSQLNavData = new SQLNavData( databaseFile, Programs.RadarBox );
                if( iSQLNavData != null )
                {
                    iAssumedProgram = Programs.RadarBox;
                    iAircraftDatabasePath = databaseFile;
                    return iSQLNavData;
                }
            }

            //
            // Look in the RadarBox home directory
            //
            if( iRadarBoxHomeDirectory != null && iRadarBoxHomeDirectory.Length > 0 )
            {
                // The home directory is joined to "Data\\" without adding a separator, and the
                // path is used without checking that the file exists.
                databaseFile = iRadarBoxHomeDirectory + "Data\\" + iRadarBoxAircraftDatabaseName;
                iSQLNavData = new SQLNavData( databaseFile, Programs.RadarBox );
                if( iSQLNavData != null )
                {
                    iAircraftDatabasePath = databaseFile;
                    return iSQLNavData;
                }
            }
            
            //
            // Too difficult automatically, allow users to locate the file manually
            //
            FindAircraftDatabase dlg = new FindAircraftDatabase();
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                // The type is guessed from the chosen path: one containing ".db3" after its first
                // character means Programs.RadarBox, anything else Programs.BaseStation.
                iAssumedProgram = Programs.BaseStation;
                if(dlg.DatabaseLocation.Length > 0)
                {
                    if(dlg.DatabaseLocation.IndexOf(".db3") > 0)
                    {
                        iAssumedProgram = Programs.RadarBox;
                    }
                    iSQLNavData = new SQLNavData(dlg.DatabaseLocation, iAssumedProgram);
                }
                iAircraftDatabasePath = dlg.DatabaseLocation ;
                // An empty choice turns database use off; the choice is saved at once.
                iUseAircraftDatabase = false;
                if( iAircraftDatabasePath.Length > 0 )
                {
                    iUseAircraftDatabase = true;
                }
                WriteOptions();
            }
            // May return null when the user cancels; the constructor drops any result that has no
            // working connection.
            return iSQLNavData;
        }

        /// Timer driven connection to port 30003
        private void OnCheckConnectionTimerTick(object sender, EventArgs e)
        {
            // Set the timer to tick every 3 seconds in order to try and make the connection,
            // setting the 3 second interval is only necessary if the user is attempting to make
            // a run-time change to  the host address and port being connected to, usually this
            // is only ever set to 500ms tick to get the initial connection.
            iCheckConnectionTimer.Interval = KConnectionAttemptInterval;

            // Clear the 'timer tick' - this will be re-enabled after we have completed our connection attempt
            iCheckConnectionTimer.Enabled = false;
            
            //
            // If we are already connected check the remote process hasn't went away and given this we have
            // an active connection check if we should reset our internal state (i.e. null crucial pointers)
            //
            if( iRadarBoxhWnd != 0 && GotAConnection() )
            {
                // In local mode a vanished host window ends the session: sockets close, the
                // marquee empties and the prompt returns.
                if( !iRemoteAccess && !IsWindow(iRadarBoxhWnd) )
                {
                    DisconnectFromSocket();
                    iMarqueeLabel.DisplayText = String.Empty;
                    // Zero makes the next tick search for a host again.
                    iRadarBoxhWnd = 0 ;
                    iPleaseStartLabel.Text = "Please start AirNav RadarBox or SBS-1 BaseStation";
                    iPleaseStartLabel.Visible = true;
                    iMarqueeLabel.Visible     = false;
                }
                else
                {
                    // Refresh the display at each poll in case there is any change needed
                    // If we are minimized we need to refresh otherwise the squawk text becomes 'stale'
                    // as we are not getting messages from RadarBox any more
                    if( this.WindowState == FormWindowState.Minimized)
                    {
                        // While minimized, the text is rebuilt on each tick so it does not go
                        // stale.
                        iMarqueeLabel.DisplayText = this.BuildSquawkText();
                    }
                }
                // Re-enable the timer and exit
                iCheckConnectionTimer.Enabled = true;
            }
            else
            {

            //
            // If we are not already connected seek out RadarBox or BaseStation until we find it
            //
            EnumWindowsProc evalWindow = new EnumWindowsProc(this.EvalWindow);
            // EvalWindow sets iRadarBoxhWnd, iHostProgram and iHostProgramPosition when a host
            // window is found; with none found they keep their old values.
            EnumWindows( evalWindow, 0);
            if( iRadarBoxhWnd != 0 )
            {
                // Update UI to remove information about please start radarbox and show the marquee display
                iPleaseStartLabel.Visible = false;
                iMarqueeLabel.Visible     = true;

                // Decide where to place our window based on whether we are overlaid or twinned
                // but only do this the once
                if( iInternetLookup == null )
                {
                    StringBuilder s = new StringBuilder(256);
                    if( this.iRemoteAccess)
                    {
                        // Remote mode has no host window, so a fixed title and a strip along the
                        // top of the primary screen, 50 pixels high and one pixel narrower than
                        // the screen, stand in for it.
                        s = s .Append("AirNav RadarBox 2010 - 3.13");
                        iHostProgramPosition.X = 0;
                        iHostProgramPosition.Y = 0;
                        iHostProgramPosition.Width = Screen.PrimaryScreen.Bounds.Width-1 ;
                        iHostProgramPosition.Height = 50;
                    }
                    else
                    {
                        GetWindowText(iRadarBoxhWnd, s, 256);
                    }
                    // Created once; later ticks skip this block because the object exists.
                    iInternetLookup = new InternetLookup(s.ToString(), iInternetLookupTimeout);
                }
                if( !iSetWindowLocation )
                {
                    if( !this.iLocationIsRemembered )
                    {
                        if(iHostProgram == Programs.BaseStation)
                        {
                            // Offsets from the host rectangle; with X 0 and Width 1280 the form
                            // goes to x 208 with width 1280 - 208 - 67 = 1005.
                            Location = new Point( iHostProgramPosition.X + 208, iHostProgramPosition.Y) ;
                            this.Width     = iHostProgramPosition.Width - 208 - 67;
                            iSetWindowLocation = true;
                        }
                        else
                        {
                            // For the other host, X 0 and Width 1280 give x 218 and width 1280 -
                            // 218 - 159 = 903.
                            Location = new Point( iHostProgramPosition.X + 218, iHostProgramPosition.Y);
                            this.Width     = iHostProgramPosition.Width - 218 - 159;
                            iSetWindowLocation = true;
                        }
                    }
                    else
                    {
                        // A remembered position overrides placement next to the host.
                        Location = iRememberedLocation;
                        this.Size = iRememberedSize;
                        iSetWindowLocation = true ;
                    }
                }

                // Attempt socket connection
                bool connected = false;
                String errorMessage = String.Empty;
                // After KMaxConnectionAttempts (100) failed attempts, connecting stops until the
                // count is reset.
                if(iConnectionAttemptsLeft > 0)     // Stop socket connection attempts if we have already attempted too many times to connect
                {
                    // Attempted on every tick while attempts remain and no socket is connected.
                    connected = ConnectToSocket(ref errorMessage);

                    // Socket connection attempt failed, if not reached the max number of attempts then add 
                    // wait message, else stop the socket connection retry and issue message to user
                    if( !connected )
                    {
                        iConnectionAttemptsLeft--;
                        // After three failures iConnectionAttemptsLeft is 97 and the label reads
                        // "attempt no.: 3".
                        int connectionAttemptNo  = KMaxConnectionAttempts - iConnectionAttemptsLeft;
                        iPleaseStartLabel.Text   = "Connection to port 30003 failed, attempt no.: " + connectionAttemptNo ;
                        iPleaseStartLabel.Visible= true;
                        if(iConnectionAttemptsLeft<=0)
                        {
                            // Shown once, on the attempt that brings the count to zero.
                            MessageBox.Show( "Problem connecting to host: " + 
                                errorMessage + "\n\nCould not connect after " + 
                                KMaxConnectionAttempts + " attempts. Further attempts aborted.");
                        }
                    }
                }
            }
            else
            {
                // No host window found: the prompt stays visible and the search repeats on the
                // next tick.
                iPleaseStartLabel.Visible = true;
            }

            // Set a timer to tick every 3 seconds before trying our connection again. This is required 
            // because we won't get a reference to the radarbox window until RadarBox actually becomes active.
            iCheckConnectionTimer.Enabled = true;
            }
        }

        private bool GotAConnection()
        {
            // Check that we have an active radarbox or base station connect and socket connection
            if( iSocket.Count > 0 )
            {
                // True as soon as any one socket reports a connection.
                for(int i=0; i<iSocket.Count; i++)
                {
                    if( iSocket[i].Connected() )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// Connect and play through the archived file
        private bool ProcessRecordedFile( String fullPath )
        {
            // Default layout: lines must start with "$PTA", with the timestamp in field 1, hex
            // address in field 2, flight number in field 3 and squawk in field 11.
            int min_fields = 12;
            int squawk_code_pos  = 11;
            int flight_number_pos = 3;
            int mode_s_pos = 2;
            if(iHostProgram == Programs.BaseStation )
            {
                // For BaseStation the minimum field count and the squawk code position are both
                // 17, so at least 18 fields are needed by the data.Length <= squawk_code_pos
                // check.
                min_fields = squawk_code_pos  = 17;
                // With Programs.BaseStation the flight number moves to field 4 and the hex address
                // to field 3.
                flight_number_pos = 4;
                mode_s_pos = 3;
            }
            // Reading resumes at iRecordedFilePosition, so each scroll of the marquee picks up
            // only the lines added to the file since the last call; the recorder may still have
            // the file open for writing.
            using( FileStream instream = new FileStream( fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) )
            {
            instream.Seek(iRecordedFilePosition,SeekOrigin.Begin);
            while(instream.Position < instream.Length)
            {
                int readPosn  = 0;
                // Each line is read byte by byte into a 256-character buffer, doubled whenever a
                // longer line fills it, until a carriage return or end of file.
                char[] buffer = new char[256];
                do
                {
                    if( readPosn == buffer.Length )
                    {
                        Array.Resize( ref buffer, buffer.Length * 2 );
                    }
                    // Each byte becomes the char with the same code, with no text decoding.
                    buffer[readPosn++] = (char)instream.ReadByte();
                } while(buffer[readPosn-1] != '\r' && instream.Position < instream.Length);
                if( instream.Position < instream.Length )
                {
                    instream.ReadByte();   // Strip /n
                }
                // Replaces the final character read, the carriage return or the last byte at end
                // of file, with '\0'.
                buffer[--readPosn]              = '\0';
                String liveData                = new String(buffer);
                if(liveData.Length == 0)
                {
                    continue;
                }

                String[] data = liveData.Split(',');
                // Lines with too few fields for the layout are skipped.
                if( data.Length < min_fields || data.Length <= squawk_code_pos )
                {
                    continue;
                }

                if(iHostProgram == Programs.RadarBox && data[0] != "$PTA" )
                {
                    continue;
                }
                String timeStamp = data[1];

                if(iHostProgram == Programs.BaseStation)
                {
                    for(int i=0; i<data.Length; i++)
                    {
                        // Quotes around each field are removed.
                        data[i] = data[i].TrimStart('"');
                        data[i] = data[i].TrimEnd('"');
                    }
                    String firstBit  = data[0].Replace("/", "");
                    String secondBit = data[1].Replace(":", "");
                    secondBit = secondBit.Replace(".", "");
                    // Slashes, colons and dots are dropped and the date and time fields joined, so
                    // the digits run year, month, day, hour, minute, second for the substrings
                    // below.
                    timeStamp = firstBit + secondBit;
                }
                // Lines recorded more than 300 seconds plus the flight timeout before now are
                // skipped; with a timeout of 60 that is 360 seconds, so an old file adds nothing
                // unless timeouts are off (999).
                double seconds = 300 + iTimeoutOnFlights;
                DateTime now    = DateTime.Now.AddSeconds( -seconds );
                // A timestamp shorter than 17 characters skips the age test and the line is used.
                if( timeStamp.Length >= 17 )
                {
                    // Offsets: year 0-3, month 4-5, day 6-7, hour 8-9, minute 10-11, second 12-13.
                    String year   = timeStamp.Substring( 0, 4);
                    String month  = timeStamp.Substring( 4, 2);
                    String day    = timeStamp.Substring( 6, 2);
                    String hour   = timeStamp.Substring( 8, 2);
                    String minute = timeStamp.Substring(10, 2);
                    String second = timeStamp.Substring(12, 2);
                    int iYear =  2008;
                    int iMonth = 1;
                    int iDay =   1;
                    int iHour =  0;
                    int iMinute= 0;
                    int iSecond= 0;
                    try
                    {
                        iYear   = Int32.Parse( year );
                        iMonth  = Int32.Parse( month );
                        iDay    = Int32.Parse( day );
                        iHour   = Int32.Parse( hour );
                        iMinute = Int32.Parse( minute );
                        iSecond = Int32.Parse( second );
                    }
                    catch
                    {
                        // A malformed date or numeric id skips its line, as a short line is
                        // skipped, and the rest of the file is still read.
                        continue;
                    }
                    DateTime recordedTime = DateTime.Now;
                    try
                    {
                        // An impossible date such as month 13 throws here and the line is skipped.
                        recordedTime = new DateTime( iYear, iMonth, iDay, iHour, iMinute, iSecond, 0);
                    }
                    catch
                    {
                        continue;
                    }
                    if( iTimeoutOnFlights != kNeverTimeout )
                    {
                        if( recordedTime < now )
                        {
                          continue;
                        }
                    }
                }

                // Squawk codes - Add squawk and flight number to the database
                if( data[squawk_code_pos].Length > 0 )
                {
                    ushort    squawkCode = 0;
                    try
                    {
                        // Parsed as a decimal number, as in the live feed; an unparsable code
                        // skips the line.
                        squawkCode = ushort.Parse( data[squawk_code_pos] );
                    }
                    catch
                    {
                        continue;
                    }
                    String flightNumber = String.Empty;
                    if( data[flight_number_pos].Length > 0 )
                    {
                        flightNumber = data[flight_number_pos];
                    }
                    // Unlike the live feed, only lines that carry a flight number are stored.
                    if( flightNumber.Length > 0 )
                    {
                        iSquawkCodeDatabase.AddFlightNumber(squawkCode, data[mode_s_pos], flightNumber);
                    }
                }

            }
            // The position reached is kept, so the next call continues from here.
            iRecordedFilePosition = instream.Position;
            }
            // Returns true whenever reading finishes; errors opening or reading the file go to the
            // caller.
            return true;
        }

        /// Pass the colour changing alerts to the marquee
        private void GiveMarqueeColourChangeInfo()
        {
            // Cleared first so removed or edited alerts leave no stale colours.
            iMarqueeLabel.ClearSpecialCodes();
            if( iAlert != null && iAlertIsActive && iAlert.Count > 0 )
            {
                for( int i=0; i<iAlert.Count; i++)
                {
                    // Only alerts marked ChangeColour colour the marquee; their ranges and types
                    // are passed across unchanged.
                    if( iAlert[i].ChangeColour )
                    {
                        SpecialSquawkDisplayDefinition specialSquawkInfo = new SpecialSquawkDisplayDefinition();
                        specialSquawkInfo.FromSquawkCode = iAlert[i].From;
                        specialSquawkInfo.ToSquawkCode   = iAlert[i].To;
                        specialSquawkInfo.SquawkTextColor = iAlert[i].TextColour;
                        specialSquawkInfo.Type            = iAlert[i].Type;
                        iMarqueeLabel.AddASpecialCode(specialSquawkInfo);
                    }
                }
            }
        }

        /// Minimize the window if an alert restores it
        private void MinimizeWindowIfRestoreAlertUsed()
        {
            // Minimize the window if there is an alert which needs to be shown
            if( iAlert != null && iAlertIsActive && iAlert.Count > 0 )
            {
                for( int i=0; i<iAlert.Count; i++)
                {
                    // One restoring alert is enough; the window is minimized once.
                    if( iAlert[i].RestoreMinimizedWindow )
                    {
                        this.WindowState = FormWindowState.Minimized;
                        break;
                    }
                }
            }
        }

        /// Stop the title bar flashing and clear the alert
        private void StopFlashingAlert()
        {
            // Stops at the first flashing alert; flashing belongs to this one window, so a single
            // stop request ends it.
            for(int i=0; i<iAlert.Count; i++)
            {
                if(iAlert[i].FlashState == AlertDefinition.FlashingState.Flashing)
                {
                    this.FlashWindow(STOP_FLASHING);
                    // FlashComplete keeps CheckAlerts from flashing this alert again until it is
                    // cancelled.
                    iAlert[i].FlashState = AlertDefinition.FlashingState.FlashComplete;
                    break;
                }
            }
            // Resetting to KUnknownCode removes the alert text from the title rebuilt next.
            iCodeTriggeringAlert = KUnknownCode;
            iFlightNumberTriggeringAlert = String.Empty;
            this.SetTitleBarText();
        }

        /// Make the title bar flash to catch the users attention on alerts
        private void FlashWindow(int flashInstruction)
        {
            FLASHWINFO pwfi;
            pwfi = new FLASHWINFO();
            pwfi.cbSize   = Convert.ToUInt32(Marshal.SizeOf(typeof(FLASHWINFO)));
            pwfi.hwnd     = this.Handle;
            // FLASH_CAPTION (1) flashes the caption; STOP_FLASHING (0) returns the window to
            // normal.
            pwfi.dwFlags  = flashInstruction;
            pwfi.uCount   = uint.MaxValue;
            FlashWindowEx(ref pwfi);
        }

        /// Connection timer enabled check
        public bool ConnectionTimerEnabled()
        {
            // Reports whether the connection timer is running; it is stopped while a recorded file
            // is loaded.
            return iCheckConnectionTimer.Enabled;
        }

        #region Debugging Code

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without DEBUG defined.
        /// </summary>
        [ConditionalAttribute("DEBUG")] 
        private void ConvertNavAidFile()
        {
            // 1. Convert TXT to DAT file
            String initialDirectory = Directory.GetCurrentDirectory();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "NavAid lists (*.txt)|*.txt";
            openFileDialog.InitialDirectory = @"E:\cron\NavAids";
            Directory.SetCurrentDirectory(initialDirectory);
            Directory.GetCurrentDirectory();  // Check we are back where we started!
            {
                if( openFileDialog.ShowDialog() != DialogResult.OK )
                {
                    return;
                }
            }
            // convert the file
            int lineInfileSource = 0;
            int numOfNavaids     = 0;
            // The source is read five lines per navaid: name, code, type, latitude and longitude.
            StreamReader istream = new StreamReader(openFileDialog.FileName);
            String outputFilename = openFileDialog.FileName;
            outputFilename = outputFilename.Replace(".txt", ".dat");
            FileStream   ostream = new FileStream(outputFilename, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(ostream);
            // Three header bytes come first, then one record per navaid.
            writer.Write((byte)0xD3);   //Magic Number
            writer.Write((byte)0x01);   //File format version
            writer.Write((byte)0x00);   //NA Default Format
            while(!istream.EndOfStream)
            {
                // Read navaid name
                String name     = istream.ReadLine();
                lineInfileSource++;
                String code     = istream.ReadLine();
                lineInfileSource++;
                // Convert the name to proper case
                name = name.ToLower();
                // For example "ABC+DEF/GHI" becomes "Abc Def/Ghi": lower case, '+' to space, then
                // upper case at the start and after each space or slash.
                name = name.Replace('+', ' ');
                char[] buf = name.ToCharArray();
                for(int i=0; i<name.Length; i++)
                {
                    if(i==0)
                    {
                        buf[i] = Char.ToUpper(buf[i]);
                    }
                    else if(buf[i-1]==' ' || buf[i-1]=='/')
                    {
                        buf[i] = Char.ToUpper(buf[i]);
                    }
                }
                String properCaseName = new String(buf);

                // Name and code are written as length-prefixed strings, followed by the type byte
                // and two floats.
                writer.Write(properCaseName);               // name string
                writer.Write(code);                         // code string

                // Read navaid type
                String typeStr = istream.ReadLine();
                lineInfileSource++;
                byte typeValue = 0x00;
                try
                {
                    typeValue = Byte.Parse(typeStr);
                }
                catch
                {
                    // A bad value stops the conversion and reports the source line number counted
                    // so far.
                    System.Windows.Forms.MessageBox.Show("Can't convert navaid type to byte on line " + lineInfileSource );
                    return;
                }
                writer.Write(typeValue);

                // Read latitude
                String latStr   = istream.ReadLine();
                lineInfileSource++;
                float latValue = 0.00f;
                try
                {
                    // Single.Parse uses the current culture, so the decimal separator in the file
                    // must match it.
                    latValue = Single.Parse(latStr);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Can't convert navaid latitude to float on line " + lineInfileSource );
                    return;
                }
                writer.Write(latValue);

                // Read longitude
                String longStr   = istream.ReadLine();
                lineInfileSource++;
                float longValue = 0.00f;
                try
                {
                    longValue = Single.Parse(longStr);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Can't convert navaid longitude to float on line " + lineInfileSource );
                    return;
                }
                writer.Write(longValue);
                numOfNavaids++;
            }
            writer.Close();
            ostream.Close();
            istream.Close();
            System.Windows.Forms.MessageBox.Show( outputFilename + " created, and contains "+ numOfNavaids + " navaids");
        }

        /// Change the ICAO hex codes file to one which we can query with next time
        [ConditionalAttribute("DEBUG")] 
        private void ProcessHexCodes()
        {
            StreamReader istream = new StreamReader("HexCodes.txt");
            FileStream   ostream = null;
            try
            {
                ostream = new FileStream("CountryCodes.dat", FileMode.Create);
            }
            catch
            {
                return;
            }
            int countryCodeIndex= 0 ;

            // The script file is handy for testing purposes
            StreamWriter scriptFileStream = new StreamWriter("javafunc.txt");
            scriptFileStream.WriteLine("function countryFromCode(countryCode)");
            scriptFileStream.WriteLine("{");
            scriptFileStream.WriteLine("  switch(countryCode)");
            scriptFileStream.WriteLine("  {");
            BinaryWriter file = new BinaryWriter(ostream);
            
            while(!istream.EndOfStream)
            {
                String str = istream.ReadLine();
                // Only lines with spaces at positions 6 and 13 are used: two six-digit hex bounds,
                // then a name.
                if(str[6]==' ' && str[13]==' ')
                {
                    String str1 = str.Substring(0, 6);
                    String str2 = str.Substring(7, 6);
                    String str3 = str.Substring(14);
                    str3 = str3.Trim();
                    uint code1  = UInt32.Parse(str1, System.Globalization.NumberStyles.HexNumber);
                    uint code2  = UInt32.Parse(str2, System.Globalization.NumberStyles.HexNumber);
                    code2++;    // In the original file we are covering range from field1->field2 inclusive
                    ushort sub1 = (ushort)(code1 / 256);
                    // Both bounds are stored divided by 256; "400000 43FFFF" gives 0x4000 and,
                    // after the increment to 0x440000, 0x4400.
                    ushort sub2 = (ushort)(code2 / 256);
                    file.Write(sub1);
                    file.Write(sub2);
                    file.Write(str3);
                    // The script gets one case per stored range, numbered in file order from 0.
                    scriptFileStream.WriteLine( "  case " + countryCodeIndex++ + ":");
                    scriptFileStream.WriteLine( "     return \"" + str3 + "\";");
                }
            }
            scriptFileStream.WriteLine("  default:");
            scriptFileStream.WriteLine("     return \"Unknown\";");
            scriptFileStream.WriteLine("  }");
            scriptFileStream.WriteLine("}");
            scriptFileStream.Close();
            istream.Close();
            file.Close();
        }

        /// <summary>
        /// searchText is a regular expression, not literal text; the whole file is read into memory
        /// and rewritten.
        /// </summary>
        private void ReplaceInFile(string filePath, string searchText, string replaceText)
        {
            StreamReader reader = new StreamReader(filePath);
            string content = reader.ReadToEnd();
            reader.Close();

            content = Regex.Replace(content, searchText, replaceText);

            StreamWriter writer = new StreamWriter(filePath);
            writer.Write(content);
            writer.Close();
        }

        /// <summary>
        /// Builds CRLF-separated lines describing the operating system, runtime, application and
        /// web hosting directories.
        /// </summary>
        private String GetDiagnostics()
        {
            String retVal = String.Empty;

            // Version of the string
            OperatingSystem os = Environment.OSVersion;
            System.Version osVersion = os.Version;
            retVal = "Operating System: " + os.VersionString + " " + osVersion.ToString() + "\r\n";

            // Framework Version Number
            osVersion = System.Environment.Version;
            retVal += "CLR Version: " + osVersion.ToString() + "\r\n";

            // SquawkBox Version number
            System.Reflection.Assembly assembly      = System.Reflection.Assembly.GetEntryAssembly();
            System.Reflection.AssemblyName assemblyName = assembly.GetName();
            osVersion = assemblyName.Version;
            retVal += "Application: " + assemblyName.Name + " Version: " + osVersion.ToString() + "\r\n" ;

            
            // Get the local information
            WebHosting webHosting   = new WebHosting(true);
            String externalIPAddress= webHosting.ExternalIPAddress;
            String localHostDirectory    = webHosting.LocalHostDirectory;
            String entryPath        = System.Windows.Forms.Application.StartupPath;

            retVal += "Startup Path: " + entryPath + "\r\n";
            retVal += "LocalHost directory: " + localHostDirectory + "\r\n";
            retVal += "IIS directory: " + webHosting.IISLocalHostDirectory + "\r\n";
            retVal += "Apache directory: " + webHosting.ApacheLocalHostDirectory + "\r\n";
            retVal += "External IP Address: " + externalIPAddress + "\r\n" ;
            
            return retVal;
        }

        /// <summary>
        /// Holds one airline entry: numeric code, three-letter abbreviation and name.
        /// </summary>
        public class codes
        {
            private int    iCode;
            private String iAbbreviation;
            private String iDescription;

            public codes( int code, String abbrev, String descrip )
            {
                iCode         = code;
                iAbbreviation = abbrev;
                iDescription  = descrip;
            }
            public int    Code
            {
                get{ return iCode ;}
            }
            public String Abbreviation
            {
                get{ return iAbbreviation ;}
            }
            public String Description
            {
                get{ return iDescription ;}
            }
        }
        /// <summary>
        /// Orders entries by numeric code for List.Sort.
        /// </summary>
        private static int Compare(codes e1, codes e2)
        {
            return e1.Code.CompareTo(e2.Code);
        }
        //
        // Generate Airline ICAO code valid for javascript with sort based on first 3 letters
        //
        private void ProcessAirlineCodesFile()
        {
            List<codes> list = new List<codes>();
            StreamReader istream = new StreamReader("Airline_codes.txt");
            String lastRead = String.Empty;
            while(!istream.EndOfStream)
            {
                String str = istream.ReadLine();
                // Lines starting with ';' are skipped; any other line is expected to be "<tr>",
                // and anything else is reported with the last code read.
                if(str[0] != ';')
                {
                    if(str != "<tr>")
                    {
                        MessageBox.Show("Error at " + lastRead);
                    }
                    String str2 = String.Empty;
                    try
                    {
                        str2 = istream.ReadLine();
                    }
                    catch
                    {
                        break;
                    }
                    if(str2 == null)
                    {
                        break;
                    }
                    // Each record is the "<tr>" line, one ignored line, the code cell, the name
                    // cell and four more ignored lines.
                    String str3 = istream.ReadLine().Trim();
                    String str4 = istream.ReadLine().Trim();
                    istream.ReadLine();
                    istream.ReadLine();
                    istream.ReadLine();
                    istream.ReadLine();
                    // "<td>" plus three letters plus "</td>" is 4 + 3 + 5 = 12 characters, so only
                    // three-letter codes pass.
                    if(str3.Length != 12) // Start line needs to 12 chars long
                    {
                        continue;   // This one is not valid
                    }
                    if(str3.EndsWith("</td>"))  // Remove trailing </td>
                    {
                        str3 = str3.Remove(str3.Length-5);
                    }
                    if(str3.StartsWith("<td>"))  // Remove leading <td>
                    {
                        str3 = str3.Remove(0, 4);
                        lastRead = str3;
                    }

                    if(str4.EndsWith("</td>"))  // Remove trailing </td>
                    {
                        str4 = str4.Remove(str4.Length-5);
                    }
                    if(str4.EndsWith("</a>"))  // Remove trailing </a>
                    {
                        str4 = str4.Remove(str4.Length-4);
                    }
                    // Remove everything up to the last > character
                    int arrowPosn = str4.LastIndexOf('>');
                    // The name is the text after the last '>' once the closing tags are cut off.
                    if(arrowPosn < 0)
                    {
                        continue;
                    }
                    str4 = str4.Substring(arrowPosn+1).Trim();
                        
                    // Store codes 
                    int code = (str3[0]-65) * 26 * 26  + (str3[1]-65) * 26 + str3[2]-65;
                    // The code is read as base 26 from capital letters: "AAA" is 0 and "ABC" is 1
                    // × 26 + 2 = 28.
                    list.Add(new codes(code, str3, str4) );

                }
            }
            istream.Close();
            StreamWriter outStream = new StreamWriter("airlines.js");
            outStream.WriteLine( "function airline(code)");
            outStream.WriteLine( "{");
            outStream.WriteLine( "   switch(code)");
            outStream.WriteLine( "   {");
            // Sorted by code before the switch is written.
            list.Sort( Compare );
            for(int i=0; i<list.Count; i++)
            {
                outStream.WriteLine( "   case " + list[i].Code + ": return \"" + list[i].Description + "\";" );
            }
            outStream.WriteLine( "   default : return \"Unknown\";");
            outStream.WriteLine( "   }");
            outStream.WriteLine( "}");
            outStream.Close();

        }

        /// <summary>
        /// Calls exist only in DEBUG builds; each line is appended to Debugit.txt beside the
        /// executable with a 24-hour time.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")] 
        private void DebugIt( string debugString )
        {
			string fullPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\Debugit.txt";
            StreamWriter writer = new StreamWriter(fullPath, true);
            writer.WriteLine( System.DateTime.Now.ToString("HH:mm:ss") + " " + debugString );
            writer.Close();
        }
        #endregion
         /// <summary>
         /// Appends one line to MessageLog.txt beside the executable, opening and closing the file
         /// each time; OnDataReceived calls it for every line while logging is on.
         /// </summary>
         public void DebugMessages( string debugString )
        {
			string fullPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\MessageLog.txt";
            StreamWriter writer = new StreamWriter(fullPath, true);
            writer.WriteLine( debugString );
            writer.Close();
        }
        #endregion Private Instance Methods

    }
}
