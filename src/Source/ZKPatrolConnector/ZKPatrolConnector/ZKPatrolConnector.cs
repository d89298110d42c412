using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Data;
using System.Threading;

using DeviceConnections;
using AccessUtils;

namespace ZKPatrolConnector
{
    /// Concrete class to manage ZKPatrol connections. Its parent class is DeviceConnection.
    public class ZKPatrolConnector : DeviceConnection
    {
        [DllImport(@"C:\WINDOWS\system32\plcommpro.dll")]
        public static extern IntPtr Connect(string Parameters);
        [DllImport("plcommpro.dll")]
        public static extern int PullLastError();
        [DllImport("plcommpro.dll")]
        public static extern int GetRTLog(IntPtr h, ref byte buffer, int buffersize);
        [DllImport("plcommpro.dll")]
        public static extern void Disconnect(IntPtr h);
        [DllImport("plcommpro.dll")]
        public static extern int ControlDevice(IntPtr h, int operationid, int param1, int param2, int param3, int param4, string options);
        [DllImport("plcommpro.dll")]
        public static extern int DeleteDeviceData(IntPtr h, string tablename, string data, string options);
        [DllImport("plcommpro.dll")]
        public static extern int SetDeviceParam(IntPtr h, string itemvalues);
        [DllImport("plcommpro.dll")]
        public static extern int GetDeviceDataCount(IntPtr h, string tablename, string filter, string options);
        /// <summary>
        /// The buffer is passed by reference to its first byte, so the native code writes straight
        /// into the managed array, up to buffersize bytes. String arguments use the default ANSI
        /// marshaling. That matches the Encoding.Default decoding used on the returned buffers.
        /// </summary>
        [DllImport("plcommpro.dll")]
        public static extern int GetDeviceData(IntPtr h, ref byte buffer, int buffersize, string tablename, string filename, string filter, string options);
        [DllImport("plcommpro.dll")]
        public static extern int SetDeviceData(IntPtr h, string tablename, string data, string options);

