/*
 * Checks how the form gets its flights. They can come from the host's feed on port 30003 through
 * FeedListener, from remote addresses set in the options dialog, or from recorded files loaded
 * through the open file dialog. The form must also run with no usable aircraft database. The
 * marquee text asserted throughout is a tab-separated list of entries: call sign, squawk, Mode S
 * address and the squawk's description, separated by bars. Dialogs and message boxes are answered
 * by handlers armed before the action that opens them. Tests that connect end with Harness.Stop,
 * so the sockets close while the form still has its window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SquawkBox.Tests
{
    /// The live feed from the host program, remote feeds and recorded files
    public class LiveFeedTests
    {
        /// <summary>
        /// Two aircraft, each with one message giving its call sign and one adding its squawk;
        /// splitting the array at two gives each remote feed one aircraft.
        /// </summary>
        internal static readonly string[] Flights =
        {
            Harness.Msg(1, "4CA5E1", callSign: "EIN154"),
            Harness.Msg(6, "4CA5E1", callSign: "EIN154", squawk: "7700"),
            Harness.Msg(1, "400A1B", callSign: "BAW123"),
            Harness.Msg(6, "400A1B", callSign: "BAW123", squawk: "4012"),
        };

        [Fact]
        public void HostFeedScrollsFlightsUntilTheHostCloses()
        {
            using (FeedListener feed = new FeedListener("127.0.0.1", Flights))
            using (Form host = new Form { Text = "BaseStation test host" })
            using (SquawkForm form = Harness.Start())
            {
                host.Show();
                form.Show();
                Harness.PumpUntil(() => Harness.Marquee(form).Contains("EIN154"));
                // BAW123 is listed first although it was fed second, and each entry ends with its
                // squawk's description.
                Assert.Equal("BAW123|4012|400A1B|Assigned by ATC, en-route code block\tEIN154|7700|4CA5E1|Emergency", Harness.Marquee(form));
                Assert.Equal("SquawkBox - Local connection", form.Text);
                // The form's left edge is placed 208 pixels from the host window's left edge.
                Assert.Equal(host.Left + 208, form.Left);

                // A click on the marquee pauses and resumes it
                MarqueeLabel marquee = Harness.Field<MarqueeLabel>(form, "iMarqueeLabel");
                // OnClick is protected on Control, so reflection calls it on the marquee as a
                // user's click would.
                Action click = () => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(marquee, new object[] { EventArgs.Empty });
                click();
                Assert.Equal("SquawkBox - Local connection - Paused", form.Text);
                click();
                Assert.Equal("SquawkBox - Local connection", form.Text);

                // Closing the host window makes the form show its prompt to start the host
                // program.
                host.Close();
                Label pleaseStart = Harness.Field<Label>(form, "iPleaseStartLabel");
                Harness.PumpUntil(() => pleaseStart.Visible);
                Assert.Equal("Please start AirNav RadarBox or SBS-1 BaseStation", pleaseStart.Text);
                Harness.Stop(form);
            }
        }

        [Fact]
        public void MarqueeDrawsUpToTheFirstEntryPastItsEdge()
        {
            using (MarqueeLabel marquee = new MarqueeLabel { Width = 300 })
            using (Bitmap bitmap = new Bitmap(300, 104))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                marquee.DisplayText = string.Join("\t", new[] { "A", "B", "C", "D" }.Select(f => f + "|4012|400A1B|Assigned by ATC, en-route code block"));
                // A scroll position of 0 makes the entries start at the control's left edge.
                Harness.SetField(marquee, "iXposition", 0);
                Harness.Call(marquee, "OnPaint", new PaintEventArgs(graphics, marquee.ClientRectangle));
                // With four entries of equal length on a 300-pixel-wide label, C is the first
                // entry reaching past the right edge and so the last one drawn.
                Assert.Equal("C", marquee.LastVisibleFlightNumber);
            }
        }

        [Fact]
        public void OldFlightsTimeOut()
        {
            using (SquawkForm form = Harness.Start())
            {
                Harness.Feed(form, Flights);
                // The form is never shown, so the scroll-completed handler is called directly; the
                // second call, made after the sleep, drops the flights.
                form.TimeoutOnFlights = 1;
                Harness.Call(form, "OnMarqueeLabelScrollCompleted");
                Assert.Contains("EIN154", (string)Harness.Call(form, "BuildSquawkText"));
                // The sleep outlasts the timeout of 1 set above.
                System.Threading.Thread.Sleep(2100);
                Harness.Call(form, "OnMarqueeLabelScrollCompleted");
                Assert.Equal("", (string)Harness.Call(form, "BuildSquawkText"));
            }
        }

        [Fact]
        public void FlightsShowWithoutAnAircraftDatabase()
        {
            using (SquawkForm form = Harness.Start())
            {
                // As when the user chose to run without a database
                Harness.Call(Harness.Field<object>(form, "iSQLNavData"), "CloseConnectionToDatabase");
                // With the field null, the dispose handler set up in Harness.Start also skips
                // calling OnFormClosed.
                Harness.SetField(form, "iSQLNavData", null);
                Harness.Feed(form, Flights);
                // The second feed repeats messages for flights the form already holds.
                Harness.Feed(form, Flights);
                Assert.Contains("EIN154|7700|4CA5E1|Emergency", (string)Harness.Call(form, "BuildSquawkText"));
            }
        }

        [Fact]
        public void FlightsShowWhenTheChosenDatabaseCannotBeOpened()
        {
            // With no host database beside the program, the start asks for one
            string[] found = new[] { "BaseStation.sqb", "NavData.db3" }.Select(f => Path.Combine(Harness.StartupPath, f)).ToArray();
            // Moving both database files aside makes the start ask for one; the finally block
            // moves them back even if an assertion fails.
            foreach (string file in found) File.Move(file, file + ".away");
            try
            {
                string notADatabase = Path.Combine(Harness.Folder, "text.sqb");
                File.WriteAllText(notADatabase, "Not a database, only text that is long enough to be read as the header of one.");
                // A path in a missing folder and a text file both fail to open, yet in each case
                // the flights still show, as StartWithDatabase asserts.
                Assert.Contains("Could not find a part of the path", StartWithDatabase(Path.Combine(Harness.Folder, "nowhere", "BaseStation.sqb")));
                Assert.Contains("file is not a database", StartWithDatabase(notADatabase));
            }
            finally
            {
                foreach (string file in found) File.Move(file + ".away", file);
            }
        }

        /// Starts with the database chosen in the start's dialog, feeds the flights and gives the
        /// message the opening showed
        static string StartWithDatabase(string path)
        {
            string shownBox = null;
            // Both handlers are armed before Harness.Start, because the database dialog and the
            // error box appear while the form is being constructed.
            Harness.WhenMessageBoxShown(box => shownBox = Harness.Field<string>(box, "msgbox_text"));
            Harness.WhenShown<FindAircraftDatabase>(d =>
            {
                Harness.Field<TextBox>(d, "iDatabaseLocationTextBox").Text = path;
                Harness.Click(d, "iOKButton");
            });
            using (SquawkForm form = Harness.Start())
            {
                Harness.Feed(form, Flights);
                Assert.Contains("EIN154|7700|4CA5E1|Emergency", (string)Harness.Call(form, "BuildSquawkText"));
            }
            // Null if no message box showed.
            return shownBox;
        }

        [Fact]
        public void HostWithoutAFeedCountsAFailedAttempt()
        {
            using (Form host = new Form { Text = "BaseStation test host" })
            using (SquawkForm form = Harness.Start())
            {
                string problem = null;
                Harness.WhenMessageBoxShown(box => problem = Harness.Field<string>(box, "msgbox_text"));
                host.Show();
                form.Show();
                Label pleaseStart = Harness.Field<Label>(form, "iPleaseStartLabel");
                Harness.PumpUntil(() => pleaseStart.Visible);
                // With no listener on port 30003 the connection fails, and the prompt counts the
                // first attempt.
                Assert.Equal("Connection to port 30003 failed, attempt no.: 1", pleaseStart.Text);
                Assert.Equal("SquawkBox - Not Connected", form.Text);
                Assert.StartsWith("Connection failed to 127.0.0.1:30003", problem);
                Harness.Stop(form);
            }
        }

        [Fact]
        public void RemoteAddressesConnectWithoutAHostWindow()
        {
            using (FeedListener feed1 = new FeedListener("127.0.0.2", Flights.Take(2).ToArray()))
            using (FeedListener feed2 = new FeedListener("127.0.0.3", Flights.Skip(2).ToArray()))
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                // The options dialog is answered when the command posted below opens it.
                Harness.WhenShown<OptionsDialog>(d =>
                {
                    Harness.Field<RadioButton>(d, "iGetDataRemotelyRadioButton").Checked = true;
                    // A comma-separated address list: the first entry is malformed and the other
                    // two are the listeners.
                    Harness.Field<TextBox>(d, "iRemoteIPAddressTextBox").Text = "1..2,127.0.0.2,127.0.0.3";
                    Harness.Click(d, "iOKButton");
                });
                // The first address is no IP address: it is passed over
                string problem = null;
                Harness.WhenMessageBoxShown(box => problem = Harness.Field<string>(box, "msgbox_text"));
                Harness.SendSysCommand(form, 6015);
                Harness.PumpUntil(() => Harness.Marquee(form).Contains("EIN154") && Harness.Marquee(form).Contains("BAW123"));
                // Both valid addresses connect, and the title counts them.
                Assert.Equal("SquawkBox - 2 connections", form.Text);
                Assert.StartsWith("\"1..2\" is not an IP address", problem);
                Harness.Stop(form);
            }
        }

        /// Loads a recorded file through the system menu's file dialog
        static void LoadRecordedFile(SquawkForm form, string path)
        {
            Harness.WhenShown<Form>(d =>
            {
                Control[] all = Descendants(d).ToArray();
                // Only a ComboBox of exactly that type with the DropDown style is taken as the
                // file name box, so subclasses are passed over.
                all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            }, d => d.Text == "Open");
            Harness.SendSysCommand(form, 6002);
            // The title ends with the file's name once the recording is loaded.
            Harness.PumpUntil(() => form.Text.EndsWith(Path.GetFileName(path)));
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                // Depth-first: each child is yielded before its own children.
                foreach (Control grandChild in Descendants(child)) yield return grandChild;
            }
        }

        /// A BaseStation recording's line; more fields lengthen it
        static string RecordedLine(string date, string modeS, string flight, string squawk, int moreFields = 0)
        {
            // Five leading fields, twelve empty ones, the squawk and four zeros make 22 fields,
            // and the time is always the current one.
            string[] fields = new[] { date, DateTime.Now.ToString("HH:mm:ss.fff"), "1", modeS, flight }.Concat(Enumerable.Repeat("", 12))
                .Concat(new[] { squawk, "0", "0", "0", "0" }).Concat(Enumerable.Repeat("", moreFields)).ToArray();
            // Each field is quoted. With KLM1001 and no extra fields the line is 109 characters
            // before CRLF; 80 extra empty fields add 240, making 349.
            return string.Join(",", fields.Select(f => "\"" + f + "\"")) + "\r\n";
        }

        [Fact]
        public void BaseStationRecordingShowsItsFlightsAndLaterLines()
        {
            string today = DateTime.Now.ToString("yyyy/MM/dd");
            string path = Path.Combine(Harness.Folder, "recording.bst");
            // The listener sends nothing, so the form connects and waits for flights before the
            // recording is loaded.
            using (FeedListener feed = new FeedListener("127.0.0.1"))
            using (Form host = new Form { Text = "BaseStation test host" })
            using (SquawkForm form = Harness.Start())
            // The recorder keeps the file open for writing while it grows
            using (StreamWriter recorder = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true })
            {
                host.Show();
                form.Show();
                Harness.PumpUntil(() => form.Text == "SquawkBox - Connected, Waiting for flights");
                // A line with a malformed date is skipped, and the lines after it are read
                recorder.Write(RecordedLine(today.Replace('0', 'x'), "400A1B", "BAW999", "4012") + RecordedLine(today, "4CA5E1", "EIN154", "7700"));
                LoadRecordedFile(form, path);
                Assert.Equal("EIN154|7700|4CA5E1|Emergency", Harness.Marquee(form));

                // Later lines, one longer than 256 characters
                recorder.Write(RecordedLine(today, "400A1B", "BAW123", "4012") + RecordedLine(today, "484412", "KLM1001", "2000", 80));
                // Lines written after loading reach the marquee without loading the file again.
                Harness.PumpUntil(() => Harness.Marquee(form).Contains("BAW123|4012|400A1B") && Harness.Marquee(form).Contains("KLM1001|2000|484412"));
                Harness.Stop(form);
            }
        }

        [Fact]
        public void RadarBoxRecordingShowsItsFlights()
        {
            string path = Path.Combine(Harness.Folder, "recording.rbl");
            // One line of the other recording format: a timestamp with milliseconds, the Mode S
            // address, the call sign and the squawk as the last field.
            File.WriteAllText(path, "$PTA," + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ",4CA5E1,EIN154,,,,,,,,7700\r\n");
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                LoadRecordedFile(form, path);
                Assert.Equal("EIN154|7700|4CA5E1|Emergency", Harness.Marquee(form));
            }
        }
    }
}
