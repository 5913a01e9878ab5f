using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SquawkBox
{
    public class RouteICAOLookup
    {
        /// <summary>
        /// The name is joined with the executable directory in the constructor but used relative to
        /// the working directory by the file builder.
        /// </summary>
        private string KICAOCodesFile = "ICAOData.dat";      // Stored in the executable directory
        private string iICAOFilePath = string.Empty;
        private List<ICAOEntry> iICAOEntries = new List<ICAOEntry>();
        private DateTime iStartTime = DateTime.MinValue;


        private class ICAOEntry
        {
            private string iCode = string.Empty;
            private string iAirportName = string.Empty;
            private DateTime iTimeLastOuptut = DateTime.MinValue;

            public ICAOEntry(string airport, string airportName)
            {
                iCode = airport;
                iAirportName = airportName;
                iTimeLastOuptut = DateTime.MinValue;
            }

            public string Code
            {
                get { return iCode; }
                set { iCode = value; }
            }

            public string AirportName
            {
                get { return iAirportName; }
                set { iAirportName = value; }
            }

            public DateTime TimeLastOuptut
            {
                get { return iTimeLastOuptut; }
                set { iTimeLastOuptut = value; }
            }
        }

        public RouteICAOLookup()
        {
            // An empty path marks the data file as missing; every public entry point checks it and
            // does nothing.
            iICAOFilePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + KICAOCodesFile;

            if (!File.Exists(iICAOFilePath))
            {
                MessageBox.Show("File: " + iICAOFilePath + " is missing.\nTranslation of ICAO Airport codes will not be possible.");
                iICAOFilePath = string.Empty;
            }
        }

        public void SetRouteOutputStartTime()
        {
            iStartTime = DateTime.Now;
        }

        public void AddRoutesToFlightFile(StreamWriter sw)
        {
            if (iICAOFilePath.Length == 0)
            {
                return;
            }

            DateTime now = DateTime.Now;
            // Before SetRouteOutputStartTime is called the start time is MinValue, so the
            // difference is huge and rotation mode applies at once.
            TimeSpan diff = now.Subtract(iStartTime);

            // If 1 minute has not passed then just output all the codes without sorting them
            if (diff.TotalMinutes < 1)
            {
                // During the first minute every known code is written on each call so receivers
                // get the full list quickly.
                for (int i = 0; i < iICAOEntries.Count; ++i)
                {
                    // <r a="EGLL/London"/>
                    sw.WriteLine("<r a=\"" + iICAOEntries[i].Code + "/" + iICAOEntries[i].AirportName + "\"/>");
                    iICAOEntries[i].TimeLastOuptut = now;
                }

                return;
            }

            // 1 Minute has passed - just output the top lines of the entries sorted by time

            // First sort the entry list based on last update time:
            iICAOEntries.Sort(delegate(ICAOEntry e1, ICAOEntry e2)
            {
                return e1.TimeLastOuptut.CompareTo(e2.TimeLastOuptut);
            }
            );

            // First output 2 (or 3 if we have more than 14 codes)
            int linesToOutput = 2;
            // Example: 20 codes give 3 lines per call, so each code recurs about every 7 calls; 10
            // codes give 2 lines, about every 5.
            if (iICAOEntries.Count > 14)
            {
                linesToOutput = 3;
            }

            for (int i = 0; i < linesToOutput && i < iICAOEntries.Count; ++i)
            {
                // <r a="EGLL/London"/>
                sw.WriteLine("<r a=\"" + iICAOEntries[i].Code + "/" + iICAOEntries[i].AirportName + "\"/>");
                iICAOEntries[i].TimeLastOuptut = now;
            }
        }

        public void AddRoute(string route)
        {
            if (iICAOFilePath.Length == 0)
            {
                return;
            }

            // A route such as "EGLL-KJFK" yields one code per segment; empty segments from doubled
            // or trailing dashes name no airport and are dropped.
            string[] routes = route.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < routes.Length; ++i)
            {
                AddAirport(routes[i]);
            }
        }

        private void AddAirport(string airportCode)
        {
            // Each code is looked up in the data file only once; codes with no name are not cached
            // and are searched again every time.
            for (int i = 0; i < iICAOEntries.Count; ++i)
            {
                if (iICAOEntries[i].Code == airportCode)
                {
                    // We already have details
                    return;
                }
            }

            string airportName = GetAirportName(airportCode);

            if (airportName.Length > 0)
            {
                iICAOEntries.Add(new ICAOEntry(airportCode, airportName));
            }
        }

        /// <summary>
        /// Get airport details for given ICAO code
        /// </summary>
        /// <returns>the stored fields of the entry separated by commas</returns>
        private string GetAirportName(string airportCode)
        {
            if (iICAOFilePath.Length == 0)
            {
                return string.Empty;
            }

            FileStream fs = null;

            try
            {
                // The file is opened and scanned for every lookup rather than kept open; reading is
                // all it needs.
                fs = new FileStream(iICAOFilePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception)
            {
                // Could not open file
                return string.Empty;
            }

            BinaryReader br = new BinaryReader(fs);

            //  File structure:
            //  ---------------
            //  int32                                       - number of bytes in the hashing table (i.e. position at which ICAO data starts in the file)
            //  (character + offset to data entries) x n    - pointers to ICAO entries

            // Search for the hash table entry matching our character (first in the ICAO airport code)
            // Table entry starts with character followed by uint64 being the character data entry offset

            char currentChar = ' ';
            long characterDataStartOffset = 0;

            Int32 bytesInTable = br.ReadInt32();
            // The character data ends at the file's end, or at the next table entry's offset
            long characterDataEndOffset = fs.Length - bytesInTable;

            // Table entries are in ascending character order, so the scan stops once it passes
            // 'Z' or the table's end; each read consumes the character and its 8-byte offset.
            while (currentChar != airportCode[0] && currentChar <= 'Z' && br.BaseStream.Position < bytesInTable)
            {
                try
                {
                    // Reaching end of file is turned into '[', the character after 'Z', so the
                    // not-found test below catches it.
                    currentChar = br.ReadChar();
                }
                catch (Exception)
                {
                    // We have reached eof
                    currentChar = '[';
                    break;
                }

                characterDataStartOffset = br.ReadInt64();
            }

            // The offset in the table is relative to the character data, so the table length
            // stored at the file start is added to it.
            if (currentChar != airportCode[0])
            {
                // Did not find the entry
                br.Close();
                fs.Close();
                return string.Empty;
            }
            if (br.BaseStream.Position < bytesInTable)
            {
                br.ReadChar();
                characterDataEndOffset = br.ReadInt64();
            }

            // We are now at the start of the entries for a particular character - match second character onwards
            // AAAAGRUM
            //  ^^^^^^ - match these, until found

            br.BaseStream.Position = characterDataStartOffset + bytesInTable;

            // The data file stores codes without their first character, which is implied by the
            // table section being read.
            string match = airportCode.Substring(1);
            string airport = string.Empty;
            string country = string.Empty;
            string city = string.Empty;
            string state = string.Empty;

            // Entries are read in sequence until a code matches; the next character's section
            // ends the scan as the end of the file does, so no other first letter's tail matches.
            while (airport != match)
            {
                try
                {
                    if (br.BaseStream.Position >= characterDataEndOffset + bytesInTable)
                        throw new EndOfStreamException();
                    airport = br.ReadString();
                }
                catch (Exception)
                {
                    // We have reached eof
                    br.Close();
                    fs.Close();
                    return string.Empty;
                }

                country = br.ReadString();
                city = br.ReadString();
                state = br.ReadString();
            }

            br.Close();
            fs.Close();

            // Empty parts are skipped, so no stray separators appear: country "Germany", city
            // "Berlin", empty state gives "Germany, Berlin".
            string retStr = country;

            if (city.Length > 0)
            {
                if (retStr.Length > 0)
                {
                    retStr += ", ";
                }
                retStr += city;
            }

            if (state.Length > 0)
            {
                if (retStr.Length > 0)
                {
                    retStr += ", ";
                }
                retStr += state;
            }

            // A slash would break the Code/Name split in the output attribute, so it is replaced
            // with a space.
            retStr = retStr.Replace('/', ' ');

            return retStr;
        }

        public void DumpICAOData(string outputFileName)
        {
            // <f><r a="EDDT/Berlin/Germany"/></f>

            StreamWriter sw = new StreamWriter(outputFileName, true);

            sw.WriteLine("");
            sw.WriteLine("");
            sw.WriteLine("ICAO Airport data, total entries: " + iICAOEntries.Count);
            sw.WriteLine("");
            sw.WriteLine("Code Update   Airport");

            for (int i = 0; i < iICAOEntries.Count; ++i)
            {
                string str;
                str = string.Empty;

                // The update time shows MinValue's time for entries never yet output.
                str = str + iICAOEntries[i].Code + " " + iICAOEntries[i].TimeLastOuptut.ToLongTimeString() + " " + iICAOEntries[i].AirportName;
                sw.WriteLine(str);
            }

            sw.Close();
        }

        /// <summary>
        /// Create binary file from ICAO text file
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void ProcessICAOCodesTextFile()
        {
            // Create a hash table entry starting with '@' 
            FileStream hashFs = null;

            try
            {
                hashFs = new FileStream("Hash_table_temp.dat", FileMode.Create);
            }
            catch (Exception)
            {
                return;
            }

            // Next create a character data entry
            FileStream characterFs = null;

            try
            {
                characterFs = new FileStream("ICAOData_temp.dat", FileMode.Create);
            }
            catch (Exception)
            {
                return;
            }

            BinaryWriter bwHash = new BinaryWriter(hashFs);
            BinaryWriter bwCharData = new BinaryWriter(characterFs);

            // AAAAGRUM|A/AAXX/Anaa Airport/Papua New Guinea
            // AAAABABA|A/AAXX/Baba/Papua New Guinea
            // AAABABUA|A/AAXX/Babua/Papua New Guinea

            char currentChar = '@';
            char firstChar = ' ';
            ulong offset = (ulong)bwCharData.BaseStream.Position;

            StreamReader sr = new StreamReader("ICAO_codes.txt");

            // Input lines must be sorted by first character; each line needs at least four '|'
            // separated fields or indexing throws.
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                string[] data = line.Split('|');

                firstChar = data[0][0];

                // One table entry is written for every character from 'A' up to the current first
                // letter, so letters without codes point at the next letter's data start.
                while (currentChar < firstChar)
                {    // We are at different character

                    bwHash.Write(++currentChar);

                    offset = (ulong)bwCharData.BaseStream.Position;

                    bwHash.Write(offset);
                }

                bwCharData.Write(data[0].Substring(1));     // Missing first character
                bwCharData.Write(data[1]);
                bwCharData.Write(data[2]);
                bwCharData.Write(data[3]);
            }

            // After the loop currentChar already equals the last first letter, so this loop writes
            // nothing.
            while (currentChar < firstChar)
            {    // We are at different character
                bwHash.Write(++currentChar);

                offset = (ulong)bwCharData.BaseStream.Position;

                bwHash.Write(offset);
            }

            bwCharData.Flush();
            bwHash.Flush();

            sr.Close();
            hashFs.Close();
            characterFs.Close();

            // Join the hash table and character data files

            hashFs = new FileStream(KICAOCodesFile, FileMode.Create);

            FileStream sourcefs = new FileStream("Hash_table_temp.dat", FileMode.Open);

            BinaryReader br = new BinaryReader(sourcefs);

            Byte[] hash = br.ReadBytes((Int32)sourcefs.Length);

            Int32 hashLength = (Int32)sourcefs.Length;

            sourcefs.Close();

            bwHash = new BinaryWriter(hashFs);

            // First write the byte length of the hash file
            bwHash.Write(hashLength + 4); // add 4 bytes for the integer length value

            // First write hash file
            bwHash.Write(hash);

            sourcefs = new FileStream("ICAOData_temp.dat", FileMode.Open);

            br = new BinaryReader(sourcefs);

            Byte[] characterData = br.ReadBytes((Int32)sourcefs.Length);

            sourcefs.Close();

            // Then write airport data
            bwHash.Write(characterData);

            hashFs.Close();

            File.Delete("Hash_table_temp.dat");
            File.Delete("ICAOData_temp.dat");
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugIt(string debugString)
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";

            StreamWriter sw = new StreamWriter(path, true);
            sw.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
            sw.Close();
        }
    }
}
