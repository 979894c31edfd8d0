/*
 * Declares a database connector's operations: checking and closing its connection, listing tables
 * and their data or image fields, and writing a document's record.
 */
using System.Collections.Generic;

namespace TorteNor.Db
{
    internal interface IDbConnector
    {
        bool Connected { get; }
        void Close();
        TableName[] GetTables();
        Field[] GetDataFields(TableName tableName);
        Field[] GetImageFields(TableName tableName);
        /// <summary>
        /// The table is passed by ref, so an implementation may replace the caller's TableName.
        /// </summary>
        void Update(int documentNumber, ref TableName table, string record, string recordKey,
            Field[] dbFields, bool upload, string field, string fileName, string fieldFileName, string[] lines,
            string multiCreateField, string multiLineNumberField, IDictionary<string, string> indexData, string dateFormat);
    }
}
