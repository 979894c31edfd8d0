using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;

namespace GALRANIA.Common
{
	///<summary>
	/// Writes the data that the Deserializer class reads back.
	///</summary>
	public class Serializer
	{
		private static readonly byte[] Terminator = new byte[] { (byte)'\r', (byte)'\n' };
		private readonly Stream m_Stream;

		internal Serializer(Stream stream)
		{
			m_Stream = stream;
		}

		/// <summary>
		/// Each value is its UTF-8 byte count in invariant digits, a comma, the bytes and CRLF;
		/// "hé" is written as "3,hé\r\n" because é takes two bytes.
		/// </summary>
		internal void Write(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			byte[] lengthPrefix = Encoding.UTF8.GetBytes(bytes.Length.ToString(CultureInfo.InvariantCulture) + ",");
			m_Stream.Write(lengthPrefix, 0, lengthPrefix.Length);
			m_Stream.Write(bytes, 0, bytes.Length);
			m_Stream.Write(Terminator, 0, Terminator.Length);
		}

		internal void Write(bool value)
		{
			Write(value.ToString(CultureInfo.InvariantCulture));
		}

		internal void Write(int value)
		{
			Write(value.ToString(CultureInfo.InvariantCulture));
		}

		internal void Write(Guid value)
		{
			Write(value.ToString());
		}

		internal void Write(byte[] value)
		{
			Write(Convert.ToBase64String(value));
		}

		/// <summary>
		/// The count comes first so the reader knows how many strings follow.
		/// </summary>
		internal void Write(List<string> values)
		{
			Write(values.Count);
			foreach (string eachValue in values)
			{
				Write(eachValue);
			}
		}

		/// <summary>
		/// The leading 2 precedes the protected bytes and must be read first; only the same Windows
		/// user can unprotect them.
		/// </summary>
		internal void WritePassword(string value)
		{
			Write(2);
			Write(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
		}
	}
}
