/*
 * Drives one patrol device connection through a full session and prints each result to the
 * console: connect and check the link, write two users, a second card and a template, then read
 * them back. It then writes two patrol records, reads and clears the log, sets time and a
 * parameter, and opens doors. Finally it reads, deletes and clears device table rows before
 * disconnecting. Calls that print counts or rows come after the writes they show.
 */
using System;
using System.Data;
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
            // DeviceConnection.LogMessage writes through Trace.WriteLine, so this listener makes
            // those lines appear among the results.
            Trace.Listeners.Add(new ConsoleTraceListener());
            // The arguments fill the device settings by position; several neighbouring bools and
            // ints are easy to swap, so match each one against the constructor before changing it.
            ZKPatrolConnector.ZKPatrolConnector device = new ZKPatrolConnector.ZKPatrolConnector("1", "Patrol", "Main gate", 0, "", 4370, true, 1, "", false,
                true, true, false, 0, false, false, true, 1000, false, 0, 0, 0, false, false, 0, false);
            // ErrorConnectingDevice raises nothing unless a handler is attached, so without this
            // subscription connection errors would pass silently.
            device.DeviceConnError += (sender, e) => Console.WriteLine("DeviceConnError: " + e.Name + " " + e.Error);

            Console.WriteLine("ConnectEthernet: " + device.ConnectEthernet());
            Console.WriteLine("CheckConnection: " + device.CheckConnection());
            Console.WriteLine("CheckConnect: " + device.CheckConnect());

            device.SetUserInfo(5, "Ann", "1234", 0, true, "900", true, "2", "00:00:00", "23:59:59");
            device.SetUserInfo(6, "Bob", "", 0, true, "", "", "");
            device.SetEnrollData(5, 6, 0, "TPLDATA", 0);
            Console.WriteLine("SendInbioInformation: " + device.SendInbioInformation());
            string result;
            // Type 1 writes one row; fields are tab-separated Name=Value pairs. Pin 1005 is 5 plus
            // the 1000 among the constructor arguments.
            device.InbioData(1, "user", "Pin=1005\tCardNo=901", "", "", out result); // the second card of user 5
            PrintUsers("GetAllUserInfo", device.GetAllUserInfo());
            PrintUsers("GetUserInfo(5)", device.GetUserInfo(5));
            foreach (DataRow template in device.GetEnrollDataStr(5, 1, 6).Rows)
            {
                Console.WriteLine("GetEnrollDataStr(5, 1, 6): pin " + template[0] + ", finger " + template[1] + ", template " + template[2]);
            }
            Console.WriteLine("DeleteEnrollData(5): " + device.DeleteEnrollData(5, 10));
            PrintUsers("GetAllUserInfo", device.GetAllUserInfo());

            // Patrol records, their time encoded as the device encodes it (2026-03-04 05:06:07)
            int time = ((2026 - 2000) * 12 * 31 + 2 * 31 + 3) * 86400 + 5 * 3600 + 6 * 60 + 7;
            // Rows are split by CRLF. Time_second counts every month as 31 days and every year as
            // 12*31 days from 2000, with zero-based month and day:
            // ((26*372+2*31+3)*86400)+5*3600+6*60+7 = 841295167. The second record is 60 seconds
            // later.
            device.InbioData(1, "routelog", "Cardno=900\tPin=5\tVerified=1\tDoorID=1\tEventType=0\tInOutState=0\tTime_second=" + time
                + "\r\nCardno=901\tPin=1005\tVerified=1\tDoorID=2\tEventType=0\tInOutState=1\tTime_second=" + (time + 60), "", "", out result);
            foreach (DataRow record in device.GetGeneralLogData(false, DateTime.Now, DateTime.Now).Rows)
            {
                Console.WriteLine("GetGeneralLogData: pin " + record["EnrollNumber"] + ", door " + record["DoorID"] + ", in/out " + record["InOutMode"] + ", at " + record["DateTime"]);
            }
            Console.WriteLine("GetNewRecords: " + device.GetNewRecords().Rows.Count + " records");
            // Operands are evaluated left to right, so ClearLog runs before the count is read
            // again.
            Console.WriteLine("ClearLog: " + device.ClearLog(false, DateTime.Now, DateTime.Now) + ", records left " + device.GetGeneralLogData(false, DateTime.Now, DateTime.Now).Rows.Count);

            Console.WriteLine("SetDeviceTime: " + device.SetDeviceTime(0));
            Console.WriteLine("setInbioParameters(\"ComPwd\"): " + device.setInbioParameters("ComPwd"));
            Console.WriteLine("UnlockDoor door 1: " + device.UnlockDoor("1", 5, 1, false) + ", door 0: " + device.UnlockDoor("1", 5, 0, false));

            device.InbioData(1, "user", "Pin=9\tCardNo=77", "", "", out result);
            // Type 0 reads the Pin and CardNo fields of rows matching the filter Pin=9 into
            // result.
            device.InbioData(0, "user", "Pin\tCardNo", "Pin=9", "", out result);
            // Trailing NUL characters are trimmed, and row breaks are shown as " | ".
            Console.WriteLine("InbioData read: " + result.TrimEnd('\0').Replace("\r\n", " | "));
            Console.WriteLine("InbioData delete: " + device.InbioData(2, "user", "Pin=9", "", "", out result));
            // Left-to-right evaluation again: the user count is read after ClearAllData.
            Console.WriteLine("ClearAllData: " + device.ClearAllData() + ", users left " + device.GetAllUserInfo().Rows.Count);

            Console.WriteLine("Disconnect: " + device.Disconnect());
            Console.WriteLine("CheckConnection: " + device.CheckConnection());
        }

        private static void PrintUsers(string title, DataTable users)
        {
            Console.WriteLine(title + ":");
            foreach (DataRow user in users.Rows)
            {
                // Each row must carry a DataTable in Fingers; a DBNull there makes the cast throw
                // InvalidCastException.
                Console.WriteLine("  pin " + user["EnrollNumber"] + ", card " + user["Card"] + ", password " + user["Password"] + ", group " + user["Group"]
                    + ", has access " + user["HasAccess"] + ", templates " + ((DataTable)user["Fingers"]).Rows.Count);
            }
        }
    }
}
