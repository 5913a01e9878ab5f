using System;
using System.Text;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SquawkBox
{
	/// <summary>
	/// Does flight route and aircraft type lookup
	/// </summary>
	public class InternetLookup
	{
		#region vars
		// host program/version, logon ID
		private string iUserID = "YOUR_USER_ID";
		private string iHostProgramVersion = "ANRB313";
		private string KErrMessageStarter = "SquawkBox: Internet lookup error: ";
		private const string KURLRoot = @"http://www.airnavsystems.com/cgi-bin/ANLV_SV/ANLV_SV_user.exe?";
		private const string KWhatsMyIPAutoSite = @"http://www.whatismyip.com/automation/n09230945.asp";
		private const string KUserIDLocation = "HKEY_LOCAL_MACHINE\\SOFTWARE\\AirNav Systems\\ANRB\\1\\Registration";
		private static RegistryPermission kUserIDRegistryPermission = new RegistryPermission(RegistryPermissionAccess.Read, KUserIDLocation );
		private int iLookupTimeout = 5000;	// ms
		#endregion

		public InternetLookup()
		{
		}
		public InternetLookup(string hostProgramTitle, float lookupTimeout)
		{
			// The timeout is given in seconds but kept in milliseconds: 2.5 becomes 2500.
			iLookupTimeout = (int)(lookupTimeout * 1000.0f);
			// extract the digits between the first two dashes of the host program title to form the version: e.g. ANRB372
			if (hostProgramTitle != null && hostProgramTitle.StartsWith("AirNav"))
			{
				int iSecondDashIndex = -1;
				// A title with no dash, or one starting with a dash, leaves the default version
				// unchanged.
				int iFirstDashIndex = hostProgramTitle.IndexOf('-');	// first match
				if (iFirstDashIndex > 0)
				{
					iSecondDashIndex = hostProgramTitle.IndexOf('-', iFirstDashIndex+1);	// second match
					if (iSecondDashIndex < 0)
					{
						// With only one dash there is no version field, so a fixed fallback
						// version is sent.
						iHostProgramVersion = "ANRB200";
					}
					else
					{
						string data = string.Empty;
						// Only digits between the first and second dash are kept, so "- v3.7.2 -"
						// yields "ANRB372".
						for (int i = iFirstDashIndex + 1; i < iSecondDashIndex; i++)
						{
							if (char.IsDigit(hostProgramTitle[i]))
								data += hostProgramTitle[i];	// just keep the digits after the number
						}
						iHostProgramVersion = "ANRB" + data;
					}
				}
			}
			// get registered user e-mail
			string val = (string)Microsoft.Win32.Registry.GetValue(KUserIDLocation, "Email", "");
			if (val != null && val.Length > 0)
				iUserID = val;
		}
		public float LookupTimeout
		{
			get { return (float)(iLookupTimeout / 1000.0); }
			set { iLookupTimeout = (int)(value * 1000.0f); }
		}
		public string GetFlightRoute(string flightNumber)
		{
			// The flight number and user ID are appended without URL encoding, so characters such
			// as '&' or spaces change the query.
			string url = KURLRoot + "usgetorgdst=0&usemail=" + iUserID + "&usversion=" + iHostProgramVersion + "&fnumber=" + flightNumber;
			string response = GetData(url);
			string [] words = response.Split(new char[]{','});
			string retn = string.Empty;
			// Any reply that does not split into exactly five comma fields, including an empty one
			// after a failed request, gives an empty route.
			if (words.Length == 5)
			{
				// Empty fields are skipped so no leading or doubled dashes appear.
				if (words[1].Length > 0)
					retn += words[1];	// departure airport
				if (words[2].Length > 0)
				{
					if (retn.Length > 0)
						retn += "-";	// departure-arrival
					retn += words[2];	// arrival airport
				}
				if (words[3].Length > 0)
				{
					if (retn.Length > 0)
						retn += "-";	// arrival-destination
					retn += words[3];	// destination airport
				}
			}
			return retn;
		}
		public string GetAircraftRegistration(string modeS)
		{
			string url = KURLRoot + "usgetphoto=0&usverify_name==" + iUserID + "&usversion=" + iHostProgramVersion + "&regsearch=&modes=" + modeS;
			string response = GetData(url);
			string[] words = response.Split(new char[] { ';' });
			string retn = string.Empty;
			// Fields are ';'-separated; fewer than eight means no registration and an empty
			// result.
			if (words.Length >= 8)
			{
				retn = words[7];	// access 0-based index - "N956ASLD" for query to 7
			}
			return retn;
		}
		// aircraft types not necessarily 4-digit
		public string GetAircraftType(string modeS)
		{
			string url = KURLRoot + "usgetphoto=0&usverify_name==" + iUserID + "&usversion=" + iHostProgramVersion + "&regsearch=&modes=" + modeS;
			string response = GetData(url);
			string[] words = response.Split(new char[] { ';' });
			string retn = string.Empty;	// return
			// Only the fourth field, the descriptive type name, is used; unknown makers return an
			// empty string.
			if (words.Length >= 4)
			{
				// extract just the ACFT type
				string word3 = words[3];
                try
                {
                    // Boeing 747-400 to B744, Airbus A320 to A320
                    if (word3.StartsWith("Boeing"))
                        retn = "B" + word3.Substring(7, 2) + word3.Substring(11, 1);
                    if (word3.StartsWith("Airbus"))
                        retn = word3.Substring(7, 4);
                    if (word3.StartsWith("Embraer"))
                        retn = "E" + GetFollowingDigits(word3, 7);
                    if (word3.StartsWith("Fokker"))
                        retn = "F" + GetFollowingDigits(word3, 7);
                    if (word3.StartsWith("McDonnell Douglas"))
                        retn = "MD" + GetFollowingDigits(word3, 21);
                    if (word3.StartsWith("Saab"))
                        retn = "SB" + word3.Substring(5, 2);
                    // specific
                    // De Havilland Canada DHC-8-100 Dash 8 to DH8D
                    if (word3.StartsWith("De Havilland Canada"))
                    {
                        retn = "DH";
                        // Only the "Dash 8" suffix completes the code; other De Havilland models
                        // leave just "DH".
                        if (word3.EndsWith("Dash 8"))
                            retn = retn + "8D";
                    }
                    // British Aerospace Jetstream 4100 to JS41
                    // British Aerospace Avro 146-RJ85 to RJ85
                    if (word3.StartsWith("British Aerospace"))
                    {
                        // Every Avro 146-R variant maps to RJ85, whatever its actual number.
                        if (word3.Contains("Avro 146-R"))
                            retn = "RJ85";
                        int index = word3.IndexOf("Jetstream");
                        if (index > 0)
                            retn = "JS" + word3.Substring(index + 10, 2);
                    }
                    // Raytheon Hawker 800XP to H25X
                    if (word3 == "Raytheon Hawker 800XP")
                        retn = "H25X";
                    // Beech C90B King Air to BE9L
                    if (word3 == "Beech C90B King Air")
                        retn = "BE9L";
                    // Gulfstream Aerospace G-V to GLF5
                    if (word3 == "Gulfstream Aerospace G-V")
                        retn = "GLF5";
                    // Britten-Norman BN-2A Islander to BN2A
                    if (word3.StartsWith("Britten-Norman"))
                        retn = "BN" + word3.Substring(18, 2);
                    // Canadair CL-600-2B19 to CRJ2
                    if (word3 == "Canadair Cl-600-2B19")
                        retn = "CRJ2";
                    // Cessna type
                    if (word3.StartsWith("Cessna"))
                        retn = "C" + GetFollowingDigits(word3, 7);
                }
                catch
                { }
			}
			return retn;
 		}
		/// <summary>
		/// returns external IP address
		/// </summary>
		public string ExternalIPAddress()
		{	// read from an IP site
			return GetData(KWhatsMyIPAutoSite);
		}
		#region utility
		#region Networking
		private string GetData(string url)
		{
			// Create an HttpWebRequest using WebRequest.Create.
			HttpWebRequest MyHttpWebRequest = null;
			try
			{
				MyHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			}
			catch (WebException ex)
			{
				MessageBox.Show(KErrMessageStarter + ex.Message);
				return string.Empty;
			}
			// Set the input timeout.
			MyHttpWebRequest.Timeout = iLookupTimeout; 

			HttpWebResponse MyHttpWebResponse = null;
			try
			{
				MyHttpWebResponse = (HttpWebResponse)MyHttpWebRequest.GetResponse(); //fail here if no internet
			}
			catch (WebException ex)
			{
				// Timeouts and HTTP error statuses return empty silently; other failures such as
				// no connection show a message box.
				if (ex.Status != WebExceptionStatus.Timeout && ex.Status != WebExceptionStatus.ProtocolError)	// timeout, protocol error (no data)
				{
					MessageBox.Show(KErrMessageStarter + ex.Message);
				}
				return string.Empty;
			}

			// Gets the stream associated with the response.
			Stream receiveStream = MyHttpWebResponse.GetResponseStream();
			StringBuilder stringBuilder = new StringBuilder();
			byte[] buf = new byte[8192];
			string tempString = null;
			int count = 0;
			do
			{
                count = receiveStream.Read(buf, 0, buf.Length);
                if (count != 0)
                {
                    // Replies are decoded as ASCII, so any non-ASCII bytes become '?'.
                    tempString = Encoding.ASCII.GetString(buf, 0, count);
                    stringBuilder.Append(tempString);
                }
			}
			while (count > 0); // any more data to read?
			MyHttpWebResponse.Close();
			return stringBuilder.ToString();
		}
		#endregion netwking
		#region misc
		/// <summary>
		/// returns any string of digits following position posn in the input string
		/// </summary>
		private string GetFollowingDigits(string inputline, int posn)
		{
			string ret = string.Empty;
			// Skips to the first digit, then collects the run; with no digits, or posn past the
			// end, the result is empty.
			while (posn < inputline.Length && (char.IsDigit(inputline, posn)) == false)
				posn++;
			while (posn < inputline.Length && char.IsDigit(inputline, posn))
			{
				ret += inputline[posn];
				posn++;
			}
			return ret;
		}
        #endregion misc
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
        #endregion utility
    }
}
