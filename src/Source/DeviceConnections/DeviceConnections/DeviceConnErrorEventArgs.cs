using System;

namespace DeviceConnections
{
    /// <summary>
    /// Data of an error raised by a device connection.
    /// </summary>
    public class DeviceConnErrorEventArgs : EventArgs
    {
        private string _idDevice;
        private string _name;
        private string _ip;
        private DateTime _date;
        private string _error;

        /// <summary>
        /// DeviceConnErrorEventArgs constructor
        /// </summary>
        /// <param name="idDevice">Unique number that identifies the device</param>
        /// <param name="name">Name of the device</param>
        /// <param name="ip">IP address that identifies the device</param>
        /// <param name="date">When the error happened</param>
        /// <param name="error">Text of the error</param>
        public DeviceConnErrorEventArgs(string idDevice, string name, string ip, DateTime date, string error)
        {
            _idDevice = idDevice;
            _name = name;
            _ip = ip;
            _date = date;
            _error = error;
        }

        /// <summary>Unique number that identifies the device.</summary>
        public string IdDevice { get { return _idDevice; } }

        /// <summary>Name of the device.</summary>
        public string Name { get { return _name; } }

        /// <summary>IP address of the device.</summary>
        public string Ip { get { return _ip; } }

        /// <summary>When the error happened.</summary>
        public DateTime Date { get { return _date; } }

        /// <summary>Text of the error.</summary>
        public string Error { get { return _error; } }
    }
}
