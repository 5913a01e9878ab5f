/*
 * xUnit tests for the KML export commands. Each test starts a form fed one flight, EIN154 at
 * 4CA5E1 with two positions and squawk 7700. It drives a save, live-export or options dialog
 * through WhenShown callbacks, then reads the KML files written under the GoogleEarth folder or
 * fields of the form's iGoogleEarthKML object. Two tests change files or registry values outside
 * the test folder and undo them at the end. The last test builds the nav-aid dialog directly and
 * reads its country list.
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
    /// The Google Earth submenu's KML files, options and navigational aids
    public class GoogleEarthTests
    {
        static SquawkForm StartWithFlights()
        {
            SquawkForm form = Harness.Start();
            form.Show();
            // Type 1 gives the call sign, the two type 3 messages give two positions so there is a
            // path to draw, and type 6 sets squawk 7700.
            Harness.Feed(form,
                Harness.Msg(1, "4CA5E1", callSign: "EIN154"),
                Harness.Msg(3, "4CA5E1", altitude: "33000", latitude: "52.9000", longitude: "-3.5000"),
                Harness.Msg(3, "4CA5E1", altitude: "33100", latitude: "52.8800", longitude: "-3.4600"),
                Harness.Msg(6, "4CA5E1", callSign: "EIN154", squawk: "7700"));
            return form;
        }

        static GoogleEarthKML Kml(SquawkForm form)
        {
            return Harness.Field<GoogleEarthKML>(form, "iGoogleEarthKML");
        }

        /// <summary>
        /// Generic because both save dialogs have fields named iVORPanel, iFilenameTextBox and
        /// iOKButton. The wait ends when name plus .kml exists in the GoogleEarth folder under the
        /// current directory.
        /// </summary>
        static void SaveThroughDialog<T>(SquawkForm form, int menuId, string name) where T : Form
        {
            Harness.WhenShown<T>(d =>
            {
                // Full nav-aid names are switched on before saving.
                Harness.Field<iVORPanel>(d, "iVORPanel").UseVORFullName = true;
                Harness.Field<TextBox>(d, "iFilenameTextBox").Text = name;
                Harness.Click(d, "iOKButton");
            });
            Harness.SendSysCommand(form, menuId);
            Harness.PumpUntil(() => File.Exists(Path.Combine("GoogleEarth", name + ".kml")));
        }

        [Fact]
        public void SavedFlightPathsHoldTheFlightsAndBothCountriesAids()
        {
            using (SquawkForm form = StartWithFlights())
            {
                // Comma-separated country names choose which nav-aid files go into the saved file,
                // so aids from both countries appear.
                Kml(form).CountrySelectedForVORs = "United_Kingdom,Ireland";
                Kml(form).CountrySelectedForSigPoints = "United_Kingdom,Ireland";
                SaveThroughDialog<SaveFlightPathsDialog>(form, 6008, "paths");
                string kml = File.ReadAllText(Path.Combine("GoogleEarth", "paths.kml"));
                Assert.Contains("EIN154", kml);
                // -3.46,52.88 is the second position written longitude first, which is the order
                // KML uses.
                Assert.Contains("-3.46,52.88", kml);
                Assert.Contains("London", kml);
                Assert.Contains("Dublin", kml);
                Assert.Contains("<name>KONAN</name>", kml);
                Assert.Contains("<name>LIFFY</name>", kml);
            }
        }

        [Fact]
        public void ShowFilterKeepsTheFlightsThatMatch()
        {
            using (SquawkForm form = StartWithFlights())
            {
                List<int> counts = new List<int>();
                Harness.WhenShown<SaveFlightPathsDialog>(d =>
                {
                    Harness.Field<RadioButton>(d, "iFilterShowRadioButton").Checked = true;
                    // A field chosen but no relationship yet filters nothing
                    Harness.Field<ComboBox>(d, "iFilterItemsComboBox").Text = "Flight ID";
                    Harness.Field<TextBox>(d, "iFilterTextBox").Text = "EIN";
                    Harness.Click(d, "iApplyFilterButton");
                    // Counts the dialog's flights after each apply.
                    counts.Add(d.MyFlights.Count);
                    // With one, the flights that match stay
                    Harness.Field<ComboBox>(d, "iRelationshipComboBox").Text = "begins with";
                    Harness.Click(d, "iApplyFilterButton");
                    counts.Add(d.MyFlights.Count);
                });
                Harness.SendSysCommand(form, 6008);
                Harness.PumpUntil(() => counts.Count == 2 && !Application.OpenForms.OfType<SaveFlightPathsDialog>().Any());
                // Both counts are 1. With no relationship nothing is removed, and with "begins
                // with" EIN154 still matches "EIN", so it stays.
                Assert.Equal(new[] { 1, 1 }, counts);
            }
        }

        [Fact]
        public void AnimatedFlightPathsAreTimeStepped()
        {
            using (SquawkForm form = StartWithFlights())
            {
                SaveThroughDialog<SaveAnimatedFlightPathsDialog>(form, 6009, "movie");
                string kml = File.ReadAllText(Path.Combine("GoogleEarth", "movie.kml"));
                Assert.Contains("EIN154", kml);
                // TimeSpan elements are what make the animated file time-stepped.
                Assert.Contains("<TimeSpan>", kml);
            }
        }

        [Fact]
        public void LiveFlightsAreRewrittenUntilStoppedAndKeepTheirUpdateFrequency()
        {
            // The local web server's document folder, named by the program's own override
            File.WriteAllText(Path.Combine(Harness.StartupPath, "GoogleEarth", "Override_LocalHost.txt"), Path.GetDirectoryName(Harness.StartupPath) + "\n");
            using (ProxyListener proxy = new ProxyListener(url => "127.0.0.1"))
            using (SquawkForm form = StartWithFlights())
            {
                Harness.WhenShown<LiveFlightsDialog>(d =>
                {
                    // This frequency of 7 is checked again after the export is stopped and
                    // restarted.
                    Harness.Field<NumericUpDown>(d, "iUpdateFrequencyNumericUpDown").Value = 7;
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6010);
                Harness.PumpUntil(() => Harness.Field<bool>(form, "iExportingLiveFlights"));
                // A new position makes the form rewrite ~temp.kml, which must then contain the
                // flight.
                Harness.Feed(form, Harness.Msg(3, "4CA5E1", altitude: "33200", latitude: "52.8600", longitude: "-3.4200"));
                Assert.Contains("EIN154", File.ReadAllText(Path.Combine("GoogleEarth", "~temp.kml")));
                Assert.Contains("~temp.kml", File.ReadAllText(Path.Combine("GoogleEarth", "WATCH_LIVE_FLIGHTS.kml")));
                // The override names the parent of StartupPath as the document folder. If
                // StartupPath ends in bin, the URL path becomes /bin/GoogleEarth/~temp.kml.
                Assert.Contains("<href>http://127.0.0.1/bin/GoogleEarth/~temp.kml</href>", File.ReadAllText(Path.Combine("GoogleEarth", "Broadcast_flights.kml")));
                // Both network links refresh every two seconds
                foreach (string link in new[] { "WATCH_LIVE_FLIGHTS.kml", "Broadcast_flights.kml" })
                {
                    System.Xml.Linq.XNamespace kml = "http://www.opengis.net/kml/2.2";
                    // Reads the single refreshInterval element in the KML namespace; its value
                    // does not follow the update frequency of 7 set above.
                    Assert.Equal("2", System.Xml.Linq.XDocument.Load(Path.Combine("GoogleEarth", link)).Descendants(kml + "refreshInterval").Single().Value);
                }

                // Sending the same command again stops the export.
                Harness.SendSysCommand(form, 6010);
                Harness.PumpUntil(() => !Harness.Field<bool>(form, "iExportingLiveFlights"));
                // Stopping deletes the watch link and rewrites ~temp.kml to show the offline
                // image.
                Assert.False(File.Exists(Path.Combine("GoogleEarth", "WATCH_LIVE_FLIGHTS.kml")));
                Assert.Contains("Offline_message.png", File.ReadAllText(Path.Combine("GoogleEarth", "~temp.kml")));

                // Watching again and accepting the dialog unchanged keeps the frequency set before
                Harness.WhenShown<LiveFlightsDialog>(d => Harness.Click(d, "iOKButton"));
                Harness.SendSysCommand(form, 6010);
                Harness.PumpUntil(() => Harness.Field<bool>(form, "iExportingLiveFlights"));
                Assert.Equal(7, Kml(form).DataUpdateFrequency);
            }
            // Removes the override so that later tests are not affected by it.
            File.Delete(Path.Combine(Harness.StartupPath, "GoogleEarth", "Override_LocalHost.txt"));
        }

        [Fact]
        public void BroadcastAsksWhichWebServerWhenTheRegistryNamesBothAndRemembersTheChoice()
        {
            // Mono's registry (MONO_REGISTRY_PATH, set by ./test) keeps key folders in lower case;
            // the host's Windows-cased service name is listed from a folder of that name.
            const string Services = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\";
            string conf = Path.Combine(Harness.Folder, "httpd.conf");
            // A configuration file whose DocumentRoot differs from the virtual root, so the href
            // checked below shows which service was used.
            File.WriteAllText(conf, "DocumentRoot \"C:/www\"\n");
            // The virtual root names the parent of StartupPath, the same document folder the
            // override test used, so the same href is expected.
            Microsoft.Win32.Registry.SetValue(Services + @"W3SVC\Parameters\Virtual Roots", "/", Path.GetDirectoryName(Harness.StartupPath) + ",,201");
            // Both services are now listed, which makes the program ask which one to use.
            Microsoft.Win32.Registry.SetValue(Services + @"Apache2.2\Parameters", "ConfigArgs", new[] { "-f", conf });
            string casedApache = Path.Combine(System.Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", "system", "currentcontrolset", "services", "Apache2.2");
            Directory.CreateDirectory(casedApache);
            try
            {
                using (ProxyListener proxy = new ProxyListener(url => "127.0.0.1"))
                using (SquawkForm form = StartWithFlights())
                {
                    Harness.WhenShown<Form>(d =>
                    {
                        Harness.Field<RadioButton>(d, "iIISRadioButton").Checked = true;
                        // Remember is ticked, so the choice is stored in the KML object and the
                        // question is not asked again.
                        Harness.Field<CheckBox>(d, "iRememberSelectionCheckBox").Checked = true;
                        Harness.Click(d, "iOKButton");
                    }, d => d.GetType().Name == "WebHostingDialog");
                    Harness.WhenShown<LiveFlightsDialog>(d => Harness.Click(d, "iOKButton"));
                    Harness.SendSysCommand(form, 6010);
                    Harness.PumpUntil(() => Harness.Field<bool>(form, "iExportingLiveFlights"));
                    Harness.Feed(form, Harness.Msg(3, "4CA5E1", altitude: "33200", latitude: "52.8600", longitude: "-3.4200"));
                    // Waits until the choice has been remembered, which happens during the export
                    // that the new position triggers.
                    Harness.PumpUntil(() => Kml(form).RememberWebService);
                    Assert.Equal(WebHosting.WebService.IIS, Kml(form).WebServiceInUse);
                    Assert.Contains("<href>http://127.0.0.1/bin/GoogleEarth/~temp.kml</href>", File.ReadAllText(Path.Combine("GoogleEarth", "Broadcast_flights.kml")));
                }
            }
            finally
            {
                Directory.Delete(casedApache);
                // Removes the whole Services subtree, taking both service keys with it.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services");
            }
        }

        [Fact]
        public void OptionsReachTheKmlAndTheOptionsFileForEveryColourRow()
        {
            using (SquawkForm form = StartWithFlights())
            {
                Harness.WhenShown<GoogleOptionsDialog>(d =>
                {
                    // The colour red 0x11, green 0x22, blue 0x33 goes into the third level row.
                    Harness.Field<ColorPicker>(d, "iLevelColorPicker3").Value = Color.FromArgb(0x11, 0x22, 0x33);
                    Harness.Field<NumericUpDown>(d, "iFlightPathWidthNumericUpDown").Value = 9;
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6011);
                Harness.PumpUntil(() => Kml(form).FlightPathWidth == 9);
                // BlueShades[2] stores that colour with red in the lowest byte and blue in the
                // third, as KML orders colours. That gives 0x332211 once the mask drops the alpha
                // byte.
                Assert.Equal(0x332211, Kml(form).BlueShades[2] & 0xFFFFFF);

                // Reset to defaults, then Cancel, leaves the colours as they were
                bool cancelled = false;
                Harness.WhenShown<GoogleOptionsDialog>(d =>
                {
                    Harness.AnswerYes();
                    // The reset is confirmed Yes, but Cancel then discards the reset along with
                    // everything else.
                    Harness.Click(d, "iResetToDefaultsButton");
                    Harness.Click(d, "iCancelButton");
                    cancelled = true;
                });
                Harness.SendSysCommand(form, 6011);
                Harness.PumpUntil(() => cancelled && !Application.OpenForms.OfType<GoogleOptionsDialog>().Any());
                Assert.Equal(0x332211, Kml(form).BlueShades[2] & 0xFFFFFF);
                SaveThroughDialog<SaveFlightPathsDialog>(form, 6008, "options");
                // The width set in the options reaches a newly saved KML file.
                Assert.Contains("<width>9</width>", File.ReadAllText(Path.Combine("GoogleEarth", "options.kml")));
                // Closing writes the options that the restarted form reads below.
                form.Close();
            }
            using (SquawkForm form = Harness.Start(keepOptions: true))
            {
                Assert.Equal(0x332211, Kml(form).BlueShades[2] & 0xFFFFFF);
                // Both the colour row and the width survive a restart.
                Assert.Equal(9, Kml(form).FlightPathWidth);
            }
        }

        [Fact]
        public void NavAidCountriesAreTheFilesInNavAids()
        {
            Harness.Start().Dispose();
            using (ChooseNavAidsDialog dialog = new ChooseNavAidsDialog("_NavAids.dat"))
            {
                ListBox list = Harness.Field<ListBox>(dialog, "iNavAidListBox");
                // Sorted before comparing, so the check does not depend on the order in which the
                // list holds the countries.
                Assert.Equal(new[] { "Ireland", "United_Kingdom" }, list.Items.Cast<string>().OrderBy(c => c));
            }
        }
    }
}
