/*
 * Drives WebServer without the UI: InitServer, CreateTable and StartServer on a port the OS
 * reports free, then GetTable fed with made-up samples; the result is read over HTTP (the page, or
 * the "?id=1" cell list) or straight from ValueTable. The tests pin how values are scaled and
 * rounded, that a German current culture still gives "." decimals, and that measurement cells hold
 * their last values once the fourth GetTable argument is false. They also cover how non-finite and
 * negative values show, and that stopping, or a port already in use, leaves IsRunning false.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using SM500;
using SM500Lib;
using Xunit;

namespace SM500.Tests
{
    // one class, so the tests run one after another: the server's answers are static
    public class WebServerTests
    {
        /// <summary>
        /// Binding to port 0 makes the OS pick an unused port; the listener is stopped again so the
        /// server under test can bind that port.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Get(int port, string query = "")
        {
            using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                return client.GetStringAsync("http://127.0.0.1:" + port + "/" + query).Result;
        }

        /// <summary>
        /// Only the filter mass and the status word vary between tests; the other fields are fixed
        /// so their formatted cells can be asserted.
        /// </summary>
        private static MeasurementValues Sample(double mstf, uint status)
        {
            return new MeasurementValues
            {
                MSTF = mstf, O2 = 12.3, COH = 456, Vol = 123.4, flow = 9.87, TA = 21.5, PD = 12.3,
                frequency = 19.8765, socket_temperature = 160.25, filter_temperature = 70.5,
                pAbs = 1013.2, PWM = 55, Status = status
            };
        }

        /// <summary>
        /// Only MST varies. As the asserts show, the server divides these values by 1000 and shows
        /// three decimals: 1234.5678 gives "1.235", 2345.6 gives "2.346", 600 gives "0.600".
        /// </summary>
        private static CalculatedValues Calc(double mst)
        {
            return new CalculatedValues
            {
                MST = mst, MST30 = 2345.6, MST_O2 = 3456.7, O2_AVG = 12.3, COH_AVG = 450, CON = 625, CON_AVG = 600
            };
        }

        /// <summary>
        /// Reads a cell by its enum index straight from ValueTable, without going through HTTP.
        /// </summary>
        private static string Cell(WebServer server, WebServerTable cell)
        {
            return server.ValueTable[(int)cell];
        }

        [Fact]
        public void BrowserSeesTheLiveValues()
        {
            // The culture is saved and set to de-DE, whose decimal separator is a comma; since the
            // asserts expect ".", the server must format without the current culture. The finally
            // block restores it.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            WebServer server = new WebServer { SerialNumber = 12345, O2Ref = 13, FilterOffset = 0.5 };
            int port = FreePort();
            try
            {
                // The test treats "---" from InitServer as failure.
                Assert.NotEqual("---", server.InitServer());
                server.CreateTable();
                Assert.True(server.StartServer((uint)port));

                string page = Get(port);
                Assert.Contains("Server started", page);
                // Before any GetTable the page already has its embedded base64 image and no
                // "value_" placeholders left unfilled.
                Assert.Contains("data:image/jpg;base64,", page);
                Assert.DoesNotContain("value_", page);

                // Two status bits set; the page lists the names of the set flags joined by ":".
                uint status = (uint)(SM500_Flags.sampling_started | SM500_Flags.stabilization_complete);
                server.GetTable(Sample(0.4567, status), Calc(1234.5678), false, true, "Standard", "Recording", "Measuring", WarningColor.Green);

                page = Get(port);
                Assert.DoesNotContain("value_", page);
                Assert.Contains("<title>SM 500 | SN 12345</title>", page);
                // MST 1234.5678 appears on the page as 1.235 g/m3.
                Assert.Contains("1.235 g/m3", page);
                Assert.Contains("background-color:#8DC63F\">Measuring", page);
                Assert.Contains("sampling_started:stabilization_complete", page);

                // The "?id=1" answer is the cells joined by "|", one per WebServerTable member in
                // enum order.
                string[] cells = Get(port, "?id=1").Split('|');
                Assert.Equal(Enum.GetNames(typeof(WebServerTable)).Length, cells.Length);
                Assert.Equal("Standard", cells[(int)WebServerTable.InfoString1]);
                // MSTF 0.4567 is shown with one decimal outside lab mode, O2ref 13 as "13.0",
                // while Freq keeps four decimals, 19.8765.
                Assert.Equal("0.5", cells[(int)WebServerTable.MST]);
                Assert.Equal("1.235", cells[(int)WebServerTable.MSTavg]);
                Assert.Equal("2.346", cells[(int)WebServerTable.MSTavg_30]);
                Assert.Equal("3.457", cells[(int)WebServerTable.MSTcorr]);
                Assert.Equal("12.3", cells[(int)WebServerTable.O2avg]);
                Assert.Equal("0.600", cells[(int)WebServerTable.CONavg]);
                Assert.Equal("123.4", cells[(int)WebServerTable.Volume]);
                Assert.Equal("19.8765", cells[(int)WebServerTable.Freq]);
                Assert.Equal("13.0", cells[(int)WebServerTable.O2ref]);
                Assert.Equal("12345", cells[(int)WebServerTable.SerialNumber]);
                // WarningColor.Green is sent as the colour code #8DC63F, the same one the page
                // uses as the status background.
                Assert.Equal("#8DC63F", cells[(int)WebServerTable.WarningColor]);
            }
            finally
            {
                // Runs even if an assert fails, so the port is released and the culture does not
                // leak into other tests.
                server.StopServer();
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MeasurementCellsFollowTheRunAndTheMode()
        {
            // The server is never started: GetTable and ValueTable work without the HTTP listener.
            WebServer server = new WebServer();

            // a finished run keeps its measurement cells, the diagnose cells go on
            server.GetTable(Sample(0.4567, 0), Calc(1234.5678), false, true, "", "", "", WarningColor.Blue);
            MeasurementValues later = Sample(0.9, 0);
            later.flow = 1.5;
            // With the fourth argument false, MST and MSTavg keep the values of the earlier call
            // with true ("0.5", "1.235"), while Flow still takes 1.5 from this sample.
            server.GetTable(later, Calc(999), false, false, "", "", "", WarningColor.Blue);
            Assert.Equal("0.5", Cell(server, WebServerTable.MST));
            Assert.Equal("1.235", Cell(server, WebServerTable.MSTavg));
            Assert.Equal("1.5", Cell(server, WebServerTable.Flow));

            // status 0 and values that are not finite show "---"
            Assert.Equal("---", Cell(server, WebServerTable.Status));
            // NaN MST and infinite MST30 each give "---", while the finite MST_O2 still shows
            // 3.457.
            CalculatedValues calc = Calc(Double.NaN);
            calc.MST30 = Double.PositiveInfinity;
            server.GetTable(later, calc, false, true, "", "", "", WarningColor.Blue);
            Assert.Equal("---", Cell(server, WebServerTable.MSTavg));
            Assert.Equal("---", Cell(server, WebServerTable.MSTavg_30));
            Assert.Equal("3.457", Cell(server, WebServerTable.MSTcorr));

            // a negative mStF shows 0.0 outside lab mode, and three decimals in lab mode
            server.GetTable(Sample(-0.1234, 0), Calc(0), false, true, "", "", "", WarningColor.Red);
            Assert.Equal("0.0", Cell(server, WebServerTable.MST));
            server.GetTable(Sample(-0.1234, 0), Calc(0), true, true, "", "", "", WarningColor.Red);
            Assert.Equal("-0.123", Cell(server, WebServerTable.MST));
        }

        [Fact]
        public void StoppedServerAnswersNoMore()
        {
            WebServer server = new WebServer();
            int port = FreePort();
            server.CreateTable();
            Assert.True(server.StartServer((uint)port));
            Assert.Contains("Server started", Get(port));

            server.StopServer();
            Assert.False(server.IsRunning);
            // After StopServer, IsRunning is false and a request fails instead of being answered.
            Assert.ThrowsAny<Exception>(() => Get(port));
        }

        [Fact]
        public void StartOnATakenPortFails()
        {
            // Keeps a port bound on all interfaces so StartServer finds it in use; StartServer
            // must then return false rather than throw, and IsRunning stays false.
            TcpListener taken = new TcpListener(IPAddress.Any, 0);
            taken.Start();
            try
            {
                WebServer server = new WebServer();
                Assert.False(server.StartServer((uint)((IPEndPoint)taken.LocalEndpoint).Port));
                Assert.False(server.IsRunning);
            }
            finally
            {
                taken.Stop();
            }
        }
    }
}
