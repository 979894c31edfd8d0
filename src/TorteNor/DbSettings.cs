/*
 * Pairs the connector's settings with the file type's settings, kept as raw bytes, for copy and
 * paste. Serialize writes the DatabaseSettings fields and then the byte array. Deserialize reads
 * them back in that order into a fresh DatabaseSettings, replacing BaseSettings.
 */
using System;
using GALRANIA.Common;

namespace TorteNor
{
    /// <summary>
    /// The settings that the setup dialog copies and pastes: the connector's and its file type's.
    /// </summary>
    internal class DbSettings : ISerializable
    {
        internal DatabaseSettings BaseSettings = new DatabaseSettings();
        internal byte[] ImageConverterSettings = new byte[0];

        public Guid TypeId
        {
            get { return new Guid("a7e41c09-6b3d-4f25-8e1a-c2d95b7f0e64"); }
        }

        public string Label
        {
            get { return "Database and file type settings"; }
        }

        public void Serialize(Serializer writer)
        {
            BaseSettings.Serialize(writer);
            writer.Write(ImageConverterSettings);
        }

        public ISerializable Deserialize(Deserializer reader)
        {
            // A new object is filled so that the DatabaseSettings held before stays untouched.
            BaseSettings = (DatabaseSettings)new DatabaseSettings().Deserialize(reader);
            ImageConverterSettings = reader.ReadArrayByte();
            return this;
        }
    }
}
