using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.XmlDocs
{
    /// <summary>
    /// Common part of the catalog and container set documents: a plain XML file with messages.
    /// </summary>
    public abstract class XmlDocumentBase
    {
        private readonly List<string> messages = new List<string>();
        private bool anyError;

        /// <summary>
        /// Gets or sets the path of the XML file.
        /// </summary>
        public string XmlFile { get; set; }

        /// <summary>
        /// Gets whether reading or writing the file gave an error.
        /// </summary>
        public bool AnyError
        {
            get { return this.anyError; }
        }

        /// <summary>
        /// Gets whether reading or writing the file gave a warning or an error.
        /// </summary>
        public bool AnyWarning
        {
            get { return this.messages.Count > 0; }
        }

        /// <summary>
        /// Gets the messages of this document.
        /// </summary>
        public IList<string> Messages
        {
            get { return this.messages; }
        }

        /// <summary>
        /// Reads the file and returns its root element of the given name, or null after an error.
        /// </summary>
        protected XElement LoadRoot(string rootName)
        {
            this.messages.Clear();
            this.anyError = false;
            try
            {
                XElement root = XDocument.Load(this.XmlFile).Root;
                if (root.Name.LocalName == rootName)
                {
                    return root;
                }

                this.AddError(string.Format("'{0}' has no {1} root element.", this.XmlFile, rootName));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException || ex is ArgumentException)
            {
                this.AddError(string.Format("Cannot read '{0}': {1}", this.XmlFile, ex.Message));
            }

            return null;
        }

        /// <summary>
        /// Writes the root element to the file.
        /// </summary>
        protected void SaveRoot(XElement root)
        {
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(this.XmlFile));
                Directory.CreateDirectory(directory);
                new XDocument(root).Save(this.XmlFile);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                this.AddError(string.Format("Cannot write '{0}': {1}", this.XmlFile, ex.Message));
            }
        }

        /// <summary>
        /// Records an error in the document and in the message pool.
        /// </summary>
        protected void AddError(string text)
        {
            this.anyError = true;
            this.messages.Add(text);
            MessagePool.Add(MessageSeverity.Error, text);
        }

        /// <summary>
        /// Gets an attribute value, or the empty string.
        /// </summary>
        protected static string Attribute(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? string.Empty : attribute.Value;
        }
    }
}
