/*
 * Connects to an ODBC data source, learns which column types it can fill, and queues record writes
 * that run when the connection closes. The constructor opens the connection and loads the source's
 * data types, split into value types and byte-array image types. GetTables and the
 * GetDataFields/GetImageFields pair list tables and the columns whose types match. Update formats
 * values into SQL text and appends an UPDATE and an INSERT per record to a pending list. Close
 * runs them in order, trying the UPDATE first and the INSERT when it changes no rows, then deletes
 * leftover temporary files and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using GALRANIA.Common;

namespace TorteNor.Db.Odbc
{
    internal class OdbcConnector : IDbConnector
    {
        #region Private members

        /// <summary>
        /// Receives every schema query, command and reply.
        /// </summary>
        private readonly Log m_Log;
        /// <summary>
        /// True from a successful open in the constructor until the end of Close; Close does
        /// nothing while it is false.
        /// </summary>
        private bool m_Connected;
        private readonly OdbcConnection m_Connection;
        private readonly int m_Timeout;
        /// <summary>
        /// Update/insert pairs queued by Update and only executed in Close.
        /// </summary>
        private readonly List<OdbcCommandStr> m_Commands;
        /// <summary>
        /// Set by Update while it builds a command and cleared once the command is queued. If
        /// Update throws, it stays true and Close skips running the queue.
        /// </summary>
        private bool m_Abort;
        /// <summary>
        /// Lower-cased value column types filled by LoadDataTypes, used to filter value columns and
        /// to choose a conversion in Format.
        /// </summary>
        private DataType[] m_DataFieldTypes;
        /// <summary>
        /// Byte-array column types used to filter image columns.
        /// </summary>
        private DataType[] m_ImageFieldTypes;
        #endregion

        #region Internals

        /// <summary>
        /// Lists the configured ODBC data source names in sorted order, without opening a
        /// connection.
        /// </summary>
        internal static string[] GetDatabases()
        {
            List<string> names = new List<string>();
            foreach (DataSource dataSource in OdbcWrapper.GetDataSources())
                names.Add(dataSource.Name);

            names.Sort();
            return names.ToArray();
        }
        public bool Connected
        {
            get { return m_Connected; }
        }
        /// <summary>
        /// Opens the connection at once, so a bad data source, user or password fails here rather
        /// than at the first write.
        /// </summary>
        internal OdbcConnector(string logDirectory, string dsn, string userName, string password, int timeout)
        {
            // m_Connected is still false at this point, so this call returns without touching the
            // connection.
            Close();
            m_Abort = false;
            if(string.IsNullOrEmpty(dsn))
                throw new Exception("No ODBC data source selected in the export setup dialog box.");

            m_Log = new Log(logDirectory);
            m_Log.Write("Connect", dsn + "\r\n" + userName);
            // The builder assembles the DSN, UID and PWD entries into one connection string.
            OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder();
            builder.Dsn = dsn;
            builder["UID"] = userName;
            builder["PWD"] = password;
            m_Connection = new OdbcConnection(builder.ConnectionString);
            m_Timeout = timeout;
            m_Connection.Open();
            // Guards against an open that returns without reaching the Open state.
            if (ConnectionState.Open != m_Connection.State)
                throw new Exception(string.Format("Unable to connect to {0}", dsn));
            m_Connected = true;
            m_Commands = new List<OdbcCommandStr>();
            // If the data types cannot be read, the connection is closed before the error
            // propagates, because the caller never receives a connector it could close.
            try
            {
                LoadDataTypes();
            }
            catch
            {
                m_Connection.Close();
                throw;
            }
        }
        /// <summary>
        /// Runs the queued commands, then always deletes unsaved temporary files and closes the
        /// connection, even if a command fails.
        /// </summary>
        public void Close()
        {
            if (m_Connected)
            {
                string sqlCmd = string.Empty;
                try
                {
                    // After a failed Update nothing in the queue is written, and control goes
                    // straight to the cleanup in finally.
                    if (!m_Abort)
                    {
                        if (m_Log.Enabled)
                        {
                            // The log lists the count, followed by each update and insert text
                            // pair.
                            List<string> lines = new List<string>();
                            lines.Add(m_Commands.Count.ToString());
                            foreach (OdbcCommandStr command in m_Commands)
                            {
                                lines.Add(command.CmdUpdate);
                                lines.Add(command.CmdCreate);
                            }
                            m_Log.Write("Pending commands", lines);
                        }
                        // Commands run in queue order and stop at the first failure; commands
                        // already run are not undone here.
                        foreach (OdbcCommandStr command in m_Commands)
                        {
                            // r stays 0 when there is no update text, so such commands go straight
                            // to the insert.
                            int r = 0;
                            // Run update
                            if (!string.IsNullOrEmpty(command.CmdUpdate))
                            {
                                sqlCmd = command.CmdUpdate;
                                m_Log.Write("Update", command.CmdUpdate + ", timeout " + m_Timeout);
                                using (OdbcCommand odbcCmd = new OdbcCommand(command.CmdUpdate, m_Connection))
                                {
                                    // The same timeout applies to every update and insert.
                                    odbcCmd.CommandTimeout = m_Timeout;
                                    r = odbcCmd.ExecuteNonQuery();
                                    m_Log.Write("Update_Reply", r.ToString());
                                }
                            }
                            // If update has no effect, try inserting
                            if (0 == r)
                            {
                                // Reached only when the update matched no rows. An update that
                                // reports 2 rows counts as stored and skips the insert.
                                sqlCmd = command.CmdCreate;
                                m_Log.Write("Create", command.CmdCreate + ", timeout " + m_Timeout);
                                using (OdbcCommand odbcCmd = new OdbcCommand(command.CmdCreate, m_Connection))
                                {
                                    odbcCmd.CommandTimeout = m_Timeout;
                                    r = odbcCmd.ExecuteNonQuery();
                                    m_Log.Write("Create_Reply", r.ToString());
                                    // An insert must add exactly one row; otherwise the document
                                    // fails with its number and key.
                                    if (1 != r)
                                        throw new Exception(string.Format("Document {0}: Cannot create record with key {1}.", command.DocumentNumber, command.Key));
                                }
                            }
                            // The record was stored, so the file is not deleted
                            command.FileName = string.Empty;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Rethrows with the text of the last command attempted appended, so the
                    // message shows which SQL failed.
                    throw new Exception(e.Message + "\n" + sqlCmd);
                }
                finally
                {
                    // Delete the extra temporary files that were not deleted, because ExportImage failed
                    foreach (OdbcCommandStr command in m_Commands)
                    {
                        // A command not reached, or one that failed, still holds its file name, so
                        // its temporary file is removed here. When m_Abort is set, every queued
                        // file is removed.
                        if (!string.IsNullOrEmpty(command.FileName))
                            Utilities.DeleteFile(command.FileName);
                    }
                    m_Connection.Close();
                    // Reset so a second Close does nothing.
                    m_Connected = false;
                }
            }
        }
        /// <summary>
        /// Reads the source's type list once and sorts each usable type into the value or image
        /// array; rows that cannot be mapped are logged and skipped.
        /// </summary>
        internal void LoadDataTypes()
        {
            List<DataType> dataFieldTypes = new List<DataType>();
            List<DataType> imageFieldTypes = new List<DataType>();
            m_Log.Write("GetSchema DataType", "DataTypes");
            List<string> replys = new List<string>();
            using (DataTable dataTypes = this.m_Connection.GetSchema(System.Data.Common.DbMetaDataCollectionNames.DataTypes))
            {
                replys.Add(dataTypes.Rows.Count.ToString());
                int r = 0;
                foreach (DataRow dataType in dataTypes.Rows)
                {
                    string typeName = string.Empty;
                    string dataTypeName = string.Empty;
                    long columnSize = 0;
                    string systemType = string.Empty;
                    try
                    {
                        // A missing or non-numeric ColumnSize leaves the size at 0 instead of
                        // failing the row.
                        columnSize = Convert.ToInt64(dataType["ColumnSize"].ToString());
                    }
                    catch (Exception)
                    { }
                    try
                    {
                        // Type names are lower-cased here, and GetDataFields lower-cases column
                        // types the same way so the two compare equal.
                        typeName = (dataType["TypeName"] as string).ToLower();
                        Type t;
                        // varchar is mapped to string directly, without reading the DataType
                        // column.
                        if ("varchar" == typeName)
                        {
                            t = typeof(string);
                        }
                        else
                        {
                            dataTypeName = dataType["DataType"] as string;
                            // Get system type with the same name
                            t = Type.GetType(dataTypeName);
                        }
                        systemType = t.ToString();
                        DataType dbType = new DataType(typeName, columnSize, t);
                        // Only the listed value types and byte arrays are kept; other types still
                        // appear in the log reply but in neither array.
                        switch (systemType)
                        {
                            case "System.String":
                            case "System.DateTime":
                            case "System.Boolean":
                            case "System.Byte":
                            case "System.Decimal":
                            case "System.Int16":
                            case "System.Int32":
                            case "System.Int64":
                            case "System.UInt16":
                            case "System.UInt32":
                            case "System.UInt64":
                            case "System.Single":
                            case "System.Double":
                                dataFieldTypes.Add(dbType);
                                break;
                            case "System.Byte[]":
                                imageFieldTypes.Add(dbType);
                                break;
                        }
                        replys.Add(typeName + "\t" + dataTypeName + "\t" + columnSize + "\t" + systemType);
                    }
                    catch (Exception e)
                    {
                        // r counts rows from 0, so the label names the failing row 1-based.
                        m_Log.Write("GetSchema_Error_" + (r + 1), typeName + "\r\n" + columnSize + "\r\n" + dataTypeName + "\r\n" + systemType + "\r\n" + e.Message + "\r\n" + e.StackTrace);
                    }
                    r++;
                }
            }
            m_Log.Write("GetSchema_Reply", replys);
            // The arrays replace earlier ones wholesale, so a reload discards previously found
            // types.
            m_DataFieldTypes = dataFieldTypes.ToArray();
            m_ImageFieldTypes = imageFieldTypes.ToArray();
        }
        /// <summary>
        /// Returns one TableName per row of the Tables schema collection, in the order the driver
        /// reports them.
        /// </summary>
        public TableName[] GetTables()
        {
            List<TableName> tableNames = new List<TableName>();
            m_Log.Write("GetSchema Tables", OdbcMetaDataCollectionNames.Tables);
            List<string> replys = new List<string>();
            using (DataTable tables = this.m_Connection.GetSchema(OdbcMetaDataCollectionNames.Tables))
            {
                replys.Add(tables.Rows.Count.ToString());
                foreach (DataRow row in tables.Rows)
                {
                    // Only TABLE_NAME is read; schema and catalog columns are ignored.
                    tableNames.Add(new TableName(row["TABLE_NAME"].ToString()));
                    replys.Add(row["TABLE_NAME"].ToString());
                }
            }
            m_Log.Write("GetSchema_Reply", replys);
            return tableNames.ToArray();
        }
        /// <summary>
        /// Value columns are those whose type matches a loaded value type.
        /// </summary>
        public Field[] GetDataFields(TableName tableName)
        {
            return GetDataFields(m_DataFieldTypes, tableName);
        }
        /// <summary>
        /// Image columns are those of a loaded byte-array type.
        /// </summary>
        public Field[] GetImageFields(TableName tableName)
        {
            return GetDataFields(m_ImageFieldTypes, tableName);
        }
        /// <summary>
        /// Lists a table's columns whose lower-cased type name equals one of the given types. Of
        /// columns whose names differ only by case, only the first is kept. An empty table name
        /// returns an empty array without querying.
        /// </summary>
        private Field[] GetDataFields(DataType[] dataTypes, TableName tableName)
        {
            List<Field> fields = new List<Field>();
            if (!string.IsNullOrEmpty(tableName.Name))
            {
                m_Log.Write("GetSchema Columns", tableName.Key);
                List<string> replys = new List<string>();
                // The restrictions are catalog, schema, table and column; only the table name is
                // fixed here.
                using (DataTable columns = m_Connection.GetSchema(OdbcMetaDataCollectionNames.Columns, new string[] { null, null, tableName.Key, null }))
                {
                    replys.Add(columns.Rows.Count.ToString());
                    int r = 0;
                    foreach (DataRow column in columns.Rows)
                    {
                        try
                        {
                            r++;
                            // Each value is logged separately, so one missing schema column does
                            // not hide the others.
                            try
                            {
                                m_Log.Write("GetSchema_Reply Row " + r + " 1", column["COLUMN_NAME"].ToString());
                            }
                            catch (Exception) { }
                            try
                            {
                                m_Log.Write("GetSchema_Reply Row " + r + " 2", column["TYPE_NAME"].ToString());
                            }
                            catch (Exception) { }
                            try
                            {
                                m_Log.Write("GetSchema_Reply Row " + r + " 3", column["DATA_TYPE"].ToString());
                            }
                            catch (Exception) { }
                            Field field = new Field(column["COLUMN_NAME"].ToString(), column["TYPE_NAME"].ToString().ToLower());
                            bool exists = false;
                            foreach (DataType dataType in dataTypes)
                            {
                                // Exact comparison; both sides are lower-case.
                                if (dataType.Name == field.DataTypeName)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                            if (exists)
                            {
                                bool alreadyAdded = false;
                                foreach (Field f in fields)
                                {
                                    // Case-insensitive, so columns "ID" and "id" yield one field:
                                    // the one reported first.
                                    if (0 == string.Compare(f.Name, field.Name, true))
                                    {
                                        alreadyAdded = true;
                                        break;
                                    }
                                }
                                if (!alreadyAdded)
                                {
                                    fields.Add(field);
                                    replys.Add(column["COLUMN_NAME"] + "\t" + column["DATA_TYPE"] + "\t" + column["TYPE_NAME"]);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A row that cannot be read shows a message box and is skipped; the
                            // remaining rows are still processed.
                            System.Windows.Forms.MessageBox.Show(e.Message);
                        }
                    }
                }
                m_Log.Write("GetSchema_Reply", replys);
            }
            return fields.ToArray();
        }
        /// <summary>
        /// Format a data value string for a ODBC command.
        /// </summary>
        /// <param name="dbFields">The field definitions from the ODBC table</param>
        /// <param name="dateFormat">The local date format.  If empty "Locale.FullDatetimePattern" is used</param>
        /// <param name="field">The name of the ODBC column to be updated</param>
        /// <param name="value">The value to be inserted in the column.  If this function returns successfully this value will be in culture invariant format.</param>
        /// <returns></returns>
        /// <exception cref="Exception">Value is invalid</exception>
        private string Format(IEnumerable<Field> dbFields, string dateFormat, string field, string value)
        {
            // Quoting is the default. A field not found in dbFields, or whose type is not a loaded
            // value type, is sent as a quoted string.
            bool quote = true;
            bool isUnicode = false;
            try
            {
                foreach (Field dbField in dbFields)
                {
                    // Field names match case-sensitively here, unlike the duplicate check in
                    // GetDataFields.
                    if (dbField.Name == field)
                    {
                        // Only value types are searched, so a byte-array column falls back to a
                        // quoted string.
                        foreach (DataType dataType in m_DataFieldTypes)
                        {
                            if (dataType.Name == dbField.DataTypeName)
                            {
                                quote = false;
                                switch (dataType.SystemType.ToString())
                                {
                                    case "System.Boolean":
                                        // "1", "true" and "yes" in any case become 1; every other
                                        // value, including an empty one, becomes 0.
                                        value = (0 == string.Compare("1", value, true)
                                            || 0 == string.Compare("true", value, true)
                                            || 0 == string.Compare("yes", value, true))
                                                    ? 1.ToString()
                                                    : 0.ToString();
                                        break;
                                    case "System.Byte":
                                        value = Convert.ToByte(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.DateTime":
                                        // A non-empty date is parsed with the given format,
                                        // written as year-month-day hour:minute:second with
                                        // invariant digits, and quoted. An empty date becomes an
                                        // unquoted SQL NULL.
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            DateTime parsedDate = Utilities.ToDate(dateFormat, value);
                                            // Insert the DateTime in canonical format
                                            value = parsedDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                                            quote = true;
                                        }
                                        else
                                            value = "NULL";
                                        break;
                                    case "System.Decimal":
                                        // Numbers are parsed with the current culture and
                                        // rewritten invariantly. Under a culture with a decimal
                                        // comma, "3,5" becomes 3.5. An empty string throws and is
                                        // reported below.
                                        value = Convert.ToDecimal(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.Double":
                                        value = Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.Int16":
                                        value = Convert.ToInt16(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.Int32":
                                        value = Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.Int64":
                                        value = Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.Single":
                                        // Single values go through the double conversion.
                                        value = Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.UInt16":
                                        value = Convert.ToUInt16(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.UInt32":
                                        value = Convert.ToUInt32(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.UInt64":
                                        value = Convert.ToUInt64(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    default:
                                        quote = true;
                                        // Text types are quoted, and varchar2, nvarchar and ntext
                                        // also get the N prefix, giving N'abc'.
                                        isUnicode = ("varchar2" == dataType.Name.ToLower() || "nvarchar" == dataType.Name.ToLower() || "ntext" == dataType.Name.ToLower());
                                        break;
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // A conversion failure is rethrown with the value and field name; it reaches
                // Update's caller and leaves m_Abort set.
                throw new Exception(string.Format("Unable to format value {0} of field {1}: {2}", value, field, e.Message));
            }
            if (quote)
                return (isUnicode ? "N" : "") + Escape(value);

            return value;
        }
        /// <summary>
        /// Doubles each single quote and wraps the text in quotes, so it's becomes 'it''s'.
        /// </summary>
        private static string Escape(string value)
        {
            value = value.Replace("'", "''");
            return "'" + value + "'";
        }
        /// <summary>
        /// Insert or update a record in the task file. This function may have to 
        /// make extra work if there are multiple values for one index entry.
        /// </summary>
        /// <param name="documentNumber">The document number.</param>
        /// <param name="table">The export's target table.</param>
        /// <param name="record">The export's target record.</param>
        /// <param name="recordKey">The document's index data key.</param>
        /// <param name="dbFields">The record type's fields from the data type schema.</param>
        /// <param name="upload">If true the the value file is an exported document to which a field value reference
        /// shall be assigned.  If false the file is the exported value and it shall be deleted after
        /// being uploaded as a value of a field.</param>
        /// <param name="field">If not null or empty the database field that receives the exported file name.</param>
        /// <param name="fileName">The temporary file that is deleted on close unless its command was stored.</param>
        /// <param name="fieldFileName">The full name of the exported file.</param>
        /// <param name="lines">The individual lines from a multiline index data value.  This parameter
        /// is only used if there is no export value.</param>
        /// <param name="multiCreateField">Index data values are stored as new records.  If there are more
        /// than one values the database field containing the value.</param>
        /// <param name="multiLineNumberField">Index data values are stored as new records.  If there are more
        /// than one line the database field containing the line number.</param>
        /// <param name="indexData">The index data to be updated.</param>
        /// <param name="dateFormat">The local date format.</param>
        /// <exception cref="Exception">Invalid table name or a value that cannot be formatted.</exception>
        public void Update(
            int documentNumber,
            ref TableName table,
            string record,
            string recordKey,
            Field[] dbFields,
            bool upload,
            string field,
            string fileName,
            string fieldFileName,
            string[] lines, // CreateMultiple
            string multiCreateField,
            string multiLineNumberField,
            IDictionary<string, string> indexData,
            string dateFormat)
        {
            // Marks the connector as aborted until a command is queued. Any exception below leaves
            // it set, so Close will write nothing.
            m_Abort = true;
            // Finds which SQL form of the table name works by trying each candidate in a query
            // that returns no rows. The first one that executes is stored in the ref table, so
            // later calls with the same table skip the probing.
            if (string.IsNullOrEmpty(table.SqlKey))
            {
                foreach (string sqlKey in table.SqlKeys())
                {
                    try
                    {
                        string sql = string.Format("SELECT * FROM {0} WHERE 0=1", sqlKey);
                        using (OdbcCommand odbcCmd = new OdbcCommand(sql, m_Connection))
                        {
                            odbcCmd.CommandTimeout = m_Timeout;

                            using (OdbcDataReader reader = odbcCmd.ExecuteReader())
                            {
                                table.SqlKey = sqlKey;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                // No candidate executed, so the document fails.
                if (string.IsNullOrEmpty(table.SqlKey))
                    throw new Exception(string.Format("Document {0}: Invalid table name {1}.", documentNumber, table.Key));
            }

            // Without a record key column, each line becomes its own INSERT with no UPDATE, so
            // Close always inserts these rows.
            if (string.IsNullOrEmpty(record)) // Create multiple
            {
                // An empty lines array queues nothing.
                for (int i = 0; i < lines.Length; i++)
                {
                    string fields = string.Empty;
                    string values = string.Empty;
                    // When upload is true, only the index data is written.
                    if (!upload)
                    {
                        if (!string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(fieldFileName))
                        {
                            fields += ", " + field;
                            values += ", " + Escape(fieldFileName);
                        }

                        if (!string.IsNullOrEmpty(multiCreateField))
                        {
                            string mcValue = Format(dbFields, dateFormat, multiCreateField, lines[i]);
                            fields += ", " + multiCreateField;
                            values += ", " + mcValue;

                            // Line numbers are 1-based. For lines "a" and "b" with an integer
                            // line-number column, the rows get "a" with 1 and "b" with 2.
                            if (!string.IsNullOrEmpty(multiLineNumberField))
                            {
                                string mlnValue = Format(dbFields, dateFormat, multiLineNumberField, Convert.ToString(i + 1));
                                fields += ", " + multiLineNumberField;
                                values += ", " + mlnValue;
                            }
                        }
                    }
                    foreach (KeyValuePair<string, string> pair in indexData)
                    {
                        string value = Format(dbFields, dateFormat, pair.Key, pair.Value);
                        fields += ", " + pair.Key;
                        values += ", " + value;
                    }
                    // Each part was prefixed with ", ", so the first two characters are dropped.
                    if (!string.IsNullOrEmpty(fields))
                    {
                        fields = fields.Substring(2);
                        values = values.Substring(2);
                    }
                    string insert = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table.SqlKey, fields, values);
                    m_Commands.Add(new OdbcCommandStr(documentNumber, recordKey, upload, fileName, string.Empty, insert));
                }
                m_Abort = false;
            }
            else
            {
                string sets = string.Empty;
                string fields = string.Empty;
                string values = string.Empty;
                // If the record is not an autonumber, the it must be added to the insert command
                bool freeInsertId = true;
                // The key column is left out of the INSERT when dbFields lists it with type
                // counter, so that the database assigns the key.
                foreach (Field f in dbFields)
                {
                    if (0 == string.Compare(f.DataTypeName, "counter", StringComparison.CurrentCultureIgnoreCase)
                        && f.Name == record)
                    {
                        freeInsertId = false;
                        break;
                    }
                }
                if (freeInsertId)
                {
                    fields += ", " + record;
                    values += ", " + Format(dbFields, dateFormat, record, recordKey);
                }
                // With upload false, the file-name column is both set by the UPDATE and filled by
                // the INSERT.
                if (!upload)
                {
                    if (!string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(fieldFileName))
                    {
                        sets += ", " + field + " = " + Escape(fieldFileName);
                        fields += ", " + field;
                        values += ", " + Escape(fieldFileName);
                    }
                }

                // Each index value is formatted once and used in both the SET list and the INSERT
                // lists.
                foreach (KeyValuePair<string, string> pair in indexData)
                {
                    string value = Format(dbFields, dateFormat, pair.Key, pair.Value);
                    sets += ", " + pair.Key + " = " + value;
                    fields += ", " + pair.Key;
                    values += ", " + value;
                }
                if (!string.IsNullOrEmpty(sets))
                {
                    sets = sets.Substring(2);
                }
                else
                {
                    // nothing to set: the update only looks for the record
                    sets = record + " = " + record;
                }
                // Padding keeps Substring valid on an empty list: "" becomes "", while ", a"
                // becomes "a  " with trailing spaces.
                fields = (fields + "  ").Substring(2);
                values = (values + "  ").Substring(2);
                m_Abort = false;
                // With an empty key there is no UPDATE, so Close goes straight to the INSERT.
                // Otherwise the key is formatted for the record column's type.
                string cmdUpdate = string.IsNullOrEmpty (recordKey) ? "" :
                                    string.Format("UPDATE {0} SET {3} WHERE {1} = {2}",
                                     table.SqlKey, record, Format(dbFields, dateFormat, record, recordKey), sets);
                string cmdCreate = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table.SqlKey, fields, values);
                // The pair runs only in Close, which deletes fileName unless the command is
                // stored.
                m_Commands.Add(new OdbcCommandStr(documentNumber, recordKey, upload, fileName, cmdUpdate, cmdCreate));
            }
            if (m_Abort)
                throw new Exception(string.Format("Document {0}: Multiple records match key {1}.", documentNumber, recordKey));
        }
        #endregion
    }
}
