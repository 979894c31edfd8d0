/*
 * Wraps an exporter so it can be set up with data about the current batch and listed in sorted
 * order. The constructor reads the batch named in the incoming release data from the job, keeps
 * all its documents, and builds a separate, smaller release-data dictionary. Setup then passes
 * that dictionary to the wrapped exporter, together with the documents when the exporter supports
 * the extended interface. The identity and settings members forward unchanged, and ToString and
 * CompareTo order wrappers by a short display label.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GALRANIA.Common
{
    internal class FileType : Kofax.Eclipse.Base.IExporter, IComparable
    {
        #region Private members

        /// <summary>
        /// Every identity and settings member forwards to this exporter.
        /// </summary>
        private readonly Kofax.Eclipse.Base.IExporter m_Exporter;
        /// <summary>
        /// Filled only by the constructor and handed over by Setup; it is not the dictionary the
        /// caller passed in.
        /// </summary>
        private readonly IDictionary<string, string> m_ReleaseData;
        private readonly List<Kofax.Eclipse.Base.IDocument> m_Documents;
        #endregion

        #region Internals
        /// <summary>
        /// CurrentDocumentNumber and CurrentPageNumber are carried over under new keys, and only
        /// when the named batch exists and has at least one document. Otherwise both the dictionary
        /// and the document list stay empty.
        /// </summary>
        internal FileType(Kofax.Eclipse.Base.IExporter exporter, Kofax.Eclipse.Base.IJob job, IDictionary<string, string> releaseData)
        {
            m_Exporter = exporter;
            m_ReleaseData = new Dictionary<string, string>();
            m_Documents = new List<Kofax.Eclipse.Base.IDocument>();
            // Add the current batch name and page numbers
            if (releaseData.ContainsKey("CurrentBatchName"))
            {
                Kofax.Eclipse.Base.IBatch batch = job.GetBatch(releaseData["CurrentBatchName"]);
                if (null != batch && 0 < batch.DocumentCount)
                {
                    // Batch documents are numbered from 1 to DocumentCount inclusive.
                    for (int documentNumber = 1; documentNumber <= batch.DocumentCount; documentNumber++)
                        m_Documents.Add(batch.GetDocument(documentNumber));

                    m_ReleaseData.Add("document_name_format", "Document {0}");
                    if (releaseData.ContainsKey("CurrentDocumentNumber"))
                        m_ReleaseData.Add("current_document_number", releaseData["CurrentDocumentNumber"]);
                    if (releaseData.ContainsKey("CurrentPageNumber"))
                        m_ReleaseData.Add("current_page_number", releaseData["CurrentPageNumber"]);
                }
            }
        }
        /// <summary>
        /// Must run after construction, since it hands over the dictionary and list the constructor
        /// filled. Exporters without IExporterEx get only the dictionary.
        /// </summary>
        internal void Setup()
        {
            Kofax.Eclipse.Base.IExporterEx exporterEx = m_Exporter as Kofax.Eclipse.Base.IExporterEx;
            if (null == exporterEx)
                this.m_Exporter.Setup(m_ReleaseData);
            else
                exporterEx.Setup(m_ReleaseData, this.m_Documents);
        }
        #endregion

        #region IExporter Members

        public Guid Id
        {
            get { return m_Exporter.Id; }
        }

        public string Name
        {
            get { return m_Exporter.Name; }
        }

        public string Description
        {
            get { return m_Exporter.Description; }
        }

        public string DefaultExtension
        {
            get { return m_Exporter.DefaultExtension; }
        }

        public bool IsCustomizable
        {
            get { return m_Exporter.IsCustomizable; }
        }

        public void DeserializeSettings(Stream input)
        {
            m_Exporter.DeserializeSettings(input);
        }

        public void SerializeSettings(Stream output)
        {
            m_Exporter.SerializeSettings(output);
        }

        public void Setup(IDictionary<string, string> releaseData)
        {
            m_Exporter.Setup(releaseData);
        }

        #endregion

        #region IExporterEx Members

        /// <summary>
        /// Casts the wrapped exporter, so it needs one that implements IExporterEx.
        /// </summary>
        public void Setup(IDictionary<string, string> releaseData, List<Kofax.Eclipse.Base.IDocument> documents)
        {
            (m_Exporter as Kofax.Eclipse.Base.IExporterEx).Setup(releaseData, documents);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The label is the first word of Description followed by Name. For Description "Tagged
        /// image file" and Name "TIFF" the result is "Tagged - TIFF"; a Description without spaces
        /// is used whole.
        /// </summary>
        public override string ToString()
        {
            int spaceIndex = this.Description.IndexOf(' ');
            return string.Format("{0} - {1}", spaceIndex < 0 ? this.Description : this.Description.Substring(0, spaceIndex), this.Name);
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Ordering is a string comparison of both objects' ToString results, so lists of wrappers
        /// sort by the label above.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.ToString().CompareTo(obj.ToString());
        }

        #endregion
    }
}
