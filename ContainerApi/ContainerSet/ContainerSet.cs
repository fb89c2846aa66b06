using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.XmlDocs;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1
{
    /// <summary>
    /// A container set: its owner, its containers and the container sets associated with it.
    /// </summary>
    public class ContainerSetType : Foundation.IContainerSetRootElement
    {
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        /// Gets the containers.
        /// </summary>
        public List<Container> Containers { get; } = new List<Container>();

        /// <summary>
        /// Gets the files of the associated container sets, relative to the set's folder.
        /// </summary>
        public List<string> AssociatedContainerSets { get; } = new List<string>();

        /// <summary>
        /// Finds a container by UUID, by associated element, or by name.
        /// </summary>
        public Container FindContainer(string name, string uuid, string associatedElementPath, string associatedElementUuid)
        {
            // Lookups run in a fixed order: UUID, then associated element, then name. Each runs
            // only if the earlier ones found nothing, an empty criterion is skipped, and the first
            // match in list order wins.
            Container found = null;
            if (!string.IsNullOrEmpty(uuid))
            {
                found = this.Containers.Find(c => c.Uuid == uuid);
            }

            if (found == null && !string.IsNullOrEmpty(associatedElementPath))
            {
                // An empty associatedElementUuid matches any container with the same path.
                found = this.Containers.Find(c => c.AssociatedElementPath == associatedElementPath
                    && (string.IsNullOrEmpty(associatedElementUuid) || c.AssociatedElementUuid == associatedElementUuid));
            }

            if (found == null && !string.IsNullOrEmpty(name))
            {
                found = this.Containers.Find(c => c.Name == name);
            }

            return found;
        }
    }

    /// <summary>
    /// A container of a container set, referring to its catalog.
    /// </summary>
    public class Container
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the UUID (the UUID of its catalog).
        /// </summary>
        public string Uuid { get; set; }

        /// <summary>
        /// Gets or sets the catalog file, relative to the set's folder.
        /// </summary>
        public string CatalogFile { get; set; }

        /// <summary>
        /// Gets or sets the path of the host element the container belongs to.
        /// </summary>
        public string AssociatedElementPath { get; set; }

        /// <summary>
        /// Gets or sets the UUID of the host element the container belongs to.
        /// </summary>
        public string AssociatedElementUuid { get; set; }

        /// <summary>
        /// Gets the catalog document; its XmlFile is the absolute path of the catalog.
        /// </summary>
        public ContainerCatalogXmlDocument CatalogXmlDocument { get; } = new ContainerCatalogXmlDocument();

        /// <summary>
        /// Gets the catalog once it is read.
        /// </summary>
        public Catalog Catalog
        {
            // Null until the catalog document has been read or given a Catalog root.
            get { return this.CatalogXmlDocument.RootElement as Catalog; }
        }
    }
}

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation
{
    /// <summary>
    /// Root element of a container set document.
    /// </summary>
    public interface IContainerSetRootElement
    {
    }

    /// <summary>
    /// A container set file (.cts) as plain XML.
    /// </summary>
    public class ContainerSetXmlDocument : XmlDocumentBase
    {
        /// <summary>
        /// Initializes a new document without a file.
        /// </summary>
        public ContainerSetXmlDocument()
        {
        }

        /// <summary>
        /// Initializes a new document for the given file.
        /// </summary>
        public ContainerSetXmlDocument(string xmlFile)
        {
            this.XmlFile = xmlFile;
        }

        /// <summary>
        /// Gets or sets the container set.
        /// </summary>
        public IContainerSetRootElement RootElement { get; set; }

        /// <summary>
        /// Reads the container set, without its catalogs.
        /// </summary>
        public void LoadXmlFile()
        {
            // Cleared first, so a read that yields no root leaves no set from an earlier read.
            this.RootElement = null;
            XElement root = this.LoadRoot("ContainerSet");
            if (root == null)
            {
                return;
            }

            // XmlFile must be set; catalog paths are resolved against this folder, not the current
            // directory.
            string directory = Path.GetDirectoryName(Path.GetFullPath(this.XmlFile));
            ContainerSetType containerSet = new ContainerSetType { Owner = Attribute(root, "owner") };
            foreach (XElement element in root.Elements("Container"))
            {
                Container container = new Container
                {
                    Name = Attribute(element, "name"),
                    Uuid = Attribute(element, "uuid"),
                    CatalogFile = Attribute(element, "catalog"),
                    AssociatedElementPath = Attribute(element, "associatedElementPath"),
                    AssociatedElementUuid = Attribute(element, "associatedElementUuid")
                };
                // An empty catalog attribute passes through unchanged, so XmlFile stays empty for
                // that container.
                container.CatalogXmlDocument.XmlFile = UriTools.GetAbsoluteFileName(directory, container.CatalogFile);
                containerSet.Containers.Add(container);
            }

            foreach (XElement element in root.Elements("AssociatedContainerSet"))
            {
                // Kept as written, relative to the set's folder; these sets are not read here.
                containerSet.AssociatedContainerSets.Add(element.Value);
            }

            this.RootElement = containerSet;
        }

        /// <summary>
        /// Reads the container set and the catalog of every container.
        /// </summary>
        public void ReadContainerSetXmlFile()
        {
            // The set is read first because the catalog paths come from it; each catalog read
            // clears and replaces that container's catalog.
            this.LoadXmlFile();
            ContainerSetType containerSet = this.RootElement as ContainerSetType;
            if (containerSet != null)
            {
                foreach (Container container in containerSet.Containers)
                {
                    container.CatalogXmlDocument.LoadXmlFile();
                }
            }
        }

        /// <summary>
        /// Writes the container set; each container's catalog path is stored relative to the set's folder,
        /// and a container without a name and UUID takes those of its catalog.
        /// </summary>
        public void WriteXmlFile()
        {
            ContainerSetType containerSet = (ContainerSetType)this.RootElement;
            // XmlFile must be set; catalog paths are written relative to this folder.
            string directory = Path.GetDirectoryName(Path.GetFullPath(this.XmlFile));
            XElement root = new XElement("ContainerSet", new XAttribute("owner", containerSet.Owner ?? string.Empty));
            foreach (Container container in containerSet.Containers)
            {
                // Recomputed from the absolute path, so the path stays right when the set is
                // written to another folder. Without an XmlFile the stored CatalogFile is kept.
                if (!string.IsNullOrEmpty(container.CatalogXmlDocument.XmlFile))
                {
                    container.CatalogFile = UriTools.GetRelativeFileName(directory, container.CatalogXmlDocument.XmlFile);
                }

                // Only when both name and UUID are empty. The catalog is read only if it is not
                // yet in memory and its file exists.
                if (string.IsNullOrEmpty(container.Name) && string.IsNullOrEmpty(container.Uuid))
                {
                    if (container.Catalog == null && File.Exists(container.CatalogXmlDocument.XmlFile))
                    {
                        container.CatalogXmlDocument.LoadXmlFile();
                    }

                    // If no catalog could be had, both become null and are written as empty
                    // strings.
                    container.Name = container.Catalog?.ShortName.Value;
                    container.Uuid = container.Catalog?.Uuid;
                }

                root.Add(new XElement("Container",
                    new XAttribute("name", container.Name ?? string.Empty),
                    new XAttribute("uuid", container.Uuid ?? string.Empty),
                    new XAttribute("catalog", container.CatalogFile ?? string.Empty),
                    new XAttribute("associatedElementPath", container.AssociatedElementPath ?? string.Empty),
                    new XAttribute("associatedElementUuid", container.AssociatedElementUuid ?? string.Empty)));
            }

            // Written exactly as stored; these paths are not rebased.
            foreach (string associated in containerSet.AssociatedContainerSets)
            {
                root.Add(new XElement("AssociatedContainerSet", associated));
            }

            this.SaveRoot(root);
        }
    }
}
