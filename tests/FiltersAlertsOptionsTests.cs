/*
 * xUnit tests that drive SquawkForm through its system-menu commands and the dialogs they open,
 * then check the marquee text, title bar, properties and private fields. A test starts a form,
 * feeds it the shared flight messages, and registers a WhenShown callback before sending a
 * command, so the callback can fill the dialog and press its buttons when it appears. PumpUntil
 * then keeps the form running until the expected state appears or the dialog has closed. Options
 * written by one form are read back by a later one started with keepOptions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Windows.Forms;
using Xunit;

namespace SquawkBox.Tests
{
    /// Filters and alerts, options, the About box's actions, window position and saved options
    public class FiltersAlertsOptionsTests
    {
        /// <summary>
        /// Shared with the live-feed tests, so the expected strings here depend on that data:
        /// EIN154 squawking 7700 and BAW123 squawking 4012.
        /// </summary>
        static readonly string[] Flights = LiveFeedTests.Flights;

        /// <summary>
        /// The restart test passes true to read back the options that the previous form saved.
        /// </summary>
        static SquawkForm StartWithFlights(bool keepOptions = false)
        {
            SquawkForm form = Harness.Start(keepOptions);
            form.Show();
            Harness.Feed(form, Flights);
            return form;
        }

        /// Runs the Filters and Alerts dialog with what fill sets, then OK
        static void FiltersAndAlerts(SquawkForm form, System.Action<FiltersAndAlertsDialog> fill)
        {
            // done is set only inside the callback, so the wait cannot end before the dialog has
            // been filled; the second condition also waits for it to close.
            bool done = false;
            Harness.WhenShown<FiltersAndAlertsDialog>(d => { fill(d); Harness.Click(d, "iOKButton"); done = true; });
            // The callback above is registered first so it is already in place when the dialog
            // this command opens appears.
            Harness.SendSysCommand(form, 6004);
            Harness.PumpUntil(() => done && !Application.OpenForms.OfType<FiltersAndAlertsDialog>().Any());
        }

        static void AddFilter(FiltersAndAlertsDialog d, string codes, bool show)
        {
            // The radio button decides whether the codes typed next form a show filter or a hide
            // filter, so it must be set before Add is clicked.
            Harness.Field<RadioButton>(d, show ? "iFilterShowRadioButton" : "iFilterHideRadioButton").Checked = true;
            // Takes a single code or a range such as 7000-7777, as the tests use.
            Harness.Field<TextBox>(d, "iFiltersTextBox").Text = codes;
            Harness.Click(d, "iAddFilterButton");
        }

        static void AddAlert(FiltersAndAlertsDialog d, string code, string soundFile)
        {
            Harness.Field<TextBox>(d, "iAlertsTextBox").Text = code;
            // Flashing and colour change are both switched on; the red chosen here is what
            // ColouredCodes is later checked against.
            Harness.Field<CheckBox>(d, "iFlashWindowCheckBox").Checked = true;
            Harness.Field<CheckBox>(d, "iChangeColourCheckBox").Checked = true;
            Harness.Field<ColorPicker>(d, "iTextColorPicker").Value = Color.Red;
            Harness.Field<TextBox>(d, "iSoundFilenameTextBox").Text = soundFile;
            // The repeat count is entered as text.
            Harness.Field<TextBox>(d, "iTimesTextBox").Text = "2";
            Harness.Click(d, "iAddAlertButton");
        }

        static void SetPriorities(SquawkForm form, params SquawkForm.DisplayPriorities[] priorities)
        {
            // Sets the three properties directly, without the Options dialog, so a test can start
            // from known values.
            form.FirstDisplayPriority = priorities[0];
            form.SecondDisplayPriority = priorities[1];
            form.ThirdDisplayPriority = priorities[2];
        }

        static SquawkForm.DisplayPriorities[] Priorities(SquawkForm form)
        {
            return new[] { form.FirstDisplayPriority, form.SecondDisplayPriority, form.ThirdDisplayPriority };
        }

        static string Wav()
        {
            string path = Path.Combine(Harness.Folder, "alert.wav");
            // Gives the alert a sound file that exists in the test folder; the content is never
            // played or checked.
            File.WriteAllBytes(path, System.Text.Encoding.ASCII.GetBytes("RIFF\x24\0\0\0WAVEfmt "));
            return path;
        }

        static List<SpecialSquawkDisplayDefinition> ColouredCodes(SquawkForm form)
        {
            // Reaches the marquee label inside the form and then its iSpecialCodes list, where
            // colour alerts appear as SpecialSquawkDisplayDefinition entries.
            return Harness.Field<List<SpecialSquawkDisplayDefinition>>(Harness.Field<MarqueeLabel>(form, "iMarqueeLabel"), "iSpecialCodes");
        }

        [Fact]
        public void ShowAndHideFiltersChooseTheFlights()
        {
            // Two separate forms, so the hide filter is not combined with the show filter from the
            // first form.
            using (SquawkForm form = StartWithFlights())
            {
                FiltersAndAlerts(form, d => AddFilter(d, "7700", true));
                // Showing only 7700 leaves EIN154 alone in the marquee, and the title bar names
                // the active filter.
                Assert.Equal("EIN154|7700|4CA5E1|Emergency", Harness.Marquee(form));
                Assert.EndsWith(" - Filter(Show:7700)", form.Text);
            }
            using (SquawkForm form = StartWithFlights())
            {
                // Hiding 7000-7777 removes the 7700 flight and keeps BAW123 on 4012.
                FiltersAndAlerts(form, d => AddFilter(d, "7000-7777", false));
                Assert.Equal("BAW123|4012|400A1B|Assigned by ATC, en-route code block", Harness.Marquee(form));
                Assert.EndsWith(" - Filter(Hide:7000-7777)", form.Text);
            }
        }

        [Fact]
        public void AlertOn7700FiresUntilCancelled()
        {
            using (SquawkForm form = StartWithFlights())
            {
                FiltersAndAlerts(form, d => AddAlert(d, "7700", Wav()));
                // The alert fires as soon as the dialog closes, because EIN154 is already
                // squawking 7700.
                Assert.Contains(" - SquawkCode:7700, Flight:EIN154 triggered alert at ", form.Text);
                // The next rebuild of the marquee puts "Cancel alert" in the menu
                Harness.Call(form, "BuildSquawkText");
                Assert.True(Harness.Field<bool>(form, "iAlertTriggered"));
                SpecialSquawkDisplayDefinition coloured = ColouredCodes(form).Single();
                Assert.Equal(7700, coloured.FromSquawkCode);
                // Colours are compared as ARGB values, because a named Color and an equal ARGB
                // Color are not equal as Color structs.
                Assert.Equal(Color.Red.ToArgb(), coloured.SquawkTextColor.ToArgb());

                // Cancelling clears iAlertTriggered, and the title bar then drops the alert text.
                Harness.SendSysCommand(form, 6005);
                Harness.PumpUntil(() => !Harness.Field<bool>(form, "iAlertTriggered"));
                Assert.DoesNotContain("SquawkCode:7700", form.Text);
            }
        }

        [Fact]
        public void OptionsPriorityLeadsTheMarquee()
        {
            using (SquawkForm form = StartWithFlights())
            {
                Harness.WhenShown<OptionsDialog>(d =>
                {
                    // Setting Text chooses each item by its displayed name.
                    Harness.Field<ComboBox>(d, "iFirstPriorityComboBox").Text = "Aircraft Registration";
                    Harness.Field<ComboBox>(d, "iSecondPriorityComboBox").Text = "Flight Number";
                    Harness.Field<ComboBox>(d, "iThirdPriorityComboBox").Text = "ModeS";
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6015);
                // Waits on the first priority alone because OK applies all three together. Each
                // flight then leads with its registration, and the marquee separates flights with
                // a tab.
                Harness.PumpUntil(() => form.FirstDisplayPriority == SquawkForm.DisplayPriorities.Registration);
                Assert.Equal("EI-DEA|7700|4CA5E1|Emergency\tG-EUPA|4012|400A1B|Assigned by ATC, en-route code block", Harness.Marquee(form));
            }
        }

        [Fact]
        public void SavedPrioritiesShowAgainAndOkKeepsThem()
        {
            using (SquawkForm form = StartWithFlights())
            {
                SquawkForm.DisplayPriorities[] saved = { SquawkForm.DisplayPriorities.Registration, SquawkForm.DisplayPriorities.ModeS, SquawkForm.DisplayPriorities.FlightNumber };
                SetPriorities(form, saved);
                string[] shown = null;
                Harness.WhenShown<OptionsDialog>(d =>
                {
                    // Records, for each combo box, its shown text followed by its item list.
                    shown = new[] { "iFirstPriorityComboBox", "iSecondPriorityComboBox", "iThirdPriorityComboBox" }
                        .Select(name => Harness.Field<ComboBox>(d, name))
                        .Select(c => c.Text + ":" + string.Join(",", c.Items.Cast<string>())).ToArray();
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6015);
                Harness.PumpUntil(() => shown != null && !Application.OpenForms.OfType<OptionsDialog>().Any());
                // The first list offers all three choices with no None. Each later list omits the
                // values picked in the other two boxes and adds None, so the second list is
                // ModeS,None and the third is Flight Number,None.
                Assert.Equal(new[] { "Aircraft Registration:Flight Number,Aircraft Registration,ModeS", "ModeS:ModeS,None", "Flight Number:Flight Number,None" }, shown);
                // OK without changes stores the same chain that was set before the dialog opened.
                Assert.Equal(saved, Priorities(form));
            }
        }

        [Fact]
        public void RejectedEntryKeepsTheDialogOpenUntilCorrected()
        {
            using (SquawkForm form = StartWithFlights())
            {
                bool openAfterRejection = false;
                string keptText = null;
                Harness.WhenShown<OptionsDialog>(d =>
                {
                    TextBox timeout = Harness.Field<TextBox>(d, "iTimeoutOnFlightsTextBox");
                    timeout.Text = "ab";
                    // Dismisses the message box that the non-numeric timeout brings up, without
                    // checking its text.
                    Harness.WhenMessageBoxShown(box => { });
                    Harness.Click(d, "iOKButton");
                    // Pumps for half a second inside the callback so the dialog's response to the
                    // rejected OK can take effect before its state is read.
                    System.DateTime until = System.DateTime.Now.AddSeconds(0.5);
                    Harness.PumpUntil(() => System.DateTime.Now > until);
                    openAfterRejection = d.Visible && Application.OpenForms.OfType<OptionsDialog>().Any();
                    keptText = timeout.Text;
                    // After the entry is corrected to 5, a second OK must close the dialog and
                    // store the value.
                    timeout.Text = "5";
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6015);
                Harness.PumpUntil(() => keptText != null && !Application.OpenForms.OfType<OptionsDialog>().Any());
                Assert.True(openAfterRejection);
                Assert.Equal("ab", keptText);
                Assert.Equal(5, form.TimeoutOnFlights);
            }
        }

        [Fact]
        public void OptionsClosedFromTheTitleBarKeepTheWindowOnTop()
        {
            using (SquawkForm form = StartWithFlights())
            {
                bool shown = false;
                // Closed without OK or Cancel, as the title bar's close button would do.
                Harness.WhenShown<OptionsDialog>(d => { shown = true; d.Close(); });
                Harness.SendSysCommand(form, 6015);
                Harness.PumpUntil(() => shown && !Application.OpenForms.OfType<OptionsDialog>().Any());
                Assert.True(form.TopMost);
            }
        }

        [Fact]
        public void RestoreDefaultsThenOkSavesTheDefaultPriorities()
        {
            using (SquawkForm form = StartWithFlights())
            {
                // Starts from a non-default chain: ModeS first, then None twice.
                SetPriorities(form, SquawkForm.DisplayPriorities.ModeS, SquawkForm.DisplayPriorities.None, SquawkForm.DisplayPriorities.None);
                int firstListItems = 0;
                Harness.WhenShown<OptionsDialog>(d =>
                {
                    // Registered before the click so the confirmation question is answered Yes.
                    Harness.AnswerYes();
                    Harness.Click(d, "iRestoreDefaultsButton");
                    // Read after the restore, when the first list holds all three choices again.
                    firstListItems = Harness.Field<ComboBox>(d, "iFirstPriorityComboBox").Items.Count;
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6015);
                Harness.PumpUntil(() => firstListItems > 0 && !Application.OpenForms.OfType<OptionsDialog>().Any());
                Assert.Equal(3, firstListItems);
                // The default chain is flight number, then registration, then Mode S.
                Assert.Equal(new[] { SquawkForm.DisplayPriorities.FlightNumber, SquawkForm.DisplayPriorities.Registration, SquawkForm.DisplayPriorities.ModeS }, Priorities(form));
            }
        }

        [Fact]
        public void FiltersAlertsAndPositionComeBackAfterARestart()
        {
            Point remembered;
            using (SquawkForm form = StartWithFlights())
            {
                // One dialog run adds a hide filter on 4012 and an alert on 7700.
                FiltersAndAlerts(form, d => { AddFilter(d, "4012", false); AddAlert(d, "7700", Wav()); });
                form.Location = new Point(40, 300);
                Harness.WhenMessageBoxShown(box => { });
                // The location command shows a message box, dismissed above; the flag then
                // confirms that the location was stored.
                Harness.SendSysCommand(form, 6006);
                Harness.PumpUntil(() => Harness.Field<bool>(form, "iLocationIsRemembered"));
                // Takes the position the form actually reports rather than the requested point.
                remembered = form.Location;
                form.Close();
            }
            using (SquawkForm form = StartWithFlights(keepOptions: true))
            {
                // Saved colour alerts colour the marquee from the start
                Assert.Equal(Color.Red.ToArgb(), ColouredCodes(form).Single().SquawkTextColor.ToArgb());
                // The hide filter on 4012 removes BAW123, which leaves only EIN154.
                Assert.Equal("EIN154|7700|4CA5E1|Emergency", (string)Harness.Call(form, "BuildSquawkText"));
                // The saved alert fires again on the newly fed 7700 flight.
                Assert.Contains("SquawkCode:7700", form.Text);
                Assert.Equal(remembered, Harness.Field<Point>(form, "iRememberedLocation"));
                Assert.True(Harness.Field<bool>(form, "iLocationIsRemembered"));
            }
            // A truncated options file starts the program all the same, and closing writes it afresh
            File.WriteAllBytes(Harness.OptionsFile, File.ReadAllBytes(Harness.OptionsFile).Take(30).ToArray());
            using (SquawkForm form = StartWithFlights(keepOptions: true))
            {
                form.Close();
            }
            // The options file is longer than the 30 truncated bytes again, so the close wrote it
            // in full.
            Assert.True(new FileInfo(Harness.OptionsFile).Length > 30);
        }

        [Fact]
        public void AboutActionsLogDiagnoseAndToggleMapDebugging()
        {
            // The log is deleted first, so the final wait sees only lines written during this
            // test.
            string log = Path.Combine(Harness.StartupPath, "MessageLog.txt");
            File.Delete(log);
            using (ProxyListener proxy = new ProxyListener(url => "127.0.0.1"))
            using (FeedListener feed = new FeedListener("127.0.0.1", Flights))
            using (Form host = new Form { Text = "BaseStation test host" })
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                // For each action in turn, the callback clicks the button with that text and the
                // box closes. DoEvents then lets the form carry out the action before the next box
                // opens.
                foreach (string action in new[] { "Log messages on/off", "System diagnostics", "Debug Google Maps on/off" })
                {
                    Harness.WhenShown<AboutBox>(d => d.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == action).PerformClick());
                    Harness.SendSysCommand(form, 6016);
                    Harness.PumpUntil(() => !Application.OpenForms.OfType<AboutBox>().Any());
                    Application.DoEvents();
                }
                // Each toggle was pressed once, so logging and map debugging are both on.
                Assert.True(form.DebugMessagesEnabled);
                Assert.True(Harness.Field<GoogleMapsOptions>(form, "iGoogleMapsOptions").DebugGoogleMaps);
                // Single requires exactly one diagnostics file in the folder.
                string diagnostics = File.ReadAllText(Directory.GetFiles(Harness.Folder, "SquawkBox_diagnostics_*.txt").Single());
                Assert.Contains("External IP Address: 127.0.0.1", diagnostics);

                // Once the window titled like the host is shown, the feed's 4CA5E1 message reaches
                // the message log.
                host.Show();
                Harness.PumpUntil(() => File.Exists(log) && File.ReadAllText(log).Contains("MSG,6,111,11111,4CA5E1"));
                Harness.Stop(form);
            }
        }
    }
}
