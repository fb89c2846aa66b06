using System;
using System.IO;
using System.Xml.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.XmlDocs;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation
{
    /// <summary>
    /// Root element of a catalog document.
    /// </summary>
    public interface ICatalogRootElement
    {
    }

    /// <summary>
    /// An element of a catalog that has a UUID.
    /// </summary>
    public abstract class CatalogObject
    {
        /// <summary>
        /// Gets or sets the UUID of the element.
        /// </summary>
        public string Uuid { get; set; } = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// The short name of a catalog element.
    /// </summary>
    public class ShortName
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// The category of a catalog.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// Gets or sets the category name.
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// A catalog file (.ctlg): a catalog with its a-blocks and file entries as plain XML.
    /// </summary>
    public class ContainerCatalogXmlDocument : XmlDocumentBase
    {
        /// <summary>
        /// Folder that relative file entries currently refer to. It is null while the document has
        /// been neither read nor written with a file, for example for a catalog built in memory,
        /// and then relative entries are written unchanged.
        /// </summary>
        private string entryDirectory;

        /// <summary>
        /// Initializes a new document without a file.
        /// </summary>
        public ContainerCatalogXmlDocument()
        {
        }

        /// <summary>
        /// Initializes a new document for the given file.
        /// </summary>
        public ContainerCatalogXmlDocument(string xmlFile)
        {
            this.XmlFile = xmlFile;
        }

        /// <summary>
        /// Gets or sets the catalog.
        /// </summary>
        public ICatalogRootElement RootElement { get; set; }

        /// <summary>
        /// Reads the catalog from <see cref="XmlDocumentBase.XmlFile"/>.
        /// </summary>
        public void LoadXmlFile()
        {
            // Cleared first, so a read that yields no root leaves no catalog from an earlier read.
            this.RootElement = null;
            XElement root = this.LoadRoot("Catalog");
            if (root == null)
            {
                return;
            }

            // Set only after a root was found, so a failed read keeps the previous reference
            // folder.
            this.entryDirectory = Path.GetDirectoryName(Path.GetFullPath(this.XmlFile));
            Catalog catalog = new Catalog();
            catalog.Uuid = Attribute(root, "uuid");
            catalog.ShortName = new ShortName { Value = Attribute(root, "shortName") };
            catalog.Category = new Category { Value = Attribute(root, "category") };
            catalog.Creator = Attribute(root, "creator");
            catalog.CreatorVersion = Attribute(root, "creatorVersion");
            foreach (XElement ablockElement in root.Elements("Ablock"))
            {
                Ablock ablock = new Ablock { ShortName = new ShortName { Value = Attribute(ablockElement, "shortName") } };
                foreach (XElement fileElement in ablockElement.Elements("File"))
                {
                    // The entry text is kept as written, relative to the catalog file's folder; it
                    // is not resolved here.
                    ablock.Files.Add(new FileEntry { Value = fileElement.Value, Type = Attribute(fileElement, "type") });
                }

                catalog.Ablocks.Add(ablock);
            }

            this.RootElement = catalog;
        }

        /// <summary>
        /// Writes the catalog to <see cref="XmlDocumentBase.XmlFile"/>; entries read from another folder are written relative to the new one.
        /// </summary>
        public void WriteXmlFile()
        {
            // RootElement must be a Catalog; any other root fails this cast.
            Catalog catalog = (Catalog)this.RootElement;
            string directory = string.IsNullOrEmpty(this.XmlFile) ? null : Path.GetDirectoryName(Path.GetFullPath(this.XmlFile));
            XElement root = new XElement("Catalog",
                new XAttribute("uuid", catalog.Uuid ?? string.Empty),
                new XAttribute("shortName", catalog.ShortName == null ? string.Empty : catalog.ShortName.Value ?? string.Empty),
                new XAttribute("category", catalog.Category == null ? string.Empty : catalog.Category.Value ?? string.Empty),
                new XAttribute("creator", catalog.Creator ?? string.Empty),
                new XAttribute("creatorVersion", catalog.CreatorVersion ?? string.Empty));
            foreach (Ablock ablock in catalog.Ablocks)
            {
                // Unlike the catalog's attributes, the a-block's ShortName has no null fallback
                // here, so every a-block needs one.
                XElement ablockElement = new XElement("Ablock", new XAttribute("shortName", ablock.ShortName.Value));
                foreach (FileEntry file in ablock.Files)
                {
                    // Rooted entries are kept. A relative entry is moved to the new folder and
                    // rewritten in place: read from C:\a, entry "x\f.arxml", written to
                    // C:\b\c.ctlg gives "..\a\x\f.arxml".
                    if (this.entryDirectory != null && !Path.IsPathRooted(file.Value))
                    {
                        file.Value = UriTools.GetRelativeFileName(directory, UriTools.GetAbsoluteFileName(this.entryDirectory, file.Value));
                    }

                    ablockElement.Add(new XElement("File", new XAttribute("type", file.Type ?? string.Empty), file.Value));
                }

                root.Add(ablockElement);
            }

            // From now on the entries are relative to the folder just written to, so a later write
            // must rebase from there.
            this.entryDirectory = directory;
            this.SaveRoot(root);
        }
    }
}
