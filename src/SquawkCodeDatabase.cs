using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SquawkBox
{
    /// <summary>
    /// In-memory table of tracked aircraft keyed by Mode S string; lookups are linear and match on
    /// exact string equality, so case or padding differences create separate entries.
    /// </summary>
    class SquawkCodeDatabase
    {
        List<SquawkCodeDatabaseDef>   squawkCodeDatabase = new List<SquawkCodeDatabaseDef>();

        // **************************************************************
        // *********************CONSTRUCTORS*****************************
        // **************************************************************
        #region CONSTRUCTORS
        public SquawkCodeDatabase()
        {
        }
        #endregion CONSTRUCTORS

        /// <summary>
        /// Given an index to the database return the flight code (Callsign)
        /// </summary>
        /// <param name="index">Index to the database</param>
        /// <returns>The flights code as a string</returns>
        #region GetFlightNumber
        public string GetFlightNumber(int index)
        {
            return squawkCodeDatabase[index].FlightNumber;
        }
        #endregion GetFlightNumber

        /// <summary>
        /// Given an index to the database return the aircraft registration
        /// </summary>
        /// <param name="index">Index to the database</param>
        /// <returns>The aircraft registration as a string</returns>
        #region GetAircraftRegistration
        public string GetAircraftRegistration(int index)
        {
            return squawkCodeDatabase[index].AircraftRegistration;
        }
        #endregion GetAircraftRegistration


        /// <summary>
        /// Given an index to the database return the Mode S as a string
        /// </summary>
        /// <param name="index">Index to the database</param>
        /// <returns>The Mode S as a string</returns>
        #region GetModeS
        public string GetModeS(int index)
        {
            return squawkCodeDatabase[index].ModeS;
        }
        #endregion GetModeS

        /// <summary>
        /// Given an index to the database return the Mode S as a Hex Value
        /// </summary>
        /// <param name="index">Index to the database</param>
        /// <returns>The Mode S as an integer</returns>
        #region GetModeSAsHexValue
        public int GetModeSAsHexValue(int index)
        {
            // Throws if the Mode S text is empty or not hex; a value above 7FFFFFFF also overflows
            // an int.
            return int.Parse(squawkCodeDatabase[index].ModeS, System.Globalization.NumberStyles.HexNumber);
                
        }
        #endregion GetModeSAsHexValue

        /// <summary>
        /// Given an index to the database return the squawk code
        /// </summary>
        /// <param name="index">Index to the database</param>
        /// <returns>The squawk code as an unsigned int</returns>
        #region GetSquawkCode
        public UInt16 GetSquawkCode(int index)
        {
            return squawkCodeDatabase[index].SquawkCode;
        }
        #endregion GetSquawkCode

        /// <summary>
        /// Given a squawk code as an unsigned short and a MODE S return create a new 
        /// entry in the database
        /// </summary>
        /// <param name="code">The squawk code as an unsigned short</param>
        /// <param name="modeS">The Mode S as a string</param>
        /// <returns></returns>
        /// 
        #region AddFLightNumber
        public void AddFlightNumber(UInt16 code, string modeS, string flightNumber)
        {
            // An existing entry is refreshed in place, a new one is appended; either way a Mode S
            // appears at most once via this method.
            int index;
            /*Is the Mode S already in the database*/
            for (index = 0; index < squawkCodeDatabase.Count; index++)
            {
                //check to see if the Mode S already exists
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    // The timestamp is refreshed even when neither code nor flight number is
                    // usable, which keeps the entry alive for RemoveOldData.
                    squawkCodeDatabase[index].TimeLastUpdated = DateTime.Now;

                    //only update the sqwk code if we have a valid squawk code
                    //only update the flight number if we have a valid callsign
                    if (code > 0 && code < 9999)
                    {
                        squawkCodeDatabase[index].SquawkCode = code;
                    }

                    // An empty callsign never clears a known flight number; a null flightNumber
                    // throws here.
                    if (flightNumber.Length > 0)
                    {
                        squawkCodeDatabase[index].FlightNumber = flightNumber;
                    }
 
                    return;    //nothing more to do
                }
            }

            /*if we got this far then the Mode S wasn't found*/
            SquawkCodeDatabaseDef squawkCodeDataBaseItem = CreateDatabaseItem(squawkCodeDatabase.Count, modeS);

            // A new entry keeps its default squawk code when the incoming code is outside 1 to
            // 9998.
            if (code > 0 && code < 9999)
            {
                squawkCodeDataBaseItem.SquawkCode = code;
            }

            if (flightNumber.Length > 0)
            {
                squawkCodeDataBaseItem.FlightNumber = flightNumber;
            }

            squawkCodeDatabase.Add(squawkCodeDataBaseItem);  // Save the new entry
        }
        #endregion AddFlightNumber

        /// <summary>
        /// Create a basic database item with just a Mode S.  Return if the Mode S already exists.
        /// </summary>
        /// <param name="modeS">The MODE S of the aircraft</param>
        #region CreateDataBaseItemIfNonExistant
        public void CreateDataBaseItemIfNonExistant(string modeS)
        {
            /*Is the Mode S already in the database*/
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                //check to see if the Mode S already exists
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    // The existing entry is left untouched, including its timestamp.
                    return;    //nothing more to do
                }
            }

            /*if we got this far then the Mode S wasn't found*/
            SquawkCodeDatabaseDef squawkCodeDataBaseItem = CreateDatabaseItem(squawkCodeDatabase.Count, modeS);
            squawkCodeDatabase.Add(squawkCodeDataBaseItem);  // Save the new entry
         }
        #endregion CreateDataBaseItemIfNonExistant

        /// <summary>
        /// Given an index and a mode S as a string create a new database definition
        /// </summary>
        /// <param name="index">The index of the new item</param>
        /// <param name="modeS">The Mode S as a string</param>
        /// <returns></returns>
        private SquawkCodeDatabaseDef CreateDatabaseItem(int index, string modeS)
        {
            SquawkCodeDatabaseDef squawkCodeDataBaseItem = new SquawkCodeDatabaseDef();

            /*set up the new definition*/
            squawkCodeDataBaseItem.Index = index;
            squawkCodeDataBaseItem.ModeS = modeS;

            /*return the new definition*/
            return squawkCodeDataBaseItem; 
        }

        /// <summary>
        /// Record the flights formation vertical velocity (rate of climb)
        /// </summary>
        /// <param name="modeS">The flights Mode S</param>
        /// <param name="verticalVelocity">Vertical Velocity in Feet</param>
        public void AddVerticalVelocity(string modeS, string verticalVelocity)
        {
            // Every entry with a matching Mode S is updated, not just the first, but a parse
            // failure stops the whole scan.
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    // int.MinValue marks an unknown vertical velocity; DumpDatabase prints "?" for
                    // it.
                    int vertV = int.MinValue;
                    if (verticalVelocity.Length > 0)
                    {
                        try
                        {
                            // The shared US culture keeps the decimal and sign format independent
                            // of the user's locale.
                            vertV = int.Parse(verticalVelocity, SquawkForm.iUSNumberCulture);
                        }
                        catch
                        {
                            // Unparsable text leaves the stored vertical velocity unchanged rather
                            // than marking it unknown.
                            break;
                        }
                    }
                    squawkCodeDatabase[index].VerticalVelocity = vertV;
                }
            }
        }

        /// <summary>
        /// Record the flights formation ground speed in knots and its heading
        /// </summary>
        /// <param name="modeS">The flights Mode S</param>
        /// <param name="heading">Flights true heading as a compass direction from 0 to 359</param>
        /// <param name="groundSpeed">Ground speed in Knots</param>
        public void AddSpeedAndHeading(string modeS, string heading, string groundSpeed)
        {
            // Heading and speed are written together, so a bad value in either leaves both
            // unchanged.
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    // An empty heading or speed string stores 0, not an unknown marker.
                    float fHeading=0.0f;
                    if (heading.Length > 0)
                    {
                        try
                        {
                            fHeading = float.Parse(heading, SquawkForm.iUSNumberCulture);
                        }
                        catch
                        {
                            break;
                        }

                    }
                    float fGroundSpeed = 0.0f;
                    if (groundSpeed.Length > 0)
                    {
                        try
                        {
                            fGroundSpeed = float.Parse(groundSpeed, SquawkForm.iUSNumberCulture);

                        }
                        catch
                        {
                            break;
                        }
                    }
                    squawkCodeDatabase[index].Heading = fHeading;
                    squawkCodeDatabase[index].GroundSpeed = fGroundSpeed;
                }
            }
        }

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and return its flight number
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to find in the database</param>
        /// <returns>The flight number of the aircraft as a string</returns>
        #region GetFlightNumberFromModeS
        public string GetFlightNumberFromModeS(string modeS)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    return squawkCodeDatabase[index].FlightNumber;
                }
            }

            return string.Empty;
        }
        #endregion GetFlightNumberFromModeS

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and return its country code
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to find in the database</param>
        /// <returns>The country of the aircraft as an integer</returns>
        #region GetAircraftCountryFromModeS
        public int GetAircraftCountryFromModeS(string modeS)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    return squawkCodeDatabase[index].CountryCode;
                }
            }

            // -1 means the Mode S is not held; DumpDatabase also prints "?" for negative codes.
            return -1;
        }
        #endregion GetAircraftCountryFromModeS

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and return its aircraft registration
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to find in the database</param>
        /// <returns>The aircraft registration of the aircraft as a string</returns>
        #region GetAircraftRegistrationFromModeS
        public string GetAircraftRegistrationFromModeS(string modeS)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    return squawkCodeDatabase[index].AircraftRegistration;
                }
            }

            return string.Empty;
        }
        #endregion GetAircraftRegistrationFromModeS

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and return its aircraft type
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to find in the database</param>
        /// <returns>The aircraft type of the aircraft as a string</returns>
        #region GetAircraftTypeFromModeS
        public string GetAircraftTypeFromModeS(string modeS)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    return squawkCodeDatabase[index].AircraftType;
                }
            }

            return string.Empty;
        }
        #endregion GetAircraftTypeFromModeS

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and return its aircraft route
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to find in the database</param>
        /// <returns>The aircraft route of the aircraft as a string</returns>
        #region GetAircraftRouteFromModeS
        public string GetAircraftRouteFromModeS(string modeS)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    return squawkCodeDatabase[index].AircraftRoute;
                }
            }

            return string.Empty;
        }
        #endregion GetAircraftRouteFromModeS

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and set its country code
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to set</param>
        /// <param name="countryCode">The country code of the aircraft</param>
        #region SetAircraftCountry
        public void SetAircraftCountry(string modeS, int countryCode)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    squawkCodeDatabase[index].CountryCode = countryCode;
                    return;
                }
            }
        }
        #endregion SetAircraftCountry

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and set its registration
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to set</param>
        /// <param name="aircraftReg">The aircraft's registration</param>
        #region SetAircraftRegistration
        public void SetAircraftRegistration(string modeS, string aircraftReg)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    squawkCodeDatabase[index].AircraftRegistration = aircraftReg;
                    return;
                }
            }

        }
        #endregion SetAircraftRegistration

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and set its aircraft type
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to set</param>
        /// <param name="aircraftType">The aircraft's type</param>
        #region SetAircraftType
        public void SetAircraftType(string modeS, string aircraftType)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    squawkCodeDatabase[index].AircraftType = aircraftType;
                    return;
                }
            }

        }
        #endregion SetAircraftType

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and set its aircraft route
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to set</param>
        /// <param name="aircraftRoute">The aircraft's route</param>
        #region SetAircraftRoute
        public void SetAircraftRoute(string modeS, string aircraftRoute)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    squawkCodeDatabase[index].AircraftRoute = aircraftRoute;
                    return;
                }
            }

        }
        #endregion SetAircraftRoute

        /// <summary>
        /// Find a flight in the sqwawk code by its MODE S and return the aircraft's full information
        /// </summary>
        /// <param name="modeS">The Mode S of the aircraft to find in the database</param>
        /// <returns>The flights information</returns>
        #region GetAircraftDetailsFromModeS
        public SquawkCodeDatabaseDef GetAircraftDetailsFromModeS(string modeS)
        {
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS == modeS)
                {
                    return squawkCodeDatabase[index];
                }
            }

            // Returns the stored object itself, so changes made by the caller alter the table.
            return null;
        }
        #endregion GetAircraftDetailsFromModeS
        
        /// <summary>
        /// Remove old data from database
        /// </summary>
        /// <param name="numOfSecondsMaxAge">Number of seconds to use as the max age of the data</param>
        #region RemoveOldData
        public void RemoveOldData(int numOfSecondsMaxAge)
        {
            // One reference time is used for the whole pass so every entry is aged against the
            // same instant.
            DateTime thisTime = DateTime.Now;

            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                TimeSpan timeBetweenTimes = thisTime - squawkCodeDatabase[index].TimeLastUpdated;
                // Whole seconds, days included: 1h 2m 5s gives 3725, and 1 day 10s gives 86410.
                long timeBetweenTimesInSecs = (long)timeBetweenTimes.TotalSeconds;

                if (timeBetweenTimesInSecs > numOfSecondsMaxAge)
                {
                    squawkCodeDatabase.RemoveAt(index);
                    // Steps back so the element that slid into this slot after RemoveAt is still
                    // checked.
                    index--;
                }
            }
        }
        #endregion RemoveOldData

        /// <summary>
        /// Get the number of flights in the database
        /// </summary>
        /// <returns>The number of flights as an integer</returns>
        #region NumOfFlightsHeld
        public int NumOfFlightsHeld()
        {
            return squawkCodeDatabase.Count;
        }
        #endregion NumOfFlightsHeld

        /// <summary>
        /// Get the number of flights in the database that don't have a flight number or registration but do have a Mode S number
        /// </summary>
        /// <returns>The number of flights as an integer</returns>
        #region NumOfFlightsWithoutFlightNumbers
        public int NumOfFlightsWithoutFlightNumbers()
        {
            int numOfFlights = 0;
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                // An entry counts only when it has neither a flight number nor a registration.
                if (squawkCodeDatabase[index].ModeS.Length > 0 && squawkCodeDatabase[index].FlightNumber.Length == 0 && squawkCodeDatabase[index].AircraftRegistration.Length == 0)
                {
                    numOfFlights++;
                }
            }

            return numOfFlights;

        }
        #endregion NumOfFlightsWithoutFlightNumbers

        /// <summary>
        /// Erase the squawk code database
        /// </summary>
        #region EraseData
        public void EraseDatabase()
        {
            squawkCodeDatabase.Clear();
        }
        #endregion EraseData

        /// <summary>
        /// Get the flights that don't have a flight number but do have a Mode S number
        /// </summary>
        /// <returns>A list of flights as a SquawkCodeDatabaseDef type</returns>
        #region GetFlightsWithoutFlightNumbers
        public List<SquawkCodeDatabaseDef> GetFlightsWithoutFlightNumbers()
        {
            // Returns fresh copies holding only index, Mode S and the empty flight number, so
            // edits do not reach the table.
            List<SquawkCodeDatabaseDef> returnFlightList = new List<SquawkCodeDatabaseDef>();
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS.Length > 0 && squawkCodeDatabase[index].FlightNumber.Length == 0)
                {
                    // The list position becomes Index so callers can write back through the
                    // index-based setters.
                    SquawkCodeDatabaseDef aFlight = CreateDatabaseItem(index, squawkCodeDatabase[index].ModeS);
                    aFlight.FlightNumber = squawkCodeDatabase[index].FlightNumber;
                    returnFlightList.Add(aFlight);
                }
            }

            return returnFlightList;
        }
        #endregion GetFlightsWithoutFlightNumbers

        #region SetAircraftRegistration
        /// <summary>
        /// Index is a list position and throws if it is out of range.
        /// </summary>
        public void SetAircraftRegistration(int index, string aircraftRegistration)
        {
            squawkCodeDatabase[index].AircraftRegistration = aircraftRegistration;
        }
        #endregion SetAircraftRegistration

        /// <summary>
        /// Dump the database
        /// </summary>
        /// <param name="outputFileName">The file to output the database too</param>
        #region DumpDatabase
        public void DumpDatabase(string outputFileName)
        {
            // With a null file name the text is built but never written anywhere.
            string outputString = "SquawkBox Database, " + squawkCodeDatabase.Count + " flights\r\n";

            if (outputFileName != null)
            {
                outputString += "\r\n";
            }

            // Each column is as wide as its header or its longest value among entries with a Mode
            // S, so headers and rows line up.
            int flightLength = "Flight".Length;
            int regLength = "Reg".Length;
            int routeLength = "Route".Length;
            int typeLength = "Type".Length;

            //Calculate the max width of each part of the output
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS.Length > 0)
                {
                    if (squawkCodeDatabase[index].FlightNumber.Length > flightLength)
                    {
                        flightLength = squawkCodeDatabase[index].FlightNumber.Length;
                    }

                    if (squawkCodeDatabase[index].AircraftRegistration.Length > regLength)
                    {
                        regLength = squawkCodeDatabase[index].AircraftRegistration.Length;
                    }

                    if (squawkCodeDatabase[index].AircraftRoute.Length > routeLength)
                    {
                        routeLength = squawkCodeDatabase[index].AircraftRoute.Length;
                    }

                    if (squawkCodeDatabase[index].AircraftType.Length > typeLength)
                    {
                        typeLength = squawkCodeDatabase[index].AircraftType.Length;
                    }
                }
            }

            string outputLine = "Pos ModeS  Sqwk";
            outputLine += " " + "Flight".PadRight(flightLength);
            outputLine += " " + "Reg".PadRight(regLength);
            outputLine += " " + "Route".PadRight(routeLength);
            outputLine += " " + "Type".PadRight(typeLength);
            outputLine += " GS    Hdg   V.V.  Country  Updated\r\n";

            outputString += outputLine;
            
            for (int index = 0; index < squawkCodeDatabase.Count; index++)
            {
                if (squawkCodeDatabase[index].ModeS.Length > 0)
                {
                    string squawkCode = "?";
                    string fligthNumber = "?";
                    string aircraftRegistration = "?";
                    string aircraftRoute = "?";
                    string aircraftType = "?";
                    string groundSpeed = "?";
                    string heading = "?";
                    string verticalVelocity = "?";
                    string countryCode = "?";

                    /*build the items for the output line*/
                    if (squawkCodeDatabase[index].SquawkCode < 9999)
                    {
                        squawkCode = squawkCodeDatabase[index].SquawkCode.ToString("0000");
                    }
                    squawkCode = squawkCode.PadRight(4);

                    if (squawkCodeDatabase[index].FlightNumber.Length > 0)
                    {
                        fligthNumber = squawkCodeDatabase[index].FlightNumber;
                    }
                    fligthNumber = fligthNumber.PadRight(flightLength);

                    if (squawkCodeDatabase[index].AircraftRegistration.Length > 0)
                    {
                        aircraftRegistration = squawkCodeDatabase[index].AircraftRegistration;
                    }
                    aircraftRegistration = aircraftRegistration.PadRight(regLength);

                    if (squawkCodeDatabase[index].AircraftRoute.Length > 0)
                    {
                        aircraftRoute = squawkCodeDatabase[index].AircraftRoute;
                    }
                    aircraftRoute = aircraftRoute.PadRight(routeLength);

                    if (squawkCodeDatabase[index].AircraftType.Length > 0)
                    {
                        aircraftType = squawkCodeDatabase[index].AircraftType;
                    }
                    aircraftType = aircraftType.PadRight(typeLength);

                    // A negative speed or heading prints "?"; "##0.#" gives 0 as "0" and 250.25 as
                    // "250.3".
                    if (squawkCodeDatabase[index].GroundSpeed >= 0)
                    {
                        groundSpeed = squawkCodeDatabase[index].GroundSpeed.ToString("##0.#");
                    }
                    groundSpeed = groundSpeed.PadRight(5);

                    if (squawkCodeDatabase[index].Heading >= 0)
                    {
                        heading = squawkCodeDatabase[index].Heading.ToString("##0.#");
                    }
                    heading = heading.PadRight(5);

                    if (squawkCodeDatabase[index].VerticalVelocity > int.MinValue)
                    {
                        // Zero is written explicitly because "#####" formats 0 as an empty string.
                        if (squawkCodeDatabase[index].VerticalVelocity != 0)
                        {
                            if (squawkCodeDatabase[index].VerticalVelocity > 0)
                            {
                                verticalVelocity = "+" + squawkCodeDatabase[index].VerticalVelocity.ToString("#####");
                            }
                            else
                            {
                                verticalVelocity = squawkCodeDatabase[index].VerticalVelocity.ToString("#####");
                            }
                        }
                        else
                        {
                            verticalVelocity = "0";
                        }
                    }
                    verticalVelocity = verticalVelocity.PadRight(5);


                    if (squawkCodeDatabase[index].CountryCode >= 0)
                    {
                        countryCode = squawkCodeDatabase[index].CountryCode.ToString();
                    }
                    countryCode = countryCode.PadRight(8);

                    // Row number is the list position padded to three digits, for example 7
                    // becomes "007".
                    string finalOutputLine = index.ToString("000") + " " + squawkCodeDatabase[index].ModeS + " " + squawkCode + " " + fligthNumber + " " +
                        aircraftRegistration + " " + aircraftRoute + " " + aircraftType + " " + groundSpeed + " " + heading + " " + verticalVelocity + " " + countryCode + " " + squawkCodeDatabase[index].TimeLastUpdated.ToLongTimeString();

                    outputString += finalOutputLine + "\r\n";
                }
            }
            if (outputFileName != null)
            {
                StreamWriter outputFile = new StreamWriter(outputFileName, false);
                outputFile.Write(outputString);                // Write the contents of the dump
                outputFile.Close();
            }
        }
        #endregion DumpDatabase

        #region DEBUGIT
        /// <summary>
        /// Calls to this method are removed entirely unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        void DebugIt(string debugString)
        {
            // Appends to a text file next to the executable, one time-stamped line per call.
            string debugFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";

            StreamWriter outputFile = new StreamWriter(debugFile, true);
            outputFile.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
            outputFile.Close();

        }
        #endregion DEBUGIT

    }
}
