namespace DeviceConnections
{
    /// <summary>
    /// Last error raised by a device connection.
    /// </summary>
    public enum LastError
    {
        IDERR_NORESPONSE,
        IDERR_COM,
        IDERR_RESTART,
        IDERR_ENABLEDEVICE,
        IDERR_REMOVEADMINS,
        IDERR_CLEARLOG,
        IDERR_CLEARDATA,
        IDERR_DELETEENROLLDATA,
        IDERR_SETDEVICETIME,
        IDERR_CANCELOPERATION,
        IDERR_STARTIDENTIFYMODE,
        IDERR_ENROLLDATASTART,
        IDERR_GETUSERINFO,
        IDERR_GETALLUSERINFO,
        IDERR_GETDEVICEINFO,
        IDERR_FIRMWAREVERSION,
        IDERR_PRODUCTCODE,
        IDERR_BEEP,
        IDERR_PLAYSOUND,
        IDERR_CLEARLCD,
        IDERR_WRITELCD,
        IDERR_GETDEVICESTATUS,
        IDERR_GETGENERALLOGDATA,
        IDERR_GETENROLLDATA,
        IDERR_ENABLEUSER,
        IDERR_SETENROLLDATA,
        IDERR_SETUSERINFO,
        IDERR_SETACCESSPERIODTIME
    }

    /// <summary>
    /// Kind of device behind a connection.
    /// </summary>
    public enum DevicesType
    {
        PATROL
    }

    /// <summary>
    /// Kind of time-tracking device behind a connection.
    /// </summary>
    public enum TimeTrackDevicesType
    {
        PATROL
    }
}
