/*
 * Bundles one document's deferred database write: its identity, the image-upload choice and file,
 * and the prepared update and insert texts. Only FileName stays writable after construction.
 */
namespace TorteNor.Db.Odbc
{
    /// <summary>
    /// The pending update and insert commands of a document, run on close.
    /// </summary>
    internal class OdbcCommandStr
    {
        internal readonly int DocumentNumber;
        internal readonly string Key;
        internal readonly bool Upload;
        internal string FileName;
        internal readonly string CmdUpdate;
        internal readonly string CmdCreate;

        internal OdbcCommandStr(int documentNumber, string recordKey, bool upload, string fileName, string cmdUpdate, string cmdCreate)
        {
            DocumentNumber = documentNumber;
            Key = recordKey;
            Upload = upload;
            FileName = fileName;
            CmdUpdate = cmdUpdate;
            CmdCreate = cmdCreate;
        }
    }
}
