/*
 * Pairs an external catalog file with the matching container in a local container set. The
 * constructor only stores the two paths. FindLocalAssociatedCatalog then loads the external
 * catalog, reads the container set and looks up a container by the catalog's short name and UUID.
 * On a match it records that container's catalog and resolves its catalog file against the set's
 * directory. The catalog properties read null until that method has run.
 */
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog
{
    /// <summary>
    /// Holds the external and local catalog state for one import, filled in by
    /// FindLocalAssociatedCatalog.
    /// </summary>
    class ImportHelper
    {
        #region Fields
        private readonly string localContainerSetPath;
        private Catalog externalCatalog;
        private readonly string externalCatalogPath;
        private Catalog localCatalog;
        /// <summary>
        /// Only assigned when a matching container is found, or cleared when the external catalog
        /// fails to load.
        /// </summary>
        private string localCatalogPath;
        #endregion

        #region Properties
        public string LocalCatalogPath
        {
            get { return localCatalogPath; }
        }

        public string ExternalCatalogPath
        {
            get { return externalCatalogPath; }
        }

        public Catalog ExternalCatalog
        {
            get { return externalCatalog; }
        }

        public Catalog LocalCatalog
        {
            get { return localCatalog; }
        }
        #endregion

        #region Constructors
        public ImportHelper(string localContainerSetPath, string externalCatalogFile)
            
        {
            this.localContainerSetPath = localContainerSetPath;
            externalCatalogPath = externalCatalogFile;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Call before reading the catalog properties. If the set file is missing or no container
        /// matches, the local fields keep their earlier values, which are null on the first call.
        /// </summary>
        public void FindLocalAssociatedCatalog()
        {
            externalCatalog = LoadCatalogFile(externalCatalogPath);

            // A null result means the catalog document reported an error or its root was not a
            // Catalog, so there is nothing to match against.
            if (null == externalCatalog)
            {
                localCatalog = null;
                localCatalogPath = null;
                return;
            }

            // Passing true makes ReadContainerSet use ReadContainerSetXmlFile rather than
            // LoadXmlFile.
            var containerSet = ReadContainerSet(localContainerSetPath, true);

            if (containerSet != null)
            {
               //Find Container or Container with ShortName 
                var localContainer = containerSet.FindContainer(
                    externalCatalog.ShortName.Value, 
                    externalCatalog.Uuid, 
                    null,
                    null);

                if (localContainer != null)
                {
                    localCatalog = localContainer.Catalog;
                    // The catalog file is taken relative to the set's folder: with a set at
                    // C:\sets\a.xml and CatalogFile "cat\x.xml", the result is C:\sets\cat\x.xml.
                    localCatalogPath = Path.Combine(Path.GetDirectoryName(localContainerSetPath), 
                                                   localContainer.CatalogFile);
                }
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns null when the file does not exist or when the root element is not a
        /// ContainerSetType.
        /// </summary>
        public static ContainerSetType ReadContainerSet(string containerSetPath, bool readAllContainerInContainerSet)
        {
            if (File.Exists(containerSetPath))
            {
                var containerSetDocument = new ContainerSetXmlDocument(containerSetPath);

                if (readAllContainerInContainerSet)
                {
                    containerSetDocument.ReadContainerSetXmlFile();
                }
                else
                {
                    containerSetDocument.LoadXmlFile();
                }

                return containerSetDocument.RootElement as ContainerSetType;
            }

            return null;
        }

        /// <summary>
        /// There is no existence check here; load problems surface through AnyError and give null.
        /// </summary>
        public static Catalog LoadCatalogFile(string catalogFilePath)
        {
            var catalogXmlDocument = new ContainerCatalogXmlDocument(catalogFilePath);
            catalogXmlDocument.LoadXmlFile();

            if (catalogXmlDocument.AnyError)
            {
                return null;
            }

            var catalog = catalogXmlDocument.RootElement as Catalog;

            return catalog;
        }
        #endregion
    }
}
