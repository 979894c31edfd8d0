/*
 * Shared helpers for export connectors. A document wrapper reads all page references up front and
 * turns null index values into empty strings. An option record builds captions and placeholder
 * text from index-value tags. A disposable shows a wait cursor on a form and puts the previous
 * cursor back.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Data;
using System.Data.Common;

using Kofax.Eclipse;
using Kofax.Eclipse.Base;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.LookAndFeel;


namespace GALRANIA.Common
{
	/// <summary>
	/// Used by ExportConnector.Release so later code can treat every index value as non-null.
	/// </summary>
	internal class NoNullFieldDocument : IDocument
	{
		private readonly Kofax.Eclipse.Base.IDocument m_Document;
		private readonly Kofax.Eclipse.Base.IPage[] m_Page;

		internal NoNullFieldDocument(Kofax.Eclipse.Base.IDocument document)
		{
			m_Document = document;
			// Pages are fetched once here, so PageCount and GetPage come from this array and not
			// from the wrapped document.
			m_Page = new Kofax.Eclipse.Base.IPage[document.PageCount];
			for (int pageNumber = 0; pageNumber < m_Page.Length; ++pageNumber)
			{
				m_Page[pageNumber] = document.GetPage(pageNumber + 1);
			}
		}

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
			return m_Document.GetIndexDataValue(position) ?? string.Empty;
		}

		public string GetIndexDataValue(string label)
		{
			return m_Document.GetIndexDataValue(label) ?? string.Empty;
		}

		public int PageCount
		{
			get { return m_Page.Length; }
		}

		public IPage GetPage(int pageNumber)
		{
			// Page numbers start at 1, as in the wrapped document; 0 or a number above PageCount
			// throws IndexOutOfRangeException.
			return m_Page[pageNumber - 1];
		}
	}

	internal class EvaluateOption
	{
		internal string Menu;
		internal string SubMenu;
		internal string Text;
		internal string Help;
		internal string Tag;
		internal string Value;
		internal int Id;
		internal string ShowValue;

		internal EvaluateOption(string menu, string subMenu, string text, string value, string help, string tag, bool id)
		{
			Menu		= menu;
			SubMenu		= subMenu;
			Text		= text;
			Value		= value;
			Help		= help;
			Tag			= tag;
			// The flag gives Id 0 or -1; the copy constructor below keeps the source's Id and
			// ShowValue instead.
			Id			= (id ? 0 : -1);
			ShowValue	= string.Empty;
		}

		internal EvaluateOption(string menu, string subMenu, string text, string value, string help, string tag)
			: this(menu, subMenu, text, value, help, tag, false)
		{
		}

		internal EvaluateOption(EvaluateOption option, string value)
			: this(option.Menu, option.SubMenu, option.Text, value, option.Help, option.Tag)
		{
			Id			= option.Id;
			ShowValue	= option.ShowValue;
		}

		internal string Caption(int firstIndexFieldId, List<string> indexFieldValues)
		{
			if (Tag.StartsWith("<IndexValue"))
			{
				// For index-value tags, Id minus firstIndexFieldId picks the value. Example: with
				// firstIndexFieldId 100 and three values, Id 102 picks the third value, and Id 103
				// or higher gives an empty caption.
				if (firstIndexFieldId + indexFieldValues.Count <= Id)
				{
					return string.Empty;
				}
				string value = Utilities.GetValue(indexFieldValues, Id - firstIndexFieldId);
				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
			}
			// The fixed Text is returned when the tag is not an index tag or the index value is
			// empty.
			return Text;
		}

		internal void UpdateShow(List<string> indexFieldNames)
		{
			if (Tag.StartsWith("<IndexValue"))
			{
				ShowValue = string.Empty;
				// Drops the 11-character "<IndexValue" prefix and the last character. Example:
				// "<IndexValue3>" yields 3, so ShowValue becomes "{@" plus the third name plus
				// "}". A non-numeric middle part throws FormatException.
				int indexFieldNumber = Convert.ToInt32(Tag.Substring(11, Tag.Length - 12));
				if ((0 < indexFieldNumber) && (indexFieldNumber <= indexFieldNames.Count))
				{
					ShowValue = string.Format("{{@{0}}}", indexFieldNames[indexFieldNumber - 1]);
				}
			}
		}
	}

	/// <summary>
	/// With a null form this does nothing. Close restores the cursor saved at construction, so
	/// calling it more than once just sets that cursor again.
	/// </summary>
	internal class WaitCursor : IDisposable
	{
		private readonly Form m_Form;
		private readonly Cursor m_Cursor;

		public WaitCursor(Form form)
		{
			m_Form = form;

			if (null != m_Form)
			{
				m_Cursor = m_Form.Cursor;

				m_Form.Cursor = Cursors.WaitCursor;
			}
		}

		public void Dispose()
		{
			Close();
		}

		internal void Close()
		{
			if (null != m_Form)
			{
				m_Form.Cursor = m_Cursor;
			}
		}
	}
}
