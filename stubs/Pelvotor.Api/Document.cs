// Stand-in for the viewer's Document, Model and file-version types. Files are really read and
// written: any readable file opens as one model, and a saved .nwd is a text file that records the
// file version and each model (its file name and whether its publisher allows resaving), so it
// can be opened or appended again.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>Versions a document can be saved as; the default is the current one.</summary>
    public enum DocumentFileVersion
    {
        Pelvotor2026 = 0,
        Pelvotor2025,
        Pelvotor2024,
    }

    public class DocumentFileException : Exception
    {
        public DocumentFileException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class PublishProperties
    {
        public bool AllowResave { get; set; }
    }

    public class Model
    {
        public Model(string fileName, PublishProperties publishProperties)
        {
            FileName = fileName;
            PublishProperties = publishProperties;
        }

        public string FileName { get; private set; }

        /// <summary>Null unless the model came from a published file.</summary>
        public PublishProperties PublishProperties { get; private set; }
    }

    public class Document
    {
        internal const string Header = "PelvotorDocument";

        private readonly DocumentModels m_models = new DocumentModels();

        public DocumentModels Models { get { return m_models; } }

        public void OpenFile(string fileName)
        {
            List<Model> models = Read(fileName);
            m_models.Items.Clear();
            m_models.Items.AddRange(models);
        }

        public void AppendFile(string fileName)
        {
            m_models.Items.AddRange(Read(fileName));
        }

        public void SaveFile(string fileName, DocumentFileVersion version)
        {
            if (!Enum.IsDefined(typeof(DocumentFileVersion), version))
            {
                throw new ArgumentException("Unknown file version " + version, "version");
            }
            if (m_models.Count == 0)
            {
                throw new InvalidOperationException("The document has no models to save.");
            }
            try
            {
                using (StreamWriter writer = File.CreateText(fileName))
                {
                    writer.WriteLine(Header + "\t" + version);
                    foreach (Model model in m_models)
                    {
                        string resave = model.PublishProperties == null ? "-" : model.PublishProperties.AllowResave ? "resave" : "noresave";
                        writer.WriteLine("model\t" + resave + "\t" + model.FileName);
                    }
                }
            }
            catch (Exception exc) when (exc is IOException || exc is UnauthorizedAccessException)
            {
                throw new DocumentFileException("Cannot save " + fileName + ": " + exc.Message, exc);
            }
        }

        private List<Model> Read(string fileName)
        {
            List<Model> models = new List<Model>();
            string[] lines;
            try
            {
                string path = Path.GetFullPath(fileName);
                if (!Path.GetExtension(path).Equals(".nwd", StringComparison.OrdinalIgnoreCase))
                {
                    // Any other readable file is loaded as one model.
                    using (File.OpenRead(path)) { }
                    models.Add(new Model(path, null));
                    return models;
                }
                lines = File.ReadAllLines(path);
            }
            catch (Exception exc) when (exc is IOException || exc is UnauthorizedAccessException || exc is ArgumentException || exc is NotSupportedException)
            {
                throw new DocumentFileException("Cannot open " + fileName + ": " + exc.Message, exc);
            }

            DocumentFileVersion version;
            string[] head = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
            if (head.Length != 2 || head[0] != Header || !Enum.TryParse(head[1], out version))
            {
                throw new DocumentFileException("Cannot open " + fileName + ": not a document file.");
            }
            for (int i = 1; i < lines.Length; i++)
            {
                string[] parts = lines[i].Split(new[] { '\t' }, 3);
                if (parts.Length != 3 || parts[0] != "model")
                {
                    Application.ReportProgressError(this, fileName + " line " + (i + 1) + " is not a model and was skipped.");
                    continue;
                }
                PublishProperties publish = parts[1] == "-" ? null : new PublishProperties { AllowResave = parts[1] == "resave" };
                models.Add(new Model(parts[2], publish));
            }
            return models;
        }
    }
}

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public class DocumentModels : IEnumerable<Model>
    {
        internal readonly List<Model> Items = new List<Model>();

        public int Count { get { return Items.Count; } }

        public IEnumerator<Model> GetEnumerator() { return Items.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
