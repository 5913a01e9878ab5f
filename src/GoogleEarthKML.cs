/*
 * Collects aircraft position reports into one record per Mode S code and writes them as KML for
 * Google Earth in three forms: a live file rewritten on every update, a static file of saved
 * flight paths, and a time-animated movie file. AddCoordinate (through AddAltitude and
 * AddNewKMLFlight) grows the shared list of KMLFlight records, each holding an ordered list of
 * KMLCoordinate samples, and every output method reads that list. MakeLiveFile rewrites the live
 * data file that the watch and broadcast network-link files point at. CreateKMLFiles and
 * CreateKMLMovie first call CreateKMLHeader, which classifies and colours the saved flights by
 * altitude gradient and writes the styles their placemarks later name. Nav aid and significant
 * point placemarks are appended from binary files under NavAids, and StopWatchingFlights replaces
 * the link targets with an offline overlay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;

namespace SquawkBox
{    
    public class GoogleEarthKML
    {
        /// <summary>
        /// Gradients come from GetFlightPathGradient, where a positive value means altitude falls
        /// over the samples; so above 30 counts as descending, below the -30 of the next constant
        /// as ascending, and anything between as level, for the KML colours, the label text and
        /// GradientColour alike.
        /// </summary>
        public const float KDescendingGradientThreshold = 30.0f;
        public const float KAscendingGradientThreshold = -30.0f;
        /// <summary>
        /// These directories are resolved against the process's current directory; only the
        /// override file is looked up under Application.StartupPath, in CreateBroadcastFile.
        /// </summary>
        public const string KGoogleEarthOutputDir = "GoogleEarth";
        public const string KNavAidsDirectory = "NavAids";
        /// <summary>
        /// The live data file rewritten by each MakeLiveFile call; the watch file links to it by
        /// this bare name and the broadcast file by a full URL ending in it, so both links depend
        /// on this name.
        /// </summary>
        public const string KNewLiveUpdateFile = @"~temp.kml";
        public const string KOldLiveUpdateFile = "Live_update.kml";
        public const string KWatchLiveFlightsFile = "WATCH_LIVE_FLIGHTS.kml";
        public const string KBroadcastFlightsFile = "Broadcast_flights.kml";
        public const string KOverrideLocalHostFile = "Override_LocalHost.txt";
        public const string KTildeCharacter = @"~";
        /// <summary>
        /// AddAltitude multiplies parsed altitude text by this factor to get the stored value, and
        /// labels, flight levels and the dump table divide by it to get back the input unit; for
        /// example 35000 becomes 10668 stored.
        /// </summary>
        public const float KMetresToFeet = 0.3048f;
        /// <summary>
        /// Minimum difference in stored altitude between the newest and third-newest sample before
        /// MakeLiveFile colours a live flight red or green when it falls back to comparing
        /// altitudes.
        /// </summary>
        private const float KMinHeightDiffToChangeColour = 45.72f;
        /// <summary>
        /// Size cap of the flight store; AddNewKMLFlight evicts one flight before adding another
        /// once the list holds this many.
        /// </summary>
        private const int KMaxFlightsToHold = 150;
        /// <summary>
        /// Half the height of a direction arrow's base edge: the two base corners sit this far
        /// above and below the path altitude.
        /// </summary>
        private const int KDirectionArrowAltFromLine = 450;
        /// <summary>
        /// Label lift above the path for extruded flights; labels on non-extruded flights are
        /// raised by 700 instead.
        /// </summary>
        private const int KLabelToArrowAltSeparation = 250;
        /// <summary>
        /// Horizontal length, in degrees of latitude and longitude, that every direction arrow is
        /// scaled to, whatever the distance between the two samples it is built from.
        /// </summary>
        private const double KOptimumArrowLength = 0.02;
        private const byte KSigPointFileType = 195;
        private const byte KSigPointFileMajorVersionNo = 1;
        private const byte KSigPointFileMinorVersionNo = 0;
        /// <summary>
        /// Shades per colour family; each shade array needs at least this many entries, since
        /// CreateKMLHeader indexes 0 to 5 for movie styles and wraps its round-robin counters at
        /// this value, so arrays assigned through the setters must keep six or more.
        /// </summary>
        private const int KNoOfColoursShadesToUse = 6;
        /// <summary>
        /// Starts true so the first MakeLiveFile call writes the broadcast file; it keeps being
        /// rewritten while that succeeds, and one false result stops all further attempts for the
        /// life of this object.
        /// </summary>
        private bool iOKToBroadcast = true;
        /// <summary>
        /// Values go through ToString("X") straight into KML color elements, which use
        /// alpha-blue-green-red order; every entry here has a non-zero top byte, so each prints as
        /// a full eight hex digits.
        /// </summary>
        private int[] iBlueShades = new int[] { 0x7FFF0000,
                                                0x7F800000,
                                                0x7FFF4040,
                                                0x7FEB4D49,
                                                0x7FF77669,
                                                0x7FF76969 };
        /// <summary>
        /// Round-robin shade position; like the green and red counters it is a field, so the shade
        /// sequence continues across successive CreateKMLHeader calls instead of restarting for
        /// each file.
        /// </summary>
        private byte iNextBlueShade;
        private byte iNumOfBlueShades = KNoOfColoursShadesToUse;
        private int[] iGreenShades = new int[] { 0x7F00FF00,
                                                 0x7F008000,
                                                 0x7F059D01,
                                                 0x7F39BD33,
                                                 0x7F81E97F,
                                                 0x7F065C04 };
        private byte iNextGreenShade;
        private byte iNumOfGreenShades = KNoOfColoursShadesToUse;
        private int[] iRedShades = new int[] { 0x7F0000FF,
                                               0x7F000080,
                                               0x7F4359FF,
                                               0x7F051273,
                                               0x7F5133E9,
                                               0x7F594BDF };
        private byte iNextRedShade;
        private byte iNumOfRedShades = KNoOfColoursShadesToUse;
        /// <summary>
        /// The shared flight store: AddAltitude and AddFlightNumber find entries by Mode S code,
        /// SetFlightsToOutput by Mode S code plus flight number.
        /// </summary>
        private List<KMLFlight> iKMLFlights = new List<KMLFlight>();
        /// <summary>
        /// The three output paths are filled in by the constructor as the GoogleEarth directory
        /// plus a file name.
        /// </summary>
        private string iOutputKMLFile = string.Empty;
        private string iWatchLiveFlightsKMLFile = string.Empty;        
        private string iFlightDataKMLFile = string.Empty;
        /// <summary>
        /// Comma-separated country codes; an empty string means no nav aids, or for the next field
        /// no significant points, are added to saved files.
        /// </summary>
        private string iCountrySelectedForVORs = string.Empty;
        private string iCountrySelectedForSigPoints = string.Empty;
        private GoogleEarthKMLDialog.DisplayOptions iDisplayOptions = GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths;
        /// <summary>
        /// Labels switch from "NNNNft" to "FLnnn" when the rounded altitude, in input units, is
        /// above this value.
        /// </summary>
        private int iTransitionAltitude = 5000;
        /// <summary>
        /// A LabelStyle with this scale is only written when the value differs from 1.0.
        /// </summary>
        private float iFlightLabelFontSize = 1.0f;
        private byte iFlightPathWidth = 4;
        private bool iShowArrowsOnStaticFile = true;
        private bool iShowHomeLocation;
        private float iHomeLatitude;
        private float iHomeLongitude;
        /// <summary>
        /// Created on the first CreateBroadcastFile call and reused afterwards.
        /// </summary>
        private WebHosting iWebHosting;
        /// <summary>
        /// Decides in CreateKMLHeader whether saved flights get gradient-based colours and one
        /// style per distinct colour (Static), or the fixed set of eighteen shade styles is written
        /// (Movie).
        /// </summary>
        private enum KMLFileType
        {
            Static,
            Movie
        }
        /// <summary>
        /// Per-segment classification used only by CreateKMLMovie to choose green, red or blue
        /// frames.
        /// </summary>
        private enum AircraftStatus
        {
            Level,
            Descending,
            Ascending
        }
        /// <summary>
        /// White is the zero value, so a flight keeps it until CreateKMLHeader classifies it;
        /// FlightStyleName and FlightColour both have a White fallback.
        /// </summary>
        public enum FlightPathColour : byte
        {
            White,
            Red,
            Green,
            Blue
        }
        /// <summary>
        /// Chooses which sample of a saved flight carries its label and direction arrow in
        /// CreateKMLFiles.
        /// </summary>
        public enum LabelPosition : byte
        {
            InMiddle,
            AtMostRecentPosition
        }

        /// <summary>
        /// AddNavAidsToFile casts each record's type byte straight to this enum, so the values 1 to
        /// 10 must stay in their positions; only VOR_DME, NDB and NDB_DME records are written out.
        /// </summary>
        public enum NavAidType : byte
        {
            Unknown_type1 = 1,   // Unknown
            VORTAC,              // Combined VOR and TACAN
            TACAN,               // Military TACAN
            VOR_DME,             // Combined VOR and DME
            NDB,                 // Non-Directional Radio Beacon
            Unknown_type6,       // Unknown NDB type
            NDB_DME,             // Combined NDB and DME
            Unknown_type8,       // Unknown
            DME,                 // Distance Measuring Equipment
            SigPoint             // Generic marker used for...common points/fixes/reporting points
        }
        private GoogleEarthKML.LabelPosition iFlightLabelPosition; 
        /// <summary>
        /// One tracked aircraft: identity and latest flight data copied from the database record,
        /// plus the ordered position samples. Marked serializable, like KMLCoordinate, so DeepClone
        /// can copy a flight together with its coordinate list.
        /// </summary>
        [Serializable()]
        public class KMLFlight
        {
            private string iFlightNumber = string.Empty;
            private string iModeS = string.Empty;
            private string iAircraftRegistration = string.Empty;
            private string iAircraftType = string.Empty;
            private string iAircraftRoute = string.Empty;
            /// <summary>
            /// Gradient and AverageAltitude are derived values, written only by CreateKMLHeader and
            /// CalculateFlightGradientsAndAvAltitudes.
            /// </summary>
            private float iGradient;
            private float iAverageAltitude;
            private float iCurrentAltitude;
            private float iVerticalVelocity;            
            private float iHeading;
            private float iGroundSpeed;
            /// <summary>
            /// Stamped with the current time by the constructor; AddNewKMLFlight evicts the flight
            /// with the earliest value.
            /// </summary>
            private DateTime iDetectionDateTime = DateTime.MinValue;
            private bool iExtrude;
            /// <summary>
            /// New flights are included in saved output until SetFlightsToOutput or another caller
            /// clears this.
            /// </summary>
            private bool iSaveFlight = true;
            private int iCountryCode = -1;
            private FlightPathColour iFlightPathColour;
            private byte iColourIndex;
            /// <summary>
            /// Left null by the constructor; AddNewKMLFlight assigns an empty list straight after
            /// construction, and every reader expects it to be non-null.
            /// </summary>
            private List<KMLCoordinate> iCoordinates;

            #region KMLFlight
            /// <summary>
            /// Converts the stored altitude back with KMetresToFeet and splits each non-level case
            /// by whether that result is under 5000: gradient 40 at a stored 1219.2 (4000) gives
            /// "Landing", while at 3048 (10000) it gives "Descending".
            /// </summary>
            public static string GradientString(float gradient, float currentAltitude)
            {
                float altitude = currentAltitude / KMetresToFeet;
                string returnString;
                if (gradient > KDescendingGradientThreshold)
                {
                    if (altitude < 5000)
                    {
                        returnString = "Landing";
                    }
                    else
                    {
                        returnString = "Descending";
                    }                    
                }
                else if (gradient < KAscendingGradientThreshold)
                {
                    if (altitude < 5000)
                    {
                        returnString = "Take-off";
                    }
                    else
                    {
                        returnString = "Ascending";
                    }                    
                }
                else
                {
                    returnString = "Level";
                }
                return returnString;
            }
            /// <summary>
            /// Same thresholds as the KML colouring, so the colour matches the path colour
            /// CreateKMLHeader picks: descending green, climbing red, otherwise blue.
            /// </summary>
            public static Color GradientColour(float gradient)
            {
                Color returnColour;
                if (gradient > KDescendingGradientThreshold)
                {
                    returnColour = Color.Green;
                }
                else if (gradient < KAscendingGradientThreshold)
                {
                    returnColour = Color.Red;
                }
                else
                {
                    returnColour = Color.Blue;
                }
                return returnColour;
            }
            /// <summary> Performs a dip copy of an object using the binary formatter
            /// </summary>
            /// <remarks> Object to copy needs to be marked as [Serializable()]
            /// and objects within the array to copy need to be of a type that 
            /// is serializable
            /// </remarks>
            public static object DeepClone(object obj)
            {
                object objResult = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, obj);
                    // Serialize leaves the stream at its end; without rewinding, Deserialize would
                    // find nothing to read.
                    ms.Position = 0;                    
                    objResult = bf.Deserialize(ms);
                }
                return objResult;
            }

            /// <summary>
            /// Copies identity and motion data from the record; a null registration, type or route
            /// leaves the empty-string default. Coordinates stays null until the caller assigns a
            /// list.
            /// </summary>
            public KMLFlight(string key, SquawkCodeDatabaseDef aircraftDef)
            {
                FlightNumber = key;               
                iModeS = aircraftDef.ModeS;
                if (aircraftDef.AircraftRegistration != null)
                {
                    iAircraftRegistration = aircraftDef.AircraftRegistration;
                }
                if (aircraftDef.AircraftType != null)
                {
                    iAircraftType = aircraftDef.AircraftType;
                }
                if (aircraftDef.AircraftRoute != null)
                {
                    iAircraftRoute = aircraftDef.AircraftRoute;
                }
                iVerticalVelocity = aircraftDef.VerticalVelocity;
                iHeading = aircraftDef.Heading;
                iGroundSpeed = aircraftDef.GroundSpeed;
                iDetectionDateTime = DateTime.Now;                
            }
            public string FlightNumber
            {
                get { return iFlightNumber; }
                set { iFlightNumber = value; }
            }
            public string ModeS
            {
                get { return iModeS; }
                set { iModeS = value; }
            }
            /// <summary>
            /// This getter and the type and route getters report the database's KUnknownData marker
            /// as an empty string, so the Length == 0 checks elsewhere treat unknown values as
            /// missing.
            /// </summary>
            public string AircraftRegistration
            {
                get
                {
                    if (iAircraftRegistration == SquawkCodeDatabaseDef.KUnknownData)
                    {
                        return string.Empty;
                    }
                    return iAircraftRegistration;
                }
                set { iAircraftRegistration = value; }
            }
            public string AircraftType
            {
                get 
                {
                    if (iAircraftType == SquawkCodeDatabaseDef.KUnknownData)
                    {
                        return string.Empty;
                    }
                    return iAircraftType;
                }
                // Null or empty values are ignored, so AddCoordinate's assignment from each new
                // record never erases a type already known.
                set
                {
                    if ((value != null) &&
                        (value.Length > 0))
                    {
                        iAircraftType = value;
                    }                    
                }
            }
            public string AircraftRoute
            {
                get
                {
                    if (iAircraftRoute == SquawkCodeDatabaseDef.KUnknownData)
                    {
                        return string.Empty;
                    }
                    return iAircraftRoute;
                }
                set { iAircraftRoute = value; }
            }
            public float VerticalVelocity
            {
                get { return iVerticalVelocity; }
                set { iVerticalVelocity = value; }
            }
            public int CountryCode
            {
                get { return iCountryCode; }
                set { iCountryCode = value; }
            }
            public float Heading
            {
                get { return iHeading; }
                set { iHeading = value; }
            }
            public float GroundSpeed
            {
                get { return iGroundSpeed; }
                set { iGroundSpeed = value; }
            }
            public DateTime DetectionDateTime
            {
                get { return iDetectionDateTime; }
                set { iDetectionDateTime = value; }
            }            
            public float Gradient
            {
                get { return iGradient; }
                set { iGradient = value; }
            }
            /// <summary>
            /// Instance form of GradientString, using this flight's stored gradient and current
            /// altitude.
            /// </summary>
            public string GradientStrg
            {
                get
                {
                    float altitude = iCurrentAltitude / KMetresToFeet;
                    string returnString;
                    if (iGradient > KDescendingGradientThreshold)
                    {
                        if (altitude < 5000)
                        {
                            returnString = "Landing";
                        }
                        else
                        {
                            returnString = "Descending";
                        }                    
                    }
                    else if (iGradient < KAscendingGradientThreshold)
                    {
                        if (altitude < 5000)
                        {
                            returnString = "Take-off";
                        }
                        else
                        {
                            returnString = "Ascending";
                        }                    
                    }
                    else
                    {
                        returnString = "Level";
                    }
                    return returnString;
                }
            }
            public float AverageAltitude
            {
                get { return iAverageAltitude; }
                set { iAverageAltitude = value; }
            }
            public float CurrentAltitude
            {
                get { return iCurrentAltitude; }
                set { iCurrentAltitude = value; }
            }
            public bool Extrude
            {
                get { return iExtrude; }
                set { iExtrude = value; }
            }
            public bool SaveFlight 
            {
                get { return iSaveFlight;}
                set { iSaveFlight = value;}
            }
            public FlightPathColour FlightPathColor
            {
                get { return iFlightPathColour; }
                set { iFlightPathColour = value; }
            }
            public byte ColourIndex
            {
                get { return iColourIndex; }
                set { iColourIndex = value; }
            }
            public List<KMLCoordinate> Coordinates
            {
                get { return iCoordinates; }
                set { iCoordinates = value;}
            }
            #endregion KMLFlight
            #region KMLFlight_private
            /// <summary>
            /// The Conditional attribute drops every call to this method unless the calling code is
            /// built with DEBUG defined; when it does run, it appends a timestamped line to
            /// Debugit.txt beside the executable.
            /// </summary>
            [Conditional("DEBUG")]
            private void DebugIt(string debugString)
            {
                string debugitFile;
                debugitFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";
                StreamWriter wr = new StreamWriter(debugitFile, true);
                wr.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
                wr.Close();
            }
            #endregion KMLFlight_private
        }
        /// <summary>
        /// One position sample: longitude, latitude, altitude in stored units and the local time of
        /// recording, all set only by the constructor and exposed read-only.
        /// </summary>
        [Serializable()]
        public class KMLCoordinate
        {
            private float iLongitude;
            private float iLatitude;
            private float iAltitude;
            private DateTime iDateTime = new DateTime();
            #region KMLCoordinate
            public KMLCoordinate(float longitude, float latitude,
                                 float altitude, DateTime time)
            {
                iLongitude = longitude;
                iLatitude = latitude;
                iAltitude = altitude;
                iDateTime = time;
            }
            #region Properties
            public float Longitude
            {
                get { return iLongitude; }
            }
            public float Latitude
            {
                get { return iLatitude; }
            }
            public float Altitude
            {
                get { return iAltitude; }
            }
            public DateTime Time
            {
                get { return iDateTime; }
            }
            #endregion Properties
            #endregion KMLCoordinate
        }

        #region GoogleEarthKML
        /// <summary>
        /// Prepares the GoogleEarth directory, builds the three output paths, deletes any existing
        /// watch and live data files, and writes the offline overlay into the broadcast file so
        /// anything linked to it shows the offline message until MakeLiveFile runs.
        /// </summary>
        public GoogleEarthKML()
        {
            try
            {
                System.IO.Directory.CreateDirectory(KGoogleEarthOutputDir);
            }
            catch (Exception ex)
            {
                // A failure is only reported; construction carries on, and the later file writes
                // show their own error messages.
                MessageBox.Show("Can not create directory GoogleEarth, error: " +
                                ex.Message);
            }

            iOutputKMLFile = KGoogleEarthOutputDir +
                             Path.DirectorySeparatorChar + KBroadcastFlightsFile;
            iWatchLiveFlightsKMLFile = KGoogleEarthOutputDir +
                                      Path.DirectorySeparatorChar +
                                      KWatchLiveFlightsFile;     
            iFlightDataKMLFile = KGoogleEarthOutputDir +
                                 Path.DirectorySeparatorChar +
                                 KNewLiveUpdateFile;
            File.Delete(iWatchLiveFlightsKMLFile);
            File.Delete(iFlightDataKMLFile);
            CreateServiceOfflineKMLFile(iOutputKMLFile);
        }
        /// <summary>
        /// Finalizer: returns the link targets to the offline state when the object is collected.
        /// </summary>
        ~GoogleEarthKML()
        {
            StopWatchingFlights();
        }
        #region Properties
        /// <summary>
        /// Each read recomputes every flight's gradient and average altitude, then hands back the
        /// store list itself, so changes made through it act on the stored flights directly.
        /// </summary>
        public List<KMLFlight> KMLFlights
        {
            get
            {
                CalculateFlightGradientsAndAvAltitudes();
                return iKMLFlights;
            }            
        }

        /// <summary>
        /// Matches each stored flight against the selection by both Mode S code and flight number
        /// and copies that entry's SaveFlight; stored flights with no match are deselected, and
        /// selection entries that match nothing are ignored.
        /// </summary>
        public void SetFlightsToOutput(List<KMLFlight> flightsSelected)
        {
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                bool flightFound = false;
                for (int j = 0; j < flightsSelected.Count; j++)
                {
                    if ((iKMLFlights[i].ModeS == flightsSelected[j].ModeS) &&
                        (iKMLFlights[i].FlightNumber == flightsSelected[j].FlightNumber))
                    {
                        flightFound = true;
                        iKMLFlights[i].SaveFlight = flightsSelected[j].SaveFlight;
                        break;
                    }
                }
                if (!flightFound)
                {
                    iKMLFlights[i].SaveFlight = false;
                }
            }
        }
        public GoogleEarthKMLDialog.DisplayOptions DisplaySettings
        {
            get { return iDisplayOptions; }
            set { iDisplayOptions = value; }
        }
        public int[] BlueShades
        {
            get { return iBlueShades; }
            set { iBlueShades = value; }
        }
        public int[] GreenShades
        {
            get { return iGreenShades; }
            set { iGreenShades = value; }
        }
        public int[] RedShades
        {
            get { return iRedShades; }
            set { iRedShades = value; }
        }

        public byte FlightPathWidth
        {
            get { return iFlightPathWidth; }
            set { iFlightPathWidth = value; }
        }
        public bool ShowArrowsOnStaticFile
        {
            get { return iShowArrowsOnStaticFile; }
            set { iShowArrowsOnStaticFile = value; }
        }
        public GoogleEarthKML.LabelPosition FlightLabelPosition
        {
            get { return iFlightLabelPosition; }
            set { iFlightLabelPosition = value; }
        }
        public string CountrySelectedForVORs
        {
            get { return iCountrySelectedForVORs; }
            set { iCountrySelectedForVORs = value; }
        }
        public string CountrySelectedForSigPoints
        {
            get { return iCountrySelectedForSigPoints; }
            set { iCountrySelectedForSigPoints = value; }
        }
        public int TransitionAltitude
        {
            get { return iTransitionAltitude; }
            set { iTransitionAltitude = value; }
        }
        public float FlightLabelFontSize
        {
            get { return iFlightLabelFontSize; }
            set { iFlightLabelFontSize = value; }
        }
        public bool ShowHomeLocation
        {
            get { return iShowHomeLocation; }
            set { iShowHomeLocation = value; }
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
        #endregion Properties
        #region Methods
        /// <summary>
        /// Renames the first flight with this Mode S code; an unknown code is ignored and no flight
        /// is created.
        /// </summary>
        public void AddFlightNumber(string modeS, string flightNumber)
        {
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                if (modeS == iKMLFlights[i].ModeS)
                {
                    iKMLFlights[i].FlightNumber = flightNumber;
                    break;
                }
            }
        }
        /// <summary>
        /// Finds or creates the flight for aircraftDef.ModeS, sets its CurrentAltitude and returns
        /// its list index for AddCoordinate; the modeS argument is only used as the key of a new
        /// flight without a flight number. Text that does not parse as an integer gives altitude 0.
        /// </summary>
        public int AddAltitude(SquawkCodeDatabaseDef aircraftDef, string modeS,
                               string altitudeText)
        {            
            float altitude = 0.0f;
            try
            {
                altitude = Int32.Parse(altitudeText);
            }
            catch { }
            // From here the value is in stored units, e.g. text "35000" becomes 10668.
            altitude *= KMetresToFeet;

            // Count serves as the not-found marker, replaced by the new flight's index below.
            int flightIndex = iKMLFlights.Count;
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                if (aircraftDef.ModeS == iKMLFlights[i].ModeS)
                {
                    flightIndex = i;
                    break;
                }
            }
            if (flightIndex == iKMLFlights.Count)
            {
                flightIndex = AddNewKMLFlight(aircraftDef, modeS);
            }
			// Spike filter, only once the flight has two samples: compares the new altitude with
			// the last recorded coordinate's altitude, not with CurrentAltitude, and measures the
			// time since that coordinate.
			if ((iKMLFlights[flightIndex].Coordinates != null) &&
				(iKMLFlights[flightIndex].Coordinates.Count >= 2))
			{
				int prevLastCoordPos = iKMLFlights[flightIndex].Coordinates.Count - 1;
				float prevLastAlt = iKMLFlights[flightIndex].Coordinates[prevLastCoordPos].Altitude;
                DateTime prevLastTime = iKMLFlights[flightIndex].Coordinates[prevLastCoordPos].Time;

                float altChangeUpdate =  (float)Math.Abs(prevLastAlt - altitude);
                TimeSpan ts = DateTime.Now.Subtract(prevLastTime);
				float climbRateUpdate = 0.0f;
                // Within one second of the last sample the rate stays 0, so the new altitude is
                // always accepted.
                if (ts.TotalSeconds > 1.0)
                {
                    climbRateUpdate = altChangeUpdate / (float)ts.TotalSeconds;
                } 
                                 		
				// Example: last sample 3000 recorded 10 s ago, new reading 4000: change 1000, rate
				// 100 per second, above 80, so the altitude stays 3000. A change of 500 over the
				// same 10 s (rate 50) is accepted.
				if ((altChangeUpdate > 0.1f) &&
				    (climbRateUpdate > 80.0f))
				{
					//Just use previous alt, to prevent very fast climb display bugs
					altitude = prevLastAlt;
				}
			}
			// The filtered value becomes CurrentAltitude, which AddCoordinate then stores in the
			// new coordinate.
			iKMLFlights[flightIndex].CurrentAltitude = altitude;

            return flightIndex;          
        }
        /// <summary>
        /// Records one position report: empty or zero-zero positions are dropped; otherwise the
        /// altitude goes through AddAltitude, empty descriptive fields are filled, the latest
        /// speed, heading, route and type are copied, and a sample stamped with the current time is
        /// appended.
        /// </summary>
        public void AddCoordinate(SquawkCodeDatabaseDef aircraftDef, string modeS,
                                  string longitudeText,
                                  string latitudeText, string altitudeText)
        {
            // Returning before AddAltitude means no flight is created or updated for a report
            // without a position.
            if ((longitudeText.Length == 0) || (latitudeText.Length == 0))
            {
                return;
            }

            float longitude = 0;
            try
            {
                // Parsed with the program's US number culture so "." works as the decimal
                // separator whatever the local culture; unparsable text leaves 0.
                longitude = float.Parse(longitudeText, SquawkForm.iUSNumberCulture);
            }
            catch { }
            float latitude = 0;
            try
            {
                latitude = float.Parse(latitudeText, SquawkForm.iUSNumberCulture);
            }
            catch { }

            // A position within 0.0001 of 0,0 on both axes counts as no position; this also covers
            // both parses failing.
            if ((Math.Abs(latitude) <= 0.0001f) &&
                (Math.Abs(longitude) <= 0.0001f))
            {
                return;
            }

            // AddAltitude must run first: it creates the flight when needed and provides both the
            // index and the filtered CurrentAltitude used below.
            int flightIndex = AddAltitude(aircraftDef, modeS, altitudeText);

            // These steps only copy into fields that are still empty; the assignments after the
            // new coordinate then take route, country code and type from the record again.
            if ((iKMLFlights[flightIndex].AircraftRegistration.Length == 0) &&
                (aircraftDef.AircraftRegistration.Length > 0))
            {
                iKMLFlights[flightIndex].AircraftRegistration =
                    aircraftDef.AircraftRegistration;
            }
            if ((iKMLFlights[flightIndex].AircraftType.Length == 0) &&
                (aircraftDef.AircraftType.Length > 0))
            {
                iKMLFlights[flightIndex].AircraftType =
                    aircraftDef.AircraftType;
            }
            if ((iKMLFlights[flightIndex].AircraftRoute.Length == 0) &&
                (aircraftDef.AircraftRoute.Length > 0))
            {
                iKMLFlights[flightIndex].AircraftRoute =
                    aircraftDef.AircraftRoute;
            }
            if ((iKMLFlights[flightIndex].CountryCode >= 0) &&
                (aircraftDef.CountryCode >= 0))
            {
                iKMLFlights[flightIndex].CountryCode =
                    aircraftDef.CountryCode;
            }
            // The coordinate uses CurrentAltitude rather than the raw text, so a rejected spike is
            // recorded at the previous altitude.
            KMLCoordinate kmlCoordinate =
                new KMLCoordinate(longitude, latitude,
                    iKMLFlights[flightIndex].CurrentAltitude, DateTime.Now);
            iKMLFlights[flightIndex].VerticalVelocity =
                aircraftDef.VerticalVelocity;
            iKMLFlights[flightIndex].Heading = aircraftDef.Heading;
            // Route and country code are replaced by the record's values on every report; type
            // goes through its setter, which keeps the old value when the new one is empty.
            iKMLFlights[flightIndex].AircraftRoute =
                aircraftDef.AircraftRoute;
            iKMLFlights[flightIndex].CountryCode = aircraftDef.CountryCode;
            iKMLFlights[flightIndex].AircraftType = aircraftDef.AircraftType;
            iKMLFlights[flightIndex].GroundSpeed = aircraftDef.GroundSpeed;
            iKMLFlights[flightIndex].Coordinates.Add(kmlCoordinate);
        }
        private WebHosting.WebService iWebServiceInUse;
        public WebHosting.WebService WebServiceInUse
        {
            get { return iWebServiceInUse; }
            set { iWebServiceInUse = value; }
        }
        private bool iRememberWebService;
        public bool RememberWebService
        {
            get { return iRememberWebService; }
            set { iRememberWebService = value; }
        }
        private int iDataUpdateFrequency = 5;
        public int DataUpdateFrequency
        {
            get { return iDataUpdateFrequency; }
            set { iDataUpdateFrequency = value; }
        }
        /// <summary>
        /// When the list has reached the cap, the flight with the earliest DetectionDateTime is
        /// removed first. The search starts from the current time, so if no stamp is earlier than
        /// now, index 0 is removed.
        /// </summary>
        private int AddNewKMLFlight(SquawkCodeDatabaseDef aircraftDef,
                                    string modeS)
        {
            if (iKMLFlights.Count >= KMaxFlightsToHold)
            {
                DateTime smallestDateTime = DateTime.Now;                
                int indexForOldestFlight = 0;
                int index;
                for (index = 0; index < iKMLFlights.Count; index++)
                {
                    if (0 > DateTime.Compare(iKMLFlights[index].DetectionDateTime,
                                             smallestDateTime))
                    {
                        smallestDateTime = iKMLFlights[index].DetectionDateTime;
                        indexForOldestFlight = index;
                    }
                }
                iKMLFlights.RemoveAt(indexForOldestFlight);
            }

            // Flights are keyed by the record's flight number when it has one, otherwise by the
            // Mode S code passed in; AddFlightNumber can rename the flight later.
            string key = aircraftDef.FlightNumber;
            if (aircraftDef.FlightNumber.Length == 0)
            {
                key = modeS;
            }
            KMLFlight kmlFlight = new KMLFlight(key, aircraftDef);
            // The constructor leaves Coordinates null, so the list is created here before the
            // flight joins the store.
            kmlFlight.Coordinates = new List<KMLCoordinate>();
            iKMLFlights.Add(kmlFlight);
            // The new flight is always last, so its index is Count - 1.
            return iKMLFlights.Count - 1;
        }
        /// <summary>
        /// Rewrites the live data file from scratch. vapourTrailTime limits each trail to samples
        /// at most that many seconds old, 0 keeping all; with liveFlightTimeout set, flights whose
        /// last sample is older than liveFlightTimeoutTime seconds are left out. Countries and
        /// display options come from the arguments, not from the fields the saved-file methods use.
        /// </summary>
        public void MakeLiveFile(int vapourTrailTime, bool liveFlightTimeout,
                                 int liveFlightTimeoutTime,
                                 string countrySelectedForVORs,
                                 GoogleEarthKMLDialog.DisplayOptions dispOptions)
        {
            // The watch file is only written when missing: on the first call after construction
            // and after StopWatchingFlights has deleted it.
            if (!File.Exists(Path.GetFullPath(iWatchLiveFlightsKMLFile)))
            {
                CreateWatchLiveFlightsFile();
            }
            if (iOKToBroadcast)
            {
                iOKToBroadcast = CreateBroadcastFile(iOutputKMLFile);
            }
            StreamWriter wr = null;
            try
            {
                // Opened without appending, so each call replaces the previous live data; the
                // watch and broadcast links reload it every 2 seconds.
                wr = new StreamWriter(iFlightDataKMLFile, false);
            }
            catch
            {
                MessageBox.Show("Error opening file[1]: " + iFlightDataKMLFile);
                return;
            }
            if (wr == null)
            {
                MessageBox.Show("Error opening to file[2]: " + iFlightDataKMLFile);
                return;
            }
            wr.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            wr.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
            wr.WriteLine("<Document>");
            // Styles come before the placemarks that name them; the three live styles use shade 0
            // of each family and their ids are the fStyle values chosen below.
            if (iShowHomeLocation)
            {
                AddHomeLocation(ref wr);
            }
            AddLiveIconStyle(ref wr, "Red", iRedShades[0]);
            AddLiveIconStyle(ref wr, "Green", iGreenShades[0]);
            AddLiveIconStyle(ref wr, "Blue", iBlueShades[0]);

            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                // Flights without samples are skipped; otherwise the last sample gives both the
                // age used by the timeout and the icon position.
                int indexOfLastCoordinate = iKMLFlights[i].Coordinates.Count - 1;
                if (indexOfLastCoordinate >= 0)
                {
                    TimeSpan timeSpan;
                    DateTime now = DateTime.Now;
                    timeSpan = now.Subtract(
                        iKMLFlights[i].Coordinates[indexOfLastCoordinate].Time);
                    // Without the timeout flag every flight with samples is shown, however old its
                    // last sample.
                    if (!liveFlightTimeout ||
                        (timeSpan.TotalSeconds <= liveFlightTimeoutTime))                        
                    {
                        wr.WriteLine("<Placemark>");                       
                        string flightText = iKMLFlights[i].FlightNumber;                        
                        if ((dispOptions & GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightLevels) ==
                             GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightLevels)
                        {
                            // Rounds to the nearest whole unit after converting back, then down to
                            // a multiple of 5: stored 10668 gives 35000, above a transition
                            // altitude of 5000, so " FL350"; stored 1219.2 gives 4000, so "
                            // 4000ft".
                            int liveFlightAltitude = (int)((iKMLFlights[i].CurrentAltitude / KMetresToFeet) + 0.5f);
                            liveFlightAltitude = (liveFlightAltitude / 5) * 5;
                            if (liveFlightAltitude > iTransitionAltitude)
                            {
                                flightText += " FL" + (liveFlightAltitude / 100);
                            }
                            else
                            {
                                flightText += " " + liveFlightAltitude + "ft";
                            }
                        }
                        if (((dispOptions & GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftType) ==
                              GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftType) &&
                              (iKMLFlights[i].AircraftType.Length > 0))
                        {
                            flightText = flightText + " " + iKMLFlights[i].AircraftType;
                        }
                        if (((dispOptions & GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftReg) ==
                             GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftReg) &&
                             (iKMLFlights[i].AircraftRegistration.Length > 0))

                        {
                            flightText = flightText + " " + iKMLFlights[i].AircraftRegistration;
                        }
                        if (((dispOptions & GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftRoute) ==
                             GoogleEarthKMLDialog.DisplayOptions.ShowLiveAircraftRoute) &&
                             (iKMLFlights[i].AircraftRoute.Length > 0))
                        {
                            flightText = flightText + " " + iKMLFlights[i].AircraftRoute;
                        }
                        // SecurityElement.Escape replaces <, >, &, quotes and apostrophes with XML
                        // entities before the label text goes into the element.
                        wr.WriteLine("<name>" + SecurityElement.Escape(flightText) + "</name>");

                        // Blue means level, red climbing and green descending, the same meaning as
                        // in the static file.
                        string fStyle = "Blue";

                        // A vertical velocity greater than int.MinValue decides alone: red or
                        // green only when its magnitude exceeds 100, blue otherwise. Only a value
                        // equal to int.MinValue falls back to the altitude comparison.
                        if (iKMLFlights[i].VerticalVelocity > int.MinValue)
                        {
                            if (Math.Abs(iKMLFlights[i].VerticalVelocity) > 100)
                            {
                                // The rate is written as an XML comment inside the placemark,
                                // visible only in the file text.
                                wr.WriteLine("<!-- vr: " + iKMLFlights[i].VerticalVelocity + " -->");
                                if (iKMLFlights[i].VerticalVelocity > 0)
                                {
                                    fStyle = "Red";
                                }
                                else
                                {
                                    fStyle = "Green";
                                }
                            }
                        }
                        else if (iKMLFlights[i].Coordinates.Count >= 3)
                        {
                            // Compares the newest sample with the one two places before it; the
                            // difference must exceed KMinHeightDiffToChangeColour, e.g. 3000 now
                            // against 2950 then gives 50, enough for red.
                            int pos1 = iKMLFlights[i].Coordinates.Count - 1;
                            int pos2 = iKMLFlights[i].Coordinates.Count - 3;
                            if (Math.Abs(iKMLFlights[i].Coordinates[pos1].Altitude - 
                                iKMLFlights[i].Coordinates[pos2].Altitude) > KMinHeightDiffToChangeColour)
                            {
                                if (iKMLFlights[i].Coordinates[pos1].Altitude >
                                    iKMLFlights[i].Coordinates[pos2].Altitude)
                                {
                                    fStyle = "Red";
                                }
                                if (iKMLFlights[i].Coordinates[pos1].Altitude <
                                    iKMLFlights[i].Coordinates[pos2].Altitude)
                                {
                                    fStyle = "Green";
                                }
                            }
                        }
                        wr.WriteLine("<styleUrl>#" + fStyle + "</styleUrl>");
                        // MultiGeometry is opened and closed under the same flag, so the icon
                        // point and the trail share one placemark only when paths are shown.
                        if ((dispOptions & GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths) ==
                            GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths)
                        {
                            wr.WriteLine("<MultiGeometry>");
                        }
                        wr.WriteLine("<Point>");
                        wr.WriteLine("<altitudeMode>absolute</altitudeMode>");
                        wr.WriteLine("<coordinates>" +
                            iKMLFlights[i].Coordinates[indexOfLastCoordinate].Longitude.ToString(SquawkForm.iUSNumberCulture) +
                                          ","  +
                            iKMLFlights[i].Coordinates[indexOfLastCoordinate].Latitude.ToString(SquawkForm.iUSNumberCulture) +
                                          ","  +
                            iKMLFlights[i].Coordinates[indexOfLastCoordinate].Altitude.ToString(SquawkForm.iUSNumberCulture) +
                                         "</coordinates>");
                        wr.WriteLine("</Point>");

                        if ((dispOptions & GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths) ==
                            GoogleEarthKMLDialog.DisplayOptions.ShowLiveFlightPaths)
                        {
                            wr.WriteLine("<LineString>");
                            wr.WriteLine("<altitudeMode>absolute</altitudeMode>");
                            wr.WriteLine("<coordinates>");
                            // Old samples are skipped rather than the list being cut, so with
                            // vapourTrailTime 60 only samples from the last minute appear, still
                            // in recorded order.
                            for (int j = 0; j < iKMLFlights[i].Coordinates.Count; j++)
                            {
                                bool withinTime = (vapourTrailTime == 0);
                                if (!withinTime)
                                {
                                    timeSpan =
                                      DateTime.Now.Subtract(
                                          iKMLFlights[i].Coordinates[j].Time);
                                    withinTime = (timeSpan.TotalSeconds <= vapourTrailTime);
                                }                          
                                if (withinTime)
                                {
                                    wr.WriteLine(iKMLFlights[i].Coordinates[j].Longitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                        + iKMLFlights[i].Coordinates[j].Latitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                        + iKMLFlights[i].Coordinates[j].Altitude.ToString(SquawkForm.iUSNumberCulture));
                                }
                            }
                            wr.WriteLine("</coordinates>");
                            wr.WriteLine("</LineString>");
                            wr.WriteLine("</MultiGeometry>");
                        }
                        wr.WriteLine("</Placemark>");
                    }
                }
            }
            // Both blocks test the same argument: the VOR and NDB styles are written exactly when
            // nav aid placemarks that refer to them follow.
            if (countrySelectedForVORs.Length > 0)
            {
                AddNavAidIcon(ref wr, NavAidType.VOR_DME);
                AddNavAidIcon(ref wr, NavAidType.NDB_DME);
            }
            if (countrySelectedForVORs.Length > 0)
            {
                AddNavAidsToFile(ref wr, countrySelectedForVORs, dispOptions);
            }
            wr.WriteLine("</Document>");
            wr.WriteLine("</kml>");
            wr.Close();
        }
        /// <summary>
        /// Deletes the watch file and overwrites both the broadcast file and the live data file
        /// with the offline overlay, so anything still linked to either shows the offline message
        /// instead of old flights. The next MakeLiveFile call writes the watch file again.
        /// </summary>
        public void StopWatchingFlights()
        {
            File.Delete(iWatchLiveFlightsKMLFile);
            CreateServiceOfflineKMLFile(iOutputKMLFile);
            CreateServiceOfflineKMLFile(iFlightDataKMLFile);
        }
        /// <summary>
        /// Writes a network link whose href is the bare live file name, which Google Earth resolves
        /// relative to this file's own directory, reloading it every 2 seconds.
        /// </summary>
        private void CreateWatchLiveFlightsFile()
        {
            StreamWriter wr = null;
            try
            {
                wr = new StreamWriter(iWatchLiveFlightsKMLFile, false);
            }
            catch
            {
                MessageBox.Show("Error opening file[9]: " + iWatchLiveFlightsKMLFile);
                return;
            }
            wr.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            wr.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
            wr.WriteLine("<Document>");
            wr.WriteLine("<NetworkLink>");
            wr.WriteLine("<name>SquawkBox - Google Earth output</name>");
            wr.WriteLine("<Url>");
            wr.WriteLine("<href>" + KNewLiveUpdateFile + "</href>");
            wr.WriteLine("<refreshMode>onInterval</refreshMode>");
            wr.WriteLine("<refreshInterval>2</refreshInterval>");
            wr.WriteLine("</Url>");
            wr.WriteLine("</NetworkLink>");
            wr.WriteLine("</Document>");
            wr.WriteLine("</kml>");
            wr.Close();
        }
        /// <summary>
        /// Writes the network link for remote viewers. It returns false, which stops MakeLiveFile
        /// trying again, when no local web-server directory is known, when the program is not
        /// installed under it, or when the file cannot be opened.
        /// </summary>
        private bool CreateBroadcastFile(string outputKMLFilePath)
        {
            // WebHosting may change the chosen service and the remember flag, so both are read
            // back into this object's fields.
            if (iWebHosting == null)
            {
                iWebHosting = new WebHosting(iWebServiceInUse, iRememberWebService);
                iWebServiceInUse = iWebHosting.CurrentService;
                iRememberWebService = iWebHosting.RememberWebService;
            }           
            string externalIPAddress = iWebHosting.ExternalIPAddress;
            string localHostDirectory = iWebHosting.LocalHostDirectory;
            string thisExePath = Application.StartupPath;

            // Check for override file...use it if found
            string overrideLocalHostPath = thisExePath + @"\" + KGoogleEarthOutputDir + @"\" + 
                KOverrideLocalHostFile;
            // Only the first line of the override file is used, with surrounding spaces trimmed;
            // if the file cannot be opened, the detected directory stays in use.
            if (File.Exists(overrideLocalHostPath))
            {
                StreamReader rdr = null;
                try
                {
                    rdr = new StreamReader(overrideLocalHostPath);
                }
                catch {}
                if (rdr != null)
                {
                    string overrideLine = rdr.ReadLine();
                    if (overrideLine != null)
                    {
                        localHostDirectory = overrideLine.Trim(' ');
                    }
                    rdr.Close();
                }
            }

            if (localHostDirectory.Length == 0)
            {
                return false;
            }

            // The startup path must begin with the web-server directory, and the rest becomes the
            // URL path. Example: startup path C:\web\SquawkBox under directory C:\web leaves
            // \SquawkBox, which becomes /SquawkBox and gives an href ending
            // /SquawkBox/GoogleEarth/~temp.kml.
            int foundLocalHostAt = thisExePath.IndexOf(localHostDirectory);
            if (foundLocalHostAt == 0)
            {
                thisExePath = thisExePath.Substring(localHostDirectory.Length);
            }
            else
            {
                MessageBox.Show("This software does appear to have been installed under" + "\n" +
                    "the appropriate LocalHost directory. Broadcasting of flights" + "\n" +
                    "will not be possible." + "\n\n" +
                    "SquawkBox was expected to be found under the" + "\n" +
                    "detected LocalHost directory of" + "\n" + "\"" + 
                    localHostDirectory + "\"         ", "ERROR", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return false;
            }
            StreamWriter wr = null;
            try
            {
                wr = new StreamWriter(outputKMLFilePath, false);
            }
            catch
            {
                MessageBox.Show("Can write to file \"" + outputKMLFilePath + "\"."
                                + " " +
                                "Do you have this open in Google Earth at present?" +
                                "\n" + "If so, close it and try again");
                return false;
            }

            thisExePath = thisExePath.Replace('\\', '/');//as it will be used in a URL
            wr.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            wr.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
            wr.WriteLine("<Document>");
            wr.WriteLine("<NetworkLink>");
            wr.WriteLine("<Url>");
            // These comments go into the KML file itself, to guide anyone editing the link by
            // hand.
            wr.WriteLine("<!-- The Url below should start \"http://<your external IP address>\"" +
                         " and then the full path -->" +
                         " ");
            wr.WriteLine("<!-- to the " + KNewLiveUpdateFile + " file on the Google Earth directory." +
                             " The path should begin from -->");
            wr.WriteLine("<!-- the subdirectory in your localhost directory where SquawkBox is installed. -->");
            wr.WriteLine("<!-- If it doesn't you can create a file called \"" +
                 KOverrideLocalHostFile + "\" just -->");
            wr.WriteLine("<!-- containing the path to your LocalHost to override this software automation. -->");

            wr.WriteLine("<href>http://" + externalIPAddress +
                         thisExePath + "/" +
                         KGoogleEarthOutputDir + "/" +
                         KNewLiveUpdateFile + "</href>");
            wr.WriteLine("<refreshMode>onInterval</refreshMode>");
            wr.WriteLine("<refreshInterval>2</refreshInterval>");
            wr.WriteLine("</Url>");
            wr.WriteLine("</NetworkLink>");
            wr.WriteLine("</Document>");
            wr.WriteLine("</kml>");
            wr.Close();
            return true;
        }
        /// <summary>
        /// Overwrites the target with a screen overlay centred in the view, showing
        /// Offline_message.png at 227 by 72 pixels; the image href is relative, so it is looked up
        /// beside the written file.
        /// </summary>
        private void CreateServiceOfflineKMLFile(string outputKMLFilePath)
        {
            StreamWriter wr = null;
            try
            {
                wr = new StreamWriter(outputKMLFilePath, false);
            }
            catch
            {
                MessageBox.Show("Error opening file[65]: " + outputKMLFilePath);
                return;
            }
            wr.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            wr.WriteLine("<!-- This file is intended to be displayed when your Google Earth broadcasting service is offline -->");
            wr.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
            wr.WriteLine("<ScreenOverlay>");
            wr.WriteLine("<name>Center</name>");
            wr.WriteLine("<color>ffffffff</color>");
            wr.WriteLine("<visibility>1</visibility>");
            wr.WriteLine("<Icon>");
            wr.WriteLine("<href>Offline_message.png</href>");
            wr.WriteLine("</Icon>");
            wr.WriteLine("<overlayXY x=\"0.5\" y=\"0.5\" xunits=\"fraction\" yunits=\"fraction\"/>");
            wr.WriteLine("<screenXY x=\"0.5\" y=\"0.5\" xunits=\"fraction\" yunits=\"fraction\"/>");
            wr.WriteLine("<size x=\"227\" y=\"72\" xunits=\"pixel\" yunits=\"pixel\"/>");
            wr.WriteLine("</ScreenOverlay>");
            wr.WriteLine("</kml>");
            wr.Close();
        }
        /// <summary>
        /// Writes one live style: the icon and the trail line share the colour, the line width
        /// comes from FlightPathWidth, and a LabelStyle is added only for a non-default label
        /// scale.
        /// </summary>
        private void AddLiveIconStyle(ref StreamWriter wr, string styleName,
                                      int colourCode)
        {
            wr.WriteLine("<Style id=\"" + styleName + "\">");
            wr.WriteLine("<IconStyle>");
            wr.WriteLine("<color>" + colourCode.ToString("X")
                                              + "</color>");
            wr.WriteLine("<scale>0.65</scale>");
            wr.WriteLine("<Icon>");
            wr.WriteLine("<href>http://icons.flightmaps.example/plane.png</href>");
            wr.WriteLine("</Icon>");
            wr.WriteLine("</IconStyle>");
            wr.WriteLine("<LineStyle>");
            wr.WriteLine("<color>" + colourCode.ToString("X") +
                                     "</color>");
            wr.WriteLine("<width>" + iFlightPathWidth + "</width>");
            wr.WriteLine("</LineStyle>");
            if (iFlightLabelFontSize != 1.0f)
            {
                wr.WriteLine("<LabelStyle>");
                wr.WriteLine("<scale>" + iFlightLabelFontSize.ToString(SquawkForm.iUSNumberCulture) + "</scale>");
                wr.WriteLine("</LabelStyle>");
            }
            wr.WriteLine("</Style>");
        }
        /// <summary>
        /// Writes GoogleEarth\&lt;name&gt;.kml with every saved flight that has samples.
        /// CreateKMLHeader runs first because it classifies and colours the flights and writes the
        /// styles FlightStyleName refers to. Each flight becomes one placemark with a label point,
        /// an optional direction arrow and the full path line; nav aids and significant points
        /// follow when countries are selected.
        /// </summary>
        public void CreateKMLFiles(string filenameForSavingData)
        {
            StreamWriter wr = null;
            // Unlike the nested KMLFlight.DebugIt, the method called here carries no Conditional
            // attribute, so these trace lines are appended to Debugit.txt in every build.
            DebugIt( "CreateKMLHeader");
            if (!CreateKMLHeader(KMLFileType.Static, filenameForSavingData, out wr,
                                "Saved Flight Paths"))
            {
                return;
            }
            DebugIt("Output flights");
            
            for (int i=0; i < iKMLFlights.Count; i++)
            {
                // Unselected flights, and selected ones without samples, produce nothing; the
                // label code below indexes a sample, so the sample check is needed.
                if (iKMLFlights[i].SaveFlight && iKMLFlights[i].Coordinates.Count != 0)
                {
                    int extrudeFlag;
                    extrudeFlag = (iKMLFlights[i].Extrude) ? 1 : 0;
                    wr.WriteLine(string.Empty);
                    wr.WriteLine("  <Placemark>");
                    int averageAltitude =
                        (int) ((iKMLFlights[i].AverageAltitude / KMetresToFeet));
                    int currentAltitude =
                        (int) ((iKMLFlights[i].CurrentAltitude / KMetresToFeet));
                    string flightText = iKMLFlights[i].FlightNumber;
                    DebugIt("Output flight:" + flightText);
                    if (((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowAircraftType) ==
                             GoogleEarthKMLDialog.DisplayOptions.ShowAircraftType) &&
                             (iKMLFlights[i].AircraftType.Length > 0))
                    {
                        flightText = flightText + " " + iKMLFlights[i].AircraftType;
                    }
                    if (((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowAircraftReg) ==
                         GoogleEarthKMLDialog.DisplayOptions.ShowAircraftReg) &&
                         (iKMLFlights[i].AircraftRegistration.Length > 0))

                    {
                        flightText = flightText + " " + iKMLFlights[i].AircraftRegistration;
                    }                    
                    if (((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowAircraftRoute) ==
                         GoogleEarthKMLDialog.DisplayOptions.ShowAircraftRoute) &&
                         (iKMLFlights[i].AircraftRoute.Length > 0))

                    {
                        flightText = flightText + " " + iKMLFlights[i].AircraftRoute;
                    }                    
                    wr.WriteLine("     <name>" + SecurityElement.Escape(flightText) + "</name>");
                    // The same id CreateKMLHeader used when it wrote this flight's style, e.g.
                    // Green02.
                    wr.WriteLine("     <styleUrl>#" + FlightStyleName(i) + "</styleUrl>");
                    wr.WriteLine("     <MultiGeometry>");

                    wr.WriteLine("        <Point>");
                    // Extrude asks Google Earth to draw a line from the geometry down to the
                    // ground; the same flag is applied to the arrow and the path line below.
                    if (extrudeFlag > 0)
                    {
                        wr.WriteLine("        <extrude>1</extrude>");
                    }
                    wr.WriteLine("        <altitudeMode>absolute</altitudeMode>");
			        wr.WriteLine("        <coordinates>");
                    // The label sits at the middle sample, or for AtMostRecentPosition at the
                    // second-to-last, so the arrow can point from it to the last: with 7 samples
                    // that is index 3 or 5; with 1 sample both give 0.
                    int index = iKMLFlights[i].Coordinates.Count / 2;
                    if (iFlightLabelPosition == GoogleEarthKML.LabelPosition.AtMostRecentPosition)
                    {
                        if (iKMLFlights[i].Coordinates.Count > 1)
                        {
                            index = iKMLFlights[i].Coordinates.Count - 2;
                        }
                        else
                        {
                            index = iKMLFlights[i].Coordinates.Count - 1;
                            if (index < 0)
                            {
                                index = 0;
                            }
                        }
                    }
                    DebugIt("No. coords:" + iKMLFlights[i].Coordinates.Count +
                        " nearest:" + index);
                    // Raised above the path so the label does not sit on the line: by 700 for
                    // plain paths, by KLabelToArrowAltSeparation for extruded ones.
                    float labelAltitude = iKMLFlights[i].Coordinates[index].Altitude;
                    if (!iKMLFlights[i].Extrude)
                    {
                        labelAltitude += 700.0f;
                    }
                    else
                    {
                        labelAltitude += KLabelToArrowAltSeparation;
                    }
			        wr.WriteLine("            " +
                                iKMLFlights[i].Coordinates[index].Longitude.ToString(SquawkForm.iUSNumberCulture)
                                              + "," +
                                 iKMLFlights[i].Coordinates[index].Latitude.ToString(SquawkForm.iUSNumberCulture)
                                              + "," +
				                labelAltitude.ToString(SquawkForm.iUSNumberCulture));

                    wr.WriteLine("        </coordinates>");
			        wr.WriteLine("        </Point>");
                    wr.WriteLine(string.Empty);
                    #region Direction_arrow
                    // The test inside reads only AverageAltitude, so the flag ends up true when
                    // the flight has at least one sample and its AverageAltitude exceeds 1800.
                    // AverageAltitude is only refreshed by the KMLFlights getter, so it holds
                    // whatever that getter last computed.
                    bool okToShowDirectionArrow = false;
                    for (int j=0; j < iKMLFlights[i].Coordinates.Count; j++)
                    {
                        if (iKMLFlights[i].AverageAltitude > 1800)
                        {
                            okToShowDirectionArrow = true;
                            break;
                        }
                    }                    
                    // An arrow needs a following sample to point at, and extruded flights never
                    // get one.
                    if ((index + 1 >= iKMLFlights[i].Coordinates.Count) ||
                        iKMLFlights[i].Extrude)
                    {
                        okToShowDirectionArrow = false;
                    }
                    if (okToShowDirectionArrow && iShowArrowsOnStaticFile)
                    {
                        float prevAlt = iKMLFlights[i].Coordinates[index].Altitude;
                        float prevLat = iKMLFlights[i].Coordinates[index].Latitude;
                        float prevLong = iKMLFlights[i].Coordinates[index].Longitude;
                        float nextAlt = iKMLFlights[i].Coordinates[index + 1].Altitude;
                        float nextLat = iKMLFlights[i].Coordinates[index + 1].Latitude;
                        float nextLong = iKMLFlights[i].Coordinates[index + 1].Longitude;
                        double altDelta = nextAlt - prevAlt;
                        double latDelta = nextLat - prevLat;
                        double longDelta = nextLong - prevLong;
                        // Horizontal length of the step in degrees; altitude is left out, so the
                        // scaling fixes only the ground length.
                        double direcArrowLength =
                            Math.Sqrt(latDelta * latDelta +
                                      longDelta * longDelta);
                        // Samples at the same spot are skipped to avoid dividing by almost zero,
                        // and no arrow is written for them.
                        if (direcArrowLength > 0.000001)
                        {
                            // Example: a step of 0.01 degrees east gives factor 2, so the arrow is
                            // 0.02 long and the altitude change is doubled too. In the middle
                            // position the arrow starts at the label sample and its tip lands 0.02
                            // east of it; for AtMostRecentPosition the base moves to 0.02 west of
                            // the later sample, so the tip lands exactly on it.
                            double arrowFactor = KOptimumArrowLength /
                                                         direcArrowLength;
                            altDelta *= arrowFactor;
                            latDelta *= arrowFactor;
                            longDelta *= arrowFactor;
                            if (iFlightLabelPosition == GoogleEarthKML.LabelPosition.AtMostRecentPosition)
                            {
                                prevLat = (float)(nextLat - latDelta); 
                                prevLong = (float)(nextLong - longDelta);
                            }
                            // The ring is a triangle: a vertical base edge from 450 above to 450
                            // below the base altitude, a tip at the scaled step, and a repeat of
                            // the first vertex, because a KML LinearRing must end where it starts.
                            wr.WriteLine("        <Polygon>");
                            if (extrudeFlag > 0)
                            {
                                wr.WriteLine("          <extrude>" + extrudeFlag + "</extrude>");
                            }
                            wr.WriteLine("          <altitudeMode>absolute</altitudeMode>");
                            wr.WriteLine("          <outerBoundaryIs>");
                            wr.WriteLine("          <LinearRing>");
                            wr.WriteLine("            <coordinates>");
                            wr.WriteLine("            " +
                                prevLong.ToString(SquawkForm.iUSNumberCulture) + "," +
                                prevLat.ToString(SquawkForm.iUSNumberCulture) + "," +
                                (prevAlt + KDirectionArrowAltFromLine).ToString(SquawkForm.iUSNumberCulture));
                            wr.WriteLine("            " +
                                prevLong.ToString(SquawkForm.iUSNumberCulture) + "," +
                                prevLat.ToString(SquawkForm.iUSNumberCulture) + "," +
                                (prevAlt - KDirectionArrowAltFromLine).ToString(SquawkForm.iUSNumberCulture));
                            wr.WriteLine("            " +
                                ((float)(prevLong + longDelta)).ToString(SquawkForm.iUSNumberCulture) + "," +
                                ((float)(prevLat + latDelta)).ToString(SquawkForm.iUSNumberCulture) + "," +
                                ((float)(prevAlt + altDelta)).ToString(SquawkForm.iUSNumberCulture));
                            wr.WriteLine("            " +
                                prevLong.ToString(SquawkForm.iUSNumberCulture) + "," +
                                prevLat.ToString(SquawkForm.iUSNumberCulture) + "," +
                                (prevAlt + KDirectionArrowAltFromLine).ToString(SquawkForm.iUSNumberCulture));
                            wr.WriteLine("            </coordinates>");
                            wr.WriteLine("          </LinearRing>");
                            wr.WriteLine("          </outerBoundaryIs>");
                            wr.WriteLine("        </Polygon>");
                        }
                    }
                    #endregion Direction_arrow
                    // The path line lists every sample in recorded order, with no age filter.
                    wr.WriteLine("        <LineString>");
                    if (extrudeFlag > 0)
                    {
                        wr.WriteLine("        <extrude>" + extrudeFlag + "</extrude>");
                    }
                    wr.WriteLine("        <altitudeMode>absolute</altitudeMode>");
			        wr.WriteLine("        <coordinates>");
                    for (int j=0; j < iKMLFlights[i].Coordinates.Count; j++)
                    {
                        wr.WriteLine("           " +
                            iKMLFlights[i].Coordinates[j].Longitude.ToString(SquawkForm.iUSNumberCulture)
                                          + "," + iKMLFlights[i].Coordinates[j].Latitude.ToString(SquawkForm.iUSNumberCulture)
                                          + "," + iKMLFlights[i].Coordinates[j].Altitude.ToString(SquawkForm.iUSNumberCulture));
                    }
			        wr.WriteLine("       </coordinates>");
			        wr.WriteLine("       </LineString>");
                    wr.WriteLine("     </MultiGeometry>");
                    wr.WriteLine("  </Placemark>");
                }
            }
            
            DebugIt("KML, added flights");
            // These use the fields set through the properties, not the arguments MakeLiveFile
            // receives.
            if (iCountrySelectedForVORs.Length > 0)
            {
                AddNavAidsToFile(ref wr, iCountrySelectedForVORs, iDisplayOptions);
            }
            if (iCountrySelectedForSigPoints.Length > 0)
            {
                AddSigPointsToFile(ref wr);
            }

            wr.WriteLine("  </Document>");            
            wr.WriteLine("</kml>");
            wr.Close();
        }
        /// <summary>
        /// Writes an animated file in which each saved flight's icon moves between samples in
        /// frames, each frame a placemark with its own TimeSpan. Its styles are the fixed Blue00 to
        /// Red05 set that CreateKMLHeader writes for movie files.
        /// </summary>
        public void CreateKMLMovie(string filenameForSavingData)
        {
            StreamWriter wr = null;
            if (!CreateKMLHeader(KMLFileType.Movie, filenameForSavingData, out wr,
                                "Flight Path Animation"))
            {
                return;
            }
            
            #region CallSigns_Gradients
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                if (iKMLFlights[i].SaveFlight)
                {
                    for (int j = 0; j < iKMLFlights[i].Coordinates.Count; j++)
                    {
                        DateTime time = iKMLFlights[i].Coordinates[j].Time;
                        float longitude = iKMLFlights[i].Coordinates[j].Longitude;
                        float latitude = iKMLFlights[i].Coordinates[j].Latitude;
                        float altitude = iKMLFlights[i].Coordinates[j].Altitude;
                        int count = 2;
                        float dLongitude = 0;
                        float dLatitude = 0;
                        float dAltitude = 0;
                        // Milliseconds are stripped so that whole-second differences drive the
                        // frame count and the timestamps print whole seconds.
                        time = time.AddMilliseconds(-time.Millisecond);
                        AircraftStatus aircraftClimbing = AircraftStatus.Level;
                        // The next sample drives the interpolation; the last sample has none, so
                        // its single frame stays in place.
                        if (j + 1 < iKMLFlights[i].Coordinates.Count)
                        {
                            DateTime nextTime = iKMLFlights[i].Coordinates[j + 1].Time;
                            nextTime = nextTime.AddMilliseconds(-nextTime.Millisecond);
                            float nextLongitude = iKMLFlights[i].Coordinates[j + 1].Longitude;
                            float nextLatitude = iKMLFlights[i].Coordinates[j + 1].Latitude;
                            float nextAltitude = iKMLFlights[i].Coordinates[j + 1].Altitude;
                            TimeSpan timeSpan;
                            timeSpan = nextTime.Subtract(time);
                            // count is the whole seconds to the next sample, at least 2; the frame
                            // loop steps k by 2, giving count/2 frames rounded up, each moving
                            // 2/count of the gap. Example: 10 s apart gives 5 frames moving a
                            // fifth each; 7 s gives 4 frames of 2/7, the last at 6/7 of the way.
                            count = (int)(timeSpan.TotalSeconds + 0.000001);
                            if (count < 2)
                            {
                                count = 2;
                            }
                            float altDelta = nextAltitude - altitude;
                            // Classification uses the change to the next sample: threshold 100
                            // times KMetresToFeet (30.48 stored units), or 30 times it (9.144)
                            // when the next altitude is below 1524, so a gentler change near the
                            // ground already counts.
                            float altThreshold = 100.0f;
                            if (nextAltitude < 1524)
                            {
                                altThreshold = KDescendingGradientThreshold;//so can show early descent as e.g. arriving München
                            }
                            if (altDelta <= -(KMetresToFeet * altThreshold))
                            {
                                aircraftClimbing = AircraftStatus.Descending;                                
                            }
                            if (altDelta >= (KMetresToFeet * altThreshold))
                            {
                                aircraftClimbing = AircraftStatus.Ascending;
                            }
                            dLongitude =
                                (float)(nextLongitude - longitude) * 2 / count;
                            dLatitude =
                                (float)(nextLatitude - latitude) * 2 / count;
                            dAltitude =
                                (float)(nextAltitude - altitude) * 2 / count;
                        }
                        // A last sample keeps count 2 and zero steps, so it yields one stationary
                        // frame.
                        for (int k = 0; k < count; k += 2)
                        {
                            wr.WriteLine("<Placemark>");
                            wr.WriteLine("<TimeSpan>");
                            // Each frame spans one second, begin t and end t+1, and the next frame
                            // begins at t+2, so frames follow one another two seconds apart.
                            wr.WriteLine("<begin>"
                                         + time.Date.ToString("yyyy-MM-dd") +
                                         "T" + time.ToString("HH:mm:ss") + "Z</begin>");
                            time = time.AddSeconds(1);
                            wr.WriteLine("<end>"
                                         + time.Date.ToString("yyyy-MM-dd") +
                                         "T" + time.ToString("HH:mm:ss") + "Z</end>");
                            time = time.AddSeconds(1);
                            wr.WriteLine("</TimeSpan>");
                            string flightText = iKMLFlights[i].FlightNumber;
                            if ((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowFlightLevels) ==
                                 GoogleEarthKMLDialog.DisplayOptions.ShowFlightLevels)
                            {
                                // Same rounding as the live labels, applied to this frame's
                                // interpolated altitude.
                                int flightAltitude = (int)((altitude / KMetresToFeet) + 0.5f);
                                flightAltitude = (flightAltitude / 5) * 5;
                                if (flightAltitude > iTransitionAltitude)
                                {
                                    flightText += " FL" + (flightAltitude / 100);
                                }
                                else
                                {
                                    flightText += " " + flightAltitude + "ft";
                                }
                            }
                            if (((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowAircraftReg) ==
                                 GoogleEarthKMLDialog.DisplayOptions.ShowAircraftReg) &&
                                 (iKMLFlights[i].AircraftRegistration.Length > 0))

                            {
                                flightText = flightText + " " + iKMLFlights[i].AircraftRegistration;
                            }
                            wr.WriteLine("<name>" + SecurityElement.Escape(flightText) + "</name>");

                            // Ascending frames are red and descending green, as in the static
                            // file; the shade is the flight's list position modulo 6, so flight 8
                            // uses shade 02 and flights six places apart share a shade.
                            string fStyle = "Blue";
                            if (aircraftClimbing == AircraftStatus.Descending)                                
                            {
                                fStyle = "Green";
                            }
                            if (aircraftClimbing == AircraftStatus.Ascending)
                            {
                                fStyle = "Red"; 
                            }
                            int fNumColour = i % KNoOfColoursShadesToUse;
                            wr.WriteLine("<styleUrl>#" + fStyle + fNumColour.ToString("00") + "</styleUrl>");
                            if ((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowFlightPaths) ==
                                GoogleEarthKMLDialog.DisplayOptions.ShowFlightPaths)
                            {
                                wr.WriteLine("<MultiGeometry>");
                            }
                            wr.WriteLine("<Point>");
                            wr.WriteLine("<altitudeMode>absolute</altitudeMode>");
                            wr.WriteLine("<coordinates>"
                                         + longitude.ToString(SquawkForm.iUSNumberCulture)
                                         + "," + latitude.ToString(SquawkForm.iUSNumberCulture)
                                         + "," + altitude.ToString(SquawkForm.iUSNumberCulture)
                                         + "</coordinates>");
                            wr.WriteLine("</Point>");

                            if ((iDisplayOptions & GoogleEarthKMLDialog.DisplayOptions.ShowFlightPaths) ==
                                GoogleEarthKMLDialog.DisplayOptions.ShowFlightPaths)
                            {
                                wr.WriteLine("<LineString>");
                                wr.WriteLine("<altitudeMode>absolute</altitudeMode>");
                                wr.WriteLine("<coordinates>");
                                // The trail runs from the first sample through the samples before
                                // j and ends at this frame's interpolated position, so it grows as
                                // the animation plays.
                                wr.WriteLine(iKMLFlights[i].Coordinates[0].Longitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                          + iKMLFlights[i].Coordinates[0].Latitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                          + iKMLFlights[i].Coordinates[0].Altitude.ToString(SquawkForm.iUSNumberCulture));
                                for (int l = 1; l < j; l++)
                                {
                                   wr.WriteLine(iKMLFlights[i].Coordinates[l].Longitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                             + iKMLFlights[i].Coordinates[l].Latitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                             + iKMLFlights[i].Coordinates[l].Altitude.ToString(SquawkForm.iUSNumberCulture));
                                }
                                wr.WriteLine(longitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                             + latitude.ToString(SquawkForm.iUSNumberCulture) + ","
                                             + altitude.ToString(SquawkForm.iUSNumberCulture));							
                                wr.WriteLine("</coordinates>");
                                wr.WriteLine("</LineString>");
                                wr.WriteLine("</MultiGeometry>");
                            }
                            wr.WriteLine("</Placemark>");
                            longitude += dLongitude;
                            latitude += dLatitude;
                            altitude += dAltitude;
                        }
                    }
                }
            }
            #endregion CallSigns_Gradients
            if (iCountrySelectedForVORs.Length > 0)
            {
                AddNavAidsToFile(ref wr, iCountrySelectedForVORs, iDisplayOptions);
            }
            if (iCountrySelectedForSigPoints.Length > 0)
            {
                AddSigPointsToFile(ref wr);
            }            
            wr.WriteLine("</Document>");
            wr.WriteLine("</kml>");
            wr.Close();
        }
        /// <summary>
        /// Builds the style id from the colour family and the two-digit shade index, e.g. Red with
        /// index 3 gives Red03; it must match the ids CreateKMLHeader writes.
        /// </summary>
        private string FlightStyleName(int flightIndex)
        {
            string flightStyleName = "White";
            switch (iKMLFlights[flightIndex].FlightPathColor)
            {
                case FlightPathColour.Blue:
                    flightStyleName = "Blue";
                    break;
                case FlightPathColour.Green:
                    flightStyleName = "Green";
                    break;
                case FlightPathColour.Red:
                    flightStyleName = "Red";
                    break;
                default:
                    flightStyleName = "White";
                    break;
            }
            flightStyleName +=
                iKMLFlights[flightIndex].ColourIndex.ToString("00");//uses leading 0s
            return flightStyleName;
        }
        /// <summary>
        /// Looks up the shade for the flight's family and index; White flights get int.MaxValue,
        /// which prints as 7FFFFFFF.
        /// </summary>
        private int FlightColour(int flightIndex)
        {
            switch (iKMLFlights[flightIndex].FlightPathColor)
            {
                case FlightPathColour.Blue:
                    return iBlueShades[iKMLFlights[flightIndex].ColourIndex];
                case FlightPathColour.Green:
                    return iGreenShades[iKMLFlights[flightIndex].ColourIndex];
                case FlightPathColour.Red:
                    return iRedShades[iKMLFlights[flightIndex].ColourIndex];
                default:
                    return int.MaxValue;
            }
        }
        /// <summary>
        /// Opens the output file and writes the start shared by static and movie files: a comment
        /// with the program version and current time, nav aid, significant point and home styles,
        /// then flight styles. Before those it recomputes the gradient of every saved flight and,
        /// for static files, assigns its colour family and next shade. It returns false only when
        /// the GoogleEarth directory is missing.
        /// </summary>
        private bool CreateKMLHeader(KMLFileType fileType,
                                     string filenameForSavingData, out StreamWriter wr,
                                     string fileDescription)
        {
            wr = null;
            if (!Directory.Exists(KGoogleEarthOutputDir))
            {
                MessageBox.Show("Directory: GoogleEarth" +
                                " not available, can not save");
                return false;
            }
            // The file GoogleEarth\<name>.kml is overwritten if it exists.
            wr = new StreamWriter(KGoogleEarthOutputDir + "\\" + filenameForSavingData + ".kml", false);
            wr.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            wr.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
            wr.WriteLine("  <Document>");
            wr.WriteLine(string.Empty);
            wr.WriteLine("  <!-- ");
            wr.WriteLine("    Google Earth KML " + fileDescription);
            wr.WriteLine("    Produced by SquawkBox version " +
                GetType().Assembly.GetName().Version.ToString() +
                " on " +
                DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
            wr.WriteLine("  -->");
            wr.WriteLine(string.Empty);
            if (iCountrySelectedForVORs.Length > 0)
            {
                AddNavAidIcon(ref wr, NavAidType.VOR_DME);
                AddNavAidIcon(ref wr, NavAidType.NDB_DME);
            }
            if (iCountrySelectedForSigPoints.Length > 0)
            {
                AddNavAidIcon(ref wr, NavAidType.SigPoint);
            }
            if (iShowHomeLocation)
            {
                AddHomeLocation(ref wr);
            }
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                if (iKMLFlights[i].SaveFlight)
                {
                    // Family and index are reset each time, so a flight's family follows its
                    // current gradient while its shade depends on the order of assignment.
                    iKMLFlights[i].Gradient = GetFlightPathGradient(i);
                    iKMLFlights[i].FlightPathColor = FlightPathColour.White;
                    iKMLFlights[i].ColourIndex = 0;
                    if (fileType == KMLFileType.Static)
                    {
                        // Example: the first three descending flights get Green00, Green01 and
                        // Green02, and the seventh wraps back to Green00; the counter carries on
                        // from there in the next file.
                        if (iKMLFlights[i].Gradient > KDescendingGradientThreshold)
                        {
                            iKMLFlights[i].FlightPathColor = FlightPathColour.Green;
                            iKMLFlights[i].ColourIndex = iNextGreenShade++;
                            if (iNextGreenShade >= iNumOfGreenShades)
                            {
                                iNextGreenShade = 0;
                            }
                        }
                        else if (iKMLFlights[i].Gradient < KAscendingGradientThreshold)
                        {
                            iKMLFlights[i].FlightPathColor = FlightPathColour.Red;
                            iKMLFlights[i].ColourIndex = iNextRedShade++;
                            if (iNextRedShade >= iNumOfRedShades)
                            {
                                iNextRedShade = 0;
                            }
                        }
                        else
                        {
                            iKMLFlights[i].FlightPathColor = FlightPathColour.Blue;
                            iKMLFlights[i].ColourIndex = iNextBlueShade++;
                            if (iNextBlueShade >= iNumOfBlueShades)
                            {
                                iNextBlueShade = 0;
                            }
                        }
                    }
                }
            }
            if (fileType == KMLFileType.Movie)
            {
                // Movie frames choose their style from the segment's direction and the flight's
                // position, so all eighteen shade styles are written up front.
                for (int i = 0; i < KNoOfColoursShadesToUse; i++)
                {
                    OutputStyle(ref wr, "Blue" + i.ToString("00"), iBlueShades[i]);
                    OutputStyle(ref wr, "Green" + i.ToString("00"), iGreenShades[i]);
                    OutputStyle(ref wr, "Red" + i.ToString("00"), iRedShades[i]);
                }
            }
            else
            {
                for (int i = 0; i < iKMLFlights.Count; i++)
                {
                    if (iKMLFlights[i].SaveFlight)
                    {
                        // Writes one style per distinct family and shade among saved flights,
                        // scanning earlier saved flights so no id is written twice; two blue
                        // flights with shade 00 share one Blue00 style.
                        bool foundPrevMatchingColour = false;
                        for (int j = 0; (j < i) && !foundPrevMatchingColour; j++)
                        {
                            if ((iKMLFlights[j].SaveFlight) &&
                                (iKMLFlights[j].FlightPathColor ==
                                 iKMLFlights[i].FlightPathColor) &&
                                (iKMLFlights[j].ColourIndex ==
                                 iKMLFlights[i].ColourIndex))
                            {
                                foundPrevMatchingColour = true;
                            }
                        }
                        if (!foundPrevMatchingColour)
                        {
                            OutputStyle(ref wr, FlightStyleName(i), FlightColour(i));
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Like AddLiveIconStyle but indented and with a PolyStyle in the same colour, which
        /// colours the direction arrow polygons of the static file.
        /// </summary>
        private void OutputStyle(ref StreamWriter wr, string styleName,
                                 int colourToUse)
        {
            wr.WriteLine("  <Style id=\"" + styleName + "\">");
            wr.WriteLine("     <IconStyle>");
            wr.WriteLine("        <color>" + colourToUse.ToString("X") + "</color>");
            wr.WriteLine("        <scale>0.65</scale>");
            wr.WriteLine("        <Icon>");
            wr.WriteLine("           <href>http://icons.flightmaps.example/plane.png</href>");
            wr.WriteLine("        </Icon>");
            wr.WriteLine("     </IconStyle>");
            wr.WriteLine("     <LineStyle>");
            wr.WriteLine("        <color>" + colourToUse.ToString("X") + "</color>");
            wr.WriteLine("        <width>" + iFlightPathWidth + "</width>");
            wr.WriteLine("     </LineStyle>");
            if (iFlightLabelFontSize != 1.0f)
            {
                wr.WriteLine("     <LabelStyle>");
                wr.WriteLine("        <scale>" + iFlightLabelFontSize.ToString(SquawkForm.iUSNumberCulture) + "</scale>");
                wr.WriteLine("     </LabelStyle>");
            }
            wr.WriteLine("     <PolyStyle>");
            wr.WriteLine("        <color>" + colourToUse.ToString("X") + "</color>");
            wr.WriteLine("     </PolyStyle>");
            wr.WriteLine("  </Style>");
        }
        /// <summary>
        /// Writes one shared style per nav aid kind with id VOR, NDB or SigPoint, the ids
        /// AddNavAidsToFile and AddSigPointsToFile put in their styleUrl. VOR_DME, and any type
        /// other than NDB, NDB_DME or SigPoint, gets the VOR settings.
        /// </summary>
        private void AddNavAidIcon(ref System.IO.StreamWriter wr,
                                   NavAidType navAidType)
        {
            string navAidName = "VOR";
            float iconScale = 0.8f;
            string iconImage = "vor.png";
            string iconColour = "85808080";
            string labelTextColour = "4F008080";//transparency, B, G, R
            if ((navAidType == NavAidType.NDB) || (navAidType == NavAidType.NDB_DME))
            {
                navAidName = "NDB";
                iconScale = 0.7f;
                iconImage = "ndb.png";
                iconColour = "7F404040";
            }
            if (navAidType == NavAidType.SigPoint)
            {
                navAidName = "SigPoint";
                iconScale = 0.5f;
                iconImage = "sigpoint.png";
                iconColour = "7F00FF80";
                labelTextColour = "5F00FF80";
            }

            wr.WriteLine("  <Style id=\"" + navAidName + "\">");
            wr.WriteLine("     <IconStyle>");
            // The hint is written as an XML comment beside the scale for people editing the saved
            // file; SigPoint styles have no LineStyle, so their hint leaves out the width step.
            string toHideText = "<!-- To Hide " + navAidName +
                                    "s, set this scale and the one below it in LabelStyle to zero";
            if (navAidType != NavAidType.SigPoint)
            {
                toHideText += " and set width to zero in LineStyle below ";
            }
            toHideText += " -->";
            wr.WriteLine("        <scale>" + iconScale.ToString(SquawkForm.iUSNumberCulture) + "</scale>  " 
                + toHideText);
            wr.WriteLine("        <color>" + iconColour + "</color>");
            wr.WriteLine("        <Icon>");
            wr.WriteLine("           <href>http://icons.flightmaps.example/" + iconImage + "</href>");
            wr.WriteLine("        </Icon>");
            wr.WriteLine("     </IconStyle>"); 
            if (navAidType != NavAidType.SigPoint)
            {
                wr.WriteLine("     <LineStyle>");//ABGR
                wr.WriteLine("        <color>3F20FFFF</color>");
                wr.WriteLine("        <width>1</width>");
                wr.WriteLine("     </LineStyle>");
            }
            wr.WriteLine("     <LabelStyle>");
            wr.WriteLine("        <scale>0.60</scale>");
            wr.WriteLine("        <color>" + labelTextColour + "</color>");
            wr.WriteLine("     </LabelStyle>");
            wr.WriteLine("  </Style>");
        }
        /// <summary>
        /// Writes the HOME style and then its placemark at the configured longitude and latitude,
        /// at a fixed absolute altitude of 3048.0 and extruded so a line drops to the ground.
        /// </summary>
        private void AddHomeLocation(ref StreamWriter wr)
        {
            wr.WriteLine("  <Style id=\"HOME\">");
            wr.WriteLine("    <IconStyle>");
            wr.WriteLine("      <color>85808080</color>");
            wr.WriteLine("      <Icon>");
            wr.WriteLine("        <href>http://maps.google.com/mapfiles/kml/pal2/icon10.png</href>");            
            wr.WriteLine("      </Icon>");
            wr.WriteLine("    </IconStyle>");
            wr.WriteLine("    <LineStyle>");//ABGR
            wr.WriteLine("    <color>3F20FFFF</color>");
            wr.WriteLine("    <width>1</width>");
            wr.WriteLine("    </LineStyle>");
            wr.WriteLine("    <LabelStyle>");
            wr.WriteLine("    <scale>0.60</scale>");
            wr.WriteLine("    <color>4F008080</color>");
            wr.WriteLine("    </LabelStyle>");            
            wr.WriteLine("  </Style>");
            wr.WriteLine("  <Placemark>");
            wr.WriteLine("    <name>Home</name>");
            wr.WriteLine("    <styleUrl>#HOME</styleUrl>");
            wr.WriteLine("    <Point>");
            wr.WriteLine("       <extrude>1</extrude>");
            wr.WriteLine("       <altitudeMode>absolute</altitudeMode>");
            wr.WriteLine("       <coordinates>");
            wr.WriteLine("         " + iHomeLongitude.ToString(SquawkForm.iUSNumberCulture) + "," +
                                     iHomeLatitude.ToString(SquawkForm.iUSNumberCulture) + ",3048.0");
            wr.WriteLine("       </coordinates>");
            wr.WriteLine("    </Point>");            
            wr.WriteLine("  </Placemark>");
        }
        /// <summary>
        /// DeleteSavedFlights removes only flights marked SaveFlight, walking backwards so RemoveAt
        /// does not shift entries still to be visited; DeleteAllFlights clears the list; any other
        /// action leaves it as it is.
        /// </summary>
        public void ResetData(GoogleEarthKMLDialog.ProcessAction dataAction)
        {
            if (dataAction ==
                 GoogleEarthKMLDialog.ProcessAction.DeleteSavedFlights)
            {
                for (int i = iKMLFlights.Count - 1; i >= 0; i--)
                {
                    if (iKMLFlights[i].SaveFlight)
                    {
                        iKMLFlights.RemoveAt(i);
                    }
                }
            }                            
            else if (dataAction ==
                      GoogleEarthKMLDialog.ProcessAction.DeleteAllFlights)
            {
                iKMLFlights.Clear();
            }
        }
        /// <summary>
        /// Refreshes Gradient and AverageAltitude for every flight, saved or not; a flight without
        /// samples gets AverageAltitude 0 and gradient 0.
        /// </summary>
        private void CalculateFlightGradientsAndAvAltitudes()
        {
            for (int flightIndex = 0; flightIndex < iKMLFlights.Count; flightIndex++)
            {
                iKMLFlights[flightIndex].Gradient = GetFlightPathGradient(flightIndex);
                iKMLFlights[flightIndex].AverageAltitude = 0;
                float totalAlt = 0;
                for (int coordIndex = 0; coordIndex < iKMLFlights[flightIndex].Coordinates.Count; coordIndex++)
                {
                    totalAlt += iKMLFlights[flightIndex].Coordinates[coordIndex].Altitude;
                }
                if (iKMLFlights[flightIndex].Coordinates.Count > 0) { iKMLFlights[flightIndex].AverageAltitude = totalAlt / iKMLFlights[flightIndex].Coordinates.Count;
                }
            }
        }
        /// <summary>
        /// Calculates the least squares slope of the altitudes of a flight.
        /// </summary>
        /// <param name="flightIndex">Index of flight we are calculating.</param>
        /// <returns>A float representing the gradient of the flight path,
        /// 0 is level, +ve descending, -ve climbing.</returns>
        private float GetFlightPathGradient(int flightIndex)
        {
             float gradient ;
             float meanElement = 0;
             float meanAltitude = 0.0f;
             float sum = 0.0f;
             float squaredSum = 0.0f;
             float deviation = 0.0f;
             float altitudeDeviation = 0.0f;
             int index;

            // First pass sums the 1-based sample numbers and, in squaredSum, the altitudes, giving
            // the two means.
            for (index = 0; index < iKMLFlights[flightIndex].Coordinates.Count; index++)
            {
                sum += (index + 1) ;
                squaredSum += iKMLFlights[flightIndex].Coordinates[index].Altitude;
            }
            meanElement = sum /  iKMLFlights[flightIndex].Coordinates.Count;
            meanAltitude = squaredSum / iKMLFlights[flightIndex].Coordinates.Count;
            sum = 0.0f;  squaredSum = 0.0f;
            // Second pass accumulates the products of the deviations of sample number and
            // altitude, and the squared deviations of sample number; their ratio is the
            // least-squares slope.
            for (int i = 0; i < iKMLFlights[flightIndex].Coordinates.Count; i++)
            {
                deviation = (i+1) - meanElement;
                altitudeDeviation = iKMLFlights[flightIndex].Coordinates[i].Altitude - meanAltitude;
                sum += (deviation * altitudeDeviation);
                squaredSum += (deviation * deviation);
            }
            // With fewer than two samples the summed squares are zero and the gradient is reported
            // as 0; with no samples the means are NaN but this branch still returns 0.
            if (Math.Abs(squaredSum) < 0.00001)
            {
                gradient = 0.0f;
            }
            else 
            {
                // Example: altitudes 3000, 2900, 2800 give mean index 2, sum -200 and squaredSum
                // 2, so the slope is -100 and the returned gradient 100, above 30 and therefore
                // descending.
                gradient = -(sum/squaredSum);
            }

            return gradient;
        }

        /// <summary>
        /// Reads NavAids\&lt;code&gt;_NavAids.dat for each comma-separated country and writes a
        /// placemark for each VOR_DME, NDB and NDB_DME record, extruded at a fixed absolute
        /// altitude of 11582.4. A missing file shows a message and returns, so countries after it
        /// in the list are not read.
        /// </summary>
        private void AddNavAidsToFile(ref System.IO.StreamWriter wr,
                                      string countrySelectedForVORs, GoogleEarthKMLDialog.DisplayOptions displayOptions)
        {
                string[] countryCodesToUse =
                    countrySelectedForVORs.Split(new Char[] { ',' });
                for (int k = 0; k < countryCodesToUse.Length; k++)
                {
                    string navAidFileToCheck = KNavAidsDirectory + "\\" +
                        countryCodesToUse[k] + "_NavAids.dat";
                    if (!File.Exists(Path.GetFullPath(navAidFileToCheck)))
                    {
                        MessageBox.Show("Can't find file " +
                               navAidFileToCheck);
                        return;
                    }
                    System.IO.FileStream fs =
                        new System.IO.FileStream(navAidFileToCheck, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br =
                        new System.IO.BinaryReader(fs);
                    // Each file begins with three header bytes (type, major and minor version),
                    // read here to move past them; nothing in this method compares them.
                    byte fileType = br.ReadByte();
                    byte majorVersionNo = br.ReadByte();
                    byte minorVersionNo = br.ReadByte();
                    // Records are read until a name cannot be read: ReadString throws at the end
                    // of the stream and the loop ends. Each record is a length-prefixed name and
                    // ident, a type byte, then latitude and longitude as single-precision floats.
                    while (true)
                    {
                        string navAidName = string.Empty;
                        try
                        {
                            navAidName = br.ReadString();
                        }
                        catch
                        {
                            break;
                        }
                        string navAidIdent = br.ReadString();
                        NavAidType navAidType = (NavAidType)br.ReadByte();
                        float lati = br.ReadSingle();
                        float longi = br.ReadSingle();
                        // Other types are still read in full before being skipped, so the stream
                        // stays aligned on record boundaries.
                        if ((navAidType != NavAidType.VOR_DME) &&
                            (navAidType != NavAidType.NDB_DME) &&
                            (navAidType != NavAidType.NDB))
                        {
                            continue;
                        }
                        wr.WriteLine("  <Placemark>");
                        // With both naming flags the label is "Name(IDENT)"; with one flag only
                        // that part; with neither no name element is written.
                        if (((displayOptions & 
                            (GoogleEarthKMLDialog.DisplayOptions.UseVORFullName | 
                             GoogleEarthKMLDialog.DisplayOptions.UseVORAbbreviation)) == 
                             (GoogleEarthKMLDialog.DisplayOptions.UseVORFullName |
                             GoogleEarthKMLDialog.DisplayOptions.UseVORAbbreviation)))
                        {
                            wr.WriteLine("     <name>" + SecurityElement.Escape(navAidName) +
                                            "(" + SecurityElement.Escape(navAidIdent) +
                                            ")</name>");
                        }
                        else
                        {
                            if ((displayOptions & GoogleEarthKMLDialog.DisplayOptions.UseVORFullName) ==
                                GoogleEarthKMLDialog.DisplayOptions.UseVORFullName)
                            {
                                wr.WriteLine("     <name>" + SecurityElement.Escape(navAidName) +
                                             "</name>");
                            }
                            if ((displayOptions & GoogleEarthKMLDialog.DisplayOptions.UseVORAbbreviation) ==
                                GoogleEarthKMLDialog.DisplayOptions.UseVORAbbreviation)
                            {
                                wr.WriteLine("     <name>" + SecurityElement.Escape(navAidIdent) +
                                             "</name>");
                            }
                        }
                        string styleName = "VOR";
                        if ((navAidType == NavAidType.NDB) ||
                            (navAidType == NavAidType.NDB_DME))
                        {
                            styleName = "NDB";
                        }
                        wr.WriteLine("     <styleUrl>#" + styleName + "</styleUrl>");
                        wr.WriteLine("        <Point>");
                        wr.WriteLine("        <extrude>1</extrude>");
                        wr.WriteLine("        <altitudeMode>absolute</altitudeMode>");
                        wr.WriteLine("        <coordinates>");
                        // KML coordinates put longitude first, while the record stores latitude
                        // first.
                        wr.WriteLine("            " + longi.ToString(SquawkForm.iUSNumberCulture) +
                                      "," +
                                      lati.ToString(SquawkForm.iUSNumberCulture) +
                                      ",11582.4");
                        wr.WriteLine("        </coordinates>");
                        wr.WriteLine("        </Point>");
                        wr.WriteLine("  </Placemark>");
                    }
                    br.Close();
                    fs.Close();
                }
            }
        private void AddSigPointsToFile(ref System.IO.StreamWriter wr)
        {
            // The countries come comma separated, as AddNavAidsToFile takes them.
            foreach (string country in iCountrySelectedForSigPoints.Split(','))
            {
                // Same file layout as the nav aid files, but each record is only a name, latitude
                // and longitude; points go out at altitude 0 with no altitudeMode, which KML
                // treats as clamped to the ground.
                string sigPointsFileToUse = KNavAidsDirectory + "\\" +
                    country + "_SigPoints.dat";
                if (!File.Exists(Path.GetFullPath(sigPointsFileToUse)))
                {
                    MessageBox.Show("Can't find file " +
                           sigPointsFileToUse);
                    return;
                }
                System.IO.FileStream fs =
                    new System.IO.FileStream(sigPointsFileToUse, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader br =
                    new System.IO.BinaryReader(fs);
                byte fileType = br.ReadByte();
                byte majorVersionNo = br.ReadByte();
                byte minorVersionNo = br.ReadByte();
                while (true)
                {
                    string sigPointName = string.Empty;
                    try
                    {
                        sigPointName = br.ReadString();
                    }
                    catch
                    {
                        break;
                    }
                    float lati = br.ReadSingle();
                    float longi = br.ReadSingle();
                    wr.WriteLine("  <Placemark>");
                    wr.WriteLine("     <name>" + SecurityElement.Escape(sigPointName) + "</name>");
                    string styleName = "SigPoint";
                    wr.WriteLine("     <styleUrl>#" + styleName + "</styleUrl>");
                    wr.WriteLine("        <Point>");
                    wr.WriteLine("        <extrude>0</extrude>");                
                    wr.WriteLine("        <coordinates>");
                    wr.WriteLine("            " + longi.ToString(SquawkForm.iUSNumberCulture) +
                                  "," +
                                  lati.ToString(SquawkForm.iUSNumberCulture) +
                                  ",0");
                    wr.WriteLine("        </coordinates>");
                    wr.WriteLine("        </Point>");
                    wr.WriteLine("  </Placemark>");
                }
                br.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// Reads the value as packed DD.MMSS: 51.3045 gives 51 degrees, 30 minutes and 45 seconds,
        /// about 51.5125 decimal degrees. For negative input every part comes out negative, so the
        /// sign carries through.
        /// </summary>
        private float LatLonToDecimal(float latLon)
        {
            int deg = (int)latLon;
            float fractMin = latLon - deg;
            float toMin = fractMin * 100;
            int min = (int)toMin;
            float fractSec = toMin - min;
            float sec = fractSec * 100;
            return deg + (min / 60.0f) + (sec / 3600.0f);
        }
        /// <summary>
        /// Appends a fixed-width text table of every stored flight to the named file, with the
        /// route column as wide as the longest route and altitudes converted back with
        /// KMetresToFeet.
        /// </summary>
        public void DumpKMLFlights(string outputFileName)
        {
            StreamWriter wr = new StreamWriter(outputFileName, true);
            wr.WriteLine("");
            wr.WriteLine("");
            wr.WriteLine("KMLFlights, total: " + iKMLFlights.Count);
            wr.WriteLine("");
            string outputLine;
            outputLine = "ModeS  FlightNo. Alt.(ft)  GS     Heading  V.V.  ";
            int maxRouteLength = 0;
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                if (iKMLFlights[i].AircraftRoute.Length > maxRouteLength)
                {
                    maxRouteLength = iKMLFlights[i].AircraftRoute.Length;
                }
            }
            outputLine += "Route".PadRight(maxRouteLength) + " ";
            outputLine += "Reg.      Type  Country  Coords  Updated";
            wr.WriteLine(outputLine);
            for (int i = 0; i < iKMLFlights.Count; i++)
            {
                outputLine = "";                
                string verticalVelocity = "?";
                // Prints "?" when the vertical velocity equals int.MinValue, "0" for zero, and
                // otherwise a signed whole number.
                if (iKMLFlights[i].VerticalVelocity > int.MinValue)
                {
                    if (iKMLFlights[i].VerticalVelocity != 0)
                    {
                        if (iKMLFlights[i].VerticalVelocity > 0)
                        {
                            verticalVelocity = "+" + iKMLFlights[i].VerticalVelocity.ToString("#####");
                        } 
                        else
                        {
                            verticalVelocity = iKMLFlights[i].VerticalVelocity.ToString("#####");
                        }
                    }
                    else
                    {
                        verticalVelocity = "0";
                    }
                }
                verticalVelocity = verticalVelocity.PadRight(5);
                float altitude = iKMLFlights[i].CurrentAltitude / KMetresToFeet;

                outputLine = outputLine + iKMLFlights[i].ModeS + " " +
                    iKMLFlights[i].FlightNumber.ToString().PadRight(9) + " " +
                    altitude.ToString("#####.#").PadRight(8) + "  " +
                    iKMLFlights[i].GroundSpeed.ToString("###.#").PadRight(5) + 
                        "  " +
                    iKMLFlights[i].Heading.ToString("###.#").PadRight(8) + 
                        " " +
                    verticalVelocity + " " +
                    iKMLFlights[i].AircraftRoute.PadRight(maxRouteLength) + 
                        " " +
                    iKMLFlights[i].AircraftRegistration.PadRight(9) + " " +
                    iKMLFlights[i].AircraftType.PadRight(5) + " " +                     
                    iKMLFlights[i].CountryCode.ToString("###").PadRight(3) +
                        "      " +
                    iKMLFlights[i].Coordinates.Count.ToString("####").PadRight(5) +
                        "   " +
                    iKMLFlights[i].DetectionDateTime.ToLongTimeString();
                wr.WriteLine(outputLine);
            }
            wr.Close();
        }
        /// <summary>
        /// Opens Debugit.txt beside the executable, appends one "HH:mm:ss message" line and closes
        /// it again on every call.
        /// </summary>
        private void DebugIt(string debugString)
        {
            string debugitFile;
            debugitFile = Path.GetDirectoryName(Application.ExecutablePath) + @"\Debugit.txt";
            StreamWriter wr = new StreamWriter(debugitFile, true);
            wr.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
            wr.Close();
        }
        #endregion Methods
        #endregion GoogleEarthKML
    }
}
