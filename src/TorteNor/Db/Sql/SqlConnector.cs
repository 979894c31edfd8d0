using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using GALRANIA.Common;
using TorteNor.Db.Odbc;

namespace TorteNor.Db.Sql
{
    /// <summary>
    /// Update only queues commands; they run in queue order when Close is called.
    /// </summary>
    internal class SqlConnector : IDbConnector
    {
        #region Private members

        private const string ImageParameter = "@Image";
        private readonly Log m_Log;
        private bool m_Connected;
        private readonly SqlConnection m_Connection;
        private readonly int m_Timeout;
        private readonly List<OdbcCommandStr> m_Commands;
        private bool m_Abort;
        private DataType[] m_DataFieldTypes;
        private DataType[] m_ImageFieldTypes;
        #endregion

        #region Internals

        public bool Connected
        {
            get { return m_Connected; }
        }
        /// <summary>
        /// The timeout applies both to connecting and to every command. The log records server,
        /// database and user, not the password.
        /// </summary>
        internal SqlConnector(string logDirectory, string connectString, int timeout)
        {
            if (string.IsNullOrEmpty(connectString))
                throw new Exception("No SQL connect string defined in the export setup dialog box.");

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectString);
            builder.ConnectTimeout = timeout;
            m_Log = new Log(logDirectory);
            m_Log.Write("Connect", builder.DataSource + "\r\n" + builder.InitialCatalog + "\r\n" + builder.UserID);
            m_Connection = new SqlConnection(builder.ConnectionString);
            m_Timeout = timeout;
            m_Connection.Open();
            if (ConnectionState.Open != m_Connection.State)
                throw new Exception(string.Format("Unable to connect to {0}", builder.DataSource));
            m_Connected = true;
            m_Commands = new List<OdbcCommandStr>();
            try
            {
                LoadDataTypes();
            }
            catch
            {
                // If the data types cannot be loaded, the open connection is closed before the
                // error is passed on.
                m_Connection.Close();
                throw;
            }
        }
        public void Close()
        {
            if (m_Connected)
            {
                string sqlCmd = string.Empty;
                try
                {
                    // m_Abort is still true when the last Update threw before queuing its command.
                    // The queue is then not run, and the finally block deletes the files of every
                    // queued command.
                    if (!m_Abort)
                    {
                        if (m_Log.Enabled)
                        {
                            List<string> lines = new List<string>();
                            lines.Add(m_Commands.Count.ToString());
                            foreach (OdbcCommandStr command in m_Commands)
                            {
                                lines.Add(command.CmdUpdate);
                                lines.Add(command.CmdCreate);
                            }
                            m_Log.Write("Pending commands", lines);
                        }
                        foreach (OdbcCommandStr command in m_Commands)
                        {
                            // r stays 0 when there is no update command, so the record is inserted
                            // directly.
                            int r = 0;
                            // Run update
                            if (!string.IsNullOrEmpty(command.CmdUpdate))
                            {
                                sqlCmd = command.CmdUpdate;
                                r = Execute("Update", command, command.CmdUpdate);
                            }
                            // If update has no effect, try inserting
                            if (0 == r)
                            {
                                // The insert must affect exactly one row, otherwise the whole
                                // Close fails.
                                sqlCmd = command.CmdCreate;
                                if (1 != Execute("Create", command, command.CmdCreate))
                                    throw new Exception(string.Format("Document {0}: Cannot create record with key {1}.", command.DocumentNumber, command.Key));
                            }
                            // The record was stored, so the file is not deleted
                            command.FileName = string.Empty;
                        }
                    }
                }
                catch (Exception e)
                {
                    // The message carries the SQL text that failed. sqlCmd is empty if the failure
                    // came before any command.
                    throw new Exception(e.Message + "\n" + sqlCmd);
                }
                finally
                {
                    // Delete the extra temporary files that were not deleted, because ExportImage failed
                    foreach (OdbcCommandStr command in m_Commands)
                    {
                        if (!string.IsNullOrEmpty(command.FileName))
                            Utilities.DeleteFile(command.FileName);
                    }
                    m_Connection.Close();
                    m_Connected = false;
                }
            }
        }
        /// <summary>
        /// Run a pending command; an uploaded file goes into the command as its binary image parameter.
        /// </summary>
        private int Execute(string title, OdbcCommandStr command, string sql)
        {
            m_Log.Write(title, sql + ", timeout " + m_Timeout);
            using (SqlCommand sqlCommand = new SqlCommand(sql, m_Connection))
            {
                sqlCommand.CommandTimeout = m_Timeout;
                // The file is read only now, so it must still exist when Close runs. Size -1 makes
                // the parameter varbinary(max).
                if (command.Upload && !string.IsNullOrEmpty(command.FileName))
                    sqlCommand.Parameters.Add(ImageParameter, SqlDbType.VarBinary, -1).Value = File.ReadAllBytes(command.FileName);
                int r = sqlCommand.ExecuteNonQuery();
                m_Log.Write(title + "_Reply", r.ToString());
                return r;
            }
        }
        /// <summary>
        /// Sorts the server's data types into scalar types, usable as data fields, and byte arrays,
        /// usable as image fields; any other type is left out. Names are lowercased to match the
        /// column types read in GetDataFields.
        /// </summary>
        internal void LoadDataTypes()
        {
            List<DataType> dataFieldTypes = new List<DataType>();
            List<DataType> imageFieldTypes = new List<DataType>();
            m_Log.Write("GetSchema DataType", "DataTypes");
            List<string> replys = new List<string>();
            using (DataTable dataTypes = m_Connection.GetSchema(System.Data.Common.DbMetaDataCollectionNames.DataTypes))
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
                        // A missing or non-numeric ColumnSize leaves 0.
                        columnSize = Convert.ToInt64(dataType["ColumnSize"].ToString());
                    }
                    catch (Exception)
                    { }
                    try
                    {
                        typeName = (dataType["TypeName"] as string).ToLower();
                        dataTypeName = dataType["DataType"] as string;
                        // Get system type with the same name
                        Type t = Type.GetType(dataTypeName);
                        systemType = t.ToString();
                        DataType dbType = new DataType(typeName, columnSize, t);
                        switch (systemType)
                        {
                            case "System.String":
                            case "System.DateTime":
                            case "System.Boolean":
                            case "System.Byte":
                            case "System.SByte":
                            case "System.Decimal":
                            case "System.Int16":
                            case "System.Int32":
                            case "System.Int64":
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
                        m_Log.Write("GetSchema_Error_" + (r + 1), typeName + "\r\n" + columnSize + "\r\n" + dataTypeName + "\r\n" + systemType + "\r\n" + e.Message + "\r\n" + e.StackTrace);
                    }
                    r++;
                }
            }
            m_Log.Write("GetSchema_Reply", replys);
            m_DataFieldTypes = dataFieldTypes.ToArray();
            m_ImageFieldTypes = imageFieldTypes.ToArray();
        }
        public TableName[] GetTables()
        {
            List<TableName> tableNames = new List<TableName>();
            m_Log.Write("GetSchema Tables", SqlClientMetaDataCollectionNames.Tables);
            List<string> replys = new List<string>();
            using (DataTable tables = m_Connection.GetSchema(SqlClientMetaDataCollectionNames.Tables))
            {
                replys.Add(tables.Rows.Count.ToString());
                foreach (DataRow row in tables.Rows)
                {
                    tableNames.Add(new TableName(row["TABLE_NAME"].ToString()));
                    replys.Add(row["TABLE_NAME"].ToString());
                }
            }
            m_Log.Write("GetSchema_Reply", replys);
            return tableNames.ToArray();
        }
        public Field[] GetDataFields(TableName tableName)
        {
            return GetDataFields(m_DataFieldTypes, tableName);
        }
        public Field[] GetImageFields(TableName tableName)
        {
            return GetDataFields(m_ImageFieldTypes, tableName);
        }
        private Field[] GetDataFields(DataType[] dataTypes, TableName tableName)
        {
            List<Field> fields = new List<Field>();
            // An empty table name returns no fields without querying.
            if (!string.IsNullOrEmpty(tableName.Name))
            {
                m_Log.Write("GetSchema Columns", tableName.Key);
                List<string> replys = new List<string>();
                // The restrictions are catalog, owner, table and column, so columns of every
                // schema holding a table with this name are read.
                using (DataTable columns = m_Connection.GetSchema(SqlClientMetaDataCollectionNames.Columns, new string[] { null, null, tableName.Key, null }))
                {
                    replys.Add(columns.Rows.Count.ToString());
                    foreach (DataRow column in columns.Rows)
                    {
                        Field field = new Field(column["COLUMN_NAME"].ToString(), column["DATA_TYPE"].ToString().ToLower());
                        // Only columns of a known type are kept. A name repeated with different
                        // case, or in another schema, keeps its first occurrence.
                        if (Array.Exists(dataTypes, dataType => dataType.Name == field.DataTypeName)
                            && !fields.Exists(f => 0 == string.Compare(f.Name, field.Name, true)))
                        {
                            fields.Add(field);
                            replys.Add(column["COLUMN_NAME"] + "\t" + column["DATA_TYPE"]);
                        }
                    }
                }
                m_Log.Write("GetSchema_Reply", replys);
            }
            return fields.ToArray();
        }
        /// <summary>
        /// Format a data value string for a SQL command.
        /// </summary>
        /// <param name="dbFields">The field definitions from the SQL table</param>
        /// <param name="dateFormat">The local date format.  If empty "Locale.FullDatetimePattern" is used</param>
        /// <param name="field">The name of the SQL column to be updated</param>
        /// <param name="value">The value to be inserted in the column.</param>
        /// <returns>The value in culture invariant format, quoted unless numeric</returns>
        /// <exception cref="Exception">Value is invalid</exception>
        private string Format(IEnumerable<Field> dbFields, string dateFormat, string field, string value)
        {
            // Only a field found by exact name, with a type from m_DataFieldTypes, is converted;
            // anything else is quoted as text.
            bool quote = true;
            bool isUnicode = false;
            try
            {
                foreach (Field dbField in dbFields)
                {
                    if (dbField.Name == field)
                    {
                        foreach (DataType dataType in m_DataFieldTypes)
                        {
                            if (dataType.Name == dbField.DataTypeName)
                            {
                                quote = false;
                                // Numbers are parsed with the current culture and written
                                // invariant and unquoted, so "1,5" in a comma-decimal culture
                                // becomes 1.5. An empty numeric value fails to convert and ends in
                                // the exception below.
                                switch (dataType.SystemType.ToString())
                                {
                                    case "System.Boolean":
                                        // "1", "true" and "yes" in any case give 1; anything else,
                                        // including empty, gives 0.
                                        value = (0 == string.Compare("1", value, true)
                                            || 0 == string.Compare("true", value, true)
                                            || 0 == string.Compare("yes", value, true))
                                                    ? 1.ToString()
                                                    : 0.ToString();
                                        break;
                                    case "System.Byte":
                                    case "System.SByte":
                                        // Both byte types go through Convert.ToByte, so only 0 to
                                        // 255 is accepted.
                                        value = Convert.ToByte(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.DateTime":
                                        // An empty date becomes an unquoted NULL.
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
                                        value = Convert.ToDecimal(value).ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case "System.Double":
                                    case "System.Single":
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
                                    default:
                                        quote = true;
                                        // The N prefix keeps non-ASCII characters for the Unicode
                                        // column types.
                                        isUnicode = ("nvarchar" == dataType.Name || "nchar" == dataType.Name || "ntext" == dataType.Name);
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
                throw new Exception(string.Format("Unable to format value {0} of field {1}: {2}", value, field, e.Message));
            }
            if (quote)
                return (isUnicode ? "N" : "") + Escape(value);

            return value;
        }
        /// <summary>
        /// Doubles single quotes: O'Neil becomes 'O''Neil'.
        /// </summary>
        private static string Escape(string value)
        {
            value = value.Replace("'", "''");
            return "'" + value + "'";
        }
        /// <summary>
        /// Insert or update a record in the table, as OdbcConnector.Update does; if upload is true the file
        /// (fileName) goes into the image field (field) as a binary parameter of the commands.
        /// </summary>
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
            // Stays true until the command is queued, so a throw part way leaves it set and Close
            // skips the queue.
            m_Abort = true;
            // The SQL name is resolved once per table. Each candidate is probed with a query that
            // returns no rows; the first that runs is kept, and the ref parameter carries it to
            // later calls.
            if (string.IsNullOrEmpty(table.SqlKey))
            {
                foreach (string sqlKey in table.SqlKeys())
                {
                    try
                    {
                        string sql = string.Format("SELECT * FROM {0} WHERE 0=1", sqlKey);
                        using (SqlCommand sqlCommand = new SqlCommand(sql, m_Connection))
                        {
                            sqlCommand.CommandTimeout = m_Timeout;

                            using (SqlDataReader reader = sqlCommand.ExecuteReader())
                            {
                                table.SqlKey = sqlKey;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                if (string.IsNullOrEmpty(table.SqlKey))
                    throw new Exception(string.Format("Document {0}: Invalid table name {1}.", documentNumber, table.Key));
            }
            // The image goes in as the @Image parameter, filled from the file when the command
            // runs.
            bool image = upload && !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(fileName);

            // Without a record column, one INSERT is queued per line, each carrying the same file.
            // An empty lines array queues nothing.
            if (string.IsNullOrEmpty(record)) // Create multiple
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string fields = string.Empty;
                    string values = string.Empty;
                    if (image)
                    {
                        fields += ", " + field;
                        values += ", " + ImageParameter;
                    }
                    // The file name column and the per-line fields are written only when not
                    // uploading.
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

                            if (!string.IsNullOrEmpty(multiLineNumberField))
                            {
                                // Line numbers start at 1.
                                string mlnValue = Format(dbFields, dateFormat, multiLineNumberField, Convert.ToString(i + 1));
                                fields += ", " + multiLineNumberField;
                                values += ", " + mlnValue;
                            }
                        }
                    }
                    // Every index field becomes a column, formatted for its column type.
                    foreach (KeyValuePair<string, string> pair in indexData)
                    {
                        string value = Format(dbFields, dateFormat, pair.Key, pair.Value);
                        fields += ", " + pair.Key;
                        values += ", " + value;
                    }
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
                // The key column is always part of the insert.
                string fields = ", " + record;
                string values = ", " + Format(dbFields, dateFormat, record, recordKey);
                if (image)
                {
                    sets += ", " + field + " = " + ImageParameter;
                    fields += ", " + field;
                    values += ", " + ImageParameter;
                }
                if (!upload)
                {
                    if (!string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(fieldFileName))
                    {
                        sets += ", " + field + " = " + Escape(fieldFileName);
                        fields += ", " + field;
                        values += ", " + Escape(fieldFileName);
                    }
                }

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
                m_Abort = false;
                // Without a key no update is built, so Close inserts directly. The WHERE value is
                // formatted for the key column's type.
                string cmdUpdate = string.IsNullOrEmpty(recordKey) ? "" :
                                    string.Format("UPDATE {0} SET {3} WHERE {1} = {2}",
                                     table.SqlKey, record, Format(dbFields, dateFormat, record, recordKey), sets);
                string cmdCreate = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table.SqlKey, fields.Substring(2), values.Substring(2));
                // Both commands are queued; Close tries the update first and falls back to the
                // insert.
                m_Commands.Add(new OdbcCommandStr(documentNumber, recordKey, upload, fileName, cmdUpdate, cmdCreate));
            }
        }
        #endregion
    }
}
