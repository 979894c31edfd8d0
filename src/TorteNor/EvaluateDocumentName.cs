/*
 * Evaluates the document file name pattern. A fixed list of options describes each field the user
 * can insert, and OptionValue turns a field's tag into its text for the document being exported.
 * Evaluate first stores the batch, document, time, input file and index field values in the
 * instance and then evaluates the normalized pattern, so each call must bring every value of the
 * current document. The shared Instance is built on first use. A derived class, such as the Access
 * link name, puts its own options ahead of the common ones through the protected constructor and
 * answers its own tags before falling back here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GALRANIA.Common;

namespace TorteNor
{
    /// <summary>
    /// The "Document file name" pattern: a file path relative to the export folder.
    /// </summary>
    internal class EvaluateDocumentName : EvaluateText
    {
        #region instance
        private static EvaluateDocumentName m_Instance;
        /// <summary>
        /// Options are made only for Index Field 1 to 20. OptionValue itself accepts any positive
        /// number in an index tag and passes it to GetValue.
        /// </summary>
        private const int IndexFieldCount = 20;
        private readonly EvaluateOption[] m_EvaluateOptions;
        private string m_BatchName = string.Empty;
        private DateTime m_ExportStart;
        private int m_DocumentNumber;
        private int m_PageCount;
        private DateTime m_Now;
        private IList<string> m_IndexFieldValues;
        private string m_InputFileName = string.Empty;
        #endregion

        protected EvaluateDocumentName(params EvaluateOption[] firstOptions)
        {
            // The resulting option order is: Clear, an empty entry, the caller's options, the
            // fixed fields, and then the 20 index fields.
            List<EvaluateOption> options = new List<EvaluateOption>
            {
                new EvaluateOption(string.Empty, string.Empty, "Clear", string.Empty, string.Empty, string.Empty, true),
                new EvaluateOption(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty),
            };
            options.AddRange(firstOptions);
            // The folder separator entry has \ where the others have their {...} text, and an
            // empty tag. OptionValue has no case for an empty tag and returns null for it.
            options.AddRange(new EvaluateOption[]
            {
                new EvaluateOption(string.Empty, string.Empty, "Batch name", "{Batch Name}", "The name of the batch.", "<BatchName>", true),
                new EvaluateOption(string.Empty, string.Empty, "Document number", "{Document Number}", "The number of the document in the batch.", "<DocumentNumber>", true),
                new EvaluateOption(string.Empty, string.Empty, "Page count", "{Page Count}", "The number of pages of the document.", "<PageCount>", true),
                new EvaluateOption(string.Empty, string.Empty, "Input file name", "{Input File Name}", "The name of the document's imported file, without extension.", "<InputFileName>", true),
                new EvaluateOption("Export start", string.Empty, "Date (YYYYMMDD)", "{Export Start Date}", "The date when the export started.", "<ExportStartDate>", true),
                new EvaluateOption("Export start", string.Empty, "Time (HHMMSS)", "{Export Start Time}", "The time when the export started.", "<ExportStartTime>", true),
                new EvaluateOption("Current", string.Empty, "Date (YYYYMMDD)", "{Date}", "The date when the document is exported.", "<Date>", true),
                new EvaluateOption("Current", string.Empty, "Time (HHMMSS)", "{Time}", "The time when the document is exported.", "<Time>", true),
                new EvaluateOption(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty),
                new EvaluateOption(string.Empty, string.Empty, @"\ - Folder separator", @"\", "Separates a sub-folder from the name that follows.", string.Empty, true),
                new EvaluateOption(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty),
            });
            for (int number = 1; number <= IndexFieldCount; ++number)
            {
                options.Add(new EvaluateOption("Index fields", string.Empty, "Index field " + number, "{Index Field " + number + "}", "The value of the index field.", "<IndexValue" + number + ">", true));
            }
            m_EvaluateOptions = options.ToArray();
        }

        #region override
        internal override string Label()
        {
            return "Document Name";
        }

        internal override EvaluateOption[] Options()
        {
            return m_EvaluateOptions;
        }

        // the system's own path separator: sub-folders work both on Windows and under Mono on Linux
        internal override Syntax SyntaxCheck()
        {
            return ('\\' == Path.DirectorySeparatorChar) ? Syntax.WindowsPath : Syntax.UnixPath;
        }

        internal override string OptionValue(string tag, bool allowAllFields)
        {
            switch (tag)
            {
                case "<BatchName>":
                    return m_BatchName;
                case "<DocumentNumber>":
                    return m_DocumentNumber.ToString(CultureInfo.InvariantCulture);
                case "<PageCount>":
                    return m_PageCount.ToString(CultureInfo.InvariantCulture);
                case "<InputFileName>":
                    // Only the name part is returned: on Windows, in\scan.tif gives scan, and a
                    // null name gives null.
                    return Path.GetFileNameWithoutExtension(m_InputFileName);
                case "<ExportStartDate>":
                    // The invariant culture keeps the digits and calendar independent of the
                    // user's regional settings. HH uses the 24-hour clock, so a start at 2 pm
                    // gives a time beginning with 14.
                    return m_ExportStart.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                case "<ExportStartTime>":
                    return m_ExportStart.ToString("HHmmss", CultureInfo.InvariantCulture);
                case "<Date>":
                    return m_Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                case "<Time>":
                    return m_Now.ToString("HHmmss", CultureInfo.InvariantCulture);
            }
            int number;
            // Subtracting 12 removes the 11 characters of <IndexValue and the closing >, so
            // <IndexValue7> gives 7. NumberStyles.None rejects signs and spaces, and number 0 is
            // refused.
            if (tag.StartsWith("<IndexValue") && int.TryParse(tag.Substring(11, tag.Length - 12), NumberStyles.None, CultureInfo.InvariantCulture, out number) && (0 < number))
            {
                // The 1-based field number becomes a 0-based list index, so <IndexValue1> reads
                // entry 0. allowAllFields is passed on unchanged.
                return GetValue(m_IndexFieldValues, number - 1, allowAllFields);
            }
            return null;
        }
        #endregion

        #region singleton
        /// <summary>
        /// There is one instance, built on first use. Evaluate overwrites its fields, so two
        /// evaluations on it must not overlap.
        /// </summary>
        internal static EvaluateDocumentName Instance
        {
            get { return m_Instance ?? (m_Instance = new EvaluateDocumentName()); }
        }
        #endregion

        /// <param name="text">The normalized pattern.</param>
        /// <returns>The document's file name without extension.</returns>
        internal string Evaluate(string text, string batchName, DateTime exportStart, int documentNumber, int pageCount, DateTime now, IList<string> indexFieldValues, string inputFileName)
        {
            // Nothing is reset before these fields are stored, so every value stays set until the
            // next call replaces it.
            m_BatchName = batchName;
            m_ExportStart = exportStart;
            m_DocumentNumber = documentNumber;
            m_PageCount = pageCount;
            m_Now = now;
            m_IndexFieldValues = indexFieldValues;
            m_InputFileName = inputFileName;
            return Evaluate(text);
        }
    }
}
