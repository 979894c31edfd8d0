/*
 * Holds one page's number, sheet number, creation time, output file name and string property map.
 * A page is built either from explicit values or by copying an existing IPage. When copying, the
 * property map comes from the source only if it is an IPageEx, otherwise an empty map is used.
 */
using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace GALRANIA.Common
{
    /// <summary>
    ///   Base implementation of IPageEx.
    /// </summary>
    internal class Page : IPageEx
    {
        /// <summary>
        /// Only the page number can change after construction, through the Number setter.
        /// </summary>
        private int     m_Number;
        private readonly int     m_SheetNumber;
        private readonly DateTime m_CreationDateTime;
        private readonly string  m_OutputFileName;
        private readonly IDictionary<string,string> m_Properties;

        /// <summary>
        /// The properties dictionary is stored without copying, so the caller and this page share
        /// its entries.
        /// </summary>
        internal Page(int pageNumber, int sheetNumber, DateTime creationDateTime, string outputFileName, IDictionary<string,string> properties)
        {
            m_Number        = pageNumber;
            m_SheetNumber   = sheetNumber;
            m_CreationDateTime = creationDateTime;
            m_OutputFileName  = outputFileName;
            m_Properties      = properties;
        }

        internal Page(IPage page)
        {
            m_Number = page.Number;
            m_SheetNumber     = page.SheetNumber;
            m_CreationDateTime = page.CreationDateTime;
            m_OutputFileName  = page.OutputFileName;
            m_Properties   = PageProperties(page);
        }

        /// <summary>
        /// An IPageEx source hands over its own dictionary, shared with the new page, while a plain
        /// IPage yields a fresh empty dictionary rather than null.
        /// </summary>
        private static IDictionary<string, string> PageProperties(IPage page)
        {
          // Base IPage does not have this property, but IPageEx does.
          IPageEx pageEx = page as IPageEx;
          if (pageEx != null)
            return pageEx.Properties;
          return new Dictionary<string, string>();
        }

        #region Implementation of IPage

        public int   Number            { get { return m_Number;}            set { m_Number = value; } }
        public int   SheetNumber       { get { return m_SheetNumber;} }
        public DateTime CreationDateTime { get { return m_CreationDateTime; } }
        public string OutputFileName   { get { return m_OutputFileName;} }
        public IDictionary<string, string> Properties { get { return m_Properties; } }

        #endregion
    }
}
