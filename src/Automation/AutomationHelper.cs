using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation
{
    /// <summary>
    /// This class provides common functions to create and associate container set and catalog files.
    /// </summary>
    /// <remarks>This class can be used when performing unit testing.</remarks>
    public static class AutomationHelper
    {
        /// <summary>
        /// Creates the containerSetType.
        /// </summary>
        /// <returns>A new containerSetType.</returns>
        public static ContainerSetType CreateContainerSet()
        {
            ContainerSetType set = new ContainerSetType();
            // Every new set gets the owner from the resources; ChangeOwnerForm can change it
            // later.
            set.Owner = Resources.Owner;

            return set;
        }

        /// <summary>
        /// Creates a new SystemDesk catalog.
        /// </summary>
        /// <returns>Returns a new SystemDesk catalog.</returns>
        public static Catalog CreateNewCatalog(string shortName)
        {
            Catalog catalog = new Catalog();
            catalog.ShortName = new ShortName();
            catalog.ShortName.Value = shortName;
            catalog.Category = new Category();
            catalog.Category.Value = Resources.DefaultContainerCategory;
            catalog.Creator = Resources.ApplicationName;
            catalog.CreatorVersion = Resources.ApplicationVersion;

            return catalog;
        }

        /// <summary>
        /// Writes the new container set file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>true for successful</returns>
        public static bool WriteNewContainerSetFile(string path)
        {
            // Any exception is swallowed and reported as false. GenerateRequiredFiles therefore
            // checks for the file instead of relying on this result.
            try
            {
                ContainerSetXmlDocument xmlDocument = new ContainerSetXmlDocument(path);

                xmlDocument.RootElement = CreateContainerSet();

                xmlDocument.WriteXmlFile();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the new catalog file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>true for successful</returns>
        public static bool WriteNewCatalogFile(string path)
        {
            try
            {
                ContainerCatalogXmlDocument xmlDocument = new ContainerCatalogXmlDocument(path);

                // The catalog short name is the file name without its extension. For example,
                // C:\p\Engine.ctlg gives Engine.
                xmlDocument.RootElement = CreateNewCatalog(Path.GetFileNameWithoutExtension(path));

                xmlDocument.WriteXmlFile();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Associates the container set and catalog.
        /// </summary>
        /// <param name="containerSetFilePath">The container set file path.</param>
        /// <param name="catalogFilePath">The catalog file path.</param>
        /// <returns>true if successful</returns>
        public static bool AssociateContainerSetAndCatalog(string containerSetFilePath, string catalogFilePath)
        {
            // Any failure, such as an unreadable set file or a root element that is not a
            // ContainerSetType, ends up as false.
            try
            {
                // associate the existing catalog and container set
                ContainerSetXmlDocument containerSetXmlDocument = new ContainerSetXmlDocument(containerSetFilePath);

                // read ContainerSet
                containerSetXmlDocument.LoadXmlFile();

                // get ContainerSetRootElement
                ContainerSetType containerSetType = containerSetXmlDocument.RootElement as ContainerSetType;

                // get directory path
                string dir = Path.GetDirectoryName(containerSetXmlDocument.XmlFile);

                // create Container
                Container container = new Container();

                // set path to existing catalog
                container.CatalogFile = catalogFilePath;

                // The container keeps the catalog path as given, while its document's file is
                // resolved against the container set's directory.
                container.CatalogXmlDocument.XmlFile = UriTools.GetAbsoluteFileName(dir, container.CatalogFile);
                // Nothing here checks for an existing entry, so each call adds another container
                // for the catalog.
                containerSetType.Containers.Add(container);
                containerSetXmlDocument.WriteXmlFile();

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
