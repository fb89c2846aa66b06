using System;
using System.Collections.Generic;
using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation
{
    /// <summary>
    /// This class provides common functions to do an export of data into the local project using the container functionalities.
    /// </summary>
    /// <remarks>This class can be used when performing unit testing.</remarks>
    /// <example>See the AutomationContainerTest project for a sample how to use this class.</example>  
    public class AutomationExport
    {
        /// <summary>
        /// Target container set path.
        /// </summary>
        private readonly string targetContainerSetPath;

        /// <summary>
        /// Target catalog file path.
        /// </summary>
        private readonly string targetCatalogFilePath;

        /// <summary>
        /// Catalog synchronizer of the source catalog.
        /// </summary>
        private ISynchronizer synchronizer;

        /// <summary>
        /// Synchronization controller.
        /// </summary>
        private ContainerSynchronizationController controller;

        /// <summary>
        /// Associated element path.
        /// </summary>
        private string associatedElementPath;

        /// <summary>
        /// Associated element UUID.
        /// </summary>
        private string associatedElementUuid;

        /// <summary>
        /// Gets updated autosar files.
        /// </summary>
        public IList<string> UpdatedAutosarFiles
        {
            // Valid only after Initialize has returned true, because controller is set only then.
            get
            {
                return controller.UpdatedAutosarFiles;
            }
        }

        /// <summary>
        /// Gets updated A2L files.
        /// </summary>
        public IList<string> UpdatedA2LFiles
        {
            get
            {
                return controller.UpdatedA2lFiles;
            }
        }

        /// <summary>
        /// Occurs when in message pool an error has occurred.
        /// </summary>
        public event EventHandler OnErrorInMessagePoolOccured;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationExport"/> class.
        /// </summary>
        /// <param name="targetContainerSetPath">The target container set path.</param>
        /// <param name="targetCatalogFile">The target catalog file.</param>
        public AutomationExport(string targetContainerSetPath, string targetCatalogFile)
        {
            this.targetContainerSetPath = targetContainerSetPath;
            this.targetCatalogFilePath = targetCatalogFile;
        }

        /// <summary>
        /// Removes the import operation.
        /// </summary>
        /// <param name="synchronizer">The synchronizer.</param>
        private static void RemoveImportOperation(ISynchronizer synchronizer)
        {
            // Removes Import from every node of the tree so the export can never pull data. An
            // active Import is reset to DoNothing before it leaves the allowed set, so no node
            // keeps an operation it could not select.
            if (synchronizer.SyncOperation == SyncOperationEnum.Import)
            {
                synchronizer.SyncOperation = SyncOperationEnum.DoNothing;
            }

            if (synchronizer.PossibleSyncOperations.Contains(SyncOperationEnum.Import))
            {
                synchronizer.PossibleSyncOperations.Remove(SyncOperationEnum.Import);
            }

            foreach (ISynchronizer sync in synchronizer.Children)
            {
                RemoveImportOperation(sync);
            }
        }

        /// <summary>
        /// Generates the required files.
        /// </summary>
        /// <returns>true for successful</returns>
        /// <exception cref="Exception">Unable to create/access specified ContainerSet/Catalog files.</exception>
        public bool GenerateRequiredFiles()
        {
            // Only missing files are created; existing ones are left as they are.
            if (!File.Exists(this.targetContainerSetPath))
            {
                AutomationHelper.WriteNewContainerSetFile(this.targetContainerSetPath);
            }

            if (!File.Exists(this.targetCatalogFilePath))
            {
                AutomationHelper.WriteNewCatalogFile(this.targetCatalogFilePath);
            }

            // The writers swallow their own exceptions and return false, so both files are checked
            // again here and a failed write surfaces as this exception.
            if (!File.Exists(this.targetContainerSetPath) || !File.Exists(this.targetCatalogFilePath))
            {
                throw new Exception("Unable to create/access specified ContainerSet/Catalog files.");
            }

            return true;
        }

        /// <summary>
        /// Initializes the specified source catalog.
        /// </summary>
        /// <param name="sourceCatalog">The source catalog.</param>
        /// <param name="catalogUri">The catalog URI.</param>
        /// <param name="associatedElementPath">The associated element path.</param>
        /// <param name="associatedElementUuid">The associated element UUID.</param>
        /// <returns>
        /// true for successful
        /// </returns>
        public bool Initialize(Catalog sourceCatalog, Uri catalogUri, string associatedElementPath, string associatedElementUuid)
        {
            this.associatedElementPath = associatedElementPath;
            this.associatedElementUuid = associatedElementUuid;

            // Clears messages from earlier runs so the checks below see only what this call
            // produces.
            MessagePool.Clear();

            WorkflowManager.Initialize();
            // The helper reports true when AnyWarning is set. At this step a warning aborts, while
            // after the controller steps below only AnyError aborts and a warning just raises the
            // event.
            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return false;
            }

            var controller = new ContainerSynchronizationController();

            controller.Initialize(catalogUri.OriginalString, this.targetContainerSetPath, sourceCatalog, associatedElementPath, associatedElementUuid);

            // The result is ignored here: warnings only raise the event, and an error is what
            // stops initialization.
            this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
            if (MessagePool.RootMessageContext.AnyError == true)
            {
                return false;
            }

            controller.Analyze();

            this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
            if (MessagePool.RootMessageContext.AnyError == true)
            {
                return false;
            }

            // Cleared after analysis so its warnings do not make the check in SynchronizeExport
            // return false later.
            MessagePool.Clear();

            ContainerSetSynchronizer containerSetSynchronizer = controller.ContainerSetSynchronizer;

            RemoveImportOperation(containerSetSynchronizer);

            // If several containers hold this source catalog, the last one wins. If none does,
            // synchronizer keeps its previous value.
            foreach (ISynchronizer container in containerSetSynchronizer.Children)
            {
                ContainerSynchronizer containerSync = container as ContainerSynchronizer;

                if (containerSync.CatalogSynchronizer.SourceCatalog == sourceCatalog)
                {
                    this.synchronizer = containerSync.CatalogSynchronizer;
                }
            }

            // Assigned last, so any failed step above leaves the previous controller in place, or
            // null on the first call.
            this.controller = controller;

            return true;
        }

        /// <summary>
        /// Checks the message pool and maybe fire the error in message pool event.
        /// </summary>
        /// <returns>true if a warning is in the message pool</returns>
        private bool CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent()
        {
            bool toReturn = false;

            // Any warning counts. The event carries no details, so handlers have to read
            // MessagePool themselves.
            if (MessagePool.RootMessageContext.AnyWarning == true)
            {
                toReturn = true;

                if (this.OnErrorInMessagePoolOccured != null)
                {
                    EventArgs e = new EventArgs();
                    this.OnErrorInMessagePoolOccured(this, e);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Synchronizes the export.
        /// </summary>
        /// <returns>true if successful</returns>
        public bool SynchronizeExport()
        {
            // Without a successful Initialize this returns false and touches no files.
            if (this.controller != null)
            {
                this.controller.Synchronize();
                // Requires at least one container in the source set; the first one is the one
                // looked up in the target set.
                string containerName = this.controller.ContainerSetSynchronizer.SourceContainerSet.Containers[0].Name;
                string guid = this.controller.ContainerSetSynchronizer.SourceContainerSet.Containers[0].Uuid;
                ContainerApiHelpers.FindContainer(
                    this.controller.ContainerSetSynchronizer.TargetContainerSet,
                    containerName,
                    guid,
                    null,
                    null);

                this.controller.WriteTargetContainerSetAndTargetCatalogs();

                // The files are already written when this check runs, so a false result does not
                // mean nothing was changed.
                if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
                {                    
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
