/*
 * Builds and runs a one-container synchronization between a source container set and a target
 * container set. The source set holds only the given catalog, and the target set is loaded from a
 * file or created in memory. A caller runs one of the public Initialize overloads, then Analyze,
 * Synchronize and WriteTargetContainerSetAndTargetCatalogs. Each step works on the tree the
 * previous step left in ContainerSetSynchronizer. Synchronize walks the container, catalog,
 * a-block and file synchronizers. It creates a missing target catalog and attaches a new target
 * container before synchronizing files, then sorts the returned paths into two lists by extension.
 * A missing catalog and file I/O failures are reported to MessagePool instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Imports a catalog into a container set, or exports a catalog of the host's memory into one.
    /// </summary>
    public class ContainerSynchronizationController
    {
        /// <summary>
        /// Filled by Synchronize, which clears both lists first, so they hold only the paths of the
        /// latest run.
        /// </summary>
        private readonly List<string> updatedAutosarFiles = new List<string>();
        private readonly List<string> updatedA2lFiles = new List<string>();

        /// <summary>
        /// Gets the synchronizer tree.
        /// </summary>
        public ContainerSetSynchronizer ContainerSetSynchronizer { get; private set; }

        /// <summary>
        /// Gets the AUTOSAR files the host must (re)load after <see cref="Synchronize"/>.
        /// </summary>
        public IList<string> UpdatedAutosarFiles
        {
            // Returns the internal list itself, so a caller holding it sees it cleared and
            // refilled by the next Synchronize.
            get { return this.updatedAutosarFiles; }
        }

        /// <summary>
        /// Gets the A2L files the host must (re)load after <see cref="Synchronize"/>.
        /// </summary>
        public IList<string> UpdatedA2lFiles
        {
            get { return this.updatedA2lFiles; }
        }

        /// <summary>
        /// Initializes an import: the catalog (read from catalogFile) is the source, the container set the target.
        /// </summary>
        public void Initialize(string catalogFile, string containerSetFile, Catalog catalog)
        {
            // Import passes no associated element, so a new target container gets its catalog file
            // name from WorkflowManager or the catalog's short name.
            this.Initialize(catalogFile, containerSetFile, catalog, null, null, ExecutionModeEnum.ImportAndSynchronization);
        }

        /// <summary>
        /// Initializes an export: the catalog lives in the host's memory, catalogFile names the target catalog of a new container.
        /// </summary>
        public void Initialize(string catalogFile, string containerSetFile, Catalog catalog, string associatedElementPath, string associatedElementUuid)
        {
            // In export mode catalogFile becomes the file name of a new target container's
            // catalog, and the source catalog gets no file because it lives only in memory.
            this.Initialize(catalogFile, containerSetFile, catalog, associatedElementPath, associatedElementUuid, ExecutionModeEnum.ExportAndSynchronization);
        }

        /// <summary>
        /// Compares source and target and sets the default operations.
        /// </summary>
        public void Analyze()
        {
            // Needs a prior Initialize, since ContainerSetSynchronizer is unset before that.
            this.ContainerSetSynchronizer.Analyze();
        }

        /// <summary>
        /// Carries the operations out on disk and in the target catalogs and collects the updated files.
        /// </summary>
        public void Synchronize()
        {
            // Clearing first keeps paths from an earlier run out of the lists.
            this.updatedAutosarFiles.Clear();
            this.updatedA2lFiles.Clear();
            ContainerSetSynchronizer set = this.ContainerSetSynchronizer;
            foreach (ContainerSynchronizer container in set.Children)
            {
                CatalogSynchronizer catalog = container.CatalogSynchronizer;
                Catalog source = catalog.SourceCatalog;
                // Containers without a source catalog or without a target set are skipped, and
                // nothing is copied for them.
                if (source == null || set.TargetContainerSet == null)
                {
                    continue;
                }

                // A container without a target catalog gets a new one that copies only identity
                // fields (UUID, short name, category, creator) from the source, with no a-blocks.
                // TargetChanged makes WriteTargetContainerSetAndTargetCatalogs write it.
                if (catalog.TargetCatalog == null)
                {
                    catalog.TargetCatalogXmlDocument.RootElement = new Catalog
                    {
                        Uuid = source.Uuid,
                        ShortName = new ShortName { Value = source.ShortName.Value },
                        Category = new Category { Value = source.Category.Value },
                        Creator = source.Creator,
                        CreatorVersion = source.CreatorVersion
                    };
                    catalog.TargetChanged = true;
                }

                // A container created by Initialize is added to the target set only here. Clearing
                // the flag keeps a second Synchronize from adding it again, and TargetChanged
                // marks the set for writing.
                if (container.TargetContainerIsNew)
                {
                    set.TargetContainerSet.Containers.Add(container.TargetContainer);
                    container.TargetContainerIsNew = false;
                    set.TargetChanged = true;
                }

                // Every file of every a-block is synchronized in turn, and an I/O failure in one
                // file is reported while the loop goes on with the next.
                foreach (ISynchronizer ablock in catalog.Children)
                {
                    foreach (FileSynchronizer file in ablock.Children)
                    {
                        this.Synchronize(file);
                    }
                }
            }
        }

        /// <summary>
        /// Writes every changed target catalog and the target container set, unless it is virtual.
        /// </summary>
        public void WriteTargetContainerSetAndTargetCatalogs()
        {
            ContainerSetSynchronizer set = this.ContainerSetSynchronizer;
            // Nothing is written when no target set exists.
            if (set.TargetContainerSet == null)
            {
                return;
            }

            foreach (ContainerSynchronizer container in set.Children)
            {
                CatalogSynchronizer catalog = container.CatalogSynchronizer;
                // A catalog is written when it changed or when its file is not yet on disk, so a
                // catalog that was never saved is written even if unchanged.
                if (catalog.TargetCatalog != null && (catalog.TargetChanged || !File.Exists(catalog.TargetCatalogXmlDocument.XmlFile)))
                {
                    catalog.TargetCatalogXmlDocument.WriteXmlFile();
                    catalog.TargetChanged = false;
                }
            }

            // Each container's stored catalog path is compared with its document path made
            // relative to the set's directory, and a mismatch marks the set as changed. Example:
            // set in C:\p and catalog C:\p\cat\a.ctlg give cat\a.ctlg.
            string directory = set.TargetContainerSetFileAccessor.BaseDirectory;
            foreach (Container container in set.TargetContainerSet.Containers)
            {
                if (!string.IsNullOrEmpty(container.CatalogXmlDocument.XmlFile)
                    && container.CatalogFile != UriTools.GetRelativeFileName(directory, container.CatalogXmlDocument.XmlFile))
                {
                    set.TargetChanged = true;
                }
            }

            // A virtual set has no file path, so it is never written, and its TargetChanged then
            // stays true.
            if (set.TargetChanged && !string.IsNullOrEmpty(set.TargetContainerSetXmlDocument.XmlFile))
            {
                set.TargetContainerSetXmlDocument.WriteXmlFile();
                set.TargetChanged = false;
            }
        }

        /// <summary>
        /// The given catalog becomes the only container of an in-memory source set. The target
        /// container is looked up by name, UUID and associated element. Without a match, a new
        /// container is made whose catalog file name comes from catalogFile in export mode, or else
        /// from WorkflowManager or the short name.
        /// </summary>
        private void Initialize(string catalogFile, string containerSetFile, Catalog catalog, string associatedElementPath, string associatedElementUuid, ExecutionModeEnum mode)
        {
            ContainerSetSynchronizer set = new ContainerSetSynchronizer { ExecutionMode = mode };
            // The synchronizer is replaced before any check, so after an error the property holds
            // an empty tree rather than the previous one.
            this.ContainerSetSynchronizer = set;
            if (catalog == null)
            {
                MessagePool.Add(MessageSeverity.Error, "No source catalog is given.");
                return;
            }

            Container source = new Container
            {
                Name = catalog.ShortName.Value,
                Uuid = catalog.Uuid,
                AssociatedElementPath = associatedElementPath,
                AssociatedElementUuid = associatedElementUuid
            };
            source.CatalogXmlDocument.RootElement = catalog;
            if (mode == ExecutionModeEnum.ImportAndSynchronization)
            {
                // Only an import's source catalog has a file on disk.
                source.CatalogXmlDocument.XmlFile = Path.GetFullPath(catalogFile);
            }

            ContainerSetType sourceSet = new ContainerSetType();
            sourceSet.Containers.Add(source);
            set.SourceContainerSetXmlDocument.RootElement = sourceSet;

            // An empty set path means a virtual target set: a set without a file, for the given catalog alone.
            if (string.IsNullOrEmpty(containerSetFile))
            {
                set.TargetContainerSetXmlDocument.RootElement = new ContainerSetType();
            }
            else
            {
                // If loading leaves the set without a root, the check below ends initialization
                // with no children.
                set.TargetContainerSetXmlDocument.XmlFile = Path.GetFullPath(containerSetFile);
                set.TargetContainerSetXmlDocument.LoadXmlFile();
            }

            ContainerSetType targetSet = set.TargetContainerSet;
            if (targetSet == null)
            {
                return;
            }

            Container target = targetSet.FindContainer(source.Name, source.Uuid, associatedElementPath, associatedElementUuid);
            bool isNew = target == null;
            if (isNew)
            {
                // Example: short name Brake with no name from WorkflowManager gives Brake.ctlg,
                // resolved against the target set's directory. A name already ending in .CTLG is
                // kept as is.
                string newCatalogFile = mode == ExecutionModeEnum.ExportAndSynchronization ? catalogFile : null;
                if (string.IsNullOrEmpty(newCatalogFile))
                {
                    newCatalogFile = WorkflowManager.GetNewTargetCatalogRelativeName(catalog.ShortName.Value, catalog.Category.Value) ?? catalog.ShortName.Value;
                    newCatalogFile = newCatalogFile.EndsWith(".ctlg", StringComparison.OrdinalIgnoreCase) ? newCatalogFile : newCatalogFile + ".ctlg";
                }

                target = new Container { Name = source.Name, Uuid = source.Uuid, AssociatedElementPath = associatedElementPath, AssociatedElementUuid = associatedElementUuid };
                target.CatalogXmlDocument.XmlFile = UriTools.GetAbsoluteFileName(set.TargetContainerSetFileAccessor.BaseDirectory, newCatalogFile);
            }

            // An existing catalog file is loaded for both found and new containers, so a new
            // container whose file is already on disk starts from that file's content.
            if (File.Exists(target.CatalogXmlDocument.XmlFile))
            {
                target.CatalogXmlDocument.LoadXmlFile();
            }

            // isNew makes Synchronize add the target container to the set.
            set.Children.Add(new ContainerSynchronizer(set, source, target, isNew));
        }

        private void Synchronize(FileSynchronizer file)
        {
            string updated;
            try
            {
                updated = file.Synchronize();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only I/O and access errors are caught and reported here, and other exceptions
                // propagate out of Synchronize.
                MessagePool.Add(MessageSeverity.Error, string.Format("Cannot synchronize '{0}': {1}", file.SourceFileAccessor.FullName, ex.Message));
                return;
            }

            // The extension is compared in lower case, so B.ARXML counts as AUTOSAR. A null result
            // or any other extension is listed nowhere.
            string extension = updated == null ? null : Path.GetExtension(updated).ToLowerInvariant();
            if (extension == ".arxml")
            {
                this.updatedAutosarFiles.Add(updated);
            }
            else if (extension == ".a2l")
            {
                this.updatedA2lFiles.Add(updated);
            }
        }
    }
}
