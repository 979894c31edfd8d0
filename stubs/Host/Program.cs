// Stand-in for the capture program (Kofax Express): loads the export connector and does the host's part of setup, export and product info.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Kofax.Eclipse.Base;

namespace Host
{
	internal static class Program
	{
		private static readonly string[] ImageExtensions = { ".tif", ".tiff", ".png", ".jpg", ".bmp" };

		[STAThread]
		private static int Main(string[] args)
		{
			MonoOdbcFix.MonoOdbcFix.Install();
			TorteNor.ExportConnector connector = new TorteNor.ExportConnector();
			if (args.Length == 1 && args[0] == "info")
			{
				Console.WriteLine("Id: {0}\nName: {1}\nDescription: {2}", connector.Id, connector.Name, connector.Description);
				foreach (KeyValuePair<string, string[]> info in connector.ProductInfos(new Dictionary<string, string[]>()))
					Console.WriteLine("{0}: {1}", info.Key, string.Join(" | ", info.Value));
				return 0;
			}
			if (args.Length != 3 || (args[0] != "setup" && args[0] != "export"))
			{
				Console.Error.WriteLine("usage: Host.exe info | setup SETTINGS BATCH | export SETTINGS BATCH");
				return 2;
			}
			Job job = new Job(args[2]);
			IList<IExporter> exporters = new List<IExporter> { new TiffFileType() };
			IDictionary<string, string> releaseData = new Dictionary<string, string>
			{
				{ "CurrentBatchName", job.Batch.Name },
				{ "CurrentDocumentNumber", "1" },
				{ "CurrentPageNumber", "1" },
				{ "ExportDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
			};
			IApplication licenseData = new Application();
			// the host keeps the connector's settings and, beside them, those of its file type
			string fileTypeSettings = args[1] + ".tiff";
			if (File.Exists(args[1]))
				using (Stream input = File.OpenRead(args[1]))
					connector.DeserializeSettings(input);
			if (File.Exists(fileTypeSettings))
				using (Stream input = File.OpenRead(fileTypeSettings))
					exporters[0].DeserializeSettings(input);
			if (args[0] == "setup")
			{
				connector.Setup(exporters, job, releaseData, licenseData);
				using (Stream output = File.Create(args[1]))
					connector.SerializeSettings(output);
				using (Stream output = File.Create(fileTypeSettings))
					exporters[0].SerializeSettings(output);
				return 0;
			}
			object handle = null;
			ReleaseResult result = ReleaseResult.Success;
			try
			{
				handle = connector.StartRelease(exporters, job.IndexFields, releaseData, licenseData);
				connector.StartBatch(job.Batch);
				for (int number = 1; number <= job.Batch.DocumentCount; number++)
				{
					try
					{
						connector.Release(job.Batch.GetDocument(number));
						Console.WriteLine("Document {0}: exported", number);
					}
					catch (Exception)
					{
						Console.WriteLine("Document {0}: failed", number);
						throw;
					}
				}
				connector.EndBatch(job.Batch, null, result);
			}
			catch (Exception e)
			{
				result = ReleaseResult.Failed;
				Console.WriteLine("Error: {0}", e.Message);
			}
			connector.EndRelease(handle, result);
			return result == ReleaseResult.Success ? 0 : 1;
		}

		/// <summary>
		/// This stub reports a fixed serial number and license level, whereas a licensed host
		/// reports those of its installation.
		/// </summary>
		private class Application : IApplication
		{
			public string SerialNumber { get { return "KE32-HOST-0000-0001"; } }
			public int LicenseLevel { get { return 1; } }
		}

		private class IndexField : IIndexField
		{
			public string Label { get; set; }
		}

		// the job of one batch folder: its index fields are the labels of the documents' index.txt files
		private class Job : IJob
		{
			internal readonly Batch Batch;
			public IIndexField[] IndexFields { get; private set; }

			internal Job(string folder)
			{
				Batch = new Batch(folder);
				IndexFields = Batch.Documents.SelectMany(d => d.Values.Keys).Distinct().Select(l => new IndexField { Label = l }).ToArray();
				Batch.Documents.ForEach(d => d.Labels = IndexFields.Select(f => f.Label).ToList());
			}

			public IBatch GetBatch(string name)
			{
				return name == Batch.Name ? Batch : null;
			}
		}

		private class Batch : IBatch
		{
			internal readonly List<Document> Documents = new List<Document>();
			public string Name { get; private set; }
			public int DocumentCount { get { return Documents.Count; } }

			internal Batch(string folder)
			{
				Name = Path.GetFileName(Path.GetFullPath(folder).TrimEnd('/'));
				foreach (string documentFolder in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
					Documents.Add(new Document(documentFolder, Documents.Count + 1));
			}

			public IDocument GetDocument(int documentNumber)
			{
				return Documents[documentNumber - 1];
			}
		}

		private class Document : IDocument
		{
			internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
			internal List<string> Labels;
			private readonly List<IPage> m_Pages = new List<IPage>();
			public int Number { get; private set; }
			public DateTime CreationDateTime { get; private set; }
			public int IndexDataCount { get { return Labels.Count; } }
			public int PageCount { get { return m_Pages.Count; } }

			internal Document(string folder, int number)
			{
				Number = number;
				CreationDateTime = Directory.GetCreationTime(folder);
				string indexFile = Path.Combine(folder, "index.txt");
				if (File.Exists(indexFile))
					foreach (string line in File.ReadAllLines(indexFile).Where(l => l.Contains("=")))
						Values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				foreach (string image in Directory.GetFiles(folder).Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal))
					m_Pages.Add(new Page(image, m_Pages.Count + 1));
			}

			public Guid GetIndexDataId(int position)
			{
				return new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(Labels[position])));
			}

			public string GetIndexDataLabel(int position)
			{
				return Labels[position];
			}

			public string GetIndexDataValue(int position)
			{
				return GetIndexDataValue(Labels[position]);
			}

			public string GetIndexDataValue(string label)
			{
				string value;
				return Values.TryGetValue(label, out value) ? value : (Labels.Contains(label) ? string.Empty : null);
			}

			public IPage GetPage(int pageNumber)
			{
				return m_Pages[pageNumber - 1];
			}
		}

		private class Page : IPageEx
		{
			public int Number { get; private set; }
			public int SheetNumber { get { return Number; } }
			public DateTime CreationDateTime { get; private set; }
			public string OutputFileName { get; private set; }
			public IDictionary<string, string> Properties { get; private set; }

			internal Page(string image, int number)
			{
				Number = number;
				OutputFileName = Path.GetFullPath(image);
				CreationDateTime = File.GetLastWriteTime(image);
				Properties = new Dictionary<string, string> { { "InputFileName", Path.GetFileName(image) } };
			}
		}
	}
}
