using System.Collections.Generic;
using DeviceConnections;
using Xunit;

namespace ZKPatrolConnector.Tests
{
    public class ZKPatrolConnectorTests
    {
        private static ZKPatrolConnector NewConnector(string communicationPassword)
        {
            return new ZKPatrolConnector("7", "Patrol", "Gate", 0, "127.0.0.1", 4370, true, 1, communicationPassword, false,
                true, true, false, 0, false, false, false, 0, false, 0, 0, 0, false, false, 0, false);
        }

        [Fact]
        public void ConnectCOMIsRefusedAndRaisesTheError()
        {
            ZKPatrolConnector device = NewConnector("");
            List<DeviceConnErrorEventArgs> errors = new List<DeviceConnErrorEventArgs>();
            device.DeviceConnError += (sender, e) => errors.Add(e);

            Assert.False(device.ConnectCOM());

            DeviceConnErrorEventArgs error = Assert.Single(errors);
            Assert.Equal("7", error.IdDevice);
            Assert.Equal("Patrol", error.Name);
            Assert.Equal("127.0.0.1", error.Ip);
            Assert.Equal("Communication error with the device", error.Error);
        }
    }
}
