using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Kofax.Eclipse.Base;

namespace Database.Tests
{
    /// <summary>
    /// The host's part for tests: a licensed host program with a job of two index fields and one file type.
    /// </summary>
    internal class FakeHost : IJob, IApplication
    {
        /// <summary>
        /// Each call to IndexFields builds a new array, always Invoice first and Customer second.
        /// </summary>
        private class IndexField : IIndexField { public string Label { get; set; } }

        public IIndexField[] IndexFields { get { return new IIndexField[] { new IndexField { Label = "Invoice" }, new IndexField { Label = "Customer" } }; } }
        public IBatch GetBatch(string name) { return null; }
        public string SerialNumber { get { return "KX-0001"; } }
        public int LicenseLevel { get { return 1; } }

        /// <summary>
        /// Reads a private instance field of the object's runtime type by reflection. A wrong name
        /// gives a NullReferenceException, and a private field of a base class is not found.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Runs a private event handler as if raised, with a null sender and EventArgs.Empty, so
        /// the handler must take exactly those two arguments.
        /// </summary>
        internal static void Call(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty });
        }
    }

    /// <summary>
    /// Shares the name "TIFF" with the host's TIFF type but has its own Id, and its Convert writes
    /// no file.
    /// </summary>
    internal class FakeExporter : IExporter, IDocumentOutputConverter
    {
        internal static readonly Guid TypeId = new Guid("0b7c5a4e-6d2f-4c1b-9a8e-3f5d7e9c1a2b");
        public Guid Id { get { return TypeId; } }
        public string Name { get { return "TIFF"; } }
        public string Description { get { return Name; } }
        public string DefaultExtension { get { return "TIF"; } }
        public bool IsCustomizable { get { return false; } }
        public void DeserializeSettings(Stream input) { }
        public void SerializeSettings(Stream output) { }
        public void Setup(IDictionary<string, string> releaseData) { }
        public void Convert(IDocument document, string outputFileName) { }
    }
}
