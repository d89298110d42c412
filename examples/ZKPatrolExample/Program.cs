using System;
using System.Diagnostics;

namespace ZKPatrolExample
{
    /// <summary>
    /// Does the host program's part: connects a ZKPatrolConnector to the device (here the stand-in
    /// of stubs/plcommpro), runs each job once and disconnects.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            ZKPatrolConnector.ZKPatrolConnector device = new ZKPatrolConnector.ZKPatrolConnector("1", "Patrol", "Main gate", 0, "", 4370, true, 1, "", false,
                true, true, false, 0, false, false, false, 0, false, 0, 0, 0, false, false, 0, false);
            device.DeviceConnError += (sender, e) => Console.WriteLine("DeviceConnError: " + e.Name + " " + e.Error);

            Console.WriteLine("ConnectEthernet: " + device.ConnectEthernet());
            Console.WriteLine("CheckConnection: " + device.CheckConnection());
            Console.WriteLine("CheckConnect: " + device.CheckConnect());

            Console.WriteLine("Disconnect: " + device.Disconnect());
            Console.WriteLine("CheckConnection: " + device.CheckConnection());
        }
    }
}