        /// <summary>
        /// This is the native connection handle from Connect. IntPtr.Zero means no open connection.
        /// ConnectEthernet sets it only while it is zero, and Disconnect resets it to zero. Every
        /// device call below passes it as is.
        /// </summary>
        private IntPtr h = IntPtr.Zero;
        /// <summary>
        /// listUser and listTemplatev10 queue records for PerformSetUserInfo and
        /// PerformSetEnrollData. SendInbioInformation sends them to the device in one batch and
        /// then clears them.
        /// </summary>
        private ArrayList listUser = new ArrayList();
        private ArrayList listUserAuthorize = new ArrayList();
        private ArrayList listHoliday = new ArrayList();
        private ArrayList listTimezone = new ArrayList();
        private ArrayList listTemplatev10 = new ArrayList();
        /// <summary>
        /// ZKPatrolConnector constructor
        /// </summary>
        /// <param name="idDevice">Unique number that identifies the device</param>
        /// <param name="ip">IP address that identifies the device</param>
        /// <param name="port">Port number that the device is using</param>
        /// <param name="password">Connection password</param>
        public ZKPatrolConnector(string idDevice, string name, string location, int password, string ip, int port, bool enable, int machineNumber, string communicationPassword, bool isC3, 
                                  bool timeDevice, bool accessDevice, bool deleteMovimentsAfterImport, int inbioEventTrigger, bool isIntegrated,
                                  bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings,
                                  int deviceTimeZone, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice, 
                                  int secondsToIgnoreMovementsFromIntegrationDevice, bool realTimeMovs)
            : base(idDevice, name, location, password, ip, port, enable, machineNumber, communicationPassword, timeDevice, accessDevice, false, null, deleteMovimentsAfterImport,
            inbioEventTrigger, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone,
            valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, secondsToIgnoreMovementsFromIntegrationDevice, realTimeMovs)
        {
            _deviceType = DevicesType.PATROL; //Set the type of the device
            _timeTrackDeviceType = TimeTrackDevicesType.PATROL;
            _isC3 = isC3;
        }
        /// <summary>
        /// Processes the device's alarms.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (alarm)</param>
        public void CtrlBioComm_OnAlarm(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the transactions done by devices.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (har)</param>
        public void CtrlBioComm_OnAttTransaction(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the connections made with a device.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (connection)</param>
        public void CtrlBioComm_OnConnected(object sender, EventArgs e)
        {

        }

        /// <summary>
        ///  Processes the event that happens when a template is deleted from a device.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (delete template)</param>
        public void CtrlBioComm_OnDeleteTemplate(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the disconnections made from a device.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (disconnection)</param>
        public void CtrlBioComm_OnDisConnected(object sender, EventArgs e)
        {

        }

        /// <summary>
        ///  Processes the event that happens when access is granted to a door.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (open door)</param>
        public void CtrlBioComm_OnDoor(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when EMData is read.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (EMData)</param>
        public void CtrlBioComm_OnEMData(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when an empty card is read.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (empty card)</param>
        public void CtrlBioComm_OnEmptyCard(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Processes the event that happens when a fingerprint is enrolled.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (finger enroll)</param>
        public void CtrlBioComm_OnEnrollFinger(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when a fingerprint is read.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (fingerprint read)</param>
        public void CtrlBioComm_OnFinger(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when a fingerprint is "seen" by the device's sensor.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (fingerprint feature)</param>
        public void CtrlBioComm_OnFingerFeature(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when a new card is read.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (new card)</param>
        public void CtrlBioComm_OnHIDNum(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when any internal device key is pressed.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (key press)</param>
        public void CtrlBioComm_OnKeyPress(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Processes the event that happens when a new user is added.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (new user)</param>
        public void CtrlBioComm_OnNewUser(object sender, EventArgs e)
        {

        }

        /// <summary>
        ///  Processes the event that happens when a uses is verified.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (verify)</param>
        public void CtrlBioComm_OnVerify(object sender, EventArgs e)
        {

        }

        /// <summary>
        ///  Processes the event that happens when a new card is written.
        /// </summary>
        /// <param name="sender">Device that raised the event</param>
        /// <param name="e">Properties associated to the event (write card)</param>
        public void CtrlBioComm_OnWriteCard(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Connects the device to the computer using the LAN or the Internet.
        /// </summary>
        /// <returns>true if the device is connected to the computer, false in other case. </returns>
        public override bool ConnectEthernet()
        {
            bool letReturn = false;
            try
            {
                string password = base.CommunicationPassword;
                // The parameter string holds comma-separated key=value pairs. The password comes
                // from CommunicationPassword as given.
                string paramsWithPass = "protocol=USB,timeout=5000,passwd=" + password;

                // Connect is only called when there is no handle. A call while already connected
                // keeps the existing handle and reports true.
                if (IntPtr.Zero == h)
                { 
                    h = Connect(paramsWithPass);
                }
                Thread.Sleep(100);
                // A zero handle means Connect did not open a connection. Reads are then stopped
                // and false is returned.
                if (h == IntPtr.Zero)
                {
                    _connected = false;
                    letReturn = false;
                    StopRealTimeReads();
                }
                else
                {
                    StartRealTimeReads();
                    _connected = true;
                    letReturn = true;
                }


                return letReturn;
            }
            catch (Exception)
            {
                _lastError = LastError.IDERR_NORESPONSE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        public override string getDoorName()
        {
            return "";
        }

        /// <summary>
        /// Verifies if ZK device is connected.
        /// </summary>
        /// <returns>true if the ZK device is connected, false in other case. </returns>
        public override bool CheckConnection()
        {
            bool check = false;
            int buffersize = 256;
            byte[] buffer = new byte[buffersize];
            try
            {
                //The connection is verified using GetRTLog
                if (GetRTLog(h, ref buffer[0], buffersize) >= 0)
                {
                    check = true;
                }

                Thread.Sleep(100);
            }
            catch (Exception)
            {
            }

            return check;
        }

        public bool CheckConnect()
        {
            int ret = 0;

            string tablename = "user";
            string filename = "";
            string filter = "";
            // Any non-negative count, including zero users, counts as connected.
            if ((ret = GetDeviceDataCount(h, tablename, filename, filter)) < 0)
                return false;

            return true;
        }


        /// <summary>
        /// Connects the device to the computer using the COM port.
        /// </summary>
        /// <returns>true if the device is connected to the computer, false in other case. </returns>
        public override bool ConnectCOM()
        {
            try
            {
                // Every call takes the error path. It records IDERR_COM, raises the error event
                // and returns false.
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        ///  Closes the communication with the device.
        /// </summary>
        /// <returns>true if the disconnection was made succesfully, false in other case. </returns>
        public override bool Disconnect()
        {
            try
            {
                // False here means there was no open handle, not that an error occurred.
                if (IntPtr.Zero != h)
                {
                    StopRealTimeReads();
                    Thread.Sleep(100);
                    // This is the native Disconnect(IntPtr) overload, not a recursive call. h is
                    // zeroed right after, so the next ConnectEthernet opens a fresh connection.
                    Disconnect(h);   
                    h = IntPtr.Zero;  
                    Thread.Sleep(100);
                    _connected = false;                 
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                _lastError = LastError.IDERR_RESTART;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Enables or disables the device keyboard and mouse.
        /// </summary>
        /// <param name="enable">true enables the device, false disables it.</param>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool EnableDevice(bool enable)
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_ENABLEDEVICE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Restarts the device.
        /// </summary>
        /// <returns>true if the device is restarted successfully, false in other case.</returns>
        public override bool Restart()
        {             
            return true;
        }

        /// <summary>
        /// Clears all device administrators.
        /// </summary>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool ClearAdministrators()
        {
            try
            {
                return true;
            }
            catch
            {
                _lastError = LastError.IDERR_REMOVEADMINS;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Unlock the device's door.
        /// </summary>
        /// <param name="delay">Time that the door stay unlocked (in seconds) </param>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool UnlockDoor(int delay, int doorNumber)
        {
            return true;
        }

        /// <summary>
        /// Converts a date to the device's time format, as in its Time_second field.
        /// </summary>
        private static long DeviceSeconds(DateTime date)
        {
            // Encodes a date as seconds in a calendar where every month has 31 days and every year
            // has 12 × 31 days, counted from the start of 2000. Values rise with the date but skip
            // ahead after months shorter than 31 days. For example, 2001-02-03 04:05:06 gives
            // ((1·372 + 1·31 + 2) · 86400) + 4·3600 + 5·60 + 6 = 405 · 86400 + 14706 = 35006706.
            // GetGeneralLogData reverses this, so the two must change together. Dates before 2000
            // give negative values.
            return ((date.Year - 2000) * 12L * 31 + (date.Month - 1) * 31 + (date.Day - 1)) * (24 * 60 * 60) +
                date.Hour * (60 * 60) + date.Minute * 60 + date.Second;
        }

        /// <summary>
        /// Clears all device records.
        /// </summary>
        /// <param name="byPeriod">true to "filter" records by period of time, false to "filter" records using all existing</param>
        /// <param name="startDate">A DateTime containing the start date to use if the other parameter is true</param>
        /// <param name="endDate">A DateTime containing the end date to use if the other parameter is true</param>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool ClearLog(bool byPeriod, DateTime startDate, DateTime endDate)
        {
            bool letReturn = true;
            // Reads are stopped before the try. Both the normal path and the catch restart them
            // before returning.
            StopRealTimeReads();
            try
            {
                if (byPeriod)
                {
                    long startSeconds = DeviceSeconds(startDate);
                    long endSeconds = DeviceSeconds(endDate);
                    byte[] buffer = new byte[1024 * 1024 * 10];
                    // A failed read sets letReturn to false. The loop then finds no numbers in the
                    // zero-filled buffer and deletes nothing.
                    letReturn = GetDeviceData(h, ref buffer[0], buffer.Length, "routelog", "Time_second", "", "") >= 0;
                    // The buffer holds one Time_second value per line. The header line fails
                    // TryParse. So does the zero-filled remainder of the buffer, which trims to
                    // empty. Both are skipped.
                    foreach (string record in System.Text.Encoding.Default.GetString(buffer).Split('\r'))
                    {
                        int dwSeconds;
                        // Each match is deleted by its exact Time_second. This removes every
                        // routelog record stamped with that second, and a second shared by several
                        // records may be deleted more than once. The range includes both ends, and
                        // it is compared in the same 31-day encoding as DeviceSeconds.
                        if (Int32.TryParse(record.Trim('\n', '\0'), out dwSeconds) && dwSeconds >= startSeconds && dwSeconds <= endSeconds)
                            letReturn &= DeleteDeviceData(h, "routelog", "Time_second=" + dwSeconds, "") >= 0;
                    }
                }
                else if (DeleteDeviceData(h, "routelog", "*", "") >= 0)
                {
                    letReturn = true;
                }
                else
                {
                    letReturn = false;
                }
                Thread.Sleep(100);
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_CLEARLOG;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
            StartRealTimeReads();
            return letReturn;
        }

        /// <summary>
        /// Clears all device data.
        /// </summary>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool ClearAllData()
        {
            try
            {
                StopRealTimeReads();
                int ret = 0;
                // The return codes of the five deletes are added together, and only the total is
                // compared with zero. Each delete runs regardless of the ones before it.
                ret += DeleteDeviceData(h, "user", "", "");
                Thread.Sleep(100);
                ret += DeleteDeviceData(h, "routetag", "", "");
                Thread.Sleep(100);
                ret += DeleteDeviceData(h, "event", "", "");
                Thread.Sleep(100);
                ret += DeleteDeviceData(h, "routelog", "", "");
                Thread.Sleep(100);
                ret += DeleteDeviceData(h, "template", "", "");
                Thread.Sleep(100);
                // Reads restart before the result is checked, so they are running again on both
                // the success and failure returns.
                StartRealTimeReads();
                if (ret >= 0)
                    return true;
                return false;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_CLEARDATA;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }
        
        /// <summary>
        /// Deletes the template of an employee registered in the device.
        /// </summary>
        /// <param name="dwEnrollnumber">ID of the employee to delete.</param>
        /// <param name="dwBackupNumber">Type of template to delete (for fingerprints use 10, for RFID 11, for Passwords 12, for face 20)</param>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool DeleteEnrollData(int dwEnrollnumber, int dwBackupNumber)
        {
            try
            {
                StopRealTimeReads();

                // Templates for the PIN are deleted before the user itself. A failure in one step
                // does not stop the next, and letReturn collects the results of all of them.
                string tablename = "template";
                string filter = "PIN=" + dwEnrollnumber.ToString();
                string options = "";

                LogMessage("delete from device " + _name + " dwEnrollnumber: " + dwEnrollnumber);

                int ret = 0;
                bool letReturn = true;
                LogMessage("delete from " + tablename + " devdatfilter " + filter);
                ret = DeleteDeviceData(h, tablename, filter, options);
                LogMessage("result: " + ret);
                letReturn &= ret >= 0;
                Thread.Sleep(100);

                tablename = "user";
                LogMessage("delete from " + tablename + " devdatfilter " + filter);
                ret = DeleteDeviceData(h, tablename, filter, options);
                LogMessage("result: " + ret);
                letReturn &= ret >= 0;
                Thread.Sleep(100);

                try
                {
                    // This removes the second-card user that goes with the first. It is stored at
                    // PIN + NumberToAddTwoCards. It only applies when the PIN is below the offset,
                    // so with 100000, PIN 25 also deletes user 100025. Exceptions here are
                    // swallowed, so the result depends only on the codes returned by
                    // DeleteDeviceData.
                    if (base.NeedSentTwoCards == true && base.NumberToAddTwoCards > 0)
                    {
                        if (dwEnrollnumber < base.NumberToAddTwoCards)
                        {
                            dwEnrollnumber += base.NumberToAddTwoCards;
                            filter = "PIN=" + dwEnrollnumber.ToString();
                            tablename = "user";
                            LogMessage("delete from " + tablename + " devdatfilter " + filter);
                            ret = DeleteDeviceData(h, tablename, filter, options);
                            LogMessage("result: " + ret);
                            letReturn &= ret >= 0;
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception)
                {
                }

                StartRealTimeReads();
                return letReturn;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_DELETEENROLLDATA;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Sets the time of the device.
        /// </summary>
        /// <param name="timeZoneGMT">Local time zone associated with the device.</param>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool SetDeviceTime(int timeZoneGMT)
        {
            try
            {
                DateTime dateToUse = DateTime.Now;

                // Offsets outside -12 to 12 hours are ignored and local time is sent unshifted.
                // For example, 3 sends the local time plus three hours.
                if (!((timeZoneGMT > 12) || (timeZoneGMT < -12)))
                {
                    dateToUse = dateToUse.AddHours(timeZoneGMT);
                }

                // The summer-time offset is added only while this machine's local zone is in DST
                // right now.
                if (base.ValueAddInSummerTime != 0 && TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                {
                    dateToUse = dateToUse.AddHours(base.ValueAddInSummerTime);
                }

                long dwSeconds = DeviceSeconds(dateToUse);

                // The device takes the time as a DeviceSeconds value in the DateTime parameter.
                string paramsSet = "DateTime=" + dwSeconds;
                return setInbioParameters(paramsSet);
            }
            catch
            {
                _lastError = LastError.IDERR_SETDEVICETIME;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Cancels the actual device operation.
        /// </summary>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool CancelOperation()
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_CANCELOPERATION;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Starts the identification mode of the device.
        /// </summary>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool StartIdentifyMode()
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_STARTIDENTIFYMODE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Starts to enroll user templates.
        /// </summary>
        /// <param name="userId">Employee ID to enroll templates</param>
        /// <param name="fingerID">Type of template to enroll. For fingerprints use 10, for RFID 11, for Passwords 12</param>
        /// <returns>true if the action was made succesfully, false in other case.</returns>
        public override bool StartEnroll(int userId, int fingerID)
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_ENROLLDATASTART;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Sets one user template.
        /// </summary>
        /// <param name="dwEnrollNumber">Employee ID</param>
        /// <param name="bakupNumber">Template number</param>
        /// <param name="dwMachinePrivilege">User privilege</param>
        /// <param name="dwEnrollData">Template data</param>
        /// <param name="dwPassword">User password</param>
        /// <returns>True if the action was done successfully, false in other case</returns>
        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword)
        {
            // An empty byte array stands in for templateBytes. PerformSetEnrollData only uses the
            // string template.
            return PerformSetEnrollData(dwEnrollNumber, dwBackupNumber, dwMachinePrivilege, dwEnrollData, dwPassword, new byte[0]);
        }

        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, Byte[] templateBytes)
        {
            return PerformSetEnrollData(dwEnrollNumber, dwBackupNumber, dwMachinePrivilege, dwEnrollData, dwPassword, templateBytes);
        }

        /// <summary>
        /// Sets one user face template.
        /// </summary>
        /// <param name="machineNumber">Machine number</param>
        /// <param name="dwEnrollNumber">Employee ID</param>
        /// <param name="faceIndex">Template (face) number</param>
        /// <param name="strFaceData">Template (face) data</param>
        /// <param name="length">Data lehgth</param>
        /// <returns>True if the action was done successfully, false in other case</returns>
        public override bool SetFace(int machineNumber, int dwEnrollNumber, int faceIndex, string strFaceData, int length)
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Sets user information.
        /// </summary>
        /// <param name="dwEnrollNumber">Employee ID</param>
        /// <param name="name">Employee name</param>
        /// <param name="password">User password</param>
        /// <param name="privilege">User privilege</param>
        /// <param name="enabled">true if the user is enable, false in other case</param>
        /// <param name="RFIDCardnumber">User RFID card number</param>
        /// <param name="startTime">User start access time with format hh:mm:ss</param>
        /// <param name="endTime">User end access time with format hh:mm:ss</param>
        /// <returns>True if the action was done successfully, false in other case</returns>
        public override bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, string startTime, string endTime)
        {
            return PerformSetUserInfo(dwEnrollNumber, name, password, privilege, enabled, RFIDCardnumber, true, "", startTime, endTime);
        }

        public override bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime)
        {
            return PerformSetUserInfo(dwEnrollNumber, name, password, privilege, enabled, RFIDCardnumber, hasAccess, group, startTime, endTime);
        }

        /// <summary>
        /// Gets the user information.
        /// </summary>
        /// <param name="dwEnrollNumber">nrollNumber Employee ID</param>
        /// <returns>A datable containinf the user information if the action was done successfully, null in other case</returns>
        public override DataTable GetUserInfo(int dwEnrollNumber)
        {
            try
            {
                StopRealTimeReads();
                DataTable usdt = AccessUtils.AccessUtils.GenerateUserInformationTable();

                string userName = string.Empty;
                string RFID = string.Empty;
                int password = -1;
                bool hasAccess = false;
                string group = string.Empty;

                int buffersize = 1024 * 1024 * 10;
                byte[] buffer = new byte[buffersize];
                string tablename = "user";
                string filename = "PIN\tPrivilege\tPassword\tName\tCardNo\tGroup\tTimeZones\tPIN2";
                string filter = "Pin=" + dwEnrollNumber;
                string options = "";
                // When the read fails, the table comes back with no rows.
                if (GetDeviceData(h, ref buffer[0], buffersize, tablename, filename, filter, options) >= 0)
                {
                    Thread.Sleep(100);

                    DataTable fingerdt = AccessUtils.AccessUtils.GenerateFingerTable();
                    string getDataFromReader = System.Text.Encoding.Default.GetString(buffer);
                    string[] splitDataFromReader = getDataFromReader.Split('\r');
                    foreach (string userInfo in splitDataFromReader)
                    {
                        // The header line holds the field names, and the zero-filled tail of the
                        // buffer contains NULs. Both are skipped.
                        if (userInfo.Contains("PIN") || userInfo.Contains("\0"))
                            continue;
                        string[] splitUserInfo = userInfo.Split(',');
                        // Field indexes follow the requested field list: 0 PIN, 2 Password, 4
                        // CardNo, 5 Group.
                        if (splitUserInfo.Length < 7)
                            continue;

                        // A non-numeric PIN throws into the outer catch, so the method returns
                        // null.
                        dwEnrollNumber = Convert.ToInt32(splitUserInfo[0]);
                        // TryParse sets password to 0 when the field is empty or not a number.
                        Int32.TryParse(splitUserInfo[2], out password);
                        RFID = splitUserInfo[4];
                        hasAccess = true;
                        group = splitUserInfo[5];

                        byte[] buffer_finger = new byte[buffersize];
                        tablename = "template";
                        filename = "Size\tPIN\tFingerID\tValid\tTemplate";
                        filter = "PIN=" + dwEnrollNumber;
                        options = "";
                        if (GetDeviceData(h, ref buffer_finger[0], buffersize, tablename, filename, filter, options) >= 0)
                        {
                            Thread.Sleep(100);
                            string getFingerDataFromReader = System.Text.Encoding.Default.GetString(buffer_finger);
                            string[] splitFingerDataFromReader = getFingerDataFromReader.Split('\r');

                            foreach (string templateInfo in splitFingerDataFromReader)
                            {
                                string[] splitTemplateInfo = templateInfo.Split(',');
                                // Template fields follow their request order: 0 Size, 2 FingerID,
                                // 4 Template. The line starting with "Size" is the header.
                                if (splitTemplateInfo.Length > 4 && !splitTemplateInfo[0].Contains("Size"))
                                {
                                    fingerdt.Rows.Add(Convert.ToInt32(splitTemplateInfo[2]), splitTemplateInfo[4], splitTemplateInfo[0], new byte[0]);
                                }
                            }
                        }
                    }
                    // A row is added whenever the first read succeeds, even if no user line
                    // matched. In that case it carries the requested PIN, password -1, hasAccess
                    // false and no templates. If several lines match, the row holds the values of
                    // the last one.
                    usdt.Rows.Add(dwEnrollNumber.ToString(), userName, RFID, password, hasAccess, group, fingerdt, true, 0, new DataTable(), new DataTable());
                }
                StartRealTimeReads();
                return usdt;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_GETUSERINFO;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Gets a DataTable wits all users templates and information.
        /// </summary>
        /// <returns>A DataTable with the users, null in other case</returns>
        public override DataTable GetAllUserInfo()
        {
            return BuildAllUserInfoTable(true);
        }

        public override DataTable GetAllUserInfo(bool getFingerPrints, bool getFaces, bool getPalm)
        {
            // Only getFingerPrints is used. Face and palm entries in each row are empty
            // DataTables.
            return BuildAllUserInfoTable(getFingerPrints);
        }

        public override DataTable GetAllUserInfoInbioDoors(bool getFingerPrints, int doorsInBio)
        {
            return BuildAllUserInfoTable(getFingerPrints);
        }

        private DataTable BuildAllUserInfoTable(bool getFingerPrints)
        {
            try
            {
                StopRealTimeReads();
                DataTable usdt = AccessUtils.AccessUtils.GenerateUserInformationTable();

                int buffersize = 1024 * 1024 * 10;
                byte[] buffer = new byte[buffersize];
                string tablename = "user";
                string filename = "PIN\tPrivilege\tPassword\tName\tCardNo\tGroup\tTimeZones\tPIN2";
                string filter = "";
                string options = "";

                int ret = GetDeviceData(h, ref buffer[0], buffersize, tablename, filename, filter, options);

                if (ret >= 0)
                {
                    int dwEnrollNumber = -1;
                    string userName = string.Empty;
                    string RFID = string.Empty;
                    int password = -1;
                    bool hasAccess = false;
                    string group = string.Empty;

                    string getDataFromReader = System.Text.Encoding.Default.GetString(buffer);
                    string[] splitDataFromReader = getDataFromReader.Split('\r');

                    foreach (string userInfo in splitDataFromReader)
                    {
                        if (userInfo.Contains("PIN") || userInfo.Contains("\0"))
                            continue;
                        string[] splitUserInfo = userInfo.Split(',');
                        if (splitUserInfo.Length < 7)
                            continue;
                      
                        dwEnrollNumber = Convert.ToInt32(splitUserInfo[0]);
                        Int32.TryParse(splitUserInfo[2], out password);
                        RFID = splitUserInfo[4];
                        hasAccess = true;
                        group = splitUserInfo[5];

                        // These are the second-card users stored at PIN + NumberToAddTwoCards.
                        // Each one is left out, so every employee appears once. With an offset of
                        // 100000, PIN 100025 is skipped. PIN 100000 is kept, because the test is
                        // strictly greater.
                        if (base.NeedSentTwoCards == true && base.NumberToAddTwoCards > 0)
                        {
                            if (dwEnrollNumber > base.NumberToAddTwoCards)
                            {
                                continue;
                            }
                        }

                        DataTable fingerdt = AccessUtils.AccessUtils.GenerateFingerTable();
                        byte[] buffer_finger = new byte[buffersize];
                        tablename = "template";
                        filename = "Size\tPIN\tFingerID\tValid\tTemplate";
                        filter = "PIN=" + dwEnrollNumber;
                        options = "";
                        // With getFingerPrints false, each user row still gets an empty finger
                        // table.
                        if (getFingerPrints)
                        {
                            if (GetDeviceData(h, ref buffer_finger[0], buffersize, tablename, filename, filter, options) >= 0)
                            {
                                Thread.Sleep(100);
                                string getFingerDataFromReader = System.Text.Encoding.Default.GetString(buffer_finger);
                                string[] splitFingerDataFromReader = getFingerDataFromReader.Split('\r');

                                foreach (string templateInfo in splitFingerDataFromReader)
                                {
                                    string[] splitTemplateInfo = templateInfo.Split(',');
                                    if (splitTemplateInfo.Length > 4 && !splitTemplateInfo[0].Contains("Size"))
                                    {
                                        fingerdt.Rows.Add(Convert.ToInt32(splitTemplateInfo[2]), splitTemplateInfo[4], splitTemplateInfo[0], new byte[0]);
                                    }
                                }
                            }
                        }

                        // One row is added per user line that passed the checks above.
                        usdt.Rows.Add(dwEnrollNumber.ToString(), userName, RFID, password, hasAccess, group, fingerdt, true, 0, new DataTable(), new DataTable());                       
                    }
                }
                StartRealTimeReads();
                return usdt;
            }
            catch
            {

                StartRealTimeReads();
                _lastError = LastError.IDERR_GETALLUSERINFO;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Gets the value of a device parameter. 
        /// </summary>
        /// <param name="dwInfo">
        /// Devices parameter numeric code. See Appendix of plcommpro.dll Manual v1.2 for more information about the numeric codes).
        /// </param>
        /// <returns>The device parameter value.</returns>
        public override int GetDeviceInfo(int dwInfo)
        {
            try
            {
                int value = -1;

                return value;
            }
            catch
            {
                _lastError = LastError.IDERR_GETDEVICEINFO;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return -1;
            }
        }


        /// <summary>
        /// Obtains the firmware version of the device.
        /// </summary>
        /// <returns>A string containing the firmware version.</returns>
        public override string FirmwareVersion()
        {
            try
            {
                string value = string.Empty;

                return value;
            }
            catch
            {
                _lastError = LastError.IDERR_FIRMWAREVERSION;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return String.Empty;
            }
        }

        /// <summary>
        /// Obtains the device model.
        /// </summary>
        /// <returns>A string containing the device model.</returns>
        public override string ProductCode()
        {
            try
            {
                string value = string.Empty;

                return value;
            }
            catch
            {
                _lastError = LastError.IDERR_PRODUCTCODE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return String.Empty;
            }
        }

        /// <summary>
        /// Starts the device sound for the time assigned in the parameter.
        /// </summary>
        /// <param name="delayMS">A value containig the miliseconds to sound the device.</param>
        /// <returns>true if succeesful, false if otherwise.</returns>
        public override bool Beep(int delayMS)
        {
            try
            {
                return false;
               
            }
            catch
            {
                _lastError = LastError.IDERR_BEEP;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Starts the device sound defined in the parameter.
        /// </summary>
        /// <param name="index">A value containing the number of the sound to reproduce.</param>
        /// <returns>true if succeesful, false if otherwise.</returns>
        public override bool PlaySound(int index)
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_PLAYSOUND;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Clears the text in the LCD screen of the device.
        /// </summary>
        /// <returns>true if succeesful, false if otherwise.</returns>
        public override bool ClearLCD()
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_CLEARLCD;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary> Writes a text in the LCD screen of the device.
        /// </summary>
        /// <param name="row">A value containing the number of row to write the text.</param>
        /// <param name="col">A value containing the number of column to write the text.</param>
        /// <param name="text">A string value with the text to write in the screen.</param>
        /// <returns>true if succeesful, false if otherwise.</returns>
        public override bool WriteToLCD(int row, int col, String text)
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_WRITELCD;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Gets a specified device status.
        /// </summary>
        /// <param name="dwInfo">A value containing the numerci code of the status to check. (0 general log count, 1 super log count, 2 admin count, 3 user count).</param>
        /// <returns></returns>
        public override int GetDeviceStatus(int dwInfo)
        {
            int status = -1;
            try
            {

                return status;
            }
            catch
            {
                _lastError = LastError.IDERR_GETDEVICESTATUS;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return status;
            }
        }

        /// <summary>
        /// Gets a DataTable containing the general log records in the device.
        /// </summary>
        /// <param name="byPeriod">indicates if en record is filter taking search x period of time.</param>
        /// <param name="startDate">DateTime value containing the start date to use if the byPeriod parameter is true.</param>
        /// <param name="endDate">DateTime value containing the en date to use if the byPeriod parameter is true.</param>
        /// <returns>A DataTable containing the general log records in the device.</returns>
        public override DataTable GetGeneralLogData(bool byPeriod, DateTime startDate, DateTime endDate)
        {
            try
            {
                StopRealTimeReads();
                DataTable gldt = AccessUtils.AccessUtils.GenerateGeneralLogTable();

                // The whole routelog table is read in one call into this 10 MB buffer.
                int buffersize = 1024 * 1024 * 10;
                byte[] buffer = new byte[buffersize];
                string tablename = "routelog";
                // The order of this tab-separated field list fixes the comma-separated column
                // order parsed below.
                string filename = "Cardno\tPin\tVerified\tDoorID\tEventType\tInOutState\tTime_second";
                string filter = "";
                string options = "";

                int ret = GetDeviceData(h, ref buffer[0], buffersize, tablename, filename, filter, options);
                Thread.Sleep(100);

                // A failed read is retried once after a full reconnect, with two-second pauses
                // before reconnecting and before reading again. ConnectEthernet calls
                // StartRealTimeReads, so reads are stopped again before the retry. If the retry
                // also fails, ret stays negative and an empty table is returned.
                if (ret < 0)
                {
                    Disconnect();
                    Thread.Sleep(2000);
                    ConnectEthernet();
                    StopRealTimeReads();
                    Thread.Sleep(2000);
                    ret = GetDeviceData(h, ref buffer[0], buffersize, tablename, filename, filter, options);
                    Thread.Sleep(100);
                }

                if (ret >= 0)
                {
                    string getDataFromReader = System.Text.Encoding.Default.GetString(buffer);
                    string[] splitDataFromReader = getDataFromReader.Split('\r');
                    foreach (string movData in splitDataFromReader)
                    {
                        string[] splitMovementInfo = movData.Split(',');
                        // The first line repeats the requested field names, starting with
                        // "Cardno", and is skipped. Rows need all seven requested fields. Their
                        // indexes follow the field list: 0 Cardno, 1 Pin, 2 Verified, 3 DoorID, 4
                        // EventType, 5 InOutState, 6 Time_second.
                        if (splitMovementInfo.Length > 6 && !splitMovementInfo[0].Contains("Cardno"))
                        {
                            int parsedPin = 0;
                            // Rows whose Pin is not numeric, or is 0, are skipped without a table
                            // row.
                            if (!Int32.TryParse(splitMovementInfo[1], out parsedPin))
                                continue;

                            if (parsedPin == 0)//Continue with the rest
                                continue;

                            int dwEnrollNumber = parsedPin;
                            // A non-numeric value in these fields throws into the outer catch. The
                            // whole read then returns null rather than skipping the row.
                            int dwVerifyMode = Convert.ToInt32(splitMovementInfo[2]);
                            string doorId = splitMovementInfo[3];
                            int eventType = Convert.ToInt32(splitMovementInfo[4]);
                            int inOutState = Convert.ToInt32(splitMovementInfo[5]);
                            int tmpYear = -1, tmpMonth = -1, tmpDay = -1, tmpHour = -1, tmpMinute = -1, tmpSecond = -1;

                            int dwSeconds = Convert.ToInt32(splitMovementInfo[6]);

                            // Reverses DeviceSeconds by peeling off seconds, minutes, hours,
                            // 31-day days, 12-month months and then years. For example, 35006706
                            // gives second 6 and then 583445 minutes. That gives minute 5 and 9724
                            // hours, then hour 4 and 405 days. That gives day 2+1=3 and 13 months,
                            // then month 1+1=2 and year 1+2000=2001.
                            tmpSecond = dwSeconds % 60;
                            dwSeconds = dwSeconds / 60;
                            tmpMinute = dwSeconds % 60;
                            dwSeconds = dwSeconds / 60;
                            tmpHour = dwSeconds % 24;
                            dwSeconds = dwSeconds / 24;
                            tmpDay = dwSeconds % 31 + 1;
                            dwSeconds = dwSeconds / 31;
                            tmpMonth = dwSeconds % 12 + 1;
                            dwSeconds = dwSeconds / 12;
                            tmpYear = dwSeconds + 2000;

                            int dwWorkCode = -1; //Not given by the device

                            DateTime tmpTime = DateTime.MinValue;
                            try
                            {
                                // A day of 31 in a 30-day month, or a day of 29 to 31 in February,
                                // makes the constructor throw. The exception is swallowed and
                                // tmpTime stays DateTime.MinValue. With byPeriod that row falls
                                // before startDate and is dropped. Without byPeriod it is added
                                // with MinValue.
                                tmpTime = new DateTime(tmpYear, tmpMonth, tmpDay, tmpHour, tmpMinute, tmpSecond);
                            }
                            catch (Exception)
                            {
                            }

                            // The shift uses the DST rule of this machine's local time zone,
                            // applied to the decoded device time. It does not use the device's own
                            // setting.
                            if (base.AddHoursInDaylightSavings != 0 && TimeZoneInfo.Local.IsDaylightSavingTime(tmpTime))
                            {
                                tmpTime = tmpTime.AddHours(base.AddHoursInDaylightSavings);
                            }

                            // The period filter runs after the DST shift and includes both ends. A
                            // row stamped exactly at startDate or at endDate is kept.
                            if (byPeriod && (tmpTime < startDate || tmpTime > endDate))
                                continue;

                            if (dwEnrollNumber != 0)
                            {
                                // This undoes the second-card offset. The second card of an
                                // employee is stored as a separate user at PIN +
                                // NumberToAddTwoCards. With an offset of 100000, a log row for PIN
                                // 100025 is reported as employee 25. A PIN equal to the offset is
                                // not shifted, because the test is strictly greater.
                                if (base.NeedSentTwoCards == true && base.NumberToAddTwoCards > 0)
                                {
                                    if (dwEnrollNumber > base.NumberToAddTwoCards)
                                    {
                                        dwEnrollNumber -= base.NumberToAddTwoCards;
                                    }
                                }

                                gldt.Rows.Add(dwEnrollNumber.ToString(), dwVerifyMode, inOutState, dwWorkCode, tmpTime, doorId, -1, eventType);
                            }
                        }
                    }
                }
                StartRealTimeReads();
                return gldt;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_GETGENERALLOGDATA;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Gets a DataTable containing the user information in the device.
        /// </summary>
        /// <param name="dwEnrollNumber">Enroll number used in the users registration.</param>
        /// <param name="dwEMachineNumber">A value containing the device machine number.</param>
        /// <param name="dwBackupNumber">A value containing the backup number for the user; for finger print data use value 10.</param>
        /// <returns>A DataTable containing the user information in the device.</returns>
        public override DataTable GetEnrollDataStr(int dwEnrollNumber, int dwEMachineNumber, int dwBackupNumber)
        {
            DataTable fingerdt = AccessUtils.AccessUtils.GenerateFingerStrTable();
            try
            {
                StopRealTimeReads();
                byte[] buffer_finger = new byte[1024 * 1024 * 10];
                string tablename = "template";
                // Conditions in the filter are separated by tabs. No field list is given, so the
                // indexes below follow the device's full column order.
                string filter = "Pin=" + dwEnrollNumber + "\tFingerID=" + dwBackupNumber;
                string options = "";
                string filename = "";

                // If the read fails, the buffer stays zero-filled. No line then has more than
                // seven fields, and the table comes back empty.
                GetDeviceData(h, ref buffer_finger[0], buffer_finger.Length, tablename, filename, filter, options);
                Thread.Sleep(100);

                string getFingerDataFromReader = System.Text.Encoding.Default.GetString(buffer_finger);
                string[] splitFingerDataFromReader = getFingerDataFromReader.Split('\r');

                foreach (string templateInfo in splitFingerDataFromReader)
                {
                    string[] splitTemplateInfo = templateInfo.Split(',');
                    if (splitTemplateInfo.Length > 7 && !splitTemplateInfo[0].Contains("Size"))
                    {                        
                        string pin = splitTemplateInfo[2];
                        string fingerId = splitTemplateInfo[3];
                        string template = splitTemplateInfo[5];
                        fingerdt.Rows.Add(pin, fingerId, template);
                    }
                }
                StartRealTimeReads();
                return fingerdt;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_GETENROLLDATA;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Sets the card number for the specified device.
        /// </summary>
        /// <param name="index">A value containing the index of the card number to set.</param>
        /// <param name="cardNumber">A uint representing the card number to set.</param>
        public override void SetCardNumber(int index, uint cardNumber)
        {

        }

        /// <summary>
        /// Update device data and DB
        /// </summary>
        public override bool RefreshData()
        {
            return true;

        }


        public override bool ReleaseMovimentsOnBuffer()
        {
            return true;
        }

        public override bool StartRealTimeReads()
        {
            return true;
        }


        /// <summary>
        /// StopRealTimeReads and StartRealTimeReads do nothing in this class. The Stop/Start pairs
        /// around device calls have no effect here.
        /// </summary>
        public override bool StopRealTimeReads()
        {
            return true;
        }

        /// <summary>
        /// Removes an entry in the integration HashTable with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to remove.</param>
        /// <returns>True if succesfully, false if otherwise.</returns>
        public override bool RemoveIDFromHashTable(string key)
        {
            try
            {
                return false;
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Sets the time zones of a device user.
        /// </summary>
        /// <param name="enrollNumber">ID user.</param>
        /// <param name="timeZoneIds">Time zones to assign to the user.</param>
        /// <returns>True if succesfully, false if otherwise.</returns>
        public override bool SetUserTZ(int enrollNumber, ArrayList timeZoneIds)
        {
            return true;
        }

        /// <summary>
        /// Enables or disables a device user.
        /// </summary>
        /// <param name="enrollNumber">ID user.</param>
        /// <param name="enable"> true to enable the user, false disables it.</param>
        /// <returns>True if succesfully, false if otherwise.</returns>
        public override bool EnableUser(int enrollNumber, bool enable)
        {
            try
            {
                return false;                
            }
            catch
            {
                _lastError = LastError.IDERR_ENABLEUSER;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }

        }


        /// <summary>
        /// Sets the group of a device user.
        /// </summary>
        /// <param name="enrollNumber">ID user.</param>
        /// <param name="idGroup">ID group to put an user, -1 if the user will have no group</param>
        /// <returns>True if succesfully, false if otherwise.</returns>
        public override bool SetUserGroup(int enrollNumber, string idGroup, int userGroup)
        {
            return true;
        }

        public override bool SetGroupTZ(int groupId, ArrayList timeZoneIds)
        {
            return true;
        }


        public override bool SetTZInfo(int timeZoneNumber, Hashtable weekTimeZone)
        {
            return true;
        }

        public override bool SetInBioConfigurations(string door1Name, string door2Name, string door3Name, string door4Name, int door1LockDuration, int door2LockDuration, int door3LockDuration, int door4LockDuration, int door1PunchTime, int door2PunchTime, int door3PunchTime, int door4PunchTime, string door1Sensor, string door2Sensor, string door3Sensor, string door4Sensor, int door1StatusDelay, int door2StatusDelay, int door3StatusDelay, int door4StatusDelay, bool door1Lock, bool door2Lock, bool door3Lock, bool door4Lock)
        {
            return true;
        }

        public override bool SetTimeZone(string idTimeZone, int Sun1, int Sun2, int Sun3, int Mon1, int Mon2, int Mon3, int Tue1, int Tue2, int Tue3, int Wed1, int Wed2, int Wed3, int Thu1, int Thu2, int Thu3, int Fri1, int Fri2, int Fri3, int Sat1, int Sat2, int Sat3, int Hol1Time1, int Hol1Time2, int Hol1Time3, int Hol2Time1, int Hol2Time2, int Hol2Time3, int Hol3Time1, int Hol3Time2, int Hol3Time3)
        {
            return true;
        }

        public override bool SetUserAuthorize(string idEmployee, string idTimeZone, int AuthorizeDoorId)
        {
            return true;
        }

        private bool PerformSetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes)
        {
            // For C3 devices nothing is queued and the call still reports success.
            if (_isC3 == true)
            {
                return true;
            }
            else
            {
                try
                {

                    // This is a tab-separated key=value record, queued here and sent later by
                    // SendInbioInformation. A null dwEnrollData throws and takes the error path,
                    // returning false.
                    string TemplateData = "Pin=" + dwEnrollNumber.ToString() + "\tFingerID=" + dwBackupNumber.ToString() + "\tValid=1\tTemplate=" + dwEnrollData.ToString();
                    listTemplatev10.Add(TemplateData);
                    return true;

                }
                catch
                {
                    _lastError = LastError.IDERR_SETENROLLDATA;
                    _lastErrorString = base.GetStringFromLastError();
                    base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                    StartRealTimeReads();
                    return false;
                }
            }
        }

        private bool PerformSetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime)
        {
            try
            {
                // Passwords shorter than two characters are sent empty. For example, "7" becomes
                // "".
                if(password.Length < 2)
                {
                     password = "";
                }
                // This is the user record queued for SendInbioInformation: CardNo, Pin, Password,
                // Group, StartTime and EndTime, separated by tabs.
                string data = "CardNo=" + RFIDCardnumber
                 + "\t"
                 + "Pin=" + dwEnrollNumber.ToString()
                 + "\t"
                 + "Password=" + password
                 + "\t"
                 + "Group=" + group
                 + "\t"
                 + "StartTime=" + startTime
                 + "\t"
                 + "EndTime=" + endTime;

                // The Password field sits between two tabs in the record, so replacing
                // "\tPassword=value\t" masks the value in the log.
                LogMessage("data to send: " + data.Replace("\tPassword=" + password + "\t", "\tPassword=***\t"));
                listUser.Add(data);
                return true;
            }
            catch
            {
                _lastError = LastError.IDERR_SETUSERINFO;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        private bool ConnectEthernetWithoutRelease()
        {
            bool letReturn = false;
            try
            {

                return letReturn;
            }
            catch (Exception)
            {
                _lastError = LastError.IDERR_NORESPONSE;
                _lastErrorString = base.GetStringFromLastError();
                return false;
            }
        }

        /// <summary>
        /// Starts or stops the relay.
        /// </summary>
        /// <param name="doorNumber">do not use, always 1</param>
        /// <param name="activate">Indicates if relay will be active or no.</param>
        public override bool SwitchRelay(string idDevices, int doorNumber, bool activate)
        {
            try
            {
               return true;
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }

        }

        public override bool InitSDK()
        {
            try
            {

                // Every call records IDERR_COM, raises the error event and returns false.
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        public override bool SetAccessPeriodOfTime(DateTime startTime1, DateTime stopTime1, DateTime startTime2, DateTime stopTime2, DateTime startTime3, DateTime stopTime3)
        {
            try
            {

                // Every call records IDERR_SETACCESSPERIODTIME and raises the error event. The
                // method then returns true.
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_SETACCESSPERIODTIME;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return true;
            }
        }


        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, byte[] faceTemplates)
        {
            try
            {
                return true;
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return true;
            }
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, int scheduleGroup, byte[] faceTemplates)
        {
            try
            {
                return true;
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return true;
            }
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, string RFIDCardnumber, int numberOfFingers, byte[] templates, int cardCustomID, int scheduleGroup, DataTable dtFaces)
        {
            return true;
        }

        public override DataTable GetNewRecords()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                // Every call records IDERR_COM and then returns the full routelog without a period
                // filter. The two dates are ignored when byPeriod is false.
                return GetGeneralLogData(false, DateTime.Now, DateTime.Now);
            }
        }

        public override bool Restart(string idDevice)
        {
            try
            {

                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return true;
            }
        }

        public override bool UnlockDoor(string idDevice, int delay, int doorNumber, bool manualClosing)
        {
            try
            {
                // delay is passed as the third numeric parameter and doorNumber as the first.
                if (ControlDevice(h, 1, doorNumber, 1, delay, 0, "") >= 0)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return true;
            }
        }

        public override bool ReadCard()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Gets the next available fingerprint template in the device.
        /// </summary>
        /// <returns>A string containing the template data.</returns>
        public override string ReadFingerPrint()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_NORESPONSE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return String.Empty;
            }
        }

        public override DataTable ReadFingerPrintZKUSBv10()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_NORESPONSE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return new DataTable();
            }
        }

        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes, int versionFingerPrint)
        {
            try
            {

                // This overload never queues a template. Every call reports IDERR_NORESPONSE and
                // returns false.
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.IDERR_NORESPONSE;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        public override bool setInbioParameters(string value)
        {
            try
            {
                StopRealTimeReads();
                // NUL characters are removed first. The string is passed to native code as a
                // NUL-terminated string, so an embedded NUL would cut the parameter list short.
                value = value.Replace("\0", "");
                LogMessage("value:" + value);
                int ret = SetDeviceParam(h, value);
                Thread.Sleep(100);
                StartRealTimeReads();
                if (ret >= 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_SETDEVICETIME;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        public override bool setInbioEvents(string value)
        {
            return true;
        }

        public override bool deleteInbioEvents(string value)
        {
            return true;

        }

        /// <summary>
        /// Reads the current tag on the reader.
        /// </summary>
        /// <returns>String with the tag.</returns>
        public override String ReadTag()
        {
            return "";
        }

        /// <summary>
        /// Writes a new tag id on the tag.
        /// </summary>
        /// <param name="tagNumber">A string containing the tag number to write.</param>
        /// <returns>true if correctly written, false if an error ocurred.</returns>
        public override bool WriteTag(String tagNumber)
        {
            return true;
        }

        /// <summary>
        /// Moves the reader to enroll mode and returns any supported value. For some devices the usefull value will return in the finger id.
        /// </summary>
        /// <param name="userId">A value containing the user id.</param>
        /// <param name="fingerID">A value containing the finger id.</param>
        /// <returns>A string containing the value requered.</returns>
        public override byte[] StartEnrollWithReturn(int userId, int fingerID)
        {
            return new byte[0];
        }

        /// <summary>
        /// Reads the current card and returns the value in the device internal area (uses ReadCard)..
        /// </summary>
        /// <returns>A string with the card number in the internal card area.</returns>
        public override String ReadCardWithReturn()
        {
            return "";

        }

        /// <summary>
        /// Reads the system information from the device.
        /// </summary>
        /// <returns>A string containing the answering data.</returns>
        public override string ReadSystemInfo()
        {
            return "";
        }

        /// <summary>
        /// Reads the configuration information of the device.
        /// </summary>
        /// <returns>A string containing the answering data.</returns>
        public override string ReadConfig()
        {
            return "";
        }
        /// <summary>
        /// Method to send network configurations information for inbio 260.
        /// </summary>
        /// <param name="dhcp">True/false </param>
        /// <param name="useServer">true/false</param>
        /// <param name="syncTime">hh:mm 24 hr format</param>
        /// <param name="ipAddress">00.000.000.000 format</param>
        /// <param name="gateway">00.000.000.000 format</param>
        /// <param name="subnetMask">00.000.000.000 format</param>
        /// <param name="serverIP">00.000.000.000 format</param>
        /// <param name="port">Port</param>
        /// <returns>True to the operation successfully</returns>
        public override bool SetConfigurations(bool dhcp, bool useServer, bool syncTime, string ipAddress, string gateway, string subnetMask, string serverIP, string port)
        {
            return true;
        }
 
        public override bool setInbioMultiCard(string index, string doorId, string group1, string group2, string group3, string group4, string group5)
        {
            return true;
        }

        public override bool deleteInbioMultiCard(string index, string group)
        {
            return true;
        }

        public override bool SetPalm(int machineNumber, int dwEnrollNumber, int index, string template)
        {
            return true;
        }

        /// <summary>
        /// Performs functions with data objects in bio time.
        /// </summary>
        /// <param name="type">Type 0 for getting, 1 to modify and 2 to delete</param>
        /// <param name="tableName">Table name to affect</param>
        /// <param name="data">Row data in the table to affect</param>
        /// <param name="filter">Fields to get, or parameters for the new row</param>
        /// <param name="options">Additional settings</param>
        /// <param name="strResult">Data returned for getting data</param>
        /// <returns>True if function does well, false if not</returns>
        public override bool InbioData(int type, string tableName, string data, string filter, string options, out string strResult)
        {
            bool done = false;
            strResult = "";

            try
            {
                // For queries, data is passed as the field list. strResult is the whole 10 MB
                // buffer decoded, zero-filled tail included.
                if (type == 0)//GetDeviceData to do a query
                {
                    StopRealTimeReads();
                    int buffersize = 1024 * 1024 * 10;
                    byte[] buffer = new byte[buffersize];
                    GetDeviceData(h, ref buffer[0], buffersize, tableName, data, filter, options);
                    strResult = System.Text.Encoding.Default.GetString(buffer);
                    done = true;
                }
                else if (type == 1) //SetDeviceData to modify
                {
                    if (SetDeviceData(h, tableName, data, options) >= 0)
                    {
                        done = true;
                    }
                }
                else if (type == 2) //DeleteDeviceData to delete
                {
                    if (DeleteDeviceData(h, tableName, data, options) >= 0)
                    {
                        done = true;
                    }
                }
            }
            catch
            {
                _lastError = LastError.IDERR_COM;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
            }
            // Reads are restarted on every path, including after modify, delete and errors.
            StartRealTimeReads();
            return done;
        }

        public override bool SendInbioInformation()
        {
            try
            {
                StopRealTimeReads();
                // Users are sent before templates. Each queue is joined with "\r\n", one record
                // per line, and an empty queue sends an empty string.
                int ret = SetDeviceData(h, "user", String.Join("\r\n", listUser.ToArray()), "");
                Thread.Sleep(100);
                ret += SetDeviceData(h, "template", String.Join("\r\n", listTemplatev10.ToArray()), "");
                Thread.Sleep(100);
                // Both queues are cleared whatever the device returned. Records from a failed send
                // are not kept for another attempt.
                listUser.Clear();
                listTemplatev10.Clear();
                StartRealTimeReads();
                return ret >= 0;
            }
            catch
            {
                StartRealTimeReads();
                _lastError = LastError.IDERR_SETUSERINFO;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        public override string ScreenShot(string path)
        {
            return "";
        }

        public override bool SendTextLedPanel(int window, string text, string color, int font)
        {
            return true;
        }

        public override bool SendStaticTextLedPanel(int window, string text, string color, int font, int width, int height)
        {
            return true;
        }

        public override bool SendPictureLedPanel(int window, int width, int height, string picture)
        {
            return true;
        }

        public override bool SupremaRemoveDoor()
        {
            return true;
        }

        public override bool SupremaAddDoor(string doorName, int timeout, int relay, int doorPort, int doorSwitchType)
        {
            return true;
        }

        public override bool SupremaAuthConfig(string authMode, bool useServerMatching, bool useFullAccess, int authTimeout)
        {
            return true;
        }

        public override bool SupremSystemConfig(int timezone, bool syncTime, bool useInterphone, bool keyEncrypted, bool useJobCode, bool useAlphanumericID, int cameraFrequency, bool secureTamper)
        {
            return true;
        }

        public override bool ClearCountPeople()
        {
            return true;
        }
    }
}
