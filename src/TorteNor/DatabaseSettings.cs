/*
 * Holds every connector setting as plain fields and writes them to, and reads them from, a
 * Serializer/Deserializer stream in one fixed order; the host keeps the resulting bytes. Setup
 * first recreates the shared licence state for the connector id and checks activation, then opens
 * the setup dialog on this object with the connector's log folder. The stream carries no field
 * names, so Serialize and Deserialize must handle the same fields with the same types at the same
 * positions. A field added to one must be added at the same place in the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kofax.Eclipse.Base;
using GALRANIA.Common;
using TorteNor.Db;
using TorteNor.Dialogs;

namespace TorteNor
{
    /// <summary>
    /// The connector's settings, kept by the host as bytes and edited in the setup dialog.
    /// </summary>
    internal class DatabaseSettings : ISerializable
    {
        #region Database
        internal int DbType = 0; // 0: ODBC, 1: SQL
        internal string Dsn = string.Empty;
        internal string DsnByField = string.Empty;
        internal bool Connected = false;
        internal string UserName = string.Empty;
        internal string Password = string.Empty;
        internal string SqlConnectString = string.Empty;
        internal int Timeout = 30;
        internal bool Log = false;
        #endregion

        #region Table, record, fields
        /// <summary>
        /// The initial name is empty. Deserialize always replaces this with a new TableName built
        /// from the stored name, which resets its SqlKey to empty.
        /// </summary>
        internal TableName Table = new TableName(string.Empty);
        internal string RecordName = string.Empty;
        internal string RecordValue = string.Empty;
        internal bool UploadImage = false;
        internal string ImageField = string.Empty;
        internal string Field = string.Empty;
        internal bool ConvertBackSlash = false;
        internal bool UseAccessName = false;
        internal int AccessName = 0;
        internal string AccessCustomName = string.Empty;
        internal bool MultiCreate = false;
        internal string MultiCreateField = string.Empty;
        internal string MultiLineNumberField = string.Empty;
        /// <summary>
        /// Stored as two parallel lists, keys and then values, in the dictionary's enumeration
        /// order, which is the same for Keys and Values.
        /// </summary>
        internal Dictionary<string, string> IndexFieldMapping = new Dictionary<string, string>();
        /// <summary>
        /// A format for Utilities.ToDate: day, month and four-digit year, each pair separated by
        /// any one character.
        /// </summary>
        internal string DateFormat = "DD?MM?YYYY";
        #endregion

        #region Image file
        internal bool ImageFileCreate = true;
        internal string ExportFolder = string.Empty;
        internal Guid FileType = Guid.Empty;
        internal string DocumentName = "<DocumentNumber>";
        internal bool LowercaseExtension = false;
        internal string BackupFolder = string.Empty;
        #endregion

        public Guid TypeId
        {
            // A fixed id that tags this type's clipboard data; FromClipboard rejects data carrying
            // another id.
            get { return new Guid("5d0c8a3e-2f71-4b96-a4e8-91c6f3b07d52"); }
        }

        public string Label
        {
            get { return "Database settings"; }
        }

        internal void Setup(string stringId, IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData)
        {
            // The process-wide licence state is replaced before the dialog opens, so the dialog's
            // activation uses this connector id and the host's licence.
            ExportConnectorSettings.CreateInstance(stringId, licenseData.SerialNumber, licenseData.LicenseLevel).CheckActivated();
            using (SetupDialog dialog = new SetupDialog(this, Utilities.GetSpecialName(Utilities.SpecialName.ExportLogDirectory, stringId), Log, exporters, job, releaseData, licenseData))
            {
                dialog.ShowDialog(Connected);
            }
        }

        // stringId: kept for the caller; the host stores the bytes per connector
        internal void Serialize(string stringId, Stream output)
        {
            Serialize(new Serializer(output));
        }

        public void Serialize(Serializer writer)
        {
            writer.Write(DbType);
            writer.Write(Dsn);
            writer.Write(DsnByField);
            writer.Write(Connected);
            writer.Write(UserName);
            writer.WritePassword(Password);
            writer.Write(SqlConnectString);
            writer.Write(Timeout);
            writer.Write(Log);
            writer.Write((null == Table) ? string.Empty : Table.Name); // no table chosen yet when the dialog copies its settings
            writer.Write(RecordName);
            writer.Write(RecordValue);
            writer.Write(UploadImage);
            writer.Write(ImageField);
            writer.Write(Field);
            writer.Write(ConvertBackSlash);
            writer.Write(UseAccessName);
            writer.Write(AccessName);
            writer.Write(AccessCustomName);
            writer.Write(MultiCreate);
            writer.Write(MultiCreateField);
            writer.Write(MultiLineNumberField);
            writer.Write(new List<string>(IndexFieldMapping.Keys));
            writer.Write(new List<string>(IndexFieldMapping.Values));
            writer.Write(DateFormat);
            writer.Write(ImageFileCreate);
            writer.Write(ExportFolder);
            writer.Write(FileType);
            writer.Write(DocumentName);
            writer.Write(LowercaseExtension);
            writer.Write(BackupFolder);
        }

        /// <summary>
        /// Reads in exactly the order Serialize writes. Table and IndexFieldMapping are replaced
        /// with new objects, and the method returns this.
        /// </summary>
        public ISerializable Deserialize(Deserializer reader)
        {
            DbType = reader.ReadInt32();
            Dsn = reader.ReadString();
            DsnByField = reader.ReadString();
            Connected = reader.ReadBoolean();
            UserName = reader.ReadString();
            Password = reader.ReadPassword();
            SqlConnectString = reader.ReadString();
            Timeout = reader.ReadInt32();
            Log = reader.ReadBoolean();
            Table = new TableName(reader.ReadString());
            RecordName = reader.ReadString();
            RecordValue = reader.ReadString();
            UploadImage = reader.ReadBoolean();
            ImageField = reader.ReadString();
            Field = reader.ReadString();
            ConvertBackSlash = reader.ReadBoolean();
            UseAccessName = reader.ReadBoolean();
            AccessName = reader.ReadInt32();
            AccessCustomName = reader.ReadString();
            MultiCreate = reader.ReadBoolean();
            MultiCreateField = reader.ReadString();
            MultiLineNumberField = reader.ReadString();
            List<string> keys = reader.ReadListString();
            List<string> values = reader.ReadListString();
            IndexFieldMapping = new Dictionary<string, string>();
            // The keys come from a dictionary and are therefore distinct; the i-th value belongs
            // to the i-th key.
            for (int i = 0; i < keys.Count; ++i)
            {
                IndexFieldMapping.Add(keys[i], values[i]);
            }
            DateFormat = reader.ReadString();
            ImageFileCreate = reader.ReadBoolean();
            ExportFolder = reader.ReadString();
            FileType = reader.ReadGuid();
            DocumentName = reader.ReadString();
            LowercaseExtension = reader.ReadBoolean();
            BackupFolder = reader.ReadString();
            return this;
        }
    }
}
