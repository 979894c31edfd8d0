using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using GALRANIA.Common;
using TorteNor;
using TorteNor.Db;
using Xunit;

namespace Database.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsComeBackEqualThroughTheConnector()
        {
            // Every member gets a value that differs from its default; the loop below checks this.
            DatabaseSettings settings = new DatabaseSettings
            {
                DbType = 1, Dsn = "BackEnd", DsnByField = "Dsn", Connected = true, UserName = "user", Password = "pä$$, word",
                SqlConnectString = "Server=127.0.0.1;Database=x", Timeout = 45, Log = true, Table = new TableName("docs"),
                RecordName = "doc", RecordValue = "Number", UploadImage = true, ImageField = "scan", Field = "image",
                ConvertBackSlash = true, UseAccessName = true, AccessName = 3, AccessCustomName = "<DocumentNumber>",
                MultiCreate = true, MultiCreateField = "Lines", MultiLineNumberField = "line",
                IndexFieldMapping = new Dictionary<string, string> { { "name", "Name" }, { "created", "Date" } },
                DateFormat = "DDMMYYYY", ImageFileCreate = false, ExportFolder = "/tmp/exp", FileType = Guid.NewGuid(),
                DocumentName = "<BatchName>\"/\"<DocumentNumber>", LowercaseExtension = true, BackupFolder = "/tmp/bak",
            };
            MemoryStream input = new MemoryStream();
            settings.Serialize(ExportConnector.StringId, input);
            // Checks only that the password is not stored as plain Base64 of its UTF-8 bytes.
            Assert.DoesNotContain(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(settings.Password)), System.Text.Encoding.UTF8.GetString(input.ToArray()));
            ExportConnector connector = new ExportConnector();
            // Goes through the connector's own read and write, not only DatabaseSettings.
            connector.DeserializeSettings(new MemoryStream(input.ToArray()));
            MemoryStream output = new MemoryStream();
            connector.SerializeSettings(output);
            DatabaseSettings read = (DatabaseSettings)new DatabaseSettings().Deserialize(new Deserializer(new MemoryStream(output.ToArray())));

            DatabaseSettings defaults = new DatabaseSettings();
            // Non-public fields are included. A member added but left at its default fails the
            // NotEqual check, so every new member must be set here.
            foreach (FieldInfo field in typeof(DatabaseSettings).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                object written = Comparable(field.GetValue(settings));
                Assert.NotEqual(Comparable(field.GetValue(defaults)), written); // every member is covered
                Assert.Equal(written, Comparable(field.GetValue(read)));
            }
        }

        /// <summary>
        /// TableName and dictionaries are compared by content. A mapping becomes "[name,
        /// Name]|[created, Date]" in enumeration order.
        /// </summary>
        private static object Comparable(object value)
        {
            TableName table = value as TableName;
            IDictionary<string, string> mapping = value as IDictionary<string, string>;
            return (null != table) ? table.Name : (null != mapping) ? string.Join("|", mapping) : value;
        }

        [Fact]
        public void DocumentNameEvaluatesToAFileNameAndRefusesUnknownValues()
        {
            EvaluateDocumentName name = EvaluateDocumentName.Instance;
            // Registers Customer as an index field so "{@Customer}" normalizes. Its value is taken
            // by position from the list passed to Evaluate.
            name.UpdateMenu(null, null, new List<string> { "Customer" });
            // The backslash becomes the platform separator: "Batch001/12_ACME" on Unix.
            string pattern = name.Normalize(@"{Batch Name}\{Document Number}_{@Customer}");
            Assert.Equal("Batch001" + Path.DirectorySeparatorChar + "12_ACME",
                name.Evaluate(pattern, "Batch001", DateTime.Now, 12, 3, DateTime.Now, new List<string> { "ACME" }, string.Empty));
            // Unknown names are refused by Normalize, before any evaluation.
            Assert.ThrowsAny<Exception>(() => name.Normalize("{Unknown}"));
        }

        [Fact]
        public void AccessNameEvaluatesWithTheExtension()
        {
            EvaluateAccessName name = EvaluateAccessName.Instance;
            // "Doc {Document Number}{Extension}" with 12 and ".tif" gives "Doc 12.tif".
            Assert.Equal("Doc 12.tif", name.Evaluate(name.Normalize("Doc {Document Number}{Extension}"), "/tmp/exp", "Batch001",
                DateTime.Now, 12, 3, DateTime.Now, new List<string>(), string.Empty, ".tif"));
        }

        [Fact]
        public void StampedPageDiffersAndKeepsItsSize()
        {
            string original = Path.Combine(Path.GetTempPath(), "set-original.tif");
            string stamped = Path.Combine(Path.GetTempPath(), "set-stamped.tif");
            using (Bitmap page = new Bitmap(300, 200, PixelFormat.Format24bppRgb))
            {
                page.Save(original, ImageFormat.Tiff);
            }
            using (Bitmap blackAndWhite = new Bitmap(30, 20, PixelFormat.Format1bppIndexed))
            {
                Assert.Equal(blackAndWhite.Size, BitmapExt.Stamp(blackAndWhite).Size); // indexed images are stamped too
            }
            Tiff tiff = new Tiff(original);
            tiff.Bitmap = BitmapExt.Stamp(tiff.Bitmap);
            tiff.Save(stamped);
            // Releases the stamped bitmap before both files are opened again below.
            tiff.DisposeBitmap();

            using (Bitmap before = new Bitmap(original))
            using (Bitmap after = new Bitmap(stamped))
            {
                Assert.Equal(before.Size, after.Size);
                bool differs = false;
                // Stops at the first differing pixel; one is enough.
                for (int x = 0; x < before.Width && !differs; ++x)
                {
                    for (int y = 0; y < before.Height && !differs; ++y)
                    {
                        differs = before.GetPixel(x, y).ToArgb() != after.GetPixel(x, y).ToArgb();
                    }
                }
                Assert.True(differs);
            }
        }
    }
}
