/*
 * Looks up aircraft registration, type and route details in a copy of a flight-tracking SQLite
 * database. The constructor copies the given file to a fixed name in the application folder and
 * opens one shared connection to that copy, which every query method then uses. Each query picks
 * its table and column names from the program chosen at construction: BaseStation uses names such
 * as ModeS and Registration, any other choice uses short names such as MS and AR. The query
 * methods expect the connection to be open, so GotAConnection should be checked after
 * construction.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.SQLite;

namespace SquawkBox
{
	internal class SQLNavData
	{
		private SQLiteConnection iSQLiteConn;
		private bool iRequestToTerminate = false;
		/// <summary>
		/// Fixed at construction; it selects which schema's table and column names every query
		/// uses.
		/// </summary>
		private SquawkForm.Programs iProgramInUse;
		/// <summary>
		/// All queries run against this copy, never against the file passed to the constructor.
		/// </summary>
		private string iCopiedDatabasePath = string.Empty;

		public SQLNavData(string radarBoxInstallLocation, SquawkForm.Programs programInUse)
		{
			iProgramInUse = programInUse;
			iCopiedDatabasePath = Application.StartupPath + @"\" + SquawkForm.iTemporaryDatabaseFilename;
			// Removes a copy left from an earlier run; File.Delete does nothing when the file is
			// absent.
			File.Delete(iCopiedDatabasePath);

			try
			{
				File.Copy(radarBoxInstallLocation, iCopiedDatabasePath, true);
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
				// Returning here leaves the connection null, so GotAConnection reports false.
				return;
			}

			// On failure the connection object is closed and the field set back to null.
			if (!OpenConnectionToDatabase())
				CloseConnectionToDatabase();
		}

		/// <summary>
		/// Closes only a connection still held; CloseConnectionToDatabase nulls the field, so an
		/// explicit close beforehand means nothing is closed twice.
		/// </summary>
		~SQLNavData()
		{
			if (iSQLiteConn != null)
				CloseConnectionToDatabase();
		}

		public bool RequestToTerminate
		{
			get
			{
				return iRequestToTerminate;
			}
		}

		public bool GotAConnection()
		{
			if (iSQLiteConn != null)
			{
				// Executing and Fetching also count as connected, not just Open.
				if (iSQLiteConn.State == ConnectionState.Open || iSQLiteConn.State == ConnectionState.Executing ||
					iSQLiteConn.State == ConnectionState.Fetching)
				{
					return true;
				}
			}
			return false;
		}

		public bool OpenConnectionToDatabase()
		{
			// Each call replaces the connection field with a new object.
			iSQLiteConn = new SQLiteConnection();
			iSQLiteConn.ConnectionString = "Data Source=" + iCopiedDatabasePath + ";Version=3;";
			try
			{
				iSQLiteConn.Open();
				// SQLite reads the file only at the first query, so a file that is not a database
				// is found out here rather than at the first flight.
				using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master", iSQLiteConn))
					cmd.ExecuteScalar();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error attempting to connect to database '" + iCopiedDatabasePath + "'\nError is: " + ex.Message);
				return false;
			}
			// Reports the actual state rather than a plain true, so the caller sees whether the
			// open succeeded.
			return GotAConnection();
		}

		public void CloseConnectionToDatabase()
		{
			iSQLiteConn.Close();
			iSQLiteConn = null;
		}

		public void FindAircraftRegistrations(SquawkCodeDatabase iSquawkCodeDatabase)
		{
			// This list is changed in place below as matching flights are removed.
			var flightsWithoutFlightNumbers = iSquawkCodeDatabase.GetFlightsWithoutFlightNumbers();

			var cmd = iSQLiteConn.CreateCommand();
			string modeSFieldName = string.Empty;
			string arRegistrationFieldName = string.Empty;

			// The column names are kept in variables so the row loop below reads the same way for
			// both schemas.
			if (iProgramInUse == SquawkForm.Programs.BaseStation)
			{
				modeSFieldName = "ModeS";
				arRegistrationFieldName = "Registration";

				cmd.CommandText = "SELECT ModeS,Registration FROM Aircraft";
			}
			else
			{
				modeSFieldName = "MS";
				arRegistrationFieldName = "AR";

				cmd.CommandText = "SELECT MS,AR FROM aircraft";
			}

			SQLiteDataReader reader = cmd.ExecuteReader();
			// The count drops once per matching flight, which then leaves the list, so a Mode S
			// held in several rows counts once. Scanning stops early when it reaches zero. An
			// empty flight list reads no rows at all.
			int remainingFlightsWithRegistrationsToFind = flightsWithoutFlightNumbers.Count;

			while (remainingFlightsWithRegistrationsToFind > 0 && reader.Read())
			{
				string modeS = reader[modeSFieldName].ToString();
				string ar = reader[arRegistrationFieldName].ToString();

				for (int i = 0; i < flightsWithoutFlightNumbers.Count; ++i)
				{
					if (flightsWithoutFlightNumbers[i].ModeS == modeS)
					{
						iSquawkCodeDatabase.SetAircraftRegistration(flightsWithoutFlightNumbers[i].Index, ar);
						--remainingFlightsWithRegistrationsToFind;
						// Decrementing i makes the loop check the element that slides into slot i;
						// with flights [A, B] and A matching at i = 0, A is removed, i becomes -1,
						// then 0, and B is checked next.
						flightsWithoutFlightNumbers.RemoveAt(i--);
					}
				}
			}
			reader.Close();
			cmd.Dispose();
		}

		public string GetAircraftRegistrationFromModeS(string modeS)
		{
			string strRegistration = string.Empty;
			string fieldName = string.Empty;

			try
			{
				using (var cmd = iSQLiteConn.CreateCommand())
				{
					if (iProgramInUse == SquawkForm.Programs.BaseStation)
					{
						fieldName = "Registration";
						cmd.CommandText = "SELECT Registration FROM Aircraft WHERE ModeS=@modeS";
					}
					else
					{
						fieldName = "AR";
						cmd.CommandText = "SELECT AR FROM aircraft WHERE MS=@modeS";
					}
					// The Mode S value goes in as a parameter rather than being joined into the
					// SQL text.
					AddParameter(cmd, "@modeS", modeS);

					using (var reader = cmd.ExecuteReader())
					{
						// Only the first matching row is read. When there is no row, the empty
						// default is returned.
						// A failed read is swallowed, so the result stays empty rather than
						// throwing.
						if (reader.Read() && reader[fieldName] != null)
						{
							try
							{
								strRegistration = reader[fieldName].ToString();
							}
							catch
							{
							}
						}
					}
				}
			}
			catch (SQLiteException ex)
			{
				// Shows the program and column name so a schema mismatch can be told apart; the
				// method still returns an empty string.
				MessageBox.Show("SQLite error: "+ex.Message + "\n\niProgramInUse = "+iProgramInUse.ToString()+"\nfieldName = "+fieldName);
			}
			return strRegistration;
		}

		public string GetAircraftTypeFromModeS(string modeS)
		{
			string strType = string.Empty;
			string fieldName = string.Empty;

			try
			{
				using (var cmd = iSQLiteConn.CreateCommand())
				{
					if (iProgramInUse == SquawkForm.Programs.BaseStation)
					{
						fieldName = "ICAOTypeCode";
						cmd.CommandText = "SELECT ICAOTypeCode FROM Aircraft WHERE ModeS=@modeS";
					}
					else
					{
						fieldName = "AT";
						cmd.CommandText = "SELECT AT FROM aircraft WHERE MS=@modeS";
					}
					AddParameter(cmd, "@modeS", modeS);

					using (var reader = cmd.ExecuteReader())
					{
						// Same single-row read as the registration lookup: a missing row or failed
						// read leaves the empty default.
						if (reader.Read() && reader[fieldName] != null)
						{
							try
							{
								strType = reader[fieldName].ToString();
							}
							catch
							{
							}
						}
					}
				}
			}
			catch (SQLiteException ex)
			{
				MessageBox.Show("SQLite error: " + ex.Message + "\n\niProgramInUse = " + iProgramInUse.ToString() + "\nfieldName = " + fieldName);
			}
			return strType;
		}

		public string GetAircraftRouteFromFlightNumber(string flightNumber)
		{
			string strRoute = string.Empty;
			string fieldName1 = string.Empty;
			string fieldName2 = string.Empty;
			string fieldName3 = string.Empty;

			try
			{
				using (var cmd = iSQLiteConn.CreateCommand())
				{
					// BaseStation reads just one column, so the second and third names stay empty
					// and the later length checks skip them.
					if (iProgramInUse == SquawkForm.Programs.BaseStation)
					{
						fieldName1 = "PopularName";
						fieldName2 = string.Empty;
						fieldName3 = string.Empty;
						cmd.CommandText = "SELECT " + fieldName1 + " FROM Aircraft WHERE ModeS=@flightNumber";
					}
					else
					{
						fieldName1 = "NO";
						fieldName2 = "NV";
						fieldName3 = "ND";
						cmd.CommandText = "SELECT " + fieldName1 + "," + fieldName2 + "," + fieldName3 + " FROM routes WHERE FN=@flightNumber";
					}
					AddParameter(cmd, "@flightNumber", flightNumber);

					string strField1 = string.Empty;
					string strField2 = string.Empty;
					string strField3 = string.Empty;

					using (var reader = cmd.ExecuteReader())
					{
						// The result of Read is not checked; any exception while reading the
						// fields is caught below, leaving all three fields empty.
						reader.Read();
						try
						{
							if (reader[fieldName1] != null)
							{
								try
								{
									strField1 = reader[fieldName1].ToString();
								}
								catch
								{
								}
							}
							if (fieldName2.Length > 0 && reader[fieldName2] != null)
							{
								try
								{
									strField2 += reader[fieldName2].ToString();
								}
								catch
								{
								}
							}
							if (fieldName3.Length > 0 && reader[fieldName3] != null)
							{
								try
								{
									strField3 += reader[fieldName3].ToString();
								}
								catch
								{
								}
							}
						}
						catch
						{
						}

						// Joins the non-empty fields with dashes; for NO = "A", NV = "B", ND = "C"
						// the route is "A-B-C". When the first field is empty only the third is
						// used, so NV = "B", ND = "C" gives "C".
						if (strField1.Length > 0)
						{
							strRoute = strField1;
							if (strField2.Length > 0)
								strRoute = strRoute + "-" + strField2;
							if (strField3.Length > 0)
								strRoute = strRoute + "-" + strField3;
						}
						else if (strField3.Length > 0)
							strRoute = strField3;
					}
				}
			}
			catch (SQLiteException ex)
			{
                MessageBox.Show("SQLite error: " + ex.Message + "\n\niProgramInUse = " + iProgramInUse.ToString() + "\nfieldName1 = " + fieldName1 + " fieldName2 = " + fieldName2);
			}
			return strRoute;
		}

		private static void AddParameter(IDbCommand cmd, string name, string value)
		{
			IDbDataParameter parameter = cmd.CreateParameter();
			parameter.ParameterName = name;
			// A null value is sent as an empty string, so the query compares against an empty
			// string rather than SQL NULL.
			parameter.Value = value ?? string.Empty;
			cmd.Parameters.Add(parameter);
		}
    }
}
