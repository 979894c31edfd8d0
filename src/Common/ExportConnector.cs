/*
 * Exports each document of a Kofax Express batch in multi-page mode. For each document it gathers
 * the index values, can convert the pages to an image file in an export folder or in a temporary
 * file, and updates a row in a database table through an ODBC or SQL connector. StartRelease has
 * to run first: it creates the tracking lists, checks activation, picks the file converter and
 * validates the settings. StartBatch runs next, then Release once per document. EndRelease deletes
 * tracked files after a failed release and closes the shared database connector and the temporary
 * directory. The connector and its field list are created on the first Release and reused
 * afterwards. Without activation, batch size is capped and each document is wrapped in a stamping
 * document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TorteNor.Db;
using TorteNor.Db.Odbc;
using TorteNor.Db.Sql;
using CB_ProductInfo;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using Kofax.Eclipse.Base;
using GALRANIA.Common;

namespace TorteNor
{
	///<summary>
	/// Stores images (off-line entry) in a database and the other
	/// index values in a lookup table (on-line entry).
	///</summary>
	///<version>1.0</version>
	public class ExportConnector : IReleaseScript2, ICbProductInfo
	{
		/// <summary>
		/// Limits that apply only without activation: StartBatch rejects a batch with more than 10
		/// documents or more than 100 pages.
		/// </summary>
		private const int MaxiDocuments = 10;
		private const int MaxiPages = 100;

		// configuration / license values
		private bool m_Activated;
		/// <summary>
		/// Replaced as a whole by DeserializeSettings; Release and StartRelease read it.
		/// </summary>
		private DatabaseSettings m_Settings = new DatabaseSettings();

		// per export values
		private string m_LogDirectory;
		/// <summary>
		/// Chosen in StartRelease by matching the configured file type, and set back to null by
		/// CustomizeSettings.
		/// </summary>
		private IDocumentOutputConverter m_FileTypeConverter;
		private IBatch m_Batch;
		private DateTime m_ExportStart;
		private IIndexField[] m_IndexFields;
		/// <summary>
		/// Rebuilt on every Release from the export document's values, in index order; the name
		/// evaluators receive it.
		/// </summary>
		private List<string> m_IndexFieldValues;

		// per batch values
		private bool m_StartBatchDone;
		/// <summary>
		/// Set by the private StartBatch from the first document's index values and reused for the
		/// rest of the batch.
		/// </summary>
		private string m_ExportFolder;
		private string m_BackupFolder;
		/// <summary>
		/// Filled by TrackFile and emptied only by StartRelease. Directories are added parent
		/// before child, and DeleteTrackFiles walks them in reverse.
		/// </summary>
		private List<string> m_TrackDirectories;
		private List<string> m_TrackFiles;

		// per document / batch values
		private IDbConnector m_Db;
		private Db.Field[] m_DataFields;
		
		internal static string StringId
		{
			// Serves as the connector's Name, as the key passed to the settings, activation and
			// temporary-directory helpers, and in the product info.
			get { return "Database"; }
		}

		public Guid Id
		{
			get
			{
				// The Id comes from the GuidAttribute on this type's assembly, so it is the same
				// for every instance.
				System.Runtime.InteropServices.GuidAttribute attribute = System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetAssembly(GetType()), typeof(System.Runtime.InteropServices.GuidAttribute), false) as System.Runtime.InteropServices.GuidAttribute;
				return new System.Guid(attribute.Value);
			}
		}

		public string Name
		{
			get { return StringId; }
		}

		public string Description
		{
			get { return "Uses ODBC or SQL to export the index values with the image reference or the image to a database."; }
		}

		public ReleaseMode WorkingMode
		{
			get { return ReleaseMode.MultiPage; }
		}

		public bool IsSupported(ReleaseMode mode)
		{
			return (mode == WorkingMode);
		}

		public void DeserializeSettings(System.IO.Stream input)
		{
			// The settings come back through Deserializer, so the field order inside
			// DatabaseSettings decides how the stream is read.
			m_Settings = (DatabaseSettings)new DatabaseSettings().Deserialize(new Deserializer(input));
		}

		public void SerializeSettings(System.IO.Stream output)
		{
			m_Settings.Serialize(StringId, output);
		}

		public object StartBatch(IBatch batch)
		{
			// see also EndRelease()
			m_Batch = batch;
			// The batch and this start time are kept for the document and access name templates
			// evaluated in Release.
			m_ExportStart = DateTime.Now;

			if (!m_Activated)
			{
				string sExpired = (ExportConnectorSettings.Instance.IsExpired ? "Your Activation Code has expired. " : "");
				// Example: a batch of 11 documents, or one with 101 pages in total, throws here
				// and stops the export before any document is released.
				if ((MaxiDocuments < batch.DocumentCount) || (MaxiPages < Utilities.BatchPageCount(batch)))
				{
					string message = string.Format("You are currently running in demonstration mode, only batches containing up to {0} documents or a total of {1} images can be exported." + Environment.NewLine + "Please delete some documents or images and try again.", MaxiDocuments, MaxiPages);
					string code = (string.IsNullOrEmpty(ExportConnectorSettings.Instance.ExpressId) ? "" : System.Environment.NewLine + "To switch the selected export connector to production mode, click 'Activate...' in the export setup dialog.");
					throw new Exception(sExpired + message + code); // stop export
				}

				Utilities.SetThemeName(AppProfileSettings.Instance.ThemeName);

				string selectCon = string.Format("Do you want to export batch {0}?", batch.Name);

				// The confirmation prompt appears only when an activation code is stored; without
				// one, the demonstration export goes ahead with no prompt.
				if (!string.IsNullOrEmpty(ExportConnectorSettings.Instance.ActivationCode))
					if (SupraMessageBox.Show(UserLookAndFeel.Default, sExpired + "You are currently running in demonstration mode, a stamp may be applied to some or all images." + Environment.NewLine + Environment.NewLine + selectCon, this.Name) != DialogResult.Yes)
						throw new Exception("Export cancelled by user.");
			}

			// Cleared so the first Release of this batch works out the export and backup folders
			// again.
			m_StartBatchDone = false;

			return null;
		}

		/// <summary>
		/// Called from Release for the first document of each batch, so placeholders in the folders
		/// take that document's values.
		/// </summary>
		private void StartBatch(Dictionary<string , string> indexFields)
		{
			// apply index values to folders
			m_ExportFolder	= Folder(indexFields, m_Settings.ExportFolder);
			// Only the export folder is required once placeholders are replaced; an empty backup
			// folder just turns backups off.
			if (string.IsNullOrEmpty(m_ExportFolder))
			{
				throw new Exception("Missing export folder.");
			}
			m_BackupFolder	= Folder(indexFields, m_Settings.BackupFolder);
			// don't check export folder and create export folder - Possible a lookup may be used instead
		}

		private string Folder(Dictionary<string, string> indexFields, string folder)
		{
			foreach (KeyValuePair<string, string> eachItem in indexFields)
			{
				folder = folder.Replace("{@" + eachItem.Key + "}", eachItem.Value);
			}
			return folder;
		}

		/// <summary>
		/// Records a file this export creates, together with every ancestor directory that does not
		/// exist yet, so DeleteTrackFiles can remove only what this export added. In the shown code
		/// it is called only for backup copies.
		/// </summary>
		private void TrackFile(string fileName)
		{
			if (!string.IsNullOrEmpty(fileName))
			{
				if (!m_TrackFiles.Contains(fileName))
				{
					m_TrackFiles.Add(fileName);
					if (!m_TrackDirectories.Contains(fileName))
					{
						// clean up only if our folders are empty and did not exist before
						string path = fileName;
						List<string> addDirectories = new List<string>();
						while (true)
						{
							// Walks up from the file until it reaches a directory that already
							// exists. Example: if only C:\A exists, "C:\A\B\C\f.tif" collects
							// C:\A\B\C and then C:\A\B.
							path = Path.GetDirectoryName(path);
							if (string.IsNullOrEmpty(path) || Directory.Exists(path))
							{
								break;
							}
							addDirectories.Add(path);
						}
						int addDirectoriesLength = addDirectories.Count;
						// Added in reverse so parents come before children: C:\A\B, then C:\A\B\C.
						while (0 <= --addDirectoriesLength)
						{
							string eachAddDirectory = addDirectories[addDirectoriesLength];
							if (!m_TrackDirectories.Contains(eachAddDirectory))
							{
								m_TrackDirectories.Add(eachAddDirectory);
							}
						}
					}
				}

				// The missing directories are created only after the walk above, because the walk
				// uses Directory.Exists to tell which ones this export adds.
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			}
		}

		private void DeleteTrackFiles()
		{
			foreach (string eachFile in m_TrackFiles)
			{
				Utilities.DeleteFile(eachFile);
			}
			int trackDirectoriesLength = m_TrackDirectories.Count;
			// Walking backwards deletes children before their parents. A directory is removed only
			// if it is empty, so one that still holds other content stays.
			while (0 <= --trackDirectoriesLength)
			{
				string eachDirectory = m_TrackDirectories[trackDirectoriesLength];
				if (Directory.Exists(eachDirectory)
					&& (0 == Directory.GetDirectories(eachDirectory, "*.*").Length)
					&& (0 == Directory.GetFiles(eachDirectory, "*.*").Length))
				{
					Directory.Delete(eachDirectory);
				}
			}
		}

		/// <summary>
		/// The per-document export. It collects the index values, sets up the batch folders on the
		/// first document, optionally writes the image file and its backup, maps index fields to
		/// table columns, opens and validates the database connector once, and then updates the
		/// record.
		/// </summary>
		public void Release(Kofax.Eclipse.Base.IDocument nullFieldDocument)
		{
			// remove null fields
			Kofax.Eclipse.Base.IDocument document = new NoNullFieldDocument(nullFieldDocument);

			// in demonstration mode only:
			IDocument exportDocument = (m_Activated ? document : new StampedDocument(document));

			// get index values
			string image = string.Empty;
			string record = string.Empty;
			// Keyed by label, so two index fields with the same label make Add throw.
			Dictionary<string, string> indexFields = new Dictionary<string, string>(document.IndexDataCount);
			m_IndexFieldValues = new List<string>();
			int indexDataCount = 0;
			while (indexDataCount < exportDocument.IndexDataCount)
			{
				string eachValue = exportDocument.GetIndexDataValue(indexDataCount);

				// record value
				if (m_Settings.RecordValue == exportDocument.GetIndexDataLabel(indexDataCount))
				{
					record = eachValue;
				}

				indexFields.Add(document.GetIndexDataLabel(indexDataCount), document.GetIndexDataValue(indexDataCount));
				m_IndexFieldValues.Add(eachValue);

				++indexDataCount;
			}

			// create folder
			if (!m_StartBatchDone)
			{
				// once per batch
				m_StartBatchDone = true;
				StartBatch(indexFields);
			}

			// get input file name
			string inputFileName = string.Empty;
			// The input file name is taken from the first page's "InputFileName" property. It is
			// empty when there are no pages, the page is not an IPageEx, or the property is
			// missing or null.
			if (0 < exportDocument.PageCount)
			{
				IPageEx page = exportDocument.GetPage(1) as IPageEx;
				if (null != page)
				{
					if (!page.Properties.TryGetValue("InputFileName", out inputFileName)
						|| (null == inputFileName))
					{
						inputFileName = string.Empty;
					}
				}
			}

			// upload image?
			if (m_Settings.ImageFileCreate)
			{
				// store the file and get the image reference
				try
				{
					if (m_Settings.UploadImage)
					{
						// temporary file
						image = TempDirectory.NewShortFileName("." + (m_Settings.LowercaseExtension ? ((IExporter)m_FileTypeConverter).DefaultExtension.ToLower() : ((IExporter)m_FileTypeConverter).DefaultExtension));
					}
					else
					{
						image = Path.Combine(m_ExportFolder, EvaluateDocumentName.Instance.Evaluate(m_Settings.DocumentName, m_Batch.Name, m_ExportStart, exportDocument.Number, exportDocument.PageCount, DateTime.Now, m_IndexFieldValues, inputFileName));
						// avoid duplicated names
						string baseImageFile = image;
						int fileSuffix = 2;
						// Appends the extension and retries with a numbered suffix until the name
						// is free. Example: with base "C:\Out\Doc1" and extension "tif", it tries
						// Doc1.tif, then "Doc1 (2).tif", then "Doc1 (3).tif".
						while (true)
						{
							image = image + "." + (m_Settings.LowercaseExtension ? ((IExporter)m_FileTypeConverter).DefaultExtension.ToLower() : ((IExporter)m_FileTypeConverter).DefaultExtension);
							if (!File.Exists(image))
							{
								break;
							}
							image = string.Format("{0} ({1})", baseImageFile, fileSuffix++);
						}

						if (m_Settings.ConvertBackSlash)
						{
							// Applied after the existence checks; the converted path is the one
							// passed to the converter, the backup and the database.
							image = image.Replace("\\", "/");
						}
					}
				}
				catch (Exception)
				{
					// Any failure while building the name becomes this one message. The conversion
					// below is outside the try, so its errors pass through unchanged.
					throw new Exception("Invalid document name.");
				}

				m_FileTypeConverter.Convert(exportDocument, image);

				// create backup
				if (!m_Settings.UploadImage)
				{
					if (!string.IsNullOrEmpty(m_BackupFolder))
					{
						// The backup keeps the image's path relative to the export folder.
						// Example: export folder "C:\Out\" trims to "C:\Out" (length 6), so
						// "C:\Out\Doc1.tif" yields "Doc1.tif" and the backup is "D:\Bak\Doc1.tif".
						// File.Copy does not overwrite, so an existing backup file makes it throw.
						string backupFile = Path.Combine(m_BackupFolder, image.Substring(m_ExportFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1));
						TrackFile(backupFile);
						File.Copy(image, backupFile);
					}
				}
			}

			// map index fields
			IDictionary<string, string> tableValues = new Dictionary<string, string>();
			// Several records per document are possible only for files in the export folder, never
			// when uploading.
			bool multiCreation = !m_Settings.UploadImage && m_Settings.MultiCreate;
			string firstIndexField = string.Empty;
			// The multi-create value is split on ';' and on every newline form. Example:
			// "A;B\r\nC" becomes "A\nB\nC", then ["A", "B", "C"]. Without multi-create there is a
			// single empty name.
			string[] recordNames = (multiCreation ? exportDocument.GetIndexDataValue(m_Settings.MultiCreateField).Replace(";", "\n").Replace("\r\n", "\n").Replace("\r", "\n").Split('\n') : new string[1] { string.Empty });
			// Mapping keys are table columns and values are index labels. The multi-create column
			// is kept out of tableValues and remembered as firstIndexField, so the connector can
			// pair it with recordNames.
			foreach (KeyValuePair<string, string> eachDatabaseTableField in m_Settings.IndexFieldMapping)
			{
				if (!string.IsNullOrEmpty(eachDatabaseTableField.Value))
				{
					string currentValue = exportDocument.GetIndexDataValue(eachDatabaseTableField.Value);
					if (currentValue != null)
					{
						if (multiCreation && eachDatabaseTableField.Value == m_Settings.MultiCreateField)
						{
							firstIndexField = eachDatabaseTableField.Key;
						}
						else
						{
							tableValues.Add(eachDatabaseTableField.Key, currentValue);
						}
					}
				}
			}

			// add access name and image URL
			string newImage = image;
			// The stored image value becomes "accessName#path#". Example: with AccessName 1 and
			// image "C:\Export\42.jpg" it is "42.jpg#C:\Export\42.jpg#"; with AccessName 2 it is
			// "#C:\Export\42.jpg#".
			if (!string.IsNullOrEmpty(image) && m_Settings.UseAccessName)
			{
				string accessName = string.Empty;
				switch (m_Settings.AccessName)
				{
					case 0: // e. g. '42' for file 'C:\Export\42.jpg'
					case 1: // e. g. '42.jpg' for file 'C:\Export\42.jpg'
					case 2:
						// Cases 0 to 2 index this array directly: name without extension, file
						// name, or empty. An AccessName above 3 leaves the name empty.
						accessName = new string[3] { Path.GetFileNameWithoutExtension(image), Path.GetFileName(image), string.Empty }[m_Settings.AccessName];
						break;
					case 3: // user defined name
						accessName = EvaluateAccessName.Instance.Evaluate(m_Settings.AccessCustomName, m_ExportFolder, m_Batch.Name, m_ExportStart, exportDocument.Number, exportDocument.PageCount, DateTime.Now, m_IndexFieldValues, inputFileName, "." + (m_Settings.LowercaseExtension ? ((IExporter)m_FileTypeConverter).DefaultExtension.ToLower() : ((IExporter)m_FileTypeConverter).DefaultExtension));
						break;
				}
				newImage = string.Format("{0}#{1}#", accessName, image);
			}

			// Opened on the first document of a release only: DbType 0 uses ODBC with a fixed DSN
			// or one taken from an index field, and any other value uses the SQL connect string.
			// The checks below therefore run once per release, against that document's connector.
			if (null == m_Db)
			{
				if (m_Settings.DbType == 0)
				{
					// obtain DSN
					string dsn = (string.IsNullOrEmpty(m_Settings.DsnByField) ? m_Settings.Dsn : exportDocument.GetIndexDataValue(m_Settings.DsnByField));
					m_Db = new OdbcConnector(m_LogDirectory, dsn, m_Settings.UserName, m_Settings.Password, m_Settings.Timeout);
				}
				else
				{
					m_Db = new SqlConnector(m_LogDirectory, m_Settings.SqlConnectString, m_Settings.Timeout);
				}
				m_DataFields = m_Db.GetDataFields(m_Settings.Table);
				foreach (KeyValuePair<string, string> eachFieldMapping in m_Settings.IndexFieldMapping)
				{
					if (!string.IsNullOrEmpty(eachFieldMapping.Value))
					{
						// the database field must exists
						bool foundFieldName = false;
						foreach (Db.Field eachDbField in m_DataFields)
						{
							// The comparison is case-sensitive, so a mapped column must match the
							// table field's name exactly.
							if (string.Compare(eachDbField.Name, eachFieldMapping.Key) == 0)
							{
								foundFieldName = true;
								break;
							}
						}
						if (!foundFieldName)
						{
							throw new Exception("Invalid 'Index Fields' mapping. See in the export setup dialog box.");
						}
						// index field must exists
						foundFieldName = false;
						// Labels are checked against the index fields saved by StartRelease, not
						// against the current document.
						foreach (IIndexField eachIndexField in m_IndexFields)
						{
							if (string.Compare(eachIndexField.Label, eachFieldMapping.Value) == 0)
							{
								foundFieldName = true;
								break;
							}
						}
						if (!foundFieldName)
						{
							throw new Exception(string.Format("Express index field '{0}', as defined in the export setup dialog box, does not exist.", eachFieldMapping.Value));
						}
					}
				}
			}

			// The table is passed by reference, so the connector can change m_Settings.Table. The
			// target column is ImageField when uploading and Field otherwise.
			m_Db.Update(exportDocument.Number, ref m_Settings.Table, m_Settings.RecordName, record, m_DataFields, m_Settings.UploadImage, (m_Settings.UploadImage ? m_Settings.ImageField : m_Settings.Field), image, newImage, recordNames, firstIndexField, m_Settings.MultiLineNumberField, tableValues, m_Settings.DateFormat);
		}

		public object StartDocument(IDocument doc)
		{
			// WorkingMode is MultiPage, so the per-page entry points throw instead of exporting.
			throw new Exception(string.Format("Multipage connector is called like a single-page one: {0}", Name));
		}

		public void Release(IPage page)
		{
			throw new Exception(string.Format("Multipage connector is called like a single-page one: {0}", Name));
		}

		public void EndDocument(IDocument doc, object handle, ReleaseResult result)
		{
			throw new Exception(string.Format("Multipage connector is called like a single-page one: {0}", Name));
		}

		public void EndBatch(IBatch batch, object handle, ReleaseResult result)
		{
			// nothing to do
		}

		public void EndRelease(object handle, ReleaseResult result)
		{
			// Cleanup after a failed release swallows its own errors, so the connector is still
			// closed afterwards.
			try
			{
				if (ReleaseResult.Success != result)
				{
					DeleteTrackFiles();
				}
			}
			catch (Exception)
			{
			}

			try
			{
				if (null != m_Db)
				{
					m_Db.Close(); // all documents/batches updated
					m_Db = null;
				}
			}
			finally
			{
				TempDirectory.Close();
			}
		}

		public void Setup(IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData)
		{
			m_Settings.Setup(StringId, exporters, job, releaseData, licenseData);
		}

		public void CustomizeSettings(IList<IExporter> exporters, IJob job, IApplication licenseData)
		{
			m_FileTypeConverter = null;
		}

		/// <summary>
		/// Runs once before the batches. It has to create the tracking lists, because TrackFile and
		/// DeleteTrackFiles use them without checking for null. It returns true as the release
		/// handle; each check below throws to stop the release.
		/// </summary>
		public object StartRelease(IList<IExporter> exporters, Kofax.Eclipse.Base.IIndexField[] indexFields, IDictionary<string, string> releaseData, IApplication licenseData)
		{
			m_TrackDirectories = new List<string>();
			m_TrackFiles = new List<string>();
			// customize flow is skipped if run-time-release was forced
			ExportConnectorSettings.CreateInstance(StringId, licenseData.SerialNumber, licenseData.LicenseLevel);
			m_Activated = ExportConnectorSettings.Instance.CheckActivated();

			// save index fields infos
			m_IndexFields = indexFields;

			// temporary file names not used for release, upload only
			TempDirectory.Open(StringId, 819999999); // release may need more than 30days (created date of a temporary file)

			if (!Utilities.IsExpectedKofaxExpressVersion())
			{
				throw new Exception(string.Format("The version of Kofax Express is not the expected one ({0})", "3.1 or 3.2"));
			}

			// Only an empty string is rejected here; the empty-folder check in the private
			// StartBatch applies after placeholders are replaced.
			if (string.Empty == m_Settings.ExportFolder)
			{
				throw new Exception("No export folder defined in the export setup dialog box.");
			}

			if (string.Empty == m_Settings.DocumentName)
			{
				throw new Exception("No document name defined in the export setup dialog box.");
			}

			m_LogDirectory = string.Empty;
			if (m_Settings.Log)
			{
				m_LogDirectory = Utilities.GetSpecialName(Utilities.SpecialName.ExportLogDirectory, StringId);

				Utilities.SetThemeName(AppProfileSettings.Instance.ThemeName);
				if (DialogResult.Yes != SupraMessageBox.Show(UserLookAndFeel.Default, string.Format("Logging is enabled.\r\n\r\nThe communication information will be saved in:\r\n{0}\r\n\r\nThis option should only be used temporarily during testing.\r\n\r\nDo you want to continue?", m_LogDirectory), this.Name))
				{
					throw new Exception("Export cancelled by user.");
				}
			}

			// convert file type
			foreach (IExporter eachExporter in exporters)
			{
				// The first exporter whose Id matches is taken. If it is not an
				// IDocumentOutputConverter, the cast gives null and the check below throws.
				if (eachExporter.Id == m_Settings.FileType)
				{
					m_FileTypeConverter = eachExporter as IDocumentOutputConverter;
					break;
				}
			}
			if (null == m_FileTypeConverter)
			{
				throw new Exception("Cannot find file type converter.");
			}

			if (string.IsNullOrEmpty(m_Settings.Table.Name))
			{
				throw new Exception("No lookup table defined.");
			}

			return true;
		}

		///<version>1.0</version>
		public void Setup(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData)
		{
			throw new Exception("Obsolete method is called: Setup() v1.0");
		}

		///<version>1.0</version>
		public object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData)
		{
			throw new Exception("Obsolete method is called: StartRelease() v1.0");
		}

		public IDictionary<string, string[]> ProductInfos(IDictionary<string, string[]> parameters)
		{
			// The parameters are not read; the same fixed entries are returned each time.
			IDictionary<string, string[]> result = new Dictionary<string, string[]>();

			// list of entries (items) / form produced by the flow-chart
			result.Add(
				"GALRANIA.Id",
				new String[] {
					"0",
					this.Id.ToString(),
					this.Name,
					ExportConnector.StringId,
					Assembly.GetAssembly(GetType()).GetName().Version.ToString(),
					// [modules and kind]
					"Kofax Express,Export Connectors",
					// [depends-on-dlls]
					"Kofax Express,3.2"
				});

			// extra entries
			result.Add(
				"GALRANIA.Exp.Bin.DelIfLast",
				new String[] { "CB_ProductInfo.dll" });

			// - to be consistent with other connectors
			result.Add("GALRANIA.SQLite", new string[0]);

			return result;
		}
	}
}
