using System;
using System.Data;

namespace AccessUtils
{
    /// <summary>
    /// Layouts of the tables that the device connections fill.
    /// </summary>
    public static class AccessUtils
    {
        /// <summary>
        /// Generates the table of the users' information.
        /// </summary>
        /// <returns>An empty DataTable with a column for each user value.</returns>
        public static DataTable GenerateUserInformationTable()
        {
            DataTable table = new DataTable("UserInformation");
            table.Columns.Add("EnrollNumber", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Card", typeof(string));
            table.Columns.Add("Password", typeof(int));
            table.Columns.Add("HasAccess", typeof(bool));
            table.Columns.Add("Group", typeof(string));
            table.Columns.Add("Fingers", typeof(DataTable));
            table.Columns.Add("Enabled", typeof(bool));
            table.Columns.Add("Privilege", typeof(int));
            table.Columns.Add("Faces", typeof(DataTable));
            table.Columns.Add("Palms", typeof(DataTable));
            return table;
        }

        /// <summary>
        /// Generates the table of a user's fingerprint templates.
        /// </summary>
        /// <returns>An empty DataTable with a column for each template value.</returns>
        public static DataTable GenerateFingerTable()
        {
            DataTable table = new DataTable("Finger");
            table.Columns.Add("FingerID", typeof(int));
            table.Columns.Add("Template", typeof(string));
            table.Columns.Add("Size", typeof(int));
            table.Columns.Add("TemplateBytes", typeof(byte[]));
            return table;
        }

        /// <summary>
        /// Generates the table of the log records.
        /// </summary>
        /// <returns>An empty DataTable with a column for each record value.</returns>
        public static DataTable GenerateGeneralLogTable()
        {
            DataTable table = new DataTable("GeneralLog");
            table.Columns.Add("EnrollNumber", typeof(string));
            table.Columns.Add("VerifyMode", typeof(int));
            table.Columns.Add("InOutMode", typeof(int));
            table.Columns.Add("WorkCode", typeof(int));
            table.Columns.Add("DateTime", typeof(DateTime));
            table.Columns.Add("DoorID", typeof(string));
            table.Columns.Add("ReaderNumber", typeof(int));
            table.Columns.Add("EventType", typeof(int));
            return table;
        }

        /// <summary>
        /// Generates the table of fingerprint templates read as text.
        /// </summary>
        /// <returns>An empty DataTable with a column for each template value.</returns>
        public static DataTable GenerateFingerStrTable()
        {
            DataTable table = new DataTable("FingerStr");
            table.Columns.Add("EnrollNumber", typeof(string));
            table.Columns.Add("FingerID", typeof(string));
            table.Columns.Add("Template", typeof(string));
            return table;
        }
    }
}
