/*
 * Makes a stamped 24 bpp copy of a page image. The source is drawn onto a new bitmap with the same
 * resolution, then a translucent red band, twice the font's line height, is filled across the
 * vertical centre with the text written in it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace GALRANIA.Common
{
	internal static class BitmapExt
	{
		///<returns>a 24 bpp copy of the image (also of 1-bit/indexed ones) with a demonstration stamp across its middle</returns>
		internal static Bitmap Stamp(Bitmap bitmap)
		{
			// A 24 bpp target also serves indexed and 1-bit sources, since Graphics.FromImage
			// cannot draw on indexed pixel formats.
			Bitmap result = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
			if ((0 < bitmap.HorizontalResolution) && (0 < bitmap.VerticalResolution)) // libgdiplus: 0 where the file has none
			{
				result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
			}
			// The font is a sixteenth of the image height and at least 8 pixels: a 3200-pixel page
			// gets 200, and a 100-pixel one gets 8 rather than 6.
			using (Graphics graphics = Graphics.FromImage(result))
			using (Brush band = new SolidBrush(Color.FromArgb(96, Color.Red)))
			using (Brush text = new SolidBrush(Color.DarkRed))
			using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, bitmap.Height / 16), FontStyle.Bold, GraphicsUnit.Pixel))
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				// Passing width and height draws the source pixel for pixel, whatever its
				// resolution.
				graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
				float height = 2 * font.GetHeight(graphics);
				RectangleF stamp = new RectangleF(0, (bitmap.Height - height) / 2, bitmap.Width, height);
				graphics.FillRectangle(band, stamp);
				graphics.DrawString("DEMONSTRATION", font, text, stamp, format);
			}
			return result;
		}
	}
}
