using System;
using System.Collections;
using System.Collections.Generic;

using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation
{
    /// <summary>
    /// This class provides common functions to do an import from the local project using the container functionalities.
    /// </summary>
    /// <example>See the Example project for a sample how to use this class.</example>  
    public class AutomationImport
    {
        /// <summary>
        /// Synchronization controller.
        /// </summary>
        private ContainerSynchronizationController controller;

        /// <summary>
        /// Occurs when in message pool an error has occurred.
        /// </summary>
        public event EventHandler OnErrorInMessagePoolOccured;

        /// <summary>
        /// Local container set path. 
        /// </summary>
        private readonly string _localContainerSetPath;

        /// <summary>
        /// Local catalog file path. 
        /// </summary>
        private string _localCatalogFilePath;

        /// <summary>
        /// Local catalog. 
        /// </summary>
        private Catalog _localCatalog;

        /// <summary>
        /// Holds information, wether Autosar files should be imported.
        /// </summary>
        private bool _importAutosarFiles;

        /// <summary>
        /// Holds information, wether ASAM MCD-2 MC (A2L) files should be imported.
        /// </summary>
        private bool _importA2LFiles;

        /// <summary>
        /// Gets local container set path.
        /// </summary>
        /// <value>The local container set path.</value>
        public string LocalContainerSetPath
        {
            get { return this._localContainerSetPath; }
        }


        /// <summary>
        /// Gets or sets the local catalog file path.
        /// </summary>
        /// <value>The local catalog file path.</value>
        public string LocalCatalogFilePath
        {
            get { return this._localCatalogFilePath; }
            set { this._localCatalogFilePath = value; }
        }

        /// <summary>
        /// Gets the local catalog.
        /// </summary>
        /// <value>The local catalog.</value>
        public Catalog LocalCatalog
        {
            get { return this._localCatalog; }
            private set { this._localCatalog = value; }
        }

        /// <summary>
        /// Gets or sets the ImportAutosarFiles field which describes wether Autosar files should be imported or not.
        /// </summary>
        public bool ImportAutosarFiles
        {
            get { return this._importAutosarFiles; }
            set { this._importAutosarFiles = value; }
        }

        /// <summary>
        /// Gets or sets the ImportA2LFiles field which describes wether ASAM MCD-2 MC (A2L) files should be imported or not.
        /// </summary>
        public bool ImportA2LFiles
        {
            get {return this._importA2LFiles; }
            set { this._importA2LFiles = value; }
        }

        /// <summary>
        /// Gets updated autosar files.
        /// </summary>
        public IList<string> UpdatedAutosarFiles
        {
            get
            {
                // Throws NullReferenceException until an ImportLocalCatalog or
                // ImportExternalCatalog call has succeeded, because the controller is set only
                // then.
                return this.controller.UpdatedAutosarFiles;
            }
        }

        /// <summary>
        /// Gets updated A2L files.
        /// </summary>
        public IList<string> UpdatedA2LFiles
        {
            get
            {
                // Same precondition as UpdatedAutosarFiles: a successful import must have run
                // first.
                return this.controller.UpdatedA2lFiles;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationImport"/> class.
        /// </summary>
        /// <param name="localContainerSetPath">The local container set path.</param>
        public AutomationImport(string localContainerSetPath)
        {
            this._localContainerSetPath = localContainerSetPath;
        }

        /// <summary>
        /// Returns true when the container set cannot be read or no container references the file;
        /// only an exact match after normalization returns false.
        /// </summary>
        private bool IsExternalCatalog(string localContainerSetPath, string catalogFile)
        {
            ContainerSetType containerSetType = ImportHelper.ReadContainerSet(this.LocalContainerSetPath, true);

            if (containerSetType != null)
            {
                foreach (Container c in containerSetType.Containers)
                {
                    // Both paths are lowercased and forward slashes become backslashes, so
                    // "Cat/A.xml" and "cat\a.xml" count as the same file.
                    string existingCatalogfile = c.CatalogXmlDocument.XmlFile.ToLower().Replace('/', '\\');
                    string externalCatalogfile = catalogFile.ToLower().Replace('/', '\\');

                    // if files are identically -> no ExternalCatalog
                    if (existingCatalogfile == externalCatalogfile)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the message pool and maybe fire the error in message pool event.
        /// </summary>
        /// <returns>true if an error is in the message pool</returns>
        private bool CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent()
        {
            // The event is raised whenever AnyWarning is set, but only AnyError makes callers
            // abort, so a warning alone notifies subscribers and the import carries on.
            if (MessagePool.RootMessageContext.AnyWarning == true && this.OnErrorInMessagePoolOccured != null)
            {
                EventArgs e = new EventArgs();
                this.OnErrorInMessagePoolOccured(this, e);
            }

            if (MessagePool.RootMessageContext.AnyError == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Imports the local catalog.
        /// </summary>
        /// <param name="localCatalogFilePath">The local catalog file path.</param>
        /// <returns>true if successful</returns>
        public bool ImportLocalCatalog(string localCatalogFilePath)
        {
            // The path is stored before validation, so even a null or empty argument overwrites
            // LocalCatalogFilePath.
            this.LocalCatalogFilePath = localCatalogFilePath;


            if (string.IsNullOrEmpty(localCatalogFilePath) == true)
            {
                return false;
            }

            var controller = new ContainerSynchronizationController();

            Catalog localCatalog = ImportHelper.LoadCatalogFile(this.LocalCatalogFilePath);

            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return false;
            }

            controller.Initialize(this.LocalCatalogFilePath, this.LocalContainerSetPath, localCatalog);

            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return false;
            }

            controller.Analyze();

            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return false;
            }
            
            // The controller is stored only after every step succeeded, so a failed import leaves
            // any earlier controller in place for SynchronizeImport and the Updated* properties.
            this.controller = controller;
            // The global message pool is cleared only on success; after a failure its messages
            // stay available to the caller.
            ResetContainerAPI();

            return true;
        }

        /// <summary>
        /// Imports the external catalog.
        /// </summary>
        /// <param name="externalContainerSetPath">The external container set path.</param>
        /// <param name="externalCatalogFilePath">The external catalog file path.</param>
        public void ImportExternalCatalog(string externalContainerSetPath, string externalCatalogFilePath)
        {
            // init
            var helper = new ImportHelper(this.LocalContainerSetPath, externalCatalogFilePath);

            helper.FindLocalAssociatedCatalog();

            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            var controller = new ContainerSynchronizationController();
            controller.Initialize(helper.ExternalCatalogPath, this.LocalContainerSetPath, helper.ExternalCatalog);

            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            // The external container set is inserted into the target before Analyze, so the
            // analysis run includes it.
            controller.ContainerSetSynchronizer.InsertAssociatedContainerSetInTargetContainerSet(externalContainerSetPath);
            controller.Analyze();

            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            this.controller = controller;

            // correct localCatalogPath if catalog was not associated -> use synchronized path
            if (helper.LocalCatalog != null && !string.IsNullOrEmpty(helper.LocalCatalogPath))
            {
                this.LocalCatalogFilePath = helper.LocalCatalogPath;
            }
            else
            {
                // If Find returns neither synchronizer type, LocalCatalogFilePath keeps its
                // previous value.
                ISynchronizer syncElement = controller.ContainerSetSynchronizer.Find(helper.ExternalCatalog);

                if (syncElement is CatalogSynchronizer)
                {
                    this.LocalCatalogFilePath = (syncElement as CatalogSynchronizer).NewTargetCatalogFileAccessor.FullName;
                }
                else if (syncElement is ContainerSynchronizer)
                {
                    this.LocalCatalogFilePath = (syncElement as ContainerSynchronizer).NewTargetCatalogFileAccessor.FullName;
                }
            }

            ResetContainerAPI();
        }

        /// <summary>
        /// Resets the container API.
        /// </summary>
        private static void ResetContainerAPI()
        {
            MessagePool.Clear();
        }

        /// <summary>
        /// Synchronizes the import.
        /// </summary>
        /// <param name="externalContainerSetPath">The external container set path.</param>
        /// <param name="externalCatalogFilePath">The external catalog file path.</param>
        /// <returns>true if successful</returns>
        public bool SynchronizeImport(string externalContainerSetPath, string externalCatalogFilePath)
        {
           bool result = false;

           // Without a stored controller from a successful import, nothing is synchronized or
           // written and false is returned.
           if (this.controller != null)
            {
                this.controller.Synchronize();
                this.controller.WriteTargetContainerSetAndTargetCatalogs();

                if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
                {                    
                    return false;
                }

                // The associated catalog is looked up again after writing, so that a catalog just
                // created by synchronization can be found.
                var helper = new ImportHelper(this.LocalContainerSetPath, externalCatalogFilePath);
                helper.FindLocalAssociatedCatalog();

                if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
                {                    
                    return false;
                }

                // LocalCatalog keeps its previous value when no associated catalog is found.
                if (helper.LocalCatalog != null)
                {
                    this.LocalCatalog = helper.LocalCatalog;
                }

                result = true;
            }
           else
           {
               result = false;
           }

           return result;
        }
    }
}
