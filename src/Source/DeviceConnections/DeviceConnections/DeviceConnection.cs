using System;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace DeviceConnections
{
    /// <summary>
    /// Abstract class for the connections with devices. Each kind of device has a concrete class.
    /// </summary>
    public abstract class DeviceConnection
    {
        protected string _idDevice;
        protected string _name;
        protected string _location;
        protected int _password;
        protected string _ip;
        protected int _port;
        protected bool _enable;
        protected int _machineNumber;
        protected string _communicationPassword;
        protected bool _timeDevice;
        protected bool _accessDevice;
        protected bool _useCOM;
        protected string _comPort;
        protected bool _deleteMovimentsAfterImport;
        protected int _inbioEventTrigger;
        protected bool _isIntegrated;
        protected bool _needCardConversion;
        protected bool _needSentTwoCards;
        protected int _numberToAddTwoCards;
        protected bool _useGroups;
        protected int _addHoursInDaylightSavings;
        protected int _deviceTimeZone;
        protected int _valueAddInSummerTime;
        protected bool _timeAndAccessMovementDefinedInDevice;
        protected bool _exclusiveTaskDevice;
        protected int _secondsToIgnoreMovementsFromIntegrationDevice;
        protected bool _realTimeMovs;

        protected bool _connected;
        protected bool _isC3;
        protected LastError _lastError;
        protected string _lastErrorString;
        protected DevicesType _deviceType;
        protected TimeTrackDevicesType _timeTrackDeviceType;

        /// <summary>
        /// Raised when the connection with the device fails.
        /// </summary>
        public event EventHandler<DeviceConnErrorEventArgs> DeviceConnError;

        /// <summary>
        /// DeviceConnection constructor
        /// </summary>
        /// <param name="useCOM">true if the device is reached over a serial port</param>
        /// <param name="comPort">Serial port used by ConnectCOM</param>
        public DeviceConnection(string idDevice, string name, string location, int password, string ip, int port, bool enable, int machineNumber, string communicationPassword,
                                bool timeDevice, bool accessDevice, bool useCOM, string comPort, bool deleteMovimentsAfterImport, int inbioEventTrigger, bool isIntegrated,
                                bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone,
                                int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice, int secondsToIgnoreMovementsFromIntegrationDevice, bool realTimeMovs)
        {
            _idDevice = idDevice;
            _name = name;
            _location = location;
            _password = password;
            _ip = ip;
            _port = port;
            _enable = enable;
            _machineNumber = machineNumber;
            _communicationPassword = communicationPassword;
            _timeDevice = timeDevice;
            _accessDevice = accessDevice;
            _useCOM = useCOM;
            _comPort = comPort;
            _deleteMovimentsAfterImport = deleteMovimentsAfterImport;
            _inbioEventTrigger = inbioEventTrigger;
            _isIntegrated = isIntegrated;
            _needCardConversion = needCardConversion;
            _needSentTwoCards = needSentTwoCards;
            _numberToAddTwoCards = numberToAddTwoCards;
            _useGroups = useGroups;
            _addHoursInDaylightSavings = addHoursInDaylightSavings;
            _deviceTimeZone = deviceTimeZone;
            _valueAddInSummerTime = valueAddInSummerTime;
            _timeAndAccessMovementDefinedInDevice = timeAndAccessMovementDefinedInDevice;
            _exclusiveTaskDevice = exclusiveTaskDevice;
            _secondsToIgnoreMovementsFromIntegrationDevice = secondsToIgnoreMovementsFromIntegrationDevice;
            _realTimeMovs = realTimeMovs;
        }

        /// <summary>Password used to connect to the device.</summary>
        public string CommunicationPassword { get { return _communicationPassword; } }

        /// <summary>true if each user has a second card stored at its ID plus NumberToAddTwoCards.</summary>
        public bool NeedSentTwoCards { get { return _needSentTwoCards; } }

        /// <summary>Number added to a user ID to store its second card.</summary>
        public int NumberToAddTwoCards { get { return _numberToAddTwoCards; } }

        /// <summary>Hours added to the device time in summer time.</summary>
        public int ValueAddInSummerTime { get { return _valueAddInSummerTime; } }

        /// <summary>Hours added to the records read in daylight saving time.</summary>
        public int AddHoursInDaylightSavings { get { return _addHoursInDaylightSavings; } }

        /// <summary>
        /// Gets a text describing the last error.
        /// </summary>
        /// <returns>The text of _lastError.</returns>
        protected string GetStringFromLastError()
        {
            switch (_lastError)
            {
                case LastError.IDERR_NORESPONSE: return "The device does not respond";
                case LastError.IDERR_COM: return "Communication error with the device";
                case LastError.IDERR_RESTART: return "Error restarting or disconnecting the device";
                case LastError.IDERR_ENABLEDEVICE: return "Error enabling the device";
                case LastError.IDERR_REMOVEADMINS: return "Error removing the administrators";
                case LastError.IDERR_CLEARLOG: return "Error clearing the log";
                case LastError.IDERR_CLEARDATA: return "Error clearing the data";
                case LastError.IDERR_DELETEENROLLDATA: return "Error deleting the enroll data";
                case LastError.IDERR_SETDEVICETIME: return "Error setting the device time";
                case LastError.IDERR_CANCELOPERATION: return "Error cancelling the operation";
                case LastError.IDERR_STARTIDENTIFYMODE: return "Error starting the identify mode";
                case LastError.IDERR_ENROLLDATASTART: return "Error starting the enrollment";
                case LastError.IDERR_GETUSERINFO: return "Error getting the user information";
                case LastError.IDERR_GETALLUSERINFO: return "Error getting all the users information";
                case LastError.IDERR_GETDEVICEINFO: return "Error getting the device information";
                case LastError.IDERR_FIRMWAREVERSION: return "Error getting the firmware version";
                case LastError.IDERR_PRODUCTCODE: return "Error getting the product code";
                case LastError.IDERR_BEEP: return "Error beeping the device";
                case LastError.IDERR_PLAYSOUND: return "Error playing the sound";
                case LastError.IDERR_CLEARLCD: return "Error clearing the LCD";
                case LastError.IDERR_WRITELCD: return "Error writing to the LCD";
                case LastError.IDERR_GETDEVICESTATUS: return "Error getting the device status";
                case LastError.IDERR_GETGENERALLOGDATA: return "Error getting the log records";
                case LastError.IDERR_GETENROLLDATA: return "Error getting the enroll data";
                case LastError.IDERR_ENABLEUSER: return "Error enabling the user";
                case LastError.IDERR_SETENROLLDATA: return "Error setting the enroll data";
                case LastError.IDERR_SETUSERINFO: return "Error setting the user information";
                case LastError.IDERR_SETACCESSPERIODTIME: return "Error setting the access period of time";
                default: return "Unknown error";
            }
        }

        /// <summary>
        /// Raises DeviceConnError, when someone listens to it.
        /// </summary>
        /// <param name="sender">Device that raised the error</param>
        /// <param name="e">Properties of the error</param>
        protected void ErrorConnectingDevice(object sender, DeviceConnErrorEventArgs e)
        {
            EventHandler<DeviceConnErrorEventArgs> handler = DeviceConnError;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Writes a line with the time, the device's name and the message to the trace.
        /// </summary>
        /// <param name="message">Message to write</param>
        protected void LogMessage(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + _name + ": " + message);
        }

        /// <summary>Connects the device over the LAN or the Internet.</summary>
        public abstract bool ConnectEthernet();
        /// <summary>Gets the name of the device's door.</summary>
        public abstract string getDoorName();
        /// <summary>Verifies that the device is connected.</summary>
        public abstract bool CheckConnection();
        /// <summary>Connects the device over the serial port.</summary>
        public abstract bool ConnectCOM();
        /// <summary>Closes the communication with the device.</summary>
        public abstract bool Disconnect();
        /// <summary>Enables or disables the device keyboard and mouse.</summary>
        public abstract bool EnableDevice(bool enable);
        /// <summary>Restarts the device.</summary>
        public abstract bool Restart();
        /// <summary>Clears all device administrators.</summary>
        public abstract bool ClearAdministrators();
        /// <summary>Unlocks the device's door.</summary>
        public abstract bool UnlockDoor(int delay, int doorNumber);
        /// <summary>Clears the device records.</summary>
        public abstract bool ClearLog(bool byPeriod, DateTime startDate, DateTime endDate);
        /// <summary>Clears all device data.</summary>
        public abstract bool ClearAllData();
        /// <summary>Deletes an employee and its templates from the device.</summary>
        public abstract bool DeleteEnrollData(int dwEnrollnumber, int dwBackupNumber);
        /// <summary>Sets the time of the device.</summary>
        public abstract bool SetDeviceTime(int timeZoneGMT);
        /// <summary>Cancels the current device operation.</summary>
        public abstract bool CancelOperation();
        /// <summary>Starts the identification mode of the device.</summary>
        public abstract bool StartIdentifyMode();
        /// <summary>Starts to enroll user templates.</summary>
        public abstract bool StartEnroll(int userId, int fingerID);
        /// <summary>Sets one user template.</summary>
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword);
        /// <summary>Sets one user template, with its bytes.</summary>
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, Byte[] templateBytes);
        /// <summary>Sets one user face template.</summary>
        public abstract bool SetFace(int machineNumber, int dwEnrollNumber, int faceIndex, string strFaceData, int length);
        /// <summary>Sets user information.</summary>
        public abstract bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, string startTime, string endTime);
        /// <summary>Sets user information, with its access and group.</summary>
        public abstract bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime);
        /// <summary>Gets the information of one user.</summary>
        public abstract DataTable GetUserInfo(int dwEnrollNumber);
        /// <summary>Gets the information and templates of all users.</summary>
        public abstract DataTable GetAllUserInfo();
        /// <summary>Gets the information of all users, with the templates asked for.</summary>
        public abstract DataTable GetAllUserInfo(bool getFingerPrints, bool getFaces, bool getPalm);
        /// <summary>Gets the information of all users of an InBio device.</summary>
        public abstract DataTable GetAllUserInfoInbioDoors(bool getFingerPrints, int doorsInBio);
        /// <summary>Gets the value of a device parameter.</summary>
        public abstract int GetDeviceInfo(int dwInfo);
        /// <summary>Gets the firmware version of the device.</summary>
        public abstract string FirmwareVersion();
        /// <summary>Gets the device model.</summary>
        public abstract string ProductCode();
        /// <summary>Sounds the device.</summary>
        public abstract bool Beep(int delayMS);
        /// <summary>Plays a device sound.</summary>
        public abstract bool PlaySound(int index);
        /// <summary>Clears the LCD screen of the device.</summary>
        public abstract bool ClearLCD();
        /// <summary>Writes a text on the LCD screen of the device.</summary>
        public abstract bool WriteToLCD(int row, int col, String text);
        /// <summary>Gets a device status.</summary>
        public abstract int GetDeviceStatus(int dwInfo);
        /// <summary>Gets the log records of the device.</summary>
        public abstract DataTable GetGeneralLogData(bool byPeriod, DateTime startDate, DateTime endDate);
        /// <summary>Gets a user template.</summary>
        public abstract DataTable GetEnrollDataStr(int dwEnrollNumber, int dwEMachineNumber, int dwBackupNumber);
        /// <summary>Sets a card number.</summary>
        public abstract void SetCardNumber(int index, uint cardNumber);
        /// <summary>Updates the device data.</summary>
        public abstract bool RefreshData();
        /// <summary>Releases the records kept in the buffer.</summary>
        public abstract bool ReleaseMovimentsOnBuffer();
        /// <summary>Starts reading the events in real time.</summary>
        public abstract bool StartRealTimeReads();
        /// <summary>Stops reading the events in real time.</summary>
        public abstract bool StopRealTimeReads();
        /// <summary>Removes an entry of the integration table.</summary>
        public abstract bool RemoveIDFromHashTable(string key);
        /// <summary>Sets the time zones of a user.</summary>
        public abstract bool SetUserTZ(int enrollNumber, ArrayList timeZoneIds);
        /// <summary>Enables or disables a user.</summary>
        public abstract bool EnableUser(int enrollNumber, bool enable);
        /// <summary>Sets the group of a user.</summary>
        public abstract bool SetUserGroup(int enrollNumber, string idGroup, int userGroup);
        /// <summary>Sets the time zones of a group.</summary>
        public abstract bool SetGroupTZ(int groupId, ArrayList timeZoneIds);
        /// <summary>Sets a time zone.</summary>
        public abstract bool SetTZInfo(int timeZoneNumber, Hashtable weekTimeZone);
        /// <summary>Sets the doors of an InBio device.</summary>
        public abstract bool SetInBioConfigurations(string door1Name, string door2Name, string door3Name, string door4Name, int door1LockDuration, int door2LockDuration, int door3LockDuration, int door4LockDuration, int door1PunchTime, int door2PunchTime, int door3PunchTime, int door4PunchTime, string door1Sensor, string door2Sensor, string door3Sensor, string door4Sensor, int door1StatusDelay, int door2StatusDelay, int door3StatusDelay, int door4StatusDelay, bool door1Lock, bool door2Lock, bool door3Lock, bool door4Lock);
        /// <summary>Sets the periods of a time zone.</summary>
        public abstract bool SetTimeZone(string idTimeZone, int Sun1, int Sun2, int Sun3, int Mon1, int Mon2, int Mon3, int Tue1, int Tue2, int Tue3, int Wed1, int Wed2, int Wed3, int Thu1, int Thu2, int Thu3, int Fri1, int Fri2, int Fri3, int Sat1, int Sat2, int Sat3, int Hol1Time1, int Hol1Time2, int Hol1Time3, int Hol2Time1, int Hol2Time2, int Hol2Time3, int Hol3Time1, int Hol3Time2, int Hol3Time3);
        /// <summary>Authorizes a user on a door in a time zone.</summary>
        public abstract bool SetUserAuthorize(string idEmployee, string idTimeZone, int AuthorizeDoorId);
        /// <summary>Starts or stops the relay.</summary>
        public abstract bool SwitchRelay(string idDevices, int doorNumber, bool activate);
        /// <summary>Initializes the device SDK.</summary>
        public abstract bool InitSDK();
        /// <summary>Sets the access periods of time.</summary>
        public abstract bool SetAccessPeriodOfTime(DateTime startTime1, DateTime stopTime1, DateTime startTime2, DateTime stopTime2, DateTime startTime3, DateTime stopTime3);
        /// <summary>Sets a user with its templates.</summary>
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, byte[] faceTemplates);
        /// <summary>Sets a user with its templates and schedule group.</summary>
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, int scheduleGroup, byte[] faceTemplates);
        /// <summary>Sets a user with its templates, schedule group and faces.</summary>
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, string RFIDCardnumber, int numberOfFingers, byte[] templates, int cardCustomID, int scheduleGroup, DataTable dtFaces);
        /// <summary>Gets the new log records.</summary>
        public abstract DataTable GetNewRecords();
        /// <summary>Restarts the device with the given ID.</summary>
        public abstract bool Restart(string idDevice);
        /// <summary>Opens a door output of the device.</summary>
        public abstract bool UnlockDoor(string idDevice, int delay, int doorNumber, bool manualClosing);
        /// <summary>Reads a card.</summary>
        public abstract bool ReadCard();
        /// <summary>Reads a fingerprint template.</summary>
        public abstract string ReadFingerPrint();
        /// <summary>Reads a fingerprint template from a ZK USB reader.</summary>
        public abstract DataTable ReadFingerPrintZKUSBv10();
        /// <summary>Sets one user template of the given fingerprint version.</summary>
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes, int versionFingerPrint);
        /// <summary>Sets device parameters.</summary>
        public abstract bool setInbioParameters(string value);
        /// <summary>Sets device events.</summary>
        public abstract bool setInbioEvents(string value);
        /// <summary>Deletes device events.</summary>
        public abstract bool deleteInbioEvents(string value);
        /// <summary>Reads the current tag on the reader.</summary>
        public abstract String ReadTag();
        /// <summary>Writes a tag.</summary>
        public abstract bool WriteTag(String tagNumber);
        /// <summary>Enrolls and returns the value read.</summary>
        public abstract byte[] StartEnrollWithReturn(int userId, int fingerID);
        /// <summary>Reads the current card and returns it.</summary>
        public abstract String ReadCardWithReturn();
        /// <summary>Reads the system information.</summary>
        public abstract string ReadSystemInfo();
        /// <summary>Reads the configuration.</summary>
        public abstract string ReadConfig();
        /// <summary>Sets the network configuration.</summary>
        public abstract bool SetConfigurations(bool dhcp, bool useServer, bool syncTime, string ipAddress, string gateway, string subnetMask, string serverIP, string port);
        /// <summary>Sets a multi-card opening.</summary>
        public abstract bool setInbioMultiCard(string index, string doorId, string group1, string group2, string group3, string group4, string group5);
        /// <summary>Deletes a multi-card opening.</summary>
        public abstract bool deleteInbioMultiCard(string index, string group);
        /// <summary>Sets a palm template.</summary>
        public abstract bool SetPalm(int machineNumber, int dwEnrollNumber, int index, string template);
        /// <summary>Reads (type 0), writes (type 1) or deletes (type 2) the rows of a device table.</summary>
        public abstract bool InbioData(int type, string tableName, string data, string filter, string options, out string strResult);
        /// <summary>Sends the queued information to the device.</summary>
        public abstract bool SendInbioInformation();
        /// <summary>Takes a screenshot.</summary>
        public abstract string ScreenShot(string path);
        /// <summary>Sends a text to a LED panel.</summary>
        public abstract bool SendTextLedPanel(int window, string text, string color, int font);
        /// <summary>Sends a static text to a LED panel.</summary>
        public abstract bool SendStaticTextLedPanel(int window, string text, string color, int font, int width, int height);
        /// <summary>Sends a picture to a LED panel.</summary>
        public abstract bool SendPictureLedPanel(int window, int width, int height, string picture);
        /// <summary>Removes a Suprema door.</summary>
        public abstract bool SupremaRemoveDoor();
        /// <summary>Adds a Suprema door.</summary>
        public abstract bool SupremaAddDoor(string doorName, int timeout, int relay, int doorPort, int doorSwitchType);
        /// <summary>Sets the Suprema authentication.</summary>
        public abstract bool SupremaAuthConfig(string authMode, bool useServerMatching, bool useFullAccess, int authTimeout);
        /// <summary>Sets the Suprema system.</summary>
        public abstract bool SupremSystemConfig(int timezone, bool syncTime, bool useInterphone, bool keyEncrypted, bool useJobCode, bool useAlphanumericID, int cameraFrequency, bool secureTamper);
        /// <summary>Clears the people count.</summary>
        public abstract bool ClearCountPeople();
    }
}
