// Stand-in for the host's SDK (Kofax.Eclipse.Base): the plug-in interfaces that the capture
// program hands to an export connector, with only the members that the connector calls or implements.
using System;
using System.Collections.Generic;
using System.IO;

namespace Kofax.Eclipse.Base
{
    public enum ReleaseMode { SinglePage, MultiPage }

    public enum ReleaseResult { Success, Failed }

    public interface IIndexField
    {
        string Label { get; }
    }

    public interface IPage
    {
        int Number { get; }
        int SheetNumber { get; }
        DateTime CreationDateTime { get; }
        string OutputFileName { get; }
    }

    public interface IPageEx : IPage
    {
        IDictionary<string, string> Properties { get; }
    }

    public interface IDocument
    {
        int Number { get; }
        DateTime CreationDateTime { get; }
        int IndexDataCount { get; }
        Guid GetIndexDataId(int position);
        string GetIndexDataLabel(int position);
        string GetIndexDataValue(int position);
        string GetIndexDataValue(string label);
        int PageCount { get; }
        IPage GetPage(int pageNumber);
    }

    public interface IBatch
    {
        string Name { get; }
        int DocumentCount { get; }
        IDocument GetDocument(int documentNumber);
    }

    public interface IJob
    {
        IIndexField[] IndexFields { get; }
        IBatch GetBatch(string name);
    }

    public interface IApplication
    {
        string SerialNumber { get; }
        int LicenseLevel { get; }
    }

    public interface IExporter
    {
        Guid Id { get; }
        string Name { get; }
        string Description { get; }
        string DefaultExtension { get; }
        bool IsCustomizable { get; }
        void DeserializeSettings(Stream input);
        void SerializeSettings(Stream output);
        void Setup(IDictionary<string, string> releaseData);
    }

    public interface IExporterEx : IExporter
    {
        void Setup(IDictionary<string, string> releaseData, List<IDocument> documents);
    }

    public interface IDocumentOutputConverter
    {
        void Convert(IDocument document, string outputFileName);
    }

    public interface IReleaseScript2
    {
        Guid Id { get; }
        string Name { get; }
        string Description { get; }
        ReleaseMode WorkingMode { get; }
        bool IsSupported(ReleaseMode mode);
        void DeserializeSettings(Stream input);
        void SerializeSettings(Stream output);
        void Setup(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData);
        void Setup(IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData);
        void CustomizeSettings(IList<IExporter> exporters, IJob job, IApplication licenseData);
        object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData);
        object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData, IApplication licenseData);
        object StartBatch(IBatch batch);
        object StartDocument(IDocument doc);
        void Release(IPage page);
        void Release(IDocument document);
        void EndDocument(IDocument doc, object handle, ReleaseResult result);
        void EndBatch(IBatch batch, object handle, ReleaseResult result);
        void EndRelease(object handle, ReleaseResult result);
    }
}
