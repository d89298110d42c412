using System;
using System.Collections.Generic;
using DeviceConnections;
using Xunit;

// The stand-in device (stubs/plcommpro) is one device per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZKPatrolConnector.Tests
{
    public class ZKPatrolConnectorTests : IDisposable
    {
        private readonly ZKPatrolConnector _device;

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

        private static ZKPatrolConnector NewConnector(string communicationPassword)
        {
            return new ZKPatrolConnector("7", "Patrol", "Gate", 0, "127.0.0.1", 4370, true, 1, communicationPassword, false,
                true, true, false, 0, false, false, false, 0, false, 0, 0, 0, false, false, 0, false);
        }

        [Fact]
        public void ConnectCOMIsRefusedAndRaisesTheError()
        {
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
            Assert.False(_device.CheckConnection());
        }

        [Fact]
        public void ConnectsOnlyWithTheCommPassword()
        {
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
    }
}
