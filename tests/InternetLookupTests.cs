/*
 * Checks how InternetLookup reads the lookup service's replies: registration and type from a Mode
 * S query, the route from a flight number query, and the external address. It also checks how type
 * descriptions become short type codes. Each test runs behind a ProxyListener whose lambda chooses
 * the reply body from the requested URL. Any URL it does not expect gets an empty reply.
 */
using System.Linq;
using Xunit;

namespace SquawkBox.Tests
{
    /// Registration, type, route and external address from the online lookup service
    public class InternetLookupTests
    {
        /// <summary>
        /// The first test checks that requests go to this host.
        /// </summary>
        const string ServiceHost = "http://www.airnavsystems.com/";

        /// As SquawkForm creates it once the host's window is found
        static InternetLookup Lookup()
        {
            // Each call gives a new instance.
            return new InternetLookup("BaseStation test host", 2.5f);
        }

        [Fact]
        public void RegistrationComesFromTheModeSQuery()
        {
            using (ProxyListener proxy = new ProxyListener(url => url.Contains("modes=484412") ? "484412;;;Boeing 737-8K2;;;;PH-BXA" : ""))
            {
                // The registration is the last of the reply's semicolon-separated fields.
                Assert.Equal("PH-BXA", Lookup().GetAircraftRegistration("484412"));
                // Single also asserts that the first lookup made exactly one request, and its URL
                // asks for no photo.
                Assert.StartsWith(ServiceHost, proxy.Requests.Single());
                Assert.Contains("usgetphoto=0", proxy.Requests.Single());
                // An address the lambda does not match gets an empty reply and so an empty
                // registration.
                Assert.Equal("", Lookup().GetAircraftRegistration("000001"));
            }
        }

        [Fact]
        public void TypeComesFromTheModeSQuery()
        {
            using (ProxyListener proxy = new ProxyListener(url => url.Contains("modes=380E12") ? "380E12;;;Airbus A320-211;;;;F-GKXA" : ""))
            {
                // The description's variant suffix is dropped: A320-211 gives A320.
                Assert.Equal("A320", Lookup().GetAircraftType("380E12"));
            }
        }

        [Fact]
        public void RouteComesFromTheFlightNumberQuery()
        {
            using (ProxyListener proxy = new ProxyListener(url => url.Contains("usgetorgdst=0") && url.EndsWith("fnumber=DLH400") ? "DLH400,EDDF,EGLL,KJFK," : ""))
            {
                InternetLookup lookup = Lookup();
                // The route is the reply's fields after the flight number, joined with dashes; the
                // empty field after the trailing comma is left out.
                Assert.Equal("EDDF-EGLL-KJFK", lookup.GetFlightRoute("DLH400"));
                // The lambda matches only DLH400, so XYZ1 gets an empty reply and an empty route.
                Assert.Equal("", lookup.GetFlightRoute("XYZ1"));
                // Every lookup gets its answer: none is left waiting on an open response
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal("EDDF-EGLL-KJFK", lookup.GetFlightRoute("DLH400"));
                }
            }
        }

        [Fact]
        public void ExternalAddressIsWhatTheServiceSays()
        {
            using (ProxyListener proxy = new ProxyListener(url => url.Contains("/automation/") ? "127.0.0.1" : ""))
            {
                Assert.Equal("127.0.0.1", Lookup().ExternalIPAddress());
                // WebHosting asks for the external address too and must get the same answer.
                Assert.Equal("127.0.0.1", new WebHosting(true).ExternalIPAddress);
            }
        }

        [Fact]
        public void TypeDescriptionsBecomeTypeCodes()
        {
            string description = null;
            // The lambda reads description when each request arrives, so one proxy serves every
            // pair as the loop changes it.
            using (ProxyListener proxy = new ProxyListener(url => "0;;;" + description + ";;;;REG"))
            {
                InternetLookup lookup = Lookup();
                foreach (string[] pair in new[]
                {
                    new[] { "Boeing 747-436", "B744" },
                    new[] { "Airbus A319-131", "A319" },
                    new[] { "Embraer ERJ-145LR", "E145" },
                    new[] { "Fokker 100", "F100" },
                    new[] { "McDonnell Douglas MD-82", "MD82" },
                    new[] { "Saab 340B", "SB34" },
                    new[] { "De Havilland Canada DHC-8-402 Dash 8", "DH8D" },
                    new[] { "British Aerospace Avro 146-RJ85", "RJ85" },
                    new[] { "British Aerospace Jetstream 41", "JS41" },
                    new[] { "Canadair Cl-600-2B19", "CRJ2" },
                    new[] { "Cessna 525 Citation", "C525" },
                    new[] { "Boeing", "" },
                    new[] { "Pilatus PC-12", "" },
                })
                {
                    description = pair[0];
                    // A description naming only a maker, or a model the mapping has no code for,
                    // must give an empty type.
                    Assert.Equal(pair[1], lookup.GetAircraftType("ABCDEF"));
                }
            }
        }
    }
}
