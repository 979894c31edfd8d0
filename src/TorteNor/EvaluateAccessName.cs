/*
 * Works out the user-defined text of an Access hyperlink, offering every document-name field plus
 * two more: the export folder and the file extension. Evaluate stores those two values in the
 * shared instance and then hands the remaining values to the document-name Evaluate. OptionValue
 * answers the two extra tags from the stored values and passes every other tag to the
 * document-name lookup.
 */
using System;
using System.Collections.Generic;
using GALRANIA.Common;

namespace TorteNor
{
    /// <summary>
    /// The user defined text of an Access hyperlink: the document name's values, the export folder and the extension.
    /// </summary>
    internal class EvaluateAccessName : EvaluateDocumentName
    {
        #region instance
        private static EvaluateAccessName m_Instance;
        private string m_ExportFolder = string.Empty;
        private string m_Extension = string.Empty;
        #endregion

        /// <summary>
        /// The base constructor places these two options after its Clear entry and the empty entry
        /// that follows it, ahead of the batch name.
        /// </summary>
        private EvaluateAccessName()
            : base(new EvaluateOption(string.Empty, string.Empty, "Export folder", "{Export Folder}", "The export folder.", "<ExportFolder>", true),
                new EvaluateOption(string.Empty, string.Empty, "File extension", "{Extension}", "The extension of the exported file, with its dot.", "<Extension>", true))
        {
        }

        #region override
        internal override string Label()
        {
            return "Access Link Name";
        }

        internal override Syntax SyntaxCheck()
        {
            // The text is checked as plain text, not with the Windows or Unix path check that the
            // document name uses.
            return Syntax.Text;
        }

        internal override string OptionValue(string tag, bool allowAllFields)
        {
            switch (tag)
            {
                case "<ExportFolder>":
                    return m_ExportFolder;
                case "<Extension>":
                    return m_Extension;
            }
            return base.OptionValue(tag, allowAllFields);
        }
        #endregion

        #region singleton
        internal static new EvaluateAccessName Instance
        {
            get { return m_Instance ?? (m_Instance = new EvaluateAccessName()); }
        }
        #endregion

        internal string Evaluate(string text, string exportFolder, string batchName, DateTime exportStart, int documentNumber, int pageCount, DateTime now, IList<string> indexFieldValues, string inputFileName, string extension)
        {
            // These are set before the base Evaluate stores the other values and evaluates the
            // text. The shared instance keeps them afterwards until the next call.
            m_ExportFolder = exportFolder;
            m_Extension = extension;
            return Evaluate(text, batchName, exportStart, documentNumber, pageCount, now, indexFieldValues, inputFileName);
        }
    }
}
