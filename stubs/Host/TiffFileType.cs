// Stand-in for the capture program's TIFF file-type converter: writes a document's pages into one multi-page TIFF
// (through libtiff, as Mono's libgdiplus cannot add frames with Image.SaveAdd).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Kofax.Eclipse.Base;

namespace Host
{
	internal class TiffFileType : IDocumentOutputConverter, IExporterEx
	{
		private static readonly Dictionary<string, uint> Compressions = new Dictionary<string, uint> { { "LZW", 5 }, { "CCITT4", 4 }, { "None", 1 } };
		private string m_Compression = "LZW";

		public Guid Id { get { return new Guid("6a1f3c52-8e47-4b0d-9c21-5d7e0b9a4f13"); } }
		public string Name { get { return "TIFF"; } }
		public string Description { get { return "TIFF Multi-page TIFF"; } }
		public string DefaultExtension { get { return "TIF"; } }
		public bool IsCustomizable { get { return true; } }

		public void DeserializeSettings(Stream input)
		{
			byte[] bytes = new BinaryReader(input).ReadBytes((int)(input.Length - input.Position));
			if (Compressions.ContainsKey(Encoding.UTF8.GetString(bytes)))
				m_Compression = Encoding.UTF8.GetString(bytes);
		}

		public void SerializeSettings(Stream output)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(m_Compression);
			output.Write(bytes, 0, bytes.Length);
		}

		public void Setup(IDictionary<string, string> releaseData)
		{
			using (Form form = new Form { Text = "TIFF", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(260, 70), StartPosition = FormStartPosition.CenterScreen })
			{
				ComboBox compression = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 10), Width = 240 };
				compression.Items.AddRange(new List<string>(Compressions.Keys).ToArray());
				compression.SelectedItem = m_Compression;
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(175, 40) };
				form.Controls.AddRange(new Control[] { compression, ok });
				form.AcceptButton = ok;
				if (form.ShowDialog() == DialogResult.OK)
					m_Compression = (string)compression.SelectedItem;
			}
		}

		public void Setup(IDictionary<string, string> releaseData, List<IDocument> documents)
		{
			Setup(releaseData);
		}

		public void Convert(IDocument document, string outputFileName)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputFileName)));
			bool bilevel = m_Compression == "CCITT4";
			IntPtr tiff = TIFFOpen(outputFileName, "w");
			if (tiff == IntPtr.Zero)
				throw new IOException("Cannot write " + outputFileName);
			try
			{
				for (int number = 1; number <= document.PageCount; number++)
					using (Bitmap bitmap = new Bitmap(document.GetPage(number).OutputFileName))
					{
						int width = bitmap.Width, height = bitmap.Height;
						BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
						byte[] pixels = new byte[data.Stride * height];
						Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
						bitmap.UnlockBits(data);
						TIFFSetField(tiff, 254, 2); // SubfileType: page
						TIFFSetField(tiff, 297, (uint)number - 1, (uint)document.PageCount); // PageNumber
						TIFFSetField(tiff, 256, (uint)width);
						TIFFSetField(tiff, 257, (uint)height);
						TIFFSetField(tiff, 258, bilevel ? 1u : 8u); // BitsPerSample
						TIFFSetField(tiff, 277, bilevel ? 1u : 3u); // SamplesPerPixel
						TIFFSetField(tiff, 259, Compressions[m_Compression]);
						TIFFSetField(tiff, 262, bilevel ? 0u : 2u); // Photometric: min-is-white or RGB
						TIFFSetField(tiff, 284, 1); // PlanarConfig: contiguous
						TIFFSetField(tiff, 278, (uint)height); // RowsPerStrip
						byte[] row = new byte[bilevel ? (width + 7) / 8 : width * 3];
						for (int y = 0; y < height; y++)
						{
							Array.Clear(row, 0, row.Length);
							for (int x = 0; x < width; x++)
							{
								int i = y * data.Stride + x * 3; // B, G, R
								if (!bilevel)
								{
									row[x * 3] = pixels[i + 2];
									row[x * 3 + 1] = pixels[i + 1];
									row[x * 3 + 2] = pixels[i];
								}
								else if (pixels[i] + pixels[i + 1] + pixels[i + 2] < 384)
									row[x / 8] |= (byte)(0x80 >> (x % 8));
							}
							if (TIFFWriteScanline(tiff, row, (uint)y, 0) < 0)
								throw new IOException("Cannot write " + outputFileName);
						}
						TIFFWriteDirectory(tiff);
					}
			}
			finally
			{
				TIFFClose(tiff);
			}
		}

		[DllImport("libtiff.so.6")]
		private static extern IntPtr TIFFOpen(string name, string mode);
		[DllImport("libtiff.so.6")]
		private static extern int TIFFSetField(IntPtr tiff, uint tag, uint value);
		[DllImport("libtiff.so.6")]
		private static extern int TIFFSetField(IntPtr tiff, uint tag, uint value1, uint value2);
		[DllImport("libtiff.so.6")]
		private static extern int TIFFWriteScanline(IntPtr tiff, byte[] row, uint y, ushort sample);
		[DllImport("libtiff.so.6")]
		private static extern int TIFFWriteDirectory(IntPtr tiff);
		[DllImport("libtiff.so.6")]
		private static extern void TIFFClose(IntPtr tiff);
	}
}
