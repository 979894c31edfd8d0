using System.Drawing;
using System.Drawing.Imaging;

namespace GALRANIA.Common
{
	///<summary>
	/// A page image loaded from a file and saved as TIFF.
	///</summary>
	internal class Tiff
	{
		private Bitmap m_Bitmap;

		internal Tiff(string fileName)
		{
			m_Bitmap = new Bitmap(fileName);
		}

		/// <summary>
		/// Setting another bitmap disposes the previous one.
		/// </summary>
		internal Bitmap Bitmap
		{
			get { return m_Bitmap; }
			set
			{
				if (value != m_Bitmap)
				{
					DisposeBitmap();
				}
				m_Bitmap = value;
			}
		}

		internal void Save(string fileName)
		{
			m_Bitmap.Save(fileName, ImageFormat.Tiff);
		}

		internal void DisposeBitmap()
		{
			if (null != m_Bitmap)
			{
				m_Bitmap.Dispose();
				m_Bitmap = null;
			}
		}
	}
}
