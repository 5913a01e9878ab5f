/*
 * Tests reference lookups: squawk code descriptions in the dialog and from the code file,
 * countries from Mode S address ranges, airport names from routes, and registration, type and
 * route from both database layouts. A final test feeds messages through the form and checks the
 * built squawk text and the database dump. Tests that change shipped data files restore them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SquawkBox.Tests
{
    /// Squawk descriptions, countries, airports and the host's aircraft database
    public class ReferenceDataTests
    {
        [Fact]
        public void LookupDialogDescribesCodes()
        {
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                string emergency = null, undefined = null, message = null;
                // Everything runs inside the dialog's shown handler, so all three lookups happen
                // while the dialog is open.
                Harness.WhenShown<SquawkLookupDialog>(d =>
                {
                    TextBox code = Harness.Field<TextBox>(d, "iSquawkCodeTextBox");
                    Label meaning = Harness.Field<Label>(d, "iSquawkCodeMeaningLabel");
                    code.Text = "7700";
                    Harness.Click(d, "iSquawkCodeLookupButton");
                    emergency = meaning.Text;
                    code.Text = "1234";
                    Harness.Click(d, "iSquawkCodeLookupButton");
                    undefined = meaning.Text;
                    // Registered before the non-numeric code is looked up, so the message box
                    // raised by that lookup is captured.
                    Harness.WhenMessageBoxShown(box => message = Harness.Field<string>(box, "msgbox_text"));
                    code.Text = "77x";
                    Harness.Click(d, "iSquawkCodeLookupButton");
                });
                Harness.SendSysCommand(form, 6003);
                // The message box text is the last result to arrive, so waiting for it also covers
                // the two labels read earlier.
                Harness.PumpUntil(() => message != null);
                Assert.Equal("Emergency", emergency);
                Assert.Equal("Undefined", undefined);
                Assert.Equal("Non-numeric squawk code: 77x", message);
            }
        }

        [Fact]
        public void CodeFileIsReadUpTo9999AndItsBadLinesAreSkipped()
        {
            string file = Path.Combine(Harness.StartupPath, "squawk_codes.txt");
            string shipped = File.ReadAllText(file);
            List<string> messages = new List<string>();
            // The timer ticks inside each message box's modal loop, recording and closing every
            // box so the loading code can carry on.
            Timer closer = new Timer { Interval = 50 };
            closer.Tick += delegate
            {
                foreach (Form box in Harness.MessageBoxes())
                {
                    messages.Add(Harness.Field<string>(box, "msgbox_text"));
                    box.Close();
                }
            };
            try
            {
                // Of these lines, exactly two are expected to be reported as bad squawk codes, as
                // the final assertion counts.
                File.WriteAllLines(file, new[] { "Comment", "12", "7000 - VFR, 3 digits", "7500-75", "9999 Largest code", "7700 Emergency" });
                closer.Start();
                SquawkCodes codes = new SquawkCodes();
                // A description is whatever follows the code and its separating space, punctuation
                // included.
                Assert.Equal("- VFR, 3 digits", codes.CodeDescription(7000));
                Assert.Equal("Largest code", codes.CodeDescription(9999));
                Assert.Equal("Emergency", codes.CodeDescription(7700));
                Assert.Equal(2, messages.Count(m => m.StartsWith("Bad squawk code")));
            }
            finally
            {
                closer.Stop();
                // The shipped file is put back even if an assertion fails, so later tests read the
                // real data.
                File.WriteAllText(file, shipped);
            }
        }

        [Fact]
        public void CountryComesFromTheModeSRange()
        {
            CountryFromModeS countries = new CountryFromModeS();
            // Both ends of the range count, so 400000 and 43FFFF give the same country, while
            // 440000, just past the end, gives -1.
            Assert.Equal(4, countries.modeSToCountryCode("400000"));    // United Kingdom, 400000-43FFFF
            Assert.Equal(4, countries.modeSToCountryCode("43FFFF"));
            Assert.Equal(6, countries.modeSToCountryCode("4CA5E1"));    // Ireland
            Assert.Equal(-1, countries.modeSToCountryCode("440000"));
        }

        [Fact]
        public void RouteAirportsGetTheirNames()
        {
            RouteICAOLookup airports = new RouteICAOLookup();
            // The data file may be open elsewhere for reading only: a lookup only reads it
            using (File.Open(Path.Combine(Harness.StartupPath, "ICAOData.dat"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Doubled and trailing dashes, a code missing from its letter's section but whose
                // tail is a later letter's airport, letters past the table's last and lower case
                airports.AddRoute("EIDW-EGLL--KJFK-ZZZZ-KFPG-OMDB-eidw-");
            }
            string path = Path.Combine(Harness.Folder, "airports.txt");
            // Deleting first means the lines read next come only from this dump.
            File.Delete(path);
            airports.DumpICAOData(path);
            string[] lines = File.ReadAllLines(path);
            // Only three entries are expected: duplicates, the lower-case repeat and the remaining
            // codes add none.
            Assert.Contains("ICAO Airport data, total entries: 3", lines);
            Assert.Contains(lines, l => l.StartsWith("EIDW ") && l.EndsWith(" Ireland, Dublin"));
            Assert.Contains(lines, l => l.StartsWith("EGLL ") && l.EndsWith(" United Kingdom, London Heathrow"));
            Assert.Contains(lines, l => l.StartsWith("KJFK ") && l.EndsWith(" United States, New York John F Kennedy, New York"));
            Assert.DoesNotContain(lines, l => l.StartsWith("ZZZZ"));
        }

        /// <summary>
        /// The class is found by name through reflection and built from a data file path and the
        /// program whose layout that file uses.
        /// </summary>
        static object OpenDatabase(string file, SquawkForm.Programs program)
        {
            Type type = typeof(SquawkForm).Assembly.GetType("SquawkBox.SQLNavData");
            return Activator.CreateInstance(type, Path.Combine(Harness.StartupPath, file), program);
        }

        static string Ask(object database, string method, string key)
        {
            return (string)Harness.Call(database, method, key);
        }

        [Fact]
        public void BothDatabaseLayoutsGiveRegistrationTypeAndRoute()
        {
            object baseStation = OpenDatabase("BaseStation.sqb", SquawkForm.Programs.BaseStation);
            Assert.Equal("EI-DEA", Ask(baseStation, "GetAircraftRegistrationFromModeS", "4CA5E1"));
            Assert.Equal("A320", Ask(baseStation, "GetAircraftTypeFromModeS", "4CA5E1"));
            // Each connection is closed before the next database is opened.
            Harness.Call(baseStation, "CloseConnectionToDatabase");

            object radarBox = OpenDatabase("NavData.db3", SquawkForm.Programs.RadarBox);
            Assert.Equal("D-ABYA", Ask(radarBox, "GetAircraftRegistrationFromModeS", "3C6444"));
            Assert.Equal("B748", Ask(radarBox, "GetAircraftTypeFromModeS", "3C6444"));
            Assert.Equal("EDDF-EGLL-KJFK", Ask(radarBox, "GetAircraftRouteFromFlightNumber", "DLH400"));
            Assert.Equal("EIDW-EGLL", Ask(radarBox, "GetAircraftRouteFromFlightNumber", "EIN154"));
            // A flight number with no route gives an empty string rather than null.
            Assert.Equal("", Ask(radarBox, "GetAircraftRouteFromFlightNumber", "KLM1001"));
            Harness.Call(radarBox, "CloseConnectionToDatabase");
        }

        [Fact]
        public void FedFlightsGetDatabaseDetailsAndMissingOnesAreUnknown()
        {
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                // Registration priority makes each entry's first field the registration, or
                // "<Unknown>" when the database has none.
                form.FirstDisplayPriority = SquawkForm.DisplayPriorities.Registration;
                Harness.Feed(form,
                    Harness.Msg(1, "4CA5E1", callSign: "EIN154"),
                    Harness.Msg(6, "4CA5E1", callSign: "EIN154", squawk: "7700"),
                    Harness.Msg(1, "484412", callSign: "KLM1001"),
                    Harness.Msg(6, "484412", callSign: "KLM1001", squawk: "2000"));
                // Fields are joined with '|' and entries with a tab; the 2000 entry comes before
                // the 7700 one in this expected text.
                Assert.Equal("<Unknown>|2000|484412|Entering SSR airspace without an assigned code\tEI-DEA|7700|4CA5E1|Emergency", (string)Harness.Call(form, "BuildSquawkText"));

                // The about box's only flow panel holds a button labelled "Dump database", which
                // writes the dump file.
                Harness.WhenShown<AboutBox>(d => d.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Dump database").PerformClick());
                Harness.SendSysCommand(form, 6016);
                // The dump's name varies after its fixed prefix, so it is found by pattern and
                // then expected to be the only match.
                Harness.PumpUntil(() => Directory.GetFiles(Harness.Folder, "SquawkBox_database_at_*.txt").Length > 0);
                string dump = File.ReadAllText(Directory.GetFiles(Harness.Folder, "SquawkBox_database_at_*.txt").Single());
                Assert.Contains("4CA5E1 7700 EIN154  EI-DEA", dump);
                Assert.Contains("A320", dump);
                Assert.Contains("484412 2000 KLM1001 <Unknown>", dump);
            }
        }
    }
}
