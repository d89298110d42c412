using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DeviceConnections;
using Xunit;

// The stand-in device (stubs/plcommpro) is one device per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZKPatrolConnector.Tests
{
    public class ZKPatrolConnectorTests : IDisposable
    {
        private readonly ZKPatrolConnector _device;

        /// <summary>
        /// xUnit builds a new instance for each test, so a failed connect or clear here fails that
        /// test before its body runs.
        /// </summary>
        public ZKPatrolConnectorTests()
        {
            _device = NewConnector("");
            Assert.True(_device.ConnectEthernet());
            Assert.True(_device.ClearAllData());
        }

        public void Dispose()
        {
            _device.Disconnect();
        }

        /// <summary>
        /// The two-cards flag is passed as numberToAddTwoCards &gt; 0. So 0 leaves it off, and 1000
        /// turns it on with user 5's second card at 1005.
        /// </summary>
        private static ZKPatrolConnector NewConnector(string communicationPassword, int numberToAddTwoCards = 0)
        {
            return new ZKPatrolConnector("7", "Patrol", "Gate", 0, "127.0.0.1", 4370, true, 1, communicationPassword, false,
                true, true, false, 0, false, false, numberToAddTwoCards > 0, numberToAddTwoCards, false, 0, 0, 0, false, false, 0, false);
        }

        /// <summary>
        /// User 5 gets a card, password, access and group 2, plus template "TPLDATA" on finger 6.
        /// User 6 goes through the short overload with empty strings.
        /// </summary>
        private void SendTwoUsers()
        {
            Assert.True(_device.SetUserInfo(5, "Ann", "1234", 0, true, "900", true, "2", "00:00:00", "23:59:59"));
            Assert.True(_device.SetUserInfo(6, "Bob", "", 0, true, "", "", ""));
            Assert.True(_device.SetEnrollData(5, 6, 0, "TPLDATA", 0));
            Assert.True(_device.SendInbioInformation());
        }

        /// <summary>
        /// Packs a time the way routelog's Time_second is written, with years counted from 2000 and
        /// every month taken as 31 days. For example, 2026-03-04 05:06:07 gives
        /// (26*372+2*31+3)*86400 + 5*3600+6*60+7 = 841295167.
        /// </summary>
        private static int Encode(DateTime date)
        {
            return ((date.Year - 2000) * 12 * 31 + (date.Month - 1) * 31 + (date.Day - 1)) * (24 * 60 * 60) + date.Hour * (60 * 60) + date.Minute * 60 + date.Second;
        }

        /// <summary>
        /// InbioData type 1 writes one row, given as tab-separated Field=value pairs. The card is
        /// always 900.
        /// </summary>
        private void WriteRecord(int pin, int verified, int door, int eventType, int inOutState, DateTime time)
        {
            string result;
            Assert.True(_device.InbioData(1, "routelog", "Cardno=900\tPin=" + pin + "\tVerified=" + verified + "\tDoorID=" + door + "\tEventType=" + eventType
                + "\tInOutState=" + inOutState + "\tTime_second=" + Encode(time), "", "", out result));
        }

        /// <summary>
        /// With byPeriod false the two dates are not used as a filter, as the tests show by reading
        /// back records from other days.
        /// </summary>
        private DataTable ReadLog()
        {
            return _device.GetGeneralLogData(false, DateTime.Now, DateTime.Now);
        }

        /// <summary>
        /// The password is sent as the text "1234" and read back as the int 1234. Size 7 is the
        /// length of "TPLDATA".
        /// </summary>
        private static void AssertFirstUser(DataRow user)
        {
            Assert.Equal("5", user["EnrollNumber"]);
            Assert.Equal("900", user["Card"]);
            Assert.Equal(1234, user["Password"]);
            Assert.Equal("2", user["Group"]);
            Assert.True((bool)user["HasAccess"]);
            DataRow finger = Assert.Single(((DataTable)user["Fingers"]).Rows.Cast<DataRow>());
            Assert.Equal(6, finger["FingerID"]);
            Assert.Equal("TPLDATA", finger["Template"]);
            Assert.Equal(7, finger["Size"]);
        }

        [Fact]
        public void ConnectCOMIsRefusedAndRaisesTheError()
        {
            // The error text is the IDERR_COM text from GetStringFromLastError, and the other
            // fields echo the connector's ID, name and IP.
            List<DeviceConnErrorEventArgs> errors = new List<DeviceConnErrorEventArgs>();
            _device.DeviceConnError += (sender, e) => errors.Add(e);

            Assert.False(_device.ConnectCOM());

            DeviceConnErrorEventArgs error = Assert.Single(errors);
            Assert.Equal("7", error.IdDevice);
            Assert.Equal("Patrol", error.Name);
            Assert.Equal("127.0.0.1", error.Ip);
            Assert.Equal("Communication error with the device", error.Error);
        }

        [Fact]
        public void ConnectsChecksAndDisconnects()
        {
            Assert.True(_device.CheckConnection());
            Assert.True(_device.CheckConnect());
            Assert.True(_device.Disconnect());
            // Disconnect is not undone by CheckConnection, unlike the log read in
            // ReconnectsToReadTheLog.
            Assert.False(_device.CheckConnection());
        }

        [Fact]
        public void ConnectsOnlyWithTheCommPassword()
        {
            // The device keeps this password across connectors. The finally block resets it,
            // because every other test connects with an empty password.
            Assert.True(_device.setInbioParameters("ComPwd=1234"));
            _device.Disconnect();
            ZKPatrolConnector withPassword = NewConnector("1234");
            try
            {
                Assert.False(NewConnector("4321").ConnectEthernet());
                Assert.True(withPassword.ConnectEthernet());
            }
            finally
            {
                withPassword.setInbioParameters("ComPwd=");
                withPassword.Disconnect();
            }
        }

        [Fact]
        public void SendsUsersAndTemplatesAndReadsThemBack()
        {
            SendTwoUsers();

            DataTable users = _device.GetAllUserInfo();
            Assert.Equal(2, users.Rows.Count);
            AssertFirstUser(users.Rows[0]);
            Assert.Equal("6", users.Rows[1]["EnrollNumber"]);
            Assert.Equal("", users.Rows[1]["Card"]);
            Assert.Equal(0, users.Rows[1]["Password"]);
            Assert.Equal("", users.Rows[1]["Group"]);
            AssertFirstUser(Assert.Single(_device.GetUserInfo(5).Rows.Cast<DataRow>()));
            // An unknown user still yields one row, with HasAccess false.
            Assert.False((bool)Assert.Single(_device.GetUserInfo(8).Rows.Cast<DataRow>())["HasAccess"]);
        }

        [Fact]
        public void ReadsATemplate()
        {
            SendTwoUsers();

            // Arguments are enroll number 5, machine 1 and finger 6.
            DataRow template = Assert.Single(_device.GetEnrollDataStr(5, 1, 6).Rows.Cast<DataRow>());
            Assert.Equal("5", template["EnrollNumber"]);
            Assert.Equal("6", template["FingerID"]);
            Assert.Equal("TPLDATA", template["Template"]);
        }

        [Fact]
        public void LeavesOutAndDeletesTheSecondCard()
        {
            ZKPatrolConnector twoCards = NewConnector("", 1000);
            Assert.True(twoCards.ConnectEthernet());
            try
            {
                SendTwoUsers();
                string result;
                // Pin 1005 is user 5 plus NumberToAddTwoCards 1000, that is, user 5's second card.
                Assert.True(twoCards.InbioData(1, "user", "Pin=1005\tCardNo=901", "", "", out result));

                // The second-card entry 1005 is left out of the list.
                Assert.Equal(new[] { "5", "6" }, twoCards.GetAllUserInfo().Rows.Cast<DataRow>().Select(r => r["EnrollNumber"]));
                Assert.True(twoCards.DeleteEnrollData(5, 10));
                // Read through _device, which has no two-cards setting, so 1005 would show here if
                // it had survived the delete.
                Assert.Equal(new[] { "6" }, _device.GetAllUserInfo().Rows.Cast<DataRow>().Select(r => r["EnrollNumber"]));
            }
            finally
            {
                twoCards.Disconnect();
            }
        }

        [Fact]
        public void DeletesAUserAndItsTemplates()
        {
            SendTwoUsers();

            Assert.True(_device.DeleteEnrollData(5, 10));

            Assert.Equal("6", Assert.Single(_device.GetAllUserInfo().Rows.Cast<DataRow>())["EnrollNumber"]);
            Assert.Empty(_device.GetEnrollDataStr(5, 1, 6).Rows);

            _device.Disconnect();
            // Unlike reading the log, deleting does not reconnect once the device is disconnected.
            Assert.False(_device.DeleteEnrollData(6, 10));
        }

        [Fact]
        public void ReadsThePatrolRecords()
        {
            ZKPatrolConnector twoCards = NewConnector("", 1000);
            Assert.True(twoCards.ConnectEthernet());
            try
            {
                WriteRecord(5, 1, 2, 0, 1, new DateTime(2026, 3, 4, 5, 6, 7));
                // A record with pin 0 is dropped, so only two rows come back.
                WriteRecord(0, 1, 2, 0, 1, new DateTime(2026, 3, 4, 5, 6, 8));
                WriteRecord(1005, 4, 3, 27, 0, new DateTime(2026, 12, 31, 23, 59, 59));

                foreach (DataTable log in new[] { twoCards.GetGeneralLogData(false, DateTime.Now, DateTime.Now), twoCards.GetNewRecords() })
                {
                    Assert.Equal(2, log.Rows.Count);
                    // Verified becomes VerifyMode and InOutState becomes InOutMode. DoorID becomes
                    // text, and WorkCode and ReaderNumber are -1.
                    Assert.Equal(new object[] { "5", 1, 1, -1, new DateTime(2026, 3, 4, 5, 6, 7), "2", -1, 0 }, log.Rows[0].ItemArray);
                    // Pin 1005 is mapped back to user 5 by subtracting 1000.
                    Assert.Equal(new object[] { "5", 4, 0, -1, new DateTime(2026, 12, 31, 23, 59, 59), "3", -1, 27 }, log.Rows[1].ItemArray);
                }
            }
            finally
            {
                twoCards.Disconnect();
            }
        }

        [Fact]
        public void ReconnectsToReadTheLog()
        {
            WriteRecord(5, 1, 2, 0, 1, new DateTime(2026, 3, 4, 5, 6, 7));
            _device.Disconnect();

            // Reading the log reconnects the device, which the next assert confirms.
            Assert.Single(ReadLog().Rows);
            Assert.True(_device.CheckConnection());
        }

        [Fact]
        public void ClearsTheLogAndAllData()
        {
            SendTwoUsers();
            WriteRecord(5, 1, 2, 0, 1, new DateTime(2026, 3, 4, 5, 6, 7));
            Assert.Single(ReadLog().Rows);

            WriteRecord(5, 1, 2, 0, 1, new DateTime(2026, 3, 5, 5, 6, 7));
            DateTime start = new DateTime(2026, 3, 5), end = new DateTime(2026, 3, 6);
            Assert.Equal(new DateTime(2026, 3, 5, 5, 6, 7), Assert.Single(_device.GetGeneralLogData(true, start, end).Rows.Cast<DataRow>())["DateTime"]);
            // Only the 5 March record lies in the period, so the 4 March one remains.
            Assert.True(_device.ClearLog(true, start, end));
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), Assert.Single(ReadLog().Rows.Cast<DataRow>())["DateTime"]);

            Assert.True(_device.ClearLog(false, DateTime.Now, DateTime.Now));
            Assert.Empty(ReadLog().Rows);
            // Clearing the log leaves users untouched, while ClearAllData below removes users,
            // templates and records.
            Assert.Equal(2, _device.GetAllUserInfo().Rows.Count);

            WriteRecord(5, 1, 2, 0, 1, new DateTime(2026, 3, 4, 5, 6, 7));
            Assert.True(_device.ClearAllData());
            Assert.Empty(ReadLog().Rows);
            Assert.Empty(_device.GetAllUserInfo().Rows);
            Assert.Empty(_device.GetEnrollDataStr(5, 1, 6).Rows);
        }

        [Fact]
        public void SetsTheClockAndParameters()
        {
            Assert.True(_device.SetDeviceTime(0));
            // A parameter without "=value" is refused.
            Assert.False(_device.setInbioParameters("ComPwd"));
        }

        [Fact]
        public void OpensADoorOutput()
        {
            Assert.True(_device.UnlockDoor("7", 5, 1, false));
            // Door 0 is refused, while door 1 opens.
            Assert.False(_device.UnlockDoor("7", 5, 0, false));
        }

        [Fact]
        public void ReadsWritesAndDeletesTableRows()
        {
            string result;
            Assert.True(_device.InbioData(1, "user", "Pin=9\tCardNo=77", "", "", out result));
            Assert.True(_device.InbioData(0, "user", "Pin\tCardNo", "Pin=9", "", out result));
            // Type 0 reads the tab-separated fields of rows that match the filter. The result is a
            // comma-separated header, one CRLF-ended line per row, then a NUL.
            Assert.StartsWith("Pin,CardNo\r\n9,77\r\n\0", result);

            Assert.True(_device.InbioData(2, "user", "Pin=9", "", "", out result));
            Assert.True(_device.InbioData(0, "user", "Pin\tCardNo", "Pin=9", "", out result));
            // After the type 2 delete, only the header remains.
            Assert.StartsWith("Pin,CardNo\r\n\0", result);

            Assert.False(_device.InbioData(1, "nosuchtable", "Pin=9", "", "", out result));
        }
    }
}
