using System.Collections.Generic;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3
{
    /// <summary>
    /// A catalog: the list of a-blocks of a container.
    /// </summary>
    public class Catalog : CatalogObject, ICatalogRootElement
    {
        /// <summary>
        /// Gets or sets the short name.
        /// </summary>
        public ShortName ShortName { get; set; }

        /// <summary>
        /// Gets or sets the container category.
        /// </summary>
        public Category Category { get; set; }

        /// <summary>
        /// Gets or sets the application that created the catalog.
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// Gets or sets the version of the application that created the catalog.
        /// </summary>
        public string CreatorVersion { get; set; }

        /// <summary>
        /// Gets the a-blocks.
        /// </summary>
        public List<Ablock> Ablocks { get; } = new List<Ablock>();
    }

    /// <summary>
    /// An a-block of a catalog, holding file entries.
    /// </summary>
    public class Ablock
    {
        /// <summary>
        /// Gets or sets the short name.
        /// </summary>
        public ShortName ShortName { get; set; }

        /// <summary>
        /// Gets the file entries.
        /// </summary>
        public List<FileEntry> Files { get; } = new List<FileEntry>();
    }

    /// <summary>
    /// A file entry of an a-block.
    /// </summary>
    public class FileEntry
    {
        /// <summary>
        /// Gets or sets the path, relative to the catalog's folder (absolute in a catalog that lives only in memory).
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the file category.
        /// </summary>
        public string Type { get; set; }
    }
}
