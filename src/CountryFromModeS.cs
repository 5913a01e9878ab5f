using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace SquawkBox
{
	/// <summary>
	///	This class attempts to match the first 6 digits of a Mode S code to the country of operation.
	/// It is very much a guesstimate as military spacecraft registration codes also exist in the code range. 
	/// It should work as a special indicator for visiting aircraft for a particular country.
	/// The information is kept up to date in the CountryCodes.dat file.
	/// </summary>
	public class CountryFromModeS
	{
		// by x256 this really truncates the 8-digit mode-S code to 6-digits - as high-order digits don't vary
		private class ModeSToCountryMapping
		{
			private uint iStartModeSCode;
			private uint iEndModeSCode;
			private string iCountry = string.Empty;
			public ModeSToCountryMapping(uint startCode, uint endCode, string country)
			{
				iStartModeSCode = startCode;
				iEndModeSCode = endCode;
				iCountry = country;
			}
			public uint StartModeSCode
			{
				get { return iStartModeSCode; }
				set { iStartModeSCode = value; }
			}
			public uint EndModeSCode
			{
				get { return iEndModeSCode; }
				set { iEndModeSCode = value; }
			}
			public string Country
			{
				get { return iCountry; }
				set { iCountry = value; }
			}
		}
		#region construction
		private const string KCountryCodesFile = "CountryCodes.dat";
		private string iCountryCodesFilePath = string.Empty;
		private List <ModeSToCountryMapping> iCountryCodesList = new List<ModeSToCountryMapping>();
		public CountryFromModeS()
		{
			// Resolved against the executable's folder, not the working directory, so the data
			// file must sit beside the program.
			iCountryCodesFilePath = Application.StartupPath + "\\" + KCountryCodesFile;
			if (File.Exists(iCountryCodesFilePath) == false)
			{
				MessageBox.Show("File: " + iCountryCodesFilePath + " is missing.\nDisplay aircraft country of origin will not be possible.");
				// An empty path is the "no data" marker; modeSToCountryCode returns -1 while it
				// stays empty.
				iCountryCodesFilePath = string.Empty;
				return;
			}
            // If the file cannot be opened the list stays empty and lookups simply find no match.
            FileStream fs = null;
            try
            {
                // open country codes file for reading
                fs = new FileStream(iCountryCodesFilePath, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                return;
            }

            BinaryReader br = null;
			try
			{
				// open reader on country codes file
				br = new BinaryReader(fs);
			}
			catch
			{
				MessageBox.Show("ReadOptions: Fatal error opening BinaryReader on file: " + iCountryCodesFilePath);
				return;
			}

			// Counts bytes consumed so the loop stops at end of file; each record is two 16-bit
			// bounds plus a length-prefixed string.
			long fileIndex = 0;
			long flen = br.BaseStream.Length;
			while (fileIndex < flen)
			{
                ushort sMinModeS = 0;
                try
                {
                    // A failed read of the first field ends parsing and keeps the records already
                    // read.
                    sMinModeS = br.ReadUInt16();
                }
                catch
                {
                    break;
                }
                ushort sMaxModeS = br.ReadUInt16();
                // Stored values are the top 16 bits of a 24-bit code, so x256 restores the range:
                // 0x4000 becomes 0x400000.
                uint minModeS = (uint)sMinModeS * 256;
                uint maxModeS = (uint)sMaxModeS * 256;
				string country = br.ReadString();
				// Assumes a one-byte length prefix and one byte per character; a longer or
				// non-ASCII name would drift this count from the real stream position.
				fileIndex += 4 + country.Length + 1;
				iCountryCodesList.Add(new ModeSToCountryMapping(minModeS, maxModeS, country));
			}
			br.Close();
			fs.Close();
		}
		#endregion construction		
		#region access
		public int modeSToCountryCode(string modeS)
		{
			// -1 no mapping, otherwise index in the objectTypes array
			if (iCountryCodesFilePath.Length == 0)
				return -1;
			int ret = -1;
			// Input must be hexadecimal text; anything else throws rather than returning -1.
			uint iModeS = uint.Parse(modeS, System.Globalization.NumberStyles.HexNumber);
			for (int i = 0; i < iCountryCodesList.Count; i++)
			{
				// The end bound is exclusive and the first matching range wins, so overlapping
				// records resolve by file order.
				if (iModeS >= iCountryCodesList[i].StartModeSCode && iModeS < iCountryCodesList[i].EndModeSCode)
				{
					// Returns the position in the loaded list, not the country name.
					ret = i;
					break;
				}
			}
			return ret;
		}
		#endregion access
        #region debug
        [Conditional("DEBUG")]
        private void DebugIt(string debugString)
        {
            string filename = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";
            StreamWriter sw = new StreamWriter(filename, true);
            sw.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
            sw.Close();
        }
        #endregion
    }
}
