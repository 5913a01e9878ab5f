/*
 * Holds what is known about one aircraft: text identifiers, squawk code, vertical velocity,
 * heading, ground speed, country code and last update time. Unset numbers keep their starting
 * values such as -1, 9999 or int.MinValue. Heading and ground speed are stored as whole tenths in
 * ints and scaled on get and set.
 */
using System;

namespace SquawkBox
{
	public class SquawkCodeDatabaseDef
	{
		public const string KUnknownData = "<Unknown>";

		private int      iIndex						= -1;
		private string   iFlightNumber				= string.Empty;
		private string   iModeS						= string.Empty;
		private string   iAircraftRegistration		= string.Empty;
		private string   iAircraftType				= string.Empty;
		private string	 iAircraftRoute				= string.Empty;
		private ushort   iSquawkCode				= 9999;
		private int      iVerticalVelocity			= int.MinValue;
		private int      iHeading					= -1;
		private int      iGroundSpeed				= -1;
		private int      iCountryCode				= -1;
		private DateTime iTimeOfLastUpdate			= DateTime.MinValue;

		public SquawkCodeDatabaseDef()
		{
			iTimeOfLastUpdate = DateTime.Now; // Start out primed with the current time as last update time
		}

		public int Index
		{
			get { return iIndex; }
			set { iIndex = value; }
		}

		public ushort SquawkCode
		{
			get { return iSquawkCode; }
			set { iSquawkCode = value; }
		}

		public int VerticalVelocity
		{
			get { return iVerticalVelocity; }
			set { iVerticalVelocity = value; }
		}

		/// <summary>
		/// Set 123.45 stores 1234, since the cast truncates, and get returns 123.4. A negative
		/// stored value, such as the starting -1, comes back unscaled, so setting -0.5 stores -5
		/// and reads back as -5.
		/// </summary>
		public float Heading
		{
			get
			{
				if(iHeading < 0)
					return iHeading;

				return ((float)iHeading / 10f);
			}
			set { iHeading = (int) (value * 10f); }
		}

		/// <summary>
		/// Same tenths encoding and negative pass-through as Heading: 250 stores 2500 and reads
		/// back as 250.
		/// </summary>
		public float GroundSpeed
		{
			get
			{
				if(iGroundSpeed < 0)
					return iGroundSpeed;

				return ((float)iGroundSpeed / 10f); 
			}
			set { iGroundSpeed = (int)(value * 10f); }
		}

		public int CountryCode
		{
			get { return iCountryCode; }
			set { iCountryCode = value; }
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

		public string AircraftRegistration
		{
			get { return iAircraftRegistration; }
			set { iAircraftRegistration = value; }
		}

		public string AircraftType
		{
			get { return iAircraftType; }
			set { iAircraftType = value; }
		}

		public string AircraftRoute
		{
			get { return iAircraftRoute; }
			set { iAircraftRoute = value; }
		}

		public DateTime TimeLastUpdated
		{
			get { return iTimeOfLastUpdate; }
			set { iTimeOfLastUpdate = value; }
		}
			
	}
}
