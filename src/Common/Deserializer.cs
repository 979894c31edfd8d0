/*
 * Reads back settings stored as a run of text fields, each written as a decimal byte count, a
 * comma, that many UTF-8 bytes and two trailing bytes. ReadString is the one primitive; the typed
 * readers parse a single field, mostly with the invariant culture, and the composite readers call
 * the simpler ones in a fixed order that must match the order the values were written. Lists and
 * the connector dictionary begin with an item count field. The BinaryReader owns the wrapped
 * stream, so closing the reader on Dispose closes the stream too.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Security.Cryptography;

namespace GALRANIA.Common
{
	///<summary>
	/// The class allows you to read the content of a file serialized with
	/// the Serializer class.
	///</summary>
	///<version>1.0</version>
	public class Deserializer : IDisposable
	{
		/// <summary>
		/// Created once in the constructor; every read, including the raw byte reads in
		/// ReadConnectorSettings, advances this one reader.
		/// </summary>
		private readonly BinaryReader m_Reader;

		///<param name="stream">A seakable stream which contains the serialized data.</param>
		internal Deserializer(Stream stream)
		{
			m_Reader = new System.IO.BinaryReader(stream);
		}

		~Deserializer()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (null != m_Reader)
			{
				m_Reader.Close();
			}
		}

		internal string ReadString()
		{
			// The length prefix and its comma must fit in these 20 bytes; if no comma is found by
			// then, the loop ends and the method throws.
			byte[] bytes = new byte[20];
			for (int i = 0; i != bytes.Length; ++i)
			{
				// Bytes are taken one at a time so the loop can stop at the comma without
				// consuming any of the string's bytes.
				m_Reader.Read(bytes, i, 1);
				
				// remember strings are prepended with something like "15,"
				if (',' == bytes[i])
				{
					// Example: for input "5,hello" followed by two bytes, the comma lands at index
					// 1, so "5" parses to 5, the next 5 bytes give "hello", and the 2 bytes after
					// them are skipped.
					int length = Convert.ToInt32(Encoding.UTF8.GetString(bytes, 0, i));
					// get the string itself
					byte[] stringBytes = m_Reader.ReadBytes(length);
					// read dummy terminator
					m_Reader.ReadBytes(2);
					return Encoding.UTF8.GetString(stringBytes);
				}
			}

			throw new InvalidDataException("Deserialization failed");
		}

		internal bool ReadBoolean()
		{
			return Convert.ToBoolean(ReadString(), CultureInfo.InvariantCulture);
		}

		internal byte ReadByte()
		{
			return Convert.ToByte(ReadString(), CultureInfo.InvariantCulture);
		}

		internal short ReadInt16()
		{
			return Convert.ToInt16(ReadString(), CultureInfo.InvariantCulture);
		}

		internal int ReadInt32()
		{
			return Convert.ToInt32(ReadString(), CultureInfo.InvariantCulture);
		}

		internal float ReadSingle()
		{
			return Convert.ToSingle(ReadString(), CultureInfo.InvariantCulture);
		}

		internal decimal ReadDecimal()
		{
			return Convert.ToDecimal(ReadString(), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The date text is parsed with the invariant culture, so it must be in a format that
		/// culture accepts.
		/// </summary>
		internal DateTime ReadDate()
		{
			return Convert.ToDateTime(ReadString(), CultureInfo.InvariantCulture);
		}

		internal Guid ReadGuid()
		{
			return new Guid(ReadString());
		}

		internal Point ReadPoint()
		{
			// X is read before Y, one field each; ReadRectangle and ReadListPoint depend on this
			// order.
			int x = ReadInt32();
			int y = ReadInt32();
			return new Point(x, y);
		}

		internal PointF ReadPointF()
		{
			float x = ReadSingle();
			float y = ReadSingle();
			return new PointF(x, y);
		}

		internal Size ReadSize()
		{
			int w = ReadInt32();
			int h = ReadInt32();
			return new Size(w, h);
		}

		internal SizeF ReadSizeF()
		{
			float w = ReadSingle();
			float h = ReadSingle();
			return new SizeF(w, h);
		}

		internal Rectangle ReadRectangle()
		{
			// A rectangle is stored as four fields: X, Y, width, height.
			Point p = ReadPoint();
			Size s = ReadSize();
			return new Rectangle(p, s);
		}

		internal RectangleF ReadRectangleF()
		{
			PointF p = ReadPointF();
			SizeF s = ReadSizeF();
			return new RectangleF(p, s);
		}

		internal Color ReadColor()
		{
			// The order is alpha, red, green, blue; Color.FromArgb throws ArgumentException if any
			// of them is outside 0 to 255.
			int a = ReadInt32();
			int r = ReadInt32();
			int g = ReadInt32();
			int b = ReadInt32();
			return Color.FromArgb(a, r, g, b);
		}

		internal Font ReadFont()
		{
			string family = ReadString();
			float size = ReadSingle();
			// The style is stored as its integer value and cast straight to FontStyle, so combined
			// flags come back as stored.
			FontStyle style = (FontStyle)ReadInt32();
			return new Font(family, size, style);
		}

		internal byte[] ReadArrayByte()
		{
			return Convert.FromBase64String(ReadString());
		}
		
		internal string ReadPassword()
		{
			// The algorithm code comes first, then the encoded text. Code 1 only base64-decodes
			// the text to UTF-8; code 2 base64-decodes it and then reverses Windows data
			// protection for the current user. Any other code returns an empty string and does not
			// throw.
			int algorithm = ReadInt32();
			string encryptedValue = ReadString();
			switch (algorithm)
			{
				case 1:
					return Encoding.UTF8.GetString(Convert.FromBase64String(encryptedValue));
				case 2:
					return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encryptedValue), null, DataProtectionScope.CurrentUser));
				default:
					return string.Empty;
			}
		}

		internal string ReadBase64()
		{
			// Unlike ReadArrayByte and ReadPassword, the decoded bytes are read as UTF-16 text,
			// through FromBase64.
			return FromBase64(ReadString());
		}

		internal string ReadPath()
		{
			return ExpandPathTag(ReadString());
		}

		internal List<short> ReadListInt16()
		{
			List<short> result = new List<short>();
			int count = ReadInt32();
			// The pre-decrement runs the body exactly count times: a count of 3 gives 2, 1, 0 and
			// then stops at -1. A count of zero or a negative count yields an empty list.
			while (0 <= --count)
			{
				result.Add(ReadInt16());
			}
			return result;
		}

		internal List<int> ReadListInt32()
		{
			List<int> result = new List<int>();
			int count = ReadInt32();
			while (0 <= --count)
			{
				result.Add(ReadInt32());
			}
			return result;
		}

		internal List<string> ReadListString()
		{
			List<string> result = new List<string>();
			int count = ReadInt32();
			while (0 <= --count)
			{
				result.Add(ReadString());
			}
			return result;
		}

		internal string[] ReadArrayString()
		{
			return ReadListString().ToArray();
		}

		internal List<Point> ReadListPoint()
		{
			List<Point> result = new List<Point>();
			int count = ReadInt32();
			while (0 <= --count)
			{
				result.Add(ReadPoint());
			}
			return result;
		}

		internal NumberFormatInfo ReadNumberFormat()
		{
			int kind = ReadInt32();
			switch (kind)
			{
				case 0:
					// The culture is built fresh from the current culture's name, which gives a
					// NumberFormatInfo whose properties can be assigned. Only the currency fields
					// are read from the stream; the number separators and digits are then copied
					// from them.
					NumberFormatInfo result = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name).NumberFormat;
					result.CurrencySymbol               = ReadString();
					result.CurrencyDecimalSeparator     = ReadString();
					result.CurrencyDecimalDigits	    = ReadInt32();
					result.CurrencyGroupSeparator	    = ReadString();
					result.CurrencyPositivePattern	    = ReadInt32();
					result.CurrencyNegativePattern	    = ReadInt32();
					result.NumberDecimalSeparator	    = result.CurrencyDecimalSeparator;
					result.NumberDecimalDigits		    = result.CurrencyDecimalDigits;
					result.NumberGroupSeparator		    = result.CurrencyGroupSeparator;
					return result;
				default:
					// Any kind other than 0 is rejected, and nothing after the kind field is
					// consumed.
					throw new Exception("Unexpected NumberFormatInfo format.");
			}
		}

		internal IDictionary<Guid, byte[]> ReadConnectorSettings()
		{
			IDictionary<Guid, byte[]> result = new Dictionary<Guid, byte[]>();
			int count = ReadInt32();
			while (0 <= --count)
			{
				Guid id = ReadGuid();
				int numberOfBytes = ReadInt32();
				// Each entry is a Guid field, a byte-count field, that many raw bytes and then two
				// skipped bytes. A Guid that appears twice makes Dictionary.Add throw
				// ArgumentException.
				result.Add(id, m_Reader.ReadBytes(numberOfBytes));
				m_Reader.ReadBytes(2); // dummy terminator
			}
			return result;
		}

		private static string FromBase64(string base64Value)
		{
			return Encoding.Unicode.GetString(Convert.FromBase64String(base64Value));
		}

		internal static string ExpandPathTag(string taggedPath)
		{
			// Only a path whose first character is '%' is treated as tagged. An empty string or an
			// ordinary path comes back unchanged.
			if ((0 < taggedPath.Length) && ('%' == taggedPath[0]))
			{
				foreach (Environment.SpecialFolder eachValue in Enum.GetValues(typeof(Environment.SpecialFolder)))
				{
					string eachTag = string.Format("%{0}%", eachValue);
					// The tag is matched case-insensitively against the start of the path.
					// Example: "%MyDocuments%\Scans" matches the MyDocuments tag, giving that
					// folder's path followed by "\Scans".
					if (string.Compare(eachTag, 0, taggedPath, 0, eachTag.Length, true) == 0)
					{
						return Environment.GetFolderPath(eachValue) + taggedPath.Substring(eachTag.Length);
					}
				}

				// A leading '%' that matches no special folder name is an error, not a literal
				// path.
				throw new Exception(string.Format("Unexpected path tag: {0}", taggedPath));
			}
			
			return taggedPath;
		}
	}
}
