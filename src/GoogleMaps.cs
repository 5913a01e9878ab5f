/*
 * Produces the files a browser Google map page reads from the GoogleMaps folder: a flight data
 * file, a stylesheet, recoloured aircraft icons and HTML viewer pages, plus short offline pages
 * and one-line signal files. The constructor and StopGoogleMapOutput put offline placeholders in
 * place. MakeLiveFile rewrites the flight data at most once per configured interval, and while the
 * viewer page is missing or still a placeholder it builds the CSS, icons and HTML in that order.
 * The options object is kept from the first call that passes one and is read by every later
 * generator, so CreateCSSFile and CreateHTMLFiles rely on MakeLiveFile, ModifyAircraftPngs or
 * ForceGoogleMapPageRefresh having run first. The reset and reload signal files have their paths
 * handed to the local viewer page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using static SquawkBox.GoogleEarthKML;

namespace SquawkBox
{
   /// <summary>
   /// Instance state covers one output session: the options reference, the host program, the update
   /// counter and the write throttle time.
   /// </summary>
   public class GoogleMaps
   {
      /// <summary>
      /// All file names below are joined to this folder with a backslash, so they resolve against
      /// the process's current directory, while RenameJavaScriptFiles uses the folder beside the
      /// executable.
      /// </summary>
      public const string  KGoogleMapsOutputDir           = "GoogleMaps";
      public const string  KGoogleStockImagesDir          = "StockImages";
      public const string  KGoogleMapImagesDir            = "MapImages";
      public const string  KGoogleMapLiveFile             = "View_flights_in_browser.html";
      public const string  KGoogleMapBroadcastLiveFile    = "Broadcast_flights.html";
      public const string  KInputCSSFile                  = "LiveMapsCss.txt";
      public const string  KOutputCSSFile                 = "LiveMaps.css";
      /// <summary>
      /// The tilde-prefixed files are rewritten or deleted during a run; the constructor deletes
      /// them so leftovers from an earlier run are cleared.
      /// </summary>
      public const string  KGoogleMapFlightData           = "~FlightData.xml";
      public const string  KGoogleMapWorkingData          = "~WorkingData.xml";
      public const string  KGoogleMapResetFlights         = "~ResetFlights.txt";
      public const string  KGoogleMapReloadPage           = "~ReloadPage.txt";
      public const string  KGoogleMapOwnMarkersFile       = "OwnMarkers.xml";

      /// <summary>
      /// Separator that AircraftLabelLayout inserts for a NewLine label item and then splits on to
      /// form label rows.
      /// </summary>
      public const string  KTildeCharacter                 = "~";
      public const float   KMinAltDiffToChangeColour       = 15.24f; // 50 ft in metres
      /// <summary>
      /// Vertical velocity magnitudes used by DecideUponAircraftIcon: at or above 1000 the
      /// altitude-change test is not needed, and the magnitude must exceed 128 before an ascending
      /// or descending icon is chosen.
      /// </summary>
      const float  KVVThresholdToSkipTime         = 1000f;
      const float  KVVThresholdForColour          = 128f;
      /// <summary>
      /// Contrail thinning: a track point is written only when it moved at least this many degrees
      /// in latitude or longitude from the last written point.
      /// </summary>
      const float  KMinLatDiff                    = 0.002f;
      const float  KMinLonDiff                    = 0.007f;
      /// <summary>
      /// DecideUponAircraftIcon compares the current altitude with the newest fix that is at least
      /// this many seconds older.
      /// </summary>
      const double KMinSecsBetweenAltitudes       = 15;
      const int    KMinTimeBetweenXMLFileWrites   = 15000;
      const string KRequiredAddFlightsJavaScriptFile = "showFlights.js";
      /// <summary>
      /// Pre-incremented for every options record written, so the first record after construction
      /// or StopGoogleMapOutput carries 1.
      /// </summary>
      uint            iUpdateNumber;
      /// <summary>
      /// Starts at the default DateTime, far in the past, so the first MakeLiveFile call passes the
      /// interval check.
      /// </summary>
      DateTime        iWhenLastWroteFlightData;
      string          iViewInBrowserHTMLFile       = string.Empty;
      string          iBroadcastFlightsHTMLFile    = string.Empty;
      string          iRadarBoxHomeDirectory       = string.Empty;
      /// <summary>
      /// True until MakeLiveFile first builds the viewer files; only that pass checks that
      /// showFlights.js exists.
      /// </summary>
      bool            firstCheckRenameDone        = true;
      /// <summary>
      /// Set on every MakeLiveFile and ForceGoogleMapPageRefresh call; chooses the page title and
      /// is written to the page as clientName.
      /// </summary>
      SquawkForm.Programs iHostProgram;
      /// <summary>
      /// Taken by reference from the first caller that supplies one and not replaced afterwards,
      /// since every assignment is guarded by a null test; null until then, which the stop and
      /// offline paths check.
      /// </summary>
      GoogleMapsOptions   iGoogleMapsOptions;

      #region Constructor and Destructor
      /// <summary>
      /// Creates the output folder, removes files from an earlier run and writes both offline
      /// pages, so the two HTML entry points exist before any flight data does.
      /// </summary>
      public
      GoogleMaps()
      {
         // Create output directory if not present
         try
         {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(KGoogleMapsOutputDir);
         }
         catch (Exception error)
         {
            MessageBox.Show("Can not create directory GoogleEarth, error: " + error.Message);
         }
         // These two entry paths are fixed for the object's life; with a password the broadcast
         // viewer itself is written elsewhere (see CreateHTMLFiles).
         iViewInBrowserHTMLFile = KGoogleMapsOutputDir + @"\" + KGoogleMapLiveFile;
         iBroadcastFlightsHTMLFile = KGoogleMapsOutputDir + @"\" + KGoogleMapBroadcastLiveFile;
         // Make sure no old files still exist...
         File.Delete(iViewInBrowserHTMLFile);
         File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapFlightData);
         File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapWorkingData);
         File.Delete(KGoogleMapsOutputDir + @"\" + KOutputCSSFile);
         File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapResetFlights);
         File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapReloadPage);
         // iGoogleMapsOptions is still null here, so the service page is written without a
         // last-running time.
         CreateServiceOfflineHTMLFile(iBroadcastFlightsHTMLFile);
         CreateBrowserOfflineHTMLFile(iViewInBrowserHTMLFile);
         iWhenLastWroteFlightData = new DateTime();
         firstCheckRenameDone = true;
         iUpdateNumber = 0;
      }

      /// <summary>
      /// Marks output disabled in the shared options object, then runs the same shutdown as
      /// StopGoogleMapOutput, so the options record in the final flight file starts with 0.
      /// </summary>
      ~GoogleMaps()
      {
         if (iGoogleMapsOptions != null)
            iGoogleMapsOptions.GoogleMapsEnabled = false;
         StopGoogleMapOutput();
      }
      #endregion

      /// <summary>
      /// Returns the folder to its offline state: deletes the viewer page, the working file, the
      /// CSS and both signal files, plus the password-named viewer when one is in use, then writes
      /// both offline pages and a flight file holding only the options record.
      /// </summary>
      public
      void StopGoogleMapOutput()
      {         
         try
         {
            File.Delete(iViewInBrowserHTMLFile);
         }
         catch { }
         try
         {
            File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapWorkingData);
         }
         catch { }
         File.Delete(KGoogleMapsOutputDir + @"\" + KOutputCSSFile);
         File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapResetFlights);
         File.Delete(KGoogleMapsOutputDir + @"\" + KGoogleMapReloadPage);
         // Removes the viewer that CreateHTMLFiles wrote under the password's name.
         if ((iGoogleMapsOptions != null) && (iGoogleMapsOptions.PasswordProtected == true))
            File.Delete(KGoogleMapsOutputDir + @"\" + iGoogleMapsOptions.Password + ".html");
         if (iGoogleMapsOptions != null)
            iGoogleMapsOptions.BroadcastLastAvailable = DateTime.Now.ToUniversalTime();
         CreateServiceOfflineHTMLFile(iBroadcastFlightsHTMLFile);
         CreateBrowserOfflineHTMLFile(iViewInBrowserHTMLFile);
         // Reset before AddOptionsToFlightFile, so the record written below carries update number
         // 1.
         iUpdateNumber = 0;
         string fileName = KGoogleMapsOutputDir + @"\" + KGoogleMapFlightData;
         StreamWriter outputFile = null;
         // If the flight file cannot be opened the method ends silently and the previous flight
         // file stays as it was.
         try
         {
            outputFile = new StreamWriter(fileName, false);
         }
         catch { return; }
         // The <m> root wraps only the <o> options record here, so the file holds no aircraft or
         // contrail records.
         outputFile.WriteLine("<m>");
         AddOptionsToFlightFile(outputFile);
         outputFile.WriteLine("</m>");
         outputFile.Close();
      }

      //
      // Whenever this path is configured in the options dialog,
      // it is also set here, the HTML map files must all be
      // reset then. Otherwise the file urls are not found.
      public 
      string RadarBoxHomeDirectory
      {
         get
         {
            return iRadarBoxHomeDirectory;
         }
         // Setting the value rewrites no file; the new path reaches the local page only when
         // CreateHTMLViewerFile next runs, through photoLocation.
         set
         {
            iRadarBoxHomeDirectory = value;
         }
      }

      /// <summary>
      /// Writes a one-line file named after the signal into the output folder; its existence is the
      /// signal and its content is just the name again. An open failure shows a message and writes
      /// nothing. ModifyAircraftPngs raises ~ResetFlights and ForceGoogleMapPageRefresh raises
      /// ~ReloadPage; the constructor and StopGoogleMapOutput delete both.
      /// </summary>
      void
      RaiseReadLockSemaphore ( string semaphoreName )
      {
         string fileExtensionAndPath = KGoogleMapsOutputDir + @"\" + semaphoreName;
         StreamWriter outputFile = null;
         try
         {
            outputFile = new StreamWriter(fileExtensionAndPath, false);
         }
         catch
         { 
            MessageBox.Show("Error opening file[3]: " + fileExtensionAndPath);            
            return; 
         }
         outputFile.WriteLine(semaphoreName);
         outputFile.Close();
      }

      #region Interface Methods
      
      /// <summary>
      /// Main per-update entry point: throttles, writes the flight data file (options, routes, one
      /// &lt;a&gt; record per live flight from the sorted list, each followed by its contrail
      /// &lt;l&gt; records) and, while the viewer page still needs building, generates the
      /// supporting files. kmlFlights must not be null; in each flight's coordinate list the last
      /// entry is taken as the current position and earlier entries as older fixes.
      /// </summary>
      public
      void MakeLiveFile( SquawkForm.Programs hostProgram, GoogleMapsOptions googleMapsOptions, RouteICAOLookup routeICAOLookup, List<KMLFlight> kmlFlights, int liveFlightTimeoutTime )
      {
         // Store persistent settings, can be changed afterwards by the user, these are read by every output
         if (iGoogleMapsOptions == null) iGoogleMapsOptions = googleMapsOptions;
         // Unlike the options, the host program is overwritten on every call.
         iHostProgram = hostProgram;

         string fileName = KGoogleMapsOutputDir + @"\" + KGoogleMapFlightData;
         DateTime startWriteTime = DateTime.Now;
         // Elapsed time since the last accepted write.
         TimeSpan timeWhenLastWroteFlightData = startWriteTime.Subtract(iWhenLastWroteFlightData);

         // Example: with DataOutputUpdateFrequency 5, a call 3000 ms after the last write returns
         // at once while the file exists; if the file has been deleted it is rewritten regardless
         // of the interval.
         if ( File.Exists ( Path.GetFullPath ( fileName ) ) && timeWhenLastWroteFlightData.TotalMilliseconds < ( googleMapsOptions.DataOutputUpdateFrequency * 1000 ) )
            return ;
         // Updated before the file is opened, so a failed open still starts a new interval.
         iWhenLastWroteFlightData = startWriteTime;

         //
         // Here we will sort the flights in decreasing altitude, but it is the
         // altitude at the start. This works okay for the flights themselves, but
         // the contrails will not be quite in the correct overlapping Z order.

         List<Alts> sortedAltitudesList = new List<Alts>();
         for ( int i = 0; i < kmlFlights.Count; i++ )
         {
            // Alts pairs the flight's list index with its altitude so sorting keeps track of which
            // flight each entry belongs to; the order itself comes from Alts' comparison.
            Alts newAlt = new Alts ( i, kmlFlights [ i ].CurrentAltitude );
            sortedAltitudesList.Add ( newAlt );
         }
         sortedAltitudesList.Sort();
         
         StreamWriter outputFile = null;
         try
         {
            // An open failure abandons this update silently, and the CSS and HTML steps further
            // down are skipped too.
            outputFile = new StreamWriter(fileName, false);
         }
         catch{ return; }
         
         outputFile.WriteLine ( @"<m>" );
         AddOptionsToFlightFile ( outputFile );
         // Route records come from the lookup and are written before every aircraft record.
         routeICAOLookup.AddRoutesToFlightFile ( outputFile );

         for ( int i  = 0; i < sortedAltitudesList.Count; i++ )
         {
            int  flightIndex = sortedAltitudesList[ i ].Index;
            int  nbCoordinates = kmlFlights [ flightIndex ].Coordinates.Count;
            if ( nbCoordinates == 0 )
               continue; // No coordinates, do not write in file
            // An empty icon string marks a flight whose newest fix is older than
            // liveFlightTimeoutTime; such a flight is left out entirely, contrail included.
            string sAircraftIcon = DecideUponAircraftIcon ( kmlFlights [ flightIndex ], liveFlightTimeoutTime );
            if ( sAircraftIcon.Length == 0 )
               continue; // Do not write in file

            // Contrail point count sent with the aircraft: every fix except the current one, e.g.
            // 7 fixes give 6; it is 0 when contrails are off or there is a single fix.
            int nContrailCounter = 0;
            if ( ( nbCoordinates >= 2 ) && googleMapsOptions.ShowContrails  )
               nContrailCounter = nbCoordinates - 1;


            // "-" stands for a missing value in the text fields; the flight number counts as
            // missing when it equals the Mode S code.
            string sFlightNumber = @"-";
            if ( kmlFlights [ flightIndex ].FlightNumber != kmlFlights [ flightIndex ].ModeS )
               sFlightNumber = kmlFlights [ flightIndex ].FlightNumber;

            // Rounded to the nearest whole number by adding 0.5 before the truncating cast.
            int nFlightLevel = (int) ( kmlFlights [ flightIndex ].CurrentAltitude / KMetresToFeet + 0.5f );
            string sRegistration = @"-";
            string sRoute = @"-";
            if ( kmlFlights [ flightIndex ].AircraftRegistration.Length > 0 )
               sRegistration = kmlFlights [ flightIndex ].AircraftRegistration;
            if ( kmlFlights [ flightIndex ].AircraftRoute.Length > 0 )
               sRoute = kmlFlights [ flightIndex ].AircraftRoute;
            string sFlightSpeed = @"-";
            string sVertVelocity = @"-";
            string sHeading = @"-";
            // Type alone uses an empty string rather than "-" when unknown.
            string sType = string.Empty;
            if ( kmlFlights [ flightIndex ].AircraftType.Length > 0 )
               sType = kmlFlights [ flightIndex ].AircraftType;
            // Speed and heading use US culture with three integer digits, e.g. 87.2 becomes
            // "087.2"; 0 or below counts as unknown, so a heading of exactly 0 is sent as "-".
            if ( kmlFlights [ flightIndex ].GroundSpeed > 0f )
            {
               float fGroundSpeed = kmlFlights[flightIndex].GroundSpeed;
               sFlightSpeed = fGroundSpeed.ToString("000.0", SquawkForm.iUSNumberCulture);
            }
            if (kmlFlights [ flightIndex ].Heading > 0f)
            {
               float fHeading = kmlFlights[flightIndex].Heading;
               sHeading = fHeading.ToString("000.0", SquawkForm.iUSNumberCulture);
            }
            // Int32.MinValue is the unknown value; any other value is sent with an explicit sign
            // for climbs, e.g. 640 becomes "+640", -320 stays "-320" and 0 is sent as "0".
            if ( kmlFlights [ flightIndex ].VerticalVelocity > Int32.MinValue ) // Test for a really really low number!
            {
               sVertVelocity = String.Empty;
               if ( kmlFlights[flightIndex].VerticalVelocity > 0 )
                  sVertVelocity = "+";
               float fVerticalVelocity = kmlFlights[flightIndex].VerticalVelocity;
               sVertVelocity += fVerticalVelocity.ToString();
            }

            // One aircraft record: a single p attribute with fourteen '/'-separated fields in
            // fixed order, from the newest latitude and longitude through Mode S, flight level,
            // icon, contrail count, registration, flight number, route, type, speed, heading and
            // vertical velocity to the country code.
            outputFile.WriteLine ( "<a p=\"" +
               kmlFlights [ flightIndex ].Coordinates [ nbCoordinates - 1 ].Latitude.ToString(SquawkForm.iUSNumberCulture) + "/" +
               kmlFlights [ flightIndex ].Coordinates [ nbCoordinates - 1 ].Longitude.ToString(SquawkForm.iUSNumberCulture) + "/" +
               kmlFlights [ flightIndex ].ModeS + "/" +
               nFlightLevel.ToString() + "/" + 
               sAircraftIcon + "/" + 
               nContrailCounter + "/" +
               sRegistration + "/" +
               sFlightNumber + "/" + 
               sRoute + "/" + 
               sType + "/" +
               sFlightSpeed + "/" +
               sHeading + "/" +
               sVertVelocity + "/" +
               kmlFlights [ flightIndex ].CountryCode + "\"/>");
            // This flight's contrail records follow its aircraft record directly.
            if ( ( nbCoordinates >= 2 ) && googleMapsOptions.ShowContrails  )
            {
               // ContrailTime is in seconds; only fixes within that age are drawn.
               int contrailTime = googleMapsOptions.ContrailTime;
               // Span in seconds after which a contrail is split into a new <l> element.
               int minTimeSpanToBreakFor = 99999;

               // Walks back from the fix before the current one until the fix before startIndex is
               // older than contrailTime, or index 0 is reached. Example: five fixes aged 100, 80,
               // 50, 20 and 0 seconds with ContrailTime 60: startIndex 3 checks the 50 s fix and
               // goes on, startIndex 2 checks the 80 s fix and stops, so fixes 2 and 3 form the
               // trail.
               int startIndex = nbCoordinates - 2;
               for (; startIndex > 0; startIndex-- )
               {
                  DateTime now = DateTime.Now;
                  TimeSpan timeDifference = now.Subtract(kmlFlights [ flightIndex ].Coordinates [ startIndex - 1 ].Time);
                  double secondsDiff = timeDifference.TotalSeconds;
                  if (secondsDiff > contrailTime)
                     break;
               }
               // An index error anywhere in this flight's contrail is reported in a message box
               // and the trail is cut short; the remaining flights are still written.
               try
               {
               // At least two fixes are needed from startIndex to the current one; in the example
               // above 5 − 2 = 3.
               if ( nbCoordinates - startIndex >= 2 )
               {
                  // Contrail points are written newest to oldest, starting just before the current
                  // position.
                  int coordIndex = nbCoordinates - 2;
                  int lastAddedIndex = -1;
                  // -9999.9 marks that no first point exists yet; the first point written is
                  // absolute and all later points are offsets from it.
                  float fFirstLat = -9999.9f;
                  float fFirstLon = -9999.9f;
                  while (coordIndex >= startIndex)
                  {
                     // Header of one contrail element: colour as #RRGGBB, width and Mode S code,
                     // followed by the point list in p.
                     string output = "<l c=\"" + ColorToHex(googleMapsOptions.ContrailColour) + "/" + googleMapsOptions.ContrailWidth + "/" + kmlFlights [ flightIndex ].ModeS + "\" p=\"";
                     float fLastAddedLat = 0;
                     float fLastAddedLon = 0;
                     // When a previous element ended on a written point, the new element starts
                     // from that same point so the pieces join.
                     if ( lastAddedIndex >= 0 )
                     {
                        if ( fFirstLat == -9999.9f )
                        {
                           fFirstLat = kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Latitude;
                           fFirstLon = kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Longitude;
                           output += fFirstLat.ToString(SquawkForm.iUSNumberCulture) + ";" + fFirstLon.ToString(SquawkForm.iUSNumberCulture) + "/";
                        }
                        else
                        {
                           // Offsets are in ten-thousandths of a degree, truncated toward zero,
                           // e.g. 51.4950 against a first latitude of 51.5000 gives about -50.
                           int nDiffLat = (int) ( ( kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Latitude - fFirstLat ) * 10000 );
                           int nDiffLon = (int) ( ( kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Longitude - fFirstLon ) * 10000 );
                           output += nDiffLat + ";" + nDiffLon + "/";
                        }
                        fLastAddedLat = kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Latitude;
                        fLastAddedLon = kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Longitude;
                        lastAddedIndex = -1;
                     }

                     // Time of the first fix in this element; timeFromSegmentStart starts at zero
                     // and grows as older fixes are reached.
                     DateTime segmentStartTime = kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Time;
                     TimeSpan timeFromSegmentStart = segmentStartTime.Subtract(segmentStartTime);
                     while ( ( timeFromSegmentStart.TotalSeconds < minTimeSpanToBreakFor ) && ( coordIndex >= startIndex ) )
                     {
                        float fDiffCurLat = Math.Abs(kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Latitude - fLastAddedLat);
                        float fDiffCurLon = Math.Abs(kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Longitude- fLastAddedLon);
                        // A fix is written when it moved at least 0.002° in latitude or 0.007° in
                        // longitude from the last written point, and the oldest fix in range is
                        // always written so the trail reaches its end. On the first pass the last
                        // point is 0,0, so the first fix is normally written.
                        if ( ( fDiffCurLat >= KMinLatDiff ) || ( fDiffCurLon >= KMinLonDiff ) || ( coordIndex == startIndex ) )
                        {
                           if ( fFirstLat == -9999.9f )
                           {
                              fFirstLat = kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Latitude;
                              fFirstLon = kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Longitude;
                              output +=  fFirstLat.ToString(SquawkForm.iUSNumberCulture) + ";"  + fFirstLon.ToString(SquawkForm.iUSNumberCulture) + "/";
                           }
                           else
                           {
                              int nDiffLat = (int) ( ( kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Latitude - fFirstLat ) * 10000 );
                              int nDiffLon = (int) ( ( kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Longitude - fFirstLon ) * 10000 );
                              output += nDiffLat + ";" +  nDiffLon + "/" ;
                           }
                           lastAddedIndex = coordIndex;
                           fLastAddedLat = kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Latitude;
                           fLastAddedLon = kmlFlights [ flightIndex ].Coordinates [ lastAddedIndex ].Longitude;
                        }

                        // Moves to the next older fix; the elapsed time is refreshed only while
                        // that fix is still in range.
                        coordIndex--;
                        if ( coordIndex >= startIndex )
                        {
                           timeFromSegmentStart = segmentStartTime.Subtract ( kmlFlights [ flightIndex ].Coordinates [ coordIndex ].Time ) ;
                        }
                     }
                     // Drops the '/' after the last point; the header already makes the string
                     // non-empty.
                     if ( output.Length > 0 ) //chop off the /
                        output = output.Remove ( output.Length - 1);
                     outputFile.WriteLine ( output + "\"/>" );
                  }
               }
               }
               catch
               {
                  MessageBox.Show ( "Internal error:Line index error" );
               }
            }
         }
         outputFile.WriteLine ( @"</m>" );
         outputFile.Close();
         
         // The full viewer page is well over 1024 bytes while the offline placeholder is far
         // smaller, so a missing file or one under that size means the viewer still has to be
         // built.
         bool needToAddCSSandLabels = false;
         if ( !File.Exists(Path.GetFullPath(iViewInBrowserHTMLFile)))
            needToAddCSSandLabels = true;
         else
         {
            FileInfo viewerFileInfo = new FileInfo ( Path.GetFullPath ( iViewInBrowserHTMLFile ) );
            if ( viewerFileInfo.Length < 1024 )
               needToAddCSSandLabels = true;
         }
         // Order matters: scripts are renamed to .js, the CSS and icons are written, and the HTML
         // pages that reference them come last.
         if ( needToAddCSSandLabels )
         {
            RenameJavaScriptFiles();
            CreateCSSFile();
            ModifyAircraftPngs(iGoogleMapsOptions);
            CreateHTMLFiles();
            // Only the first build after construction checks for showFlights.js, after the rename
            // step could have produced it.
            if ( firstCheckRenameDone )
            {
               firstCheckRenameDone = false;
               string requiredJavascript = KGoogleMapsOutputDir + @"\" + KRequiredAddFlightsJavaScriptFile;
               if ( !File.Exists(Path.GetFullPath(requiredJavascript)) )
                  MessageBox.Show ( "Required file: \"" + KRequiredAddFlightsJavaScriptFile + "\" is missing!" +
                     "\n\nDid you forget to unzip with \"Use folder names\"?" +
                     "\n\nGoogle map output will not work without this file." ,"File error" );
            }
         }
      } // MakeLiveFiles ( )

      /// <summary>
      /// Writes the &lt;o&gt; options record: the enabled flag and the update number always, then,
      /// when options are known, label view, contrail settings, label colours, transparency, text
      /// size, transition altitude, border flag and label layout, all '/'-separated. Example:
      /// enabled output on its third write starts O="1/3/".
      /// </summary>
      private
      void AddOptionsToFlightFile ( StreamWriter wr )
      {
         bool isGMOutputEnabled = false;
         if ( iGoogleMapsOptions != null )
            isGMOutputEnabled = iGoogleMapsOptions.GoogleMapsEnabled;
         string data = "<o O=\"" + BoolToInt ( isGMOutputEnabled ) + "/" + ++iUpdateNumber;
         if ( iGoogleMapsOptions != null )
         {
            data += "/" + ( (  int ) iGoogleMapsOptions.LabelView ) + "/" + BoolToInt ( iGoogleMapsOptions.ShowContrails ) + "/" +
               iGoogleMapsOptions.ContrailTime + "/" + iGoogleMapsOptions.ContrailTransparency + "/" +
               BoolToInt ( iGoogleMapsOptions.UseLabelBoxBackgroundColour ) + "/" + ColorToHex ( iGoogleMapsOptions.LabelTextColour ) + "/" +
               ColorToHex ( iGoogleMapsOptions.LabelBoxBackGroundColour ) + "/" + iGoogleMapsOptions.LabelTransparency + "/" +
               iGoogleMapsOptions.TextSize + "/" + iGoogleMapsOptions.TransitionAltitude + "/" + BoolToInt ( iGoogleMapsOptions.ShowLabelBoxBorder ) +
               "/" + AircraftLabelLayout();
         }
         data += "\"/>";
         wr.WriteLine ( data );
      }

      /// <summary>
      /// Used to send flags as 0 or 1 in the data file and the page variables.
      /// </summary>
      int BoolToInt ( bool flag )
      {
         if ( flag == false )
            return 0;
         return 1;
      }
      
      /// <summary>
      /// Picks the icon name: a state letter, l for level, a for ascending or d for descending,
      /// followed by a four-digit bearing, e.g. "a0900". Returns "" when the newest fix is older
      /// than liveFlightTimeoutTime seconds; with no fixes it returns only the bearing digits,
      /// though MakeLiveFile skips such flights first. The letters match the prefixes
      /// ModifyAircraftPngs gives the recoloured icons.
      /// </summary>
      string DecideUponAircraftIcon ( KMLFlight kmlFlight, int liveFlightTimeoutTime )
      {
         string sIcon = String.Empty;
         int count = kmlFlight.Coordinates.Count;
         if ( count > 0 )
         {
            // Measures the age of the newest fix; the variable is reused below for gaps between
            // fixes.
            TimeSpan timeSinceSecondLastCoordinate = DateTime.Now.Subtract ( kmlFlight.Coordinates [ count - 1 ].Time );
            if ( timeSinceSecondLastCoordinate.TotalSeconds > liveFlightTimeoutTime )
            {
               // Dead flight, it is not shown
               return sIcon;
            }

            sIcon = "l"; // Default position is level, we'll compare current and previous alt

            if ( count >= 2 )
            {
               float altNow = kmlFlight.Coordinates [ count - 1 ].Altitude;
               float altPrevious = float.MinValue;
               DateTime time = kmlFlight.Coordinates [ count - 1 ].Time;
               // Searches back for the newest fix at least 15 s older than the current one,
               // falling back to the second-newest fix. Example: fixes at 0, 10 and 20 s: i=1 is
               // 10 s older, too short; i=0 is 20 s older, so the altitude at 0 s is compared.
               for ( int i = count - 2; i >= 0; i-- )
               {
                  timeSinceSecondLastCoordinate = time.Subtract ( kmlFlight.Coordinates [ i ].Time );
                  if ( timeSinceSecondLastCoordinate.TotalSeconds >= KMinSecsBetweenAltitudes ) // secondsInterval 
                  {
                     altPrevious = kmlFlight.Coordinates [ i ].Altitude;
                     break;
                  }
               }
               if (altPrevious <= float.MinValue)
                  altPrevious = kmlFlight.Coordinates [ count - 2 ].Altitude;
               float fMinAltDiffToChangeColour = KMinAltDiffToChangeColour;
               // Below 2438.4 m the altitude threshold drops from 15.24 m to 6.096 m, so smaller
               // changes near the ground already colour the icon.
               if ( altNow < 2438.4001f ) // 8000 ft in metres
                  fMinAltDiffToChangeColour = 6.096f; // 20 ft in metres

               if ( kmlFlight.VerticalVelocity > Int32.MinValue ) // Test for a really really low number!
               {
                  // With a known vertical velocity, its magnitude must exceed 128 and either reach
                  // 1000 or come with an altitude change above the threshold; the sign then
                  // decides. Example: -1500 gives "d"; +500 with a 10 m change at 3000 m stays "l"
                  // because 10 < 15.24.
                  if ( ( ( Math.Abs(kmlFlight.VerticalVelocity) >= KVVThresholdToSkipTime ) || ( Math.Abs(altNow - altPrevious) > fMinAltDiffToChangeColour ) ) && ( Math.Abs(kmlFlight.VerticalVelocity) > KVVThresholdForColour) )
                  {
                     if (kmlFlight.VerticalVelocity < 0)
                        sIcon = "d";
                     else
                        sIcon = "a";
                  }
               }
               else
               {
                  // Without a vertical velocity the altitude difference alone decides, with the
                  // same threshold in both directions.
                  if ( ( altNow - altPrevious ) > fMinAltDiffToChangeColour)
                     sIcon = "a";
                  if ( ( altNow - altPrevious ) < -fMinAltDiffToChangeColour)
                     sIcon = "d";
               }
            }
         }
         sIcon += getIconBearing ( kmlFlight.Heading );
         return sIcon;
      }
      /// <summary>
      /// Turns the configured label items into letter codes, one row per NewLine item, rows joined
      /// by ';'. Empty rows vanish: ModeS, FlightLevel, NewLine, NewLine, Type builds "ML~~T",
      /// splits into "ML", "" and "T", and returns "ML;T". Items outside the switch add nothing;
      /// iGoogleMapsOptions must be set.
      /// </summary>
      string AircraftLabelLayout()
      {
         string LabelLayout = string.Empty;
         for ( int i = 0; i < iGoogleMapsOptions.NumberOfLabelItems(); i++ )
         {
            GoogleMapLabelItem.LabelItem labelItem = iGoogleMapsOptions.ItemAt ( i );
            switch ( labelItem )
            {
               case GoogleMapLabelItem.LabelItem.ModeS:
                  LabelLayout += 'M';
                  break;
               case GoogleMapLabelItem.LabelItem.Heading:
                  LabelLayout += 'H';
                  break;
               case GoogleMapLabelItem.LabelItem.FlightLevel:
                  LabelLayout += 'L';
                  break;
               case GoogleMapLabelItem.LabelItem.Speed:
                  LabelLayout += 'S';
                  break;
               case GoogleMapLabelItem.LabelItem.Type:
                  LabelLayout += 'T';
                  break;
               case GoogleMapLabelItem.LabelItem.Registration:
                  LabelLayout += 'R';
                  break;
               case GoogleMapLabelItem.LabelItem.Route:
                  LabelLayout += 'P';
                  break;
               case GoogleMapLabelItem.LabelItem.VerticalVelocity:
                  LabelLayout += 'V';
                  break;
               case GoogleMapLabelItem.LabelItem.FlightNumber:
                  LabelLayout += 'F';
                  break;
               case GoogleMapLabelItem.LabelItem.NewLine:
                  LabelLayout += '~';
                  break;
            }
         }
         string [] tempParts = LabelLayout.Split(KTildeCharacter.ToCharArray());
         LabelLayout = string.Empty;
         for ( int i = 0; i < tempParts.Length; i++ )
         {
            if ( tempParts[i].Length > 0 )
               LabelLayout += tempParts[i] + ';';
         }
         return LabelLayout.TrimEnd( ';' );
      }

      void CreateCSSFile()
      {
         string inputFilenamePath = KGoogleMapsOutputDir + @"\" + KInputCSSFile;
         string filenamePath = KGoogleMapsOutputDir + @"\" + KOutputCSSFile;
         StreamReader inputFile = null;
         StreamWriter outputFile = null;

         try
         {
            // The output is opened first, so it is emptied even when the template cannot be read.
            outputFile = new StreamWriter(filenamePath, false);
         }
         catch { MessageBox.Show("CSS creation: Error opening file: " + filenamePath); return; }
         
         if ( File.Exists(Path.GetFullPath(inputFilenamePath) ))
         {
            try
            {
               inputFile = new StreamReader(inputFilenamePath);
            }
            catch
            { 
               MessageBox.Show("CSS creation error. Error opening file: " + inputFilenamePath + "\nSquawkBox can not render aircraft labels without this file!");
               outputFile.Close();
               return; // If the input file does not exist, just don't create the output file
            }
               
            bool fileEnded = false;
            bool foundAndAddedLabels = false;
            bool foundAndAddedMarkerLabels = false;
            while ( !fileEnded )
            {
               if ( !inputFile.EndOfStream )
               {
                  string line = inputFile.ReadLine();
                  if ( line.StartsWith ( "/*" ) )
                     continue; // Ignore comments
                  if ( line.StartsWith( ".aircraftlabel") )
                  {
                     outputFile.WriteLine ( line );
                     while ( ( !inputFile.EndOfStream ) && ( foundAndAddedLabels == false ) )
                     {
                        line = inputFile.ReadLine();
                        // The closing line is recognised only when '}' is its first character, and
                        // it is replaced by a bare "}".
                        if ( line.Length > 0 && line[0] == '}' )
                        {
                           outputFile.WriteLine ( "color: " + ColorToHex(iGoogleMapsOptions.LabelTextColour) + ";" );
                           if ( iGoogleMapsOptions.UseLabelBoxBackgroundColour == true )
                              outputFile.WriteLine ( "background-color: " + ColorToHex ( iGoogleMapsOptions.LabelBoxBackGroundColour ) + ";" );
                           if ( iGoogleMapsOptions.ShowLabelBoxBorder == true )
                           {
                              outputFile.WriteLine ( "border-style:solid;" );
                              outputFile.WriteLine ( "border-width:1px;" );
                              outputFile.WriteLine ( "border-color:black;" );
                           }
                           outputFile.WriteLine ( "}" );
                           foundAndAddedLabels = true;
                        }
                        else
                           outputFile.WriteLine ( line );
                     }
                  }
                  else
                  {
                     if ( line.StartsWith( ".ownmarkerlabel") )
                     {
                        outputFile.WriteLine ( line );
                        while ( ( !inputFile.EndOfStream ) && ( foundAndAddedMarkerLabels == false ) )
                        {
                           line = inputFile.ReadLine();
                           if ( line.Length > 0 && line[0] == '}' )
                           {
                              outputFile.WriteLine ( "}" );
                              foundAndAddedMarkerLabels = true;
                           }
                           else
                              outputFile.WriteLine ( line );
                        }
                     }
                     else
                        outputFile.WriteLine ( line );
                  }
               }
               else
                  fileEnded = true;
            }
            // Defaults used when the template has no such block.
            if ( !foundAndAddedLabels )
            {
               outputFile.WriteLine(".aircraftlabel");
               outputFile.WriteLine("{");
               outputFile.WriteLine("WHITE-SPACE: nowrap; FONT-WEIGHT: bold;");
               outputFile.WriteLine("border-style:solid;");
               outputFile.WriteLine("border-width:1px;");
               outputFile.WriteLine("border-color:black;");
               outputFile.WriteLine("}");
            }
            if ( !foundAndAddedMarkerLabels )
            {
               outputFile.WriteLine(".ownmarkerlabel");
               outputFile.WriteLine("{");
               outputFile.WriteLine("FONT-SIZE: 65%;");
               outputFile.WriteLine("BACKGROUND-COLOR: #FFFFE0;");
               outputFile.WriteLine("COLOR: #808080;");
               outputFile.WriteLine("WHITE-SPACE: nowrap;");
               outputFile.WriteLine("FONT-FAMILY:\"Times New Roman\",Georgia,Serif;");
               outputFile.WriteLine("border-style:solid;");
               outputFile.WriteLine("border-width:1px;");
               outputFile.WriteLine("border-color:transparent;");
               outputFile.WriteLine("}");
            }
            outputFile.WriteLine (".aircrafticon");
            outputFile.WriteLine("{");
            // The pointer cursor is left out when labels are permanent.
            if (iGoogleMapsOptions.LabelView != GoogleMapsOptions.LabelViewType.Permanent )
               outputFile.WriteLine("cursor: pointer;");
            outputFile.WriteLine("}");
            inputFile.Close();
         }
         outputFile.Close();
      }
      /// <summary>
      /// Converts to CSS "#RRGGBB", dropping alpha. Example: opaque red has ARGB 0xFFFF0000,
      /// formatted as "0xFFFF0000", whose last six digits give "#FF0000".
      /// </summary>
      static public
      string ColorToHex (Color color )
      {
         string output = String.Format("0x{0:X8}", color.ToArgb());
         output = "#" + output.Substring(output.Length - 6, 6);
         return output;
      }
      /// <summary>
      /// Writes the local viewer with runLocal 1 and the broadcast viewer with runLocal 0. With a
      /// password, Broadcast_flights.html becomes a gateway form and the broadcast viewer is
      /// written to the password plus ".html", e.g. password "abc" gives abc.html, the page the
      /// form opens.
      /// </summary>
      void CreateHTMLFiles()
      {
         CreateHTMLViewerFile(iViewInBrowserHTMLFile, 1);
         string filenamePath = iBroadcastFlightsHTMLFile;
         if ( iGoogleMapsOptions.PasswordProtected == true )
         {
            CreateHTMLPasswordGateway(iBroadcastFlightsHTMLFile);
            filenamePath = KGoogleMapsOutputDir + @"\" + iGoogleMapsOptions.Password + ".html";
         }
         CreateHTMLViewerFile(filenamePath, 0);
      }
      /// <summary>
      /// Static page whose form sends the browser to the typed text plus ".html" beside the current
      /// page, so typing the password opens the viewer written under that name.
      /// </summary>
      void CreateHTMLPasswordGateway(string filenamePath )
      {
         StreamWriter outputFile = null;
         try
         {
            outputFile = new StreamWriter(filenamePath, false);
         }
         catch{ MessageBox.Show("Error opening file[74]: " + filenamePath); return; }
         outputFile.WriteLine ( "<HTML><HEAD><TITLE>SquawkBox flights</TITLE></HEAD>" );
         outputFile.WriteLine ( "<BODY BGCOLOR=\"#CFCFCF\"><BR><BR><BR><BR><BR>" );
         outputFile.WriteLine ( "<CENTER><B>This area is password protected.</B><BR><BR>" );
         outputFile.WriteLine ( "<form name=\"keeper\" action=\"javascript:location.href = window.document.keeper.page.value + '.html'\" style=\"margin:0;\">" );
         outputFile.WriteLine ( "<div style=\"display:inline;\">" );
         outputFile.WriteLine ( "Password: <input type=\"text\" name=\"page\">" );
         outputFile.WriteLine ( "<input type=\"submit\" value=\"Go\">" );
         outputFile.WriteLine ( "<noscript><div style=\"display:inline;color:#ff0000;\"" );
         outputFile.WriteLine ( "background-color:#ffff66; font:normal 11px tahoma,sans-serif;\">" );
         outputFile.WriteLine ( "<br>Javascript is required to access this<br>area. Yours seems" );
         outputFile.WriteLine ( "to be disabled.</div></noscript></div></form>" );
         outputFile.WriteLine ( "</CENTER></BODY></HTML>" );
         outputFile.Close();
      }

      /// <summary>
      /// Writes a viewer page: script variables carry file names, options and label settings, and
      /// runLocalSetting 1 adds the signal file paths and the photo path. The Google Earth plugin
      /// loader is included unless GEPluginOperation is NeverShown, then the Maps API map setup,
      /// the layout divs and the external scripts, showFlights.js among them.
      /// </summary>
      void CreateHTMLViewerFile ( string filenamePath, int runLocalSetting )
      {
         StreamWriter outputFile = null;
         try
         {
            outputFile = new StreamWriter(filenamePath, false);
         }
         catch{ MessageBox.Show("Error opening file[1]: " + filenamePath); return; }
         outputFile.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">"); // This line must always be first
         outputFile.WriteLine ( "<html xmlns=\"http://www.w3.org/1999/xhtml\" style=\"width:100%;height:100%;margin:0px;top:0px;overflow:hidden;\">" );
         outputFile.WriteLine ( "<head>" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">" );
         outputFile.WriteLine ( "<META NAME=\"ROBOTS\" CONTENT=\"NOINDEX, NOFOLLOW\">" );
         string title = "RadarBox";
         if (iHostProgram == SquawkForm.Programs.BaseStation) 
            title = "SBS-1";
         outputFile.WriteLine("<TITLE>SquawkBox flights from " + title + "</TITLE>" );
         outputFile.WriteLine ( "<link rel=\"stylesheet\" href=\"" + KOutputCSSFile + "\" type=\"text/css\" id=\"label\">" );
         outputFile.WriteLine ( "<script type=\"text/javascript\">" );
         outputFile.WriteLine ( "var app_path=unescape(document.location.href);" );
         outputFile.WriteLine ( "var lastSlash=app_path.lastIndexOf('/');" );
         outputFile.WriteLine ( "app_path=app_path.substring(0,lastSlash+1);" );
         outputFile.WriteLine ( "var runLocal=" + runLocalSetting + ";" );
         outputFile.WriteLine ( "if (app_path.indexOf(\"file:///\") == 0)" );
         outputFile.WriteLine ( "{" );
         outputFile.WriteLine ( "app_path=app_path.substr(8); // remove file:///" );
         outputFile.WriteLine ( "}" );
         outputFile.WriteLine ( "var flightDataLocation=\"" + KGoogleMapFlightData + "\";" );
         outputFile.WriteLine("var localFlightDataLocation=app_path+\"" + KGoogleMapFlightData + "\";");
         if ( runLocalSetting == 1 )
         {
            outputFile.WriteLine ( "var resetflightsLocation=app_path+\"" + KGoogleMapResetFlights + "\";" );
            outputFile.WriteLine ( "var reloadPageLocation=app_path+\"" + KGoogleMapReloadPage + "\";" );
         }
         outputFile.WriteLine ( "var ownMarkersHTML=app_path+\"" + KGoogleMapOwnMarkersFile + "\";" );
         outputFile.WriteLine ( "var ownMarkersLocal=\"" + KGoogleMapOwnMarkersFile + "\";" );
         string photoLocation = "var photoLocation=\"";
         if ( runLocalSetting == 1 )
         {
            // Built as home directory plus "Data/Photo/" with backslashes turned to slashes, e.g.
            // C:\RB\ gives C:/RB/Data/Photo/; no separator is added, so the directory is expected
            // to end with one. An empty home directory or the broadcast page leaves photoLocation
            // empty.
            photoLocation += iRadarBoxHomeDirectory;
            photoLocation = photoLocation.Replace('\\', '/');
            if ( iRadarBoxHomeDirectory.Length > 0 )
            {
               photoLocation += "Data/Photo/";
             }
         }
         outputFile.WriteLine ( photoLocation + "\";" );
         
         int cockpitX = 8;
         int cockpitY = 8;
         int cockpitWidth = iGoogleMapsOptions.CockpitViewWidth;
         int cockpitHeight = iGoogleMapsOptions.CockpitViewHeight;
         outputFile.WriteLine("var progName=\"SquawkBox\";" );
         outputFile.WriteLine("var showDebugInfo=" + BoolToInt(iGoogleMapsOptions.DebugGoogleMaps) + ";" );
         outputFile.WriteLine("var updateFrequencyInSecs = " + iGoogleMapsOptions.DataOutputUpdateFrequency + ";" );
         outputFile.WriteLine("var interpolate=" + BoolToInt(iGoogleMapsOptions.InterpolateLatLons) + ";");
         outputFile.WriteLine("var showDaylightCtrl=" + BoolToInt(iGoogleMapsOptions.ShowDaylightSunControl) + ";" );
         outputFile.WriteLine("var showRealTimeClouds=" + BoolToInt(iGoogleMapsOptions.ShowRealTimeClouds) + ";" );
         outputFile.WriteLine("var GEPluginOp=" + (int) iGoogleMapsOptions.GEPluginOperation + ";");
         outputFile.WriteLine("var GEHorizonTilt=" + iGoogleMapsOptions.HorizonOffsetTilt.ToString("0.0", SquawkForm.iUSNumberCulture) + ";");
         outputFile.WriteLine("var GEPluginHeight=" + cockpitHeight + ";" );
         // Tells the page which decimal separator this machine's culture uses.
         outputFile.WriteLine ( "var decimalSeparator=\"" +
            CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "\";" );         
         outputFile.WriteLine ( "var clientName=\"" + iHostProgram.ToString() + "\";" );
         outputFile.WriteLine ( "var Lbls=" +  (int) iGoogleMapsOptions.LabelView + ";" );
         outputFile.WriteLine ( "var Cont=" + BoolToInt ( iGoogleMapsOptions.ShowContrails ) + ";" );
         outputFile.WriteLine ( "var ConTim=" + iGoogleMapsOptions.ContrailTime.ToString() + ";" );
         outputFile.WriteLine ( "var ConTrans=" + iGoogleMapsOptions.ContrailTransparency.ToString() + ";");
         outputFile.WriteLine ( "var LblHasBg=\"" +  BoolToInt ( iGoogleMapsOptions.UseLabelBoxBackgroundColour ) + "\";" );
         outputFile.WriteLine ( "var LblFg=\"" + ColorToHex ( iGoogleMapsOptions.LabelTextColour ) + "\";" );
         outputFile.WriteLine ( "var LblBg=\"" + ColorToHex ( iGoogleMapsOptions.LabelBoxBackGroundColour ) + "\";" );
         outputFile.WriteLine ( "var TxtSize=" + iGoogleMapsOptions.TextSize + ";" );
         outputFile.WriteLine ( "var Bdr=" +  BoolToInt ( iGoogleMapsOptions.ShowLabelBoxBorder ) + ";" );
         outputFile.WriteLine ( "var CockpitWidth=" + cockpitWidth + ";" );
         outputFile.WriteLine ( "</script>" );

         // The API key goes straight into the loader script URL.
         if (iGoogleMapsOptions.GEPluginOperation != GoogleMapsOptions.GEPluginOp.NeverShown)
         {
            outputFile.WriteLine("<script src=\"http://www.google.com/jsapi?key=" + iGoogleMapsOptions.GoogleApiKey + "\"> </script> ");
            outputFile.WriteLine ( "<script type=\"text/javascript\">" );
            outputFile.WriteLine ( "var ge;" );
            outputFile.WriteLine ( "google.load(\"earth\", \"1\");" );
            outputFile.WriteLine ( "function init() { google.earth.createInstance('map3d', initCB, failureCB); }" );
            outputFile.WriteLine ( "function initCB(instance) {" );
            outputFile.WriteLine ( "ge = instance; ge.getWindow().setVisibility(true);" );
            outputFile.WriteLine ( "var camera = ge.getView().copyAsCamera(ge.ALTITUDE_RELATIVE_TO_GROUND);" );
            outputFile.WriteLine ( "camera.setTilt(0.0); camera.setRoll(0.0);" );
            outputFile.WriteLine ( "ge.getView().setAbstractView(camera);" );
            outputFile.WriteLine ( "document.getElementById('map3d').style.visibility=\"hidden\"; }" );
            outputFile.WriteLine ( "function failureCB(errorCode) { }" );
            outputFile.WriteLine ( "google.setOnLoadCallback(init);" );
            outputFile.WriteLine ( "</script>" );

         }
         outputFile.WriteLine ( "<script type=\"text/javascript\" src=\"http://maps.google.com/maps/api/js?sensor=false\"></script>" );
         // Home coordinates use US culture, and any commas are turned into dots so the JavaScript
         // numbers stay valid.
         string sLat = iGoogleMapsOptions.HomeLatitude.ToString( SquawkForm.iUSNumberCulture);
         string sLon = iGoogleMapsOptions.HomeLongitude.ToString( SquawkForm.iUSNumberCulture);
         sLat = sLat.Replace (  ',', '.' );
         sLon = sLon.Replace (  ',', '.' );
         outputFile.WriteLine ( "<script type=\"text/javascript\">" );
         outputFile.WriteLine ( "var mapCenter=new google.maps.LatLng(" + sLat + "," + sLon + ");" );
         outputFile.WriteLine ( "var initZoomLvl=8;" );
         outputFile.WriteLine ( "var lblTrns=" + iGoogleMapsOptions.LabelTransparency + ";" );
         outputFile.WriteLine ( "var map=0;" );
         outputFile.WriteLine ( "function initialize()" );
         outputFile.WriteLine ( "{" );
         outputFile.WriteLine ( "  var options =" );
         outputFile.WriteLine ( "  {" );
         outputFile.WriteLine ( "  zoom: 8," );
         outputFile.WriteLine ( "  center: new google.maps.LatLng(" + sLat + "," + sLon + ")," ) ;
         string mapType = "  mapTypeId: google.maps.MapTypeId.";
         // TERRAIN is the default; Hybrid, RoadMap and Satellite replace it.
         string actualMapType = "TERRAIN";
         if (iGoogleMapsOptions.InitialMapType == GoogleMapsOptions.StartupMapType.Hybrid)
            actualMapType = "HYBRID";
         if (iGoogleMapsOptions.InitialMapType == GoogleMapsOptions.StartupMapType.RoadMap)
            actualMapType = "ROADMAP";
         if (iGoogleMapsOptions.InitialMapType == GoogleMapsOptions.StartupMapType.Satellite)
            actualMapType = "SATELLITE";
         outputFile.WriteLine ( mapType + actualMapType + ", " );         
         outputFile.WriteLine ( "  mapTypeControl: true," );
         outputFile.WriteLine ( "  mapTypeControlOptions:" );
         outputFile.WriteLine ( "  {" );
         outputFile.WriteLine ( "    style: google.maps.MapTypeControlStyle.HORIZONTAL_BAR," );
         outputFile.WriteLine ( "    position: google.maps.ControlPosition.TOP_RIGHT" );
         outputFile.WriteLine ( "  }," );
         if (iGoogleMapsOptions.HideZoomPanControl == true )
            outputFile.WriteLine ( "  navigationControl: false," );
         else
         {
            outputFile.WriteLine ( "  navigationControl: true," );
            outputFile.WriteLine ( "  navigationControlOptions:" );
            outputFile.WriteLine ( "  {" );
            outputFile.WriteLine ( "    style: google.maps.NavigationControlStyle.ZOOM_PAN," );
            outputFile.WriteLine ( "    position: google.maps.ControlPosition.TOP_LEFT" );
            outputFile.WriteLine ( "  }," );
         }
         // Each branch ends the last property without a trailing comma, so the options object
         // literal stays well formed either way.
         if (iGoogleMapsOptions.HideScaleControl == true )
            outputFile.WriteLine("  scaleControl: false" );
         else
         {
            outputFile.WriteLine ( "  scaleControl: true," );
            outputFile.WriteLine ( "  scaleControlOptions:" );
            outputFile.WriteLine ( "  {" );
            outputFile.WriteLine ( "    style: google.maps.ScaleControlStyle.DEFAULT," );
            outputFile.WriteLine ( "    position: google.maps.ControlPosition.BOTTOM_LEFT" );
            outputFile.WriteLine ( "  }" );
         }
         outputFile.WriteLine ( "  }" );
         outputFile.WriteLine ( "  map = new google.maps.Map(document.getElementById(\"map_canvas\"), options);" );
         outputFile.WriteLine ( "}" );
         outputFile.WriteLine ( "</script>" );
         outputFile.WriteLine ( "</head>" );

         // The map is created before the view cookie is read and flights start; those functions
         // come from the scripts loaded at the end of the body.
         outputFile.WriteLine ( "<body style=\"margin:0px; padding:0px;\" onLoad=\"initialize();getCookie('MapView');showFlights()\">" );
         // Example: a 400×300 cockpit view gives a frame div at 8,8 sized 402×320 and the 3D view
         // at 9,28 sized 400×300, inside the frame below a 20-pixel strip.
         outputFile.WriteLine ( "<div id=\"mapbase\" style=\"position:absolute; left:" + cockpitX + "px; top:" + cockpitY + "px; width:" + (cockpitWidth + 2) + "px; height:" + (cockpitHeight + 20) + "px; z-index:1\"></div>" );
         outputFile.WriteLine ( "<div id=\"map3d\" style=\"position:absolute; left:" + (cockpitX + 1) + "px; top:" + (cockpitY + 20) + "px; width:" + cockpitWidth + "px; height:" + cockpitHeight + "px; z-index:2\"></div>" );
         outputFile.WriteLine ( "<div id=\"info\" style=\"position:absolute; right:10px; top:28px; width:263px; height:250px; z-index:2\"></div>" );
         outputFile.WriteLine ( "<div id=\"map_canvas\" style=\"width:100%; height:100%\"></div>" );
         outputFile.WriteLine ( "<script type=\"text/javascript\" src=\"aircraft.js\"></script>" );
         outputFile.WriteLine ( "<script type=\"text/javascript\" src=\"airlines.js\"></script>" );
         outputFile.WriteLine ( "<script type=\"text/javascript\" src=\"" + KRequiredAddFlightsJavaScriptFile + "\"></script>" );
         outputFile.WriteLine ( "<script type=\"text/javascript\" src=\"calcs.js\"></script>" );
         outputFile.WriteLine ( "<script type=\"text/javascript\" src=\"body.js\"></script>" );
         outputFile.WriteLine ( "</body></html>" );
         outputFile.Close();
      }

      /// <summary>
      /// Placeholder for the broadcast page, reloading every 5 seconds. When options are known and
      /// BroadcastLastAvailable falls in 2010 or later it shows that time; the default DateTime has
      /// year 1 and is therefore not shown.
      /// </summary>
      void CreateServiceOfflineHTMLFile( string filenamePath )
      {
         StreamWriter outputFile = null;
         try
         {
            outputFile = new StreamWriter(filenamePath, false);
         }
         catch{ MessageBox.Show("Error opening file[51]: " + filenamePath); return; }
         outputFile.WriteLine ( "<HTML><HEAD>" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Refresh\" CONTENT=\"5\">" );
         outputFile.WriteLine ( "</HEAD>" );
         outputFile.WriteLine ( "<BODY WIDTH=100% HEIGHT=100% BGCOLOR=\"#CCCCFF\">" );
         outputFile.WriteLine ( "<BR><BR><BR><BR><BR><BR><CENTER>" );
         outputFile.WriteLine ( "<TABLE BORDER=0 CELLPADDING=5 CELLSPACING=5>" );
         outputFile.WriteLine ( "<TR><TD><FONT SIZE=+2><B>SQUAWKBOX</B></FONT></TD></TR>" );
         outputFile.WriteLine ( "</TABLE><BR><BR>" );
         outputFile.WriteLine ( "<TABLE BORDER=5 CELLPADDING=5 CELLSPACING=5>" );
         string reason = "This service is offline.";
         outputFile.WriteLine ( "<TR><TD><CENTER>" + reason );
         if (iGoogleMapsOptions != null)
         {
            DateTime d = iGoogleMapsOptions.BroadcastLastAvailable;
             if (d.Year >= 2010)
            {
               outputFile.WriteLine ( "<BR>&nbsp;&nbsp;It was last running at&nbsp;&nbsp;<BR>" );
               outputFile.WriteLine ( iGoogleMapsOptions.BroadcastLastAvailable.ToLongTimeString() + " GMT<BR>" +
                  "on " + iGoogleMapsOptions.BroadcastLastAvailable.ToLongDateString() ) ;
            }
         }
         outputFile.WriteLine ( "</CENTER></TD></TR>" );
         outputFile.WriteLine ( "</TABLE></CENTER></BODY></HTML>" );
         outputFile.Close();
      }

      /// <summary>
      /// Placeholder for the local page, also reloading every 5 seconds, telling the user to enable
      /// output in the options dialog; its small size is what MakeLiveFile uses to see that the
      /// viewer is not built yet.
      /// </summary>
      void CreateBrowserOfflineHTMLFile( string filenamePath )
      {
         StreamWriter outputFile = null;
         try
         {
            outputFile = new StreamWriter(filenamePath, false);
         }
         catch{ MessageBox.Show("Error opening file[54]: " + filenamePath); return; }
         outputFile.WriteLine ( "<HTML><HEAD>" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Expires\" CONTENT=\"-1\">" );
         outputFile.WriteLine ( "<META HTTP-EQUIV=\"Refresh\" CONTENT=\"5\">" );
         outputFile.WriteLine ( "</HEAD>" );
         outputFile.WriteLine ( "<BODY WIDTH=100% HEIGHT=100% BGCOLOR=\"#FF9999\">" );
         outputFile.WriteLine ( "<BR><BR><BR><BR><BR><BR><CENTER>" );
         outputFile.WriteLine ( "<TABLE BORDER=0 CELLPADDING=5 CELLSPACING=5>" );
         outputFile.WriteLine ( "<TR><TD><FONT SIZE=+2><B>SQUAWKBOX</B></FONT></TD></TR>" );
         outputFile.WriteLine ( "</TABLE><BR><BR>" );
         outputFile.WriteLine ( "<TABLE BORDER=5 CELLPADDING=5 CELLSPACING=5>" );
         outputFile.WriteLine ( "<TR><TD ALIGN=CENTER>This service is not enabled." + @"<BR>" + @"<BR>" + 
            "Go to the Google Maps options dialog and" + @"<BR>"  +
            "check <I>Enable Google Map output on Exit</I>" + ( "</TD></TR>" ));
         outputFile.WriteLine ( "</TABLE></CENTER></BODY></HTML>" );
         outputFile.Close();
      }

      /// <summary>
      /// Renames every *.jst file in the GoogleMaps folder beside the executable to .js, replacing
      /// any existing .js of that name; Directory.GetFiles throws if the folder does not exist.
      /// </summary>
      void RenameJavaScriptFiles()
      {
         string directory = Path.GetDirectoryName(Application.ExecutablePath) + "\\GoogleMaps";
         string [] allJavaScriptFiles = Directory.GetFiles(directory, "*.jst");
         string javaScriptFile;
         foreach (string jstFile in allJavaScriptFiles)
         {
            javaScriptFile = jstFile.Replace(".jst", ".js");
            File.Delete(javaScriptFile);
            File.Move(jstFile, javaScriptFile);
         }
      }
      /// <summary>
      /// Rounds the heading to the nearest 22.5° and writes it in tenths of a degree with four
      /// digits. Example: 100 gives 4.44 + 0.5, truncated to 4, times 225 = "0900"; 350 rounds to
      /// 16, i.e. 3600, which wraps to "0000". Negative headings give "0000".
      /// </summary>
      string getIconBearing ( float heading )
      {
         string iconBearing = "0000";
         if ( heading >= 0f )
         {
            int iHeading = (int) (heading/22.5f+0.5f ); // Round, number is now between 0 and 16
            iHeading *= 225; // Multiply by 22.5f, number is now between 0 and 3600
            if ( iHeading >= 3600 )
               iHeading = 0;
            iconBearing = iHeading.ToString( ("0000") );
         }
         return iconBearing;
      }           
      
      /// <summary>
      /// Regenerates the coloured icons: clears MapImages, then for each letter l, a and d reads
      /// every stock PNG, scales its palette toward the level, ascending or descending colour, and
      /// writes it as letter plus stock name, e.g. X.png becomes aX.png. Only the PLTE data and its
      /// CRC change, so the stock icons must be palette PNGs. Ends by raising the reset signal.
      /// </summary>
      public void ModifyAircraftPngs (GoogleMapsOptions googleMapsOptions)
      {
         // Store persistent settings, can be changed afterwards by the user, these are read by every output
         if ( iGoogleMapsOptions == null ) iGoogleMapsOptions = googleMapsOptions;
         //
         // When changed, we clear the map image cache directory
         // If it exists
         //
         string mapImagesDirectory = Path.Combine ( KGoogleMapsOutputDir, KGoogleMapImagesDir );
         try
         {
            Directory.Delete ( mapImagesDirectory, true );
         }
         catch
         {
            // Never mind, probably not available yet
         }

         try
         {
            Directory.CreateDirectory ( mapImagesDirectory );
         }
         catch ( IOException )
         {
            // If the folder could not be recreated, its PNGs are deleted instead so no icons in
            // old colours stay behind.
            DirectoryInfo mapImagesDirectoryInfo = new DirectoryInfo
               (
                mapImagesDirectory
               );
            foreach ( FileInfo file in mapImagesDirectoryInfo.GetFiles ( "*.png" ) )
            {
               File.Delete ( file.FullName );
            }
         }
         string  directoryString = KGoogleMapsOutputDir + @"\" + KGoogleStockImagesDir;
         string  LAD_AircraftLabels = "lad";
         for ( int j = 0; j < LAD_AircraftLabels.Length; j++ )
         {
            DirectoryInfo directory = new DirectoryInfo ( directoryString );
            {
               FileInfo[] fileInfos = directory.GetFiles ( "*.png" );
               foreach ( FileInfo fileInfo in fileInfos )
               {
                  // The whole file is read into memory, patched in place and written out whole.
                  byte [] readBuffer = new byte[ fileInfo.Length ];
                  System.IO.BinaryReader reader = new System.IO.BinaryReader ( File.Open ( directoryString + @"\" + fileInfo.Name, FileMode.Open, FileAccess.Read ) );
                  reader.Read ( readBuffer, 0, ( int) fileInfo.Length );
                  reader.Close();

                  // Find the palette position
                  Int64 currentIndex = 8;   // PNG identifier
                  int paletteIndex = -1; // Start of the palette chunk's type field
                  int paletteLength = -1;
                  int paletteHexCodeStart = -1;
                  int transparentPaletteIndex = -1;
                  // Walks the PNG chunk list after the 8-byte signature; each chunk is a 4-byte
                  // big-endian length, a 4-byte type, the data and a 4-byte CRC, so the next chunk
                  // starts 12 bytes past the data length.
                  while ( currentIndex < fileInfo.Length )
                  {
                     uint dataLength = BigEndianToUInt32 ( readBuffer, currentIndex ); // Bytes in chunk's data = this!
                     currentIndex += 4; // Skip the chunk length
                     Int64 chunkDataBaseIndex = currentIndex; // Start of the chunk type, included in the CRC
                     byte [] chunkName = new byte [ 4 ];
                     for ( int i = 0; i < 4; i++ )
                        chunkName[ i ] = readBuffer [ currentIndex++ ];
                     string  chunkNameString = System.Text.Encoding.ASCII.GetString ( chunkName );
                     if ( chunkNameString == @"PLTE" )
                     {
                        // paletteIndex points at the type field, which the CRC covers together
                        // with the data; paletteHexCodeStart points at the first RGB triple.
                        paletteIndex = (int) chunkDataBaseIndex; // Palette chunk start!
                        paletteHexCodeStart = (int) currentIndex; // Palette chunk's data bytes start here
                        paletteLength = (int) dataLength; // Bytes inside this chunk
                     }
                     if ( chunkNameString == @"tRNS" )
                     {
                        // Keeps only the first byte of the tRNS data.
                        transparentPaletteIndex = readBuffer [ currentIndex ]; // Index nr for transparant picture-part
                     }
                     currentIndex += dataLength;

                     uint crc = BigEndianToUInt32 ( readBuffer, currentIndex );
                     currentIndex += 4; // Skip the CRC
                  }
                  Color colour = googleMapsOptions.LevelColour;
                  // 'l' keeps the level colour, 'a' takes the ascending and 'd' the descending
                  // colour.
                  if ( LAD_AircraftLabels [ j ] == 'a' )
                     colour = googleMapsOptions.AscendingColour;
                  if ( LAD_AircraftLabels [ j ] == 'd' )
                     colour = googleMapsOptions.DescendingColour;

                  // Palette entry 6, bytes 18 to 20 of the palette data, is the reference colour.
                  // Each channel's ratio is target over reference, e.g. reference red 100 and
                  // target red 200 give 2.0; a reference channel of 0 leaves the ratio 0, which
                  // sets that channel to 0 in every entry.
                  const int colourElementOffset = 6;
                  int darkIndex = paletteHexCodeStart + ( colourElementOffset * 3 );
                  byte originalRed = readBuffer [ darkIndex ];
                  byte originalGreen = readBuffer [ darkIndex + 1 ];
                  byte originalBlue = readBuffer [ darkIndex + 2 ];
                  float ratioRed = 0.0f;
                  float ratioGreen = 0.0f;
                  float ratioBlue = 0.0f;
                  if ( originalRed > 0 )
                     ratioRed = (float) colour.R / (float) originalRed;
                  if ( originalGreen > 0 )
                     ratioGreen = (float) colour.G / (float) originalGreen;
                  if ( originalBlue > 0 )
                     ratioBlue = (float) colour.B / (float) originalBlue;
                  // Scales each RGB triple by the ratios and clamps at 255, e.g. with ratio 2.0
                  // red 120 becomes 240 and red 150 becomes 255.
                  for ( int i = 0; i < paletteLength; i = i + 3 )
                  {
                     if ( i != transparentPaletteIndex )
                     {
                        float fCalcRed = 0.0f;
                        if ( ratioRed > 0.0001f )
                        {
                           fCalcRed = readBuffer [ paletteHexCodeStart + i ] * ratioRed;
                           if ( fCalcRed > 255 )
                              fCalcRed = 255;
                        }
                        readBuffer [ paletteHexCodeStart + i ]     = (byte) fCalcRed;
                        float fCalcGreen = 0.0f;
                        if ( ratioGreen > 0.0001f )
                        {
                           fCalcGreen = readBuffer [ paletteHexCodeStart + i + 1 ] * ratioGreen;
                           if ( fCalcGreen > 255 )
                              fCalcGreen = 255;
                        }
                        readBuffer [ paletteHexCodeStart + i + 1 ] = (byte) fCalcGreen;
                        float fCalcBlue = 0.0f;
                        if ( ratioBlue > 0.0001f )
                        {
                           fCalcBlue = readBuffer [ paletteHexCodeStart + i + 2 ] * ratioBlue;
                           if ( fCalcBlue > 255 )
                              fCalcBlue = 255;
                        }
                        if ( ( ( byte) fCalcRed == 132 ) && ( ( byte) fCalcGreen == 132 ) && ( ( byte) fCalcBlue == 132 ) )
                        {
                           // Offensive conflict with label colour, priority to text labels
                           // Happens in rare case that people select gray as aircraft
                           // colour in left white space of shaded in-view region of effecting
                           // showFlightsMap.js
                           fCalcBlue = 133.0f;
                        }
                        readBuffer [ paletteHexCodeStart + i + 2 ] = (byte) fCalcBlue;

                     }
                  }
                  byte [] crcValue = CRCcalculation.GetCrc ( readBuffer, paletteIndex, paletteLength + 4 ); // 4 for the chunk type, PLTE must be included too!
                  // The new CRC overwrites the old one stored right after the palette data, at
                  // paletteIndex + 4 + paletteLength.
                  for ( int i = 0; i < 4; i++ )
                     readBuffer [ paletteIndex + paletteLength + 4 + i ] = crcValue [ i ];
                  string writePath = KGoogleMapsOutputDir + @"\" + KGoogleMapImagesDir + @"\" + LAD_AircraftLabels [ j ] + fileInfo.Name;
                  System.IO.BinaryWriter writer = null;
                  try
                  {
                     // A file that cannot be created is skipped without notice.
                     writer = new System.IO.BinaryWriter ( File.Open ( writePath, FileMode.Create ) );
                  }
                  catch
                  {
                     // http://support.microsoft.com/default.aspx/kb/316609
                  }
                  if ( writer != null )
                  {
                     writer.Write ( readBuffer );
                     writer.Close();
                  }
               }
            }
         }
         // Raised only after every icon has been written.
         RaiseReadLockSemaphore ( KGoogleMapResetFlights );
      }
      /// <summary>
      /// Rebuilds the CSS and HTML with the current options and then raises the reload signal, in
      /// that order, so the new files exist before the signal does; icons and flight data are not
      /// touched.
      /// </summary>
      public void ForceGoogleMapPageRefresh ( GoogleMapsOptions googleMapsOptions, SquawkForm.Programs hostProgram )
      {
         // Store persistent settings, can be changed afterwards by the user, these are read by every output
         if ( iGoogleMapsOptions == null ) iGoogleMapsOptions = googleMapsOptions;
         iHostProgram = hostProgram;
         CreateCSSFile();
         CreateHTMLFiles();
         RaiseReadLockSemaphore ( KGoogleMapReloadPage );
      }
      /// <summary>
      /// Reads four bytes most significant first, e.g. 00 00 03 0D gives 3·256 + 13 = 781;
      /// startIndex + 3 must lie inside the buffer.
      /// </summary>
      private UInt32 BigEndianToUInt32 ( byte [] bytes, long startIndex)
      {
         UInt32 returnVal = 0;
         for ( long i = startIndex; i < startIndex + 4; i++ )
            returnVal = returnVal * 256 + bytes [ i ];
         return returnVal;
      }
      #endregion

      /// <summary>
      /// Appends a line stamped with hours, minutes and seconds to HANDSHAKINGERRORS.txt beside the
      /// executable, creating the file if needed.
      /// </summary>
      private void LogHandShakingError ( string debugString )
      {
         string filename = Path.GetDirectoryName(Application.ExecutablePath) + "\\HANDSHAKINGERRORS.txt";
         StreamWriter outputFile = new StreamWriter ( filename, true );
         outputFile.WriteLine ( DateTime.Now.ToString ( "HH:mm:ss") + " " + debugString );
         outputFile.Close();
      }

		/// <summary>
		/// Calls to it remain only in builds defining DEBUG; each call appends a timestamped line
		/// to Debugit.txt beside the executable.
		/// </summary>
		[Conditional("DEBUG")]
		private void DebugIt(string debugString)
		{
			string filename = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";
			StreamWriter outputFile = new StreamWriter ( filename, true );
			outputFile.WriteLine ( DateTime.Now.ToString ( "HH:mm:ss") + " " + debugString );
			outputFile.Close();
		}
   }
}
