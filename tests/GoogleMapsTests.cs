/*
 * Checks the map output the program writes into the GoogleMaps folder under its start folder: the
 * live flight data file, the recoloured aircraft images, the stylesheet, the options dialog's
 * label layout and the pages written when output stops. Each test starts a form in its start
 * folder and switches output on or off through the options dialog with SetOutput. It then feeds
 * messages with Harness.Feed and reads the written files back. The dialog runs modally, so its
 * handler is armed through Harness.WhenShown before the menu command is posted.
 */
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SquawkBox.Tests
{
    /// The live Google Maps page's data, view files and offline pages
    public class GoogleMapsTests
    {
        /// <summary>
        /// Every map file sits under the start folder, which is why the tests that read these files
        /// start the form with inStartupPath set.
        /// </summary>
        static string MapFile(string name)
        {
            return Path.Combine(Harness.StartupPath, "GoogleMaps", name);
        }

        /// Turns map output on or off through the dialog, as the menu does
        static void SetOutput(SquawkForm form, bool enabled)
        {
            bool done = false;
            // The handler is armed before the command is posted, since the modal dialog would
            // otherwise wait with nothing to answer it; done records that OK was clicked.
            Harness.WhenShown<GoogleMapOptionsDialog>(d =>
            {
                Harness.Field<CheckBox>(d, "iEnableGoogleMapsCheckBox").Checked = enabled;
                Harness.Click(d, "iOKButton");
                done = true;
            });
            Harness.SendSysCommand(form, 6014);
            // Waiting also for the dialog to be gone makes sure its OK handling has finished
            // before the caller goes on.
            Harness.PumpUntil(() => done && !Application.OpenForms.OfType<GoogleMapOptionsDialog>().Any());
        }

        static SquawkForm StartWithMapOutput()
        {
            SquawkForm form = Harness.Start(inStartupPath: true);
            form.Show();
            SetOutput(form, true);
            // The first message carries only the call sign and the second only altitude and
            // position, and the data line checked below needs both.
            Harness.Feed(form,
                Harness.Msg(1, "4CA5E1", callSign: "EIN154"),
                Harness.Msg(3, "4CA5E1", altitude: "33000", latitude: "52.9000", longitude: "-3.5000"));
            return form;
        }

        [Fact]
        public void LiveDataFileListsTheFedFlights()
        {
            using (SquawkForm form = StartWithMapOutput())
            {
                XElement data = XElement.Load(MapFile("~FlightData.xml"));
                // With output on, the o element's O attribute begins with 1/, where the test with
                // output off expects 0/1.
                Assert.StartsWith("1/", (string)data.Element("o").Attribute("O"));
                string aircraft = (string)data.Element("a").Attribute("p");
                // The fed latitude 52.9000 and longitude -3.5000 appear trimmed as 52.9 and -3.5,
                // followed by the Mode S address.
                Assert.StartsWith("52.9/-3.5/4CA5E1/", aircraft);
                // Neither fed message holds the registration EI-DEA, so it comes from the
                // program's own aircraft data and is placed next to the call sign.
                Assert.Contains("/EI-DEA/EIN154/", aircraft);
                Assert.True(File.Exists(MapFile("showFlights.js")));
                Assert.Contains("showFlights()", File.ReadAllText(MapFile("View_flights_in_browser.html")));
            }
        }

        [Fact]
        public void AircraftIconsAreRecolouredIntoMapImages()
        {
            using (SquawkForm form = StartWithMapOutput())
            {
                GoogleMapsOptions options = Harness.Field<GoogleMapsOptions>(form, "iGoogleMapsOptions");
                foreach (string icon in new[] { "l0900.png", "a0900.png", "d0900.png" })
                {
                    // The first letter of the file name picks the colour: l for level, a for
                    // ascending and anything else for descending.
                    Color expected = icon[0] == 'l' ? options.LevelColour : icon[0] == 'a' ? options.AscendingColour : options.DescendingColour;
                    // The image decodes, so the palette's CRC is right, and the arrow has the colour
                    using (Bitmap bitmap = new Bitmap(MapFile(Path.Combine("MapImages", icon))))
                    {
                        // Masking with 0xFFFFFF drops alpha, so only the red, green and blue of
                        // the pixel at 10,10 are compared; the corner pixel must be fully
                        // transparent.
                        Assert.Equal(expected.ToArgb() & 0xFFFFFF, bitmap.GetPixel(10, 10).ToArgb() & 0xFFFFFF);
                        Assert.Equal(0, bitmap.GetPixel(0, 0).A);
                    }
                }
            }
        }

        [Fact]
        public void StylesheetIsBuiltFromTheTemplate()
        {
            using (SquawkForm form = StartWithMapOutput())
            {
                GoogleMapsOptions options = Harness.Field<GoogleMapsOptions>(form, "iGoogleMapsOptions");
                string css = File.ReadAllText(MapFile("LiveMaps.css"));
                // The written stylesheet keeps none of the template's comments.
                Assert.DoesNotContain("/*", css);
                // The text is normalised to CRLF endings so the check holds for either kind: a\nb
                // becomes a\r\nb, while a\r\nb first becomes a\r\r\nb and then a\r\nb again.
                Assert.Contains("PADDING: 1px 3px;\r\ncolor: " + GoogleMaps.ColorToHex(options.LabelTextColour) + ";", css.Replace("\n", "\r\n").Replace("\r\r", "\r"));
                Assert.Contains(".ownmarkerlabel", css);
                Assert.Contains(".aircrafticon", css);
            }
        }

        [Fact]
        public void DialogOffersEveryLabelTypeRestoresItsGridAndKeepsTheKey()
        {
            using (SquawkForm form = Harness.Start(inStartupPath: true))
            {
                form.Show();
                GoogleMapsOptions options = Harness.Field<GoogleMapsOptions>(form, "iGoogleMapsOptions");
                // The layout starts as flight level followed by a line break, so the final check
                // shows what reset and OK make of it.
                options.ClearLabelItems();
                options.AddLabelItem(GoogleMapLabelItem.LabelItem.FlightLevel);
                options.AddLabelItem(GoogleMapLabelItem.LabelItem.NewLine);
                string[] offered = null;
                int[] opened = null, restored = null;
                Harness.WhenShown<GoogleMapOptionsDialog>(d =>
                {
                    offered = Harness.Field<ListBox>(d, "iItemsToShowListBox").Items.Cast<string>().ToArray();
                    DataGridView layout = Harness.Field<DataGridView>(d, "iLabelDataGridView");
                    opened = new[] { layout.ColumnCount, layout.RowCount };
                    // The reset button asks its question in a message box and does not return
                    // until that box closes, so the Yes answer must be armed before the click.
                    Harness.AnswerYes();
                    Harness.Click(d, "iResetToDefaultsButton");
                    restored = new[] { layout.ColumnCount, layout.RowCount };
                    // The cockpit view never shown: the map's key is still taken
                    Harness.Field<RadioButton>(d, "iNeverShowCockpitViewRadioButton").Checked = true;
                    Harness.Field<TextBox>(d, "iGoogleAPIKeyTextBox").Text = "new-key";
                    Harness.Click(d, "iOKButton");
                });
                Harness.SendSysCommand(form, 6014);
                // restored is set only after the reset returns, and waiting for the dialog to
                // close lets the OK click's changes reach options.
                Harness.PumpUntil(() => restored != null && !Application.OpenForms.OfType<GoogleMapOptionsDialog>().Any());
                Assert.Contains("Flight number", offered);
                // The grid opens with eight columns, and after the reset both its columns and its
                // rows match what it opened with.
                Assert.Equal(8, opened[0]);
                Assert.Equal(opened, restored);
                Assert.Equal("new-key", options.GoogleApiKey);
                // After reset and OK the layout reads flight number, flight level, line break, not
                // the two items set before the dialog opened.
                Assert.Equal(new[] { GoogleMapLabelItem.LabelItem.FlightNumber, GoogleMapLabelItem.LabelItem.FlightLevel, GoogleMapLabelItem.LabelItem.NewLine },
                             Enumerable.Range(0, options.NumberOfLabelItems()).Select(options.ItemAt).ToArray());
            }
        }

        [Fact]
        public void StoppingWritesOfflinePages()
        {
            using (SquawkForm form = Harness.Start(inStartupPath: true))
            {
                form.Show();
                // Output never enabled: the options-only data file is still well formed
                SetOutput(form, false);
                // Before output has ever been on, the O attribute is exactly 0/1.
                Assert.Equal("0/1", (string)XElement.Load(MapFile("~FlightData.xml")).Element("o").Attribute("O"));

                SetOutput(form, true);
                Harness.Feed(form, Harness.Msg(3, "4CA5E1", altitude: "33000", latitude: "52.9000", longitude: "-3.5000"));
                SetOutput(form, false);
                Assert.Contains("This service is not enabled.", File.ReadAllText(MapFile("View_flights_in_browser.html")));
                Assert.Contains("This service is offline.", File.ReadAllText(MapFile("Broadcast_flights.html")));
                // After a stop the attribute starts with 0/1/ and has more after it, unlike the
                // bare 0/1 above.
                Assert.StartsWith("0/1/", (string)XElement.Load(MapFile("~FlightData.xml")).Element("o").Attribute("O"));
            }
        }
    }
}
