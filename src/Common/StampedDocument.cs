/*
 * Builds a copy of a document whose pages point at stamped image files instead of the originals.
 * The constructor loads each original page image, stamps its bitmap, saves it as a new TIFF in the
 * shared temporary directory and records it as a Page. Page queries read that list, while the
 * number, creation time and index data are read from the original document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Kofax.Eclipse.Base;

namespace GALRANIA.Common
{
    /// <summary>
    /// A document where the image file of each page is replaced by a stamped image file.
    /// </summary>
    internal class StampedDocument : Kofax.Eclipse.Base.IDocument
    {
        #region Private members

        /// <summary>
        /// Source of every document-level member except the page count and pages.
        /// </summary>
        private readonly IDocument m_Document;
        /// <summary>
        /// Stamped pages in original order; position i holds page number i+1.
        /// </summary>
        private readonly List<Page> m_Page;
        #endregion

        #region Internals
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">The original document.</param>
        internal StampedDocument(IDocument document)
        {
            m_Document = document;
            m_Page = new List<Page>();
            // Stamp the pages
            for (int index = 1; index <= document.PageCount; index++)
            {
                IPage page = document.GetPage(index);
                // Each file name comes from TempDirectory's short path and its shared counter.
                string fileName = TempDirectory.NewShortFileName(".tif");
                Tiff tiff = new Tiff(page.OutputFileName);
                tiff.Bitmap = BitmapExt.Stamp(tiff.Bitmap);
                tiff.Save(fileName);
                // Releases the bitmap once it is saved, before moving to the next page.
                tiff.DisposeBitmap();
                m_Page.Add(new Page(page.Number, page.SheetNumber, page.CreationDateTime, fileName, PageProperties(page)));
            }
            // Overwrites each page number with its position, so Number matches the index GetPage
            // expects even if the originals were not numbered 1 to n.
            for (int index = 1; index <= this.m_Page.Count; index++)
                this.m_Page[index - 1].Number = index;
        }

        private static IDictionary<string, string> PageProperties(IPage page)
        {
            // Pages that expose extra properties keep that same dictionary; other pages get an
            // empty one.
            IPageEx pageEx = page as IPageEx;
            if (null != pageEx)
                return pageEx.Properties;

            return new Dictionary<string, string>();
        }
        #endregion

        #region IDocument Members

        public int Number
        {
            get { return m_Document.Number; }
        }

        public DateTime CreationDateTime
        {
            get { return m_Document.CreationDateTime; }
        }

        public int IndexDataCount
        {
            get { return m_Document.IndexDataCount; }
        }

        public Guid GetIndexDataId(int position)
        {
            return m_Document.GetIndexDataId(position);
        }

        public string GetIndexDataLabel(int position)
        {
            return m_Document.GetIndexDataLabel(position);
        }

        public string GetIndexDataValue(int position)
        {
            return m_Document.GetIndexDataValue(position);
        }

        public string GetIndexDataValue(string label)
        {
            return m_Document.GetIndexDataValue(label);
        }

        public int PageCount
        {
            get { return m_Page.Count; }
        }

        public IPage GetPage(int pageNumber)
        {
            // Valid numbers run from 1 to PageCount; anything else returns null rather than
            // throwing.
            if (1 <= pageNumber && m_Page.Count >= pageNumber)
                return m_Page[pageNumber - 1];

            return null;
        }

        #endregion
    }
}
