/*
 * Provides the export step for containers: it builds a ContainerSynchronizationController for a
 * source catalog and the target container set, removes every import operation from the resulting
 * synchronizer tree, and shows the part that belongs to the source catalog in a tree list. A
 * caller constructs the dialog with the target container set path and then calls one of the
 * Initialize overloads, because OK stays disabled and the controller stays null until one
 * succeeds. On OK the controller synchronizes and writes the target container set and catalogs.
 * Problems are collected in the static MessagePool, and OnErrorInMessagePoolOccured is raised
 * whenever it holds warnings. Window size and column widths are read from application settings and
 * saved back when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog
{
    /// <summary>
    /// This is the dialog for exporting of containers.
    /// </summary>
    public class ExportDialog : Form
    {
        /// <summary>
        /// Set to true at the end of a successful Initialize. While it is true, the next Initialize
        /// first clears the tree, so calling Initialize again (as the catalog button does) never
        /// stacks two trees.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Passed to the controller on every Initialize. The catalog selection dialog may replace
        /// it before Initialize runs again.
        /// </summary>
        private string targetContainerSetPath;
        /// <summary>
        /// The CatalogSynchronizer whose source catalog is the same instance passed to Initialize.
        /// It is the root of the displayed tree, Refresh rebuilds the tree from it after each cell
        /// edit, and the catalog button reads its catalogs to preset a category.
        /// </summary>
        private ISynchronizer synchronizer;
        /// <summary>
        /// Assigned only as the last step of a successful Initialize, so it is null before that.
        /// btnOK_Click then skips synchronization, and the UpdatedAutosarFiles and UpdatedA2LFiles
        /// getters would dereference null.
        /// </summary>
        private ContainerSynchronizationController controller;
        /// <summary>
        /// Stored together with associatedElementUuid so that picking another catalog can call
        /// Initialize again with the same associated element.
        /// </summary>
        private string associatedElementPath;
        private string associatedElementUuid;

        private System.ComponentModel.IContainer components;
        private ComboBoxEdit comboBoxEdit;
        private Button btnOK;
        private Button btnCancel;
        private ContainerManagerTreeList importExportTreeList;
        private Label lblAutosarExportVersion;
        private ComboBox cBxAutosarVersion;
        private Label lblCatalogFile;
        private Button btnHelp;

        /// <summary>
        /// Gets or sets the synchronizer for the export dialog.
        /// </summary>
        public ISynchronizer Synchronizer
        {
            get { return synchronizer; }
            set { synchronizer = value; }
        }

        /// <summary>
        /// Gets the catalog uri.
        /// </summary>
        public Uri CatalogUri
        {
            // Parses the catalog text as an absolute URI. Any parse failure yields null instead of
            // an exception, for example an empty box or a bare relative name such as "a.ctlg". A
            // rooted path such as "C:\p\a.ctlg" parses as a file URI.
            get
            {
                try
                {
                    Uri catalogUri = new Uri(comboBoxEdit.Text);
                    return catalogUri;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the autosar version for export.
        /// </summary>
        public string AutosarVersionForExport
        {
            // Text of the drop-down-list selection, which Initialize sets to the workflow's
            // default version. It stays filled even when the box is hidden for TargetLink, and it
            // is empty if nothing is selected.
            get { return cBxAutosarVersion.Text; }
        }

        /// <summary>
        /// Gets the updated autosar files.
        /// </summary>
        public IList<string> UpdatedAutosarFiles
        {
            // Only valid after a successful Initialize, because the controller is assigned there.
            get { return controller.UpdatedAutosarFiles; }
        }

        /// <summary>
        /// Gets the updated A2L files.
        /// </summary>
        public IList<string> UpdatedA2LFiles
        {
            get { return controller.UpdatedA2lFiles; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDialog"/> class.
        /// </summary>
        /// <param name="targetContainerSetPath">The path of the target container set.</param>
        /// <param name="workflowDefinitionPath">The path of the workflow definition file.</param>
        [Obsolete("The constructor with parameter 'workflowDefinitionFilePath' is obsolete.")]
        public ExportDialog(string targetContainerSetPath, string workflowDefinitionPath)
            : this(targetContainerSetPath)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDialog"/> class.
        /// </summary>
        /// <param name="targetContainerSetPath">The path of the target container set.</param>
        public ExportDialog(string targetContainerSetPath)
        {
            // Must run first, because every control field used below is created here.
            InitializeComponent();

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterScreen;

            importExportTreeList.Initialize();

            // Hides the text part of the editor so the path cannot be typed in. It changes only
            // through the button handler or Initialize.
            comboBoxEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

            // The field names "name", "syncoperation", "category" and "targetPath" are also used
            // by the Load and FormClosing handlers, FillTargetPathColumn, MayChangeCategory and
            // the BestFit calls, so renaming one means changing all of them.
            importExportTreeList.CreateColumn("name", "Name", "name", 0, false, false, true);
            importExportTreeList.CreateColumn("syncoperation", "Operation", "syncoperation", 1, true, true, true);
            importExportTreeList.CreateColumn("category", "Category", "category", 2, true, true, true);
            importExportTreeList.CreateColumn("targetPath", "Path", "targetPath", 5, false, true, true);
            // Stays disabled until an Initialize overload completes, so OK cannot be pressed
            // before a controller exists.
            btnOK.Enabled = false;

            isInitialized = false;

            // The designer sets this to false; it is switched on here, after InitializeComponent
            // has run.
            importExportTreeList.ImportExportMode = true;

            this.targetContainerSetPath = targetContainerSetPath;
           
            importExportTreeList.CellValueChanged += importExportTreeList_CellValueChanged;

            comboBoxEdit.ButtonClick += comboBoxEdit_ButtonClick;
            importExportTreeList.MouseDown += treeList_MouseDown;

            // When a saved size exists, this replaces the CenterScreen position set above with
            // CenterParent and applies the stored height and width.
            this.RestoreWindow();

            this.FormClosing += this.ExportDialog_FormClosing;

            // The handler is empty, so moving the window has no effect.
            this.LocationChanged += ExportDialog_LocationChanged;

        }

        /// <summary>
        /// Handles the Load event of the ExportDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExportDialog_Load(object sender, EventArgs e)
        {
            // Runs when the form is first shown. If Initialize ran before that, these saved widths
            // replace the widths its BestFit calls chose for the name and operation columns.
            importExportTreeList.GetColumn("name").Width = Properties.Settings.Default.ColumnWidth_Name_Export;
            importExportTreeList.GetColumn("syncoperation").Width = Properties.Settings.Default.ColumnWidth_Operation_Export;
            importExportTreeList.GetColumn("category").Width = Properties.Settings.Default.ColumnWidth_Category_Export;
            importExportTreeList.GetColumn("targetPath").Width = Properties.Settings.Default.ColumnWidth_Path_Export;
        }

        /// <summary>
        /// Handles the LocationChanged event of the ExportDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExportDialog_LocationChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Handles the FormClosing event of the ExportDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void ExportDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Save the settings
            Properties.Settings.Default.WindowWidth_Export = this.Width;
            // Runs on every close, whether through OK, Cancel or the window frame, so the last
            // size and column widths are always kept.
            Properties.Settings.Default.WindowHeight_Export = this.Height;
            Properties.Settings.Default.ColumnWidth_Name_Export = this.importExportTreeList.GetColumn("name").Width;
            Properties.Settings.Default.ColumnWidth_Operation_Export = this.importExportTreeList.GetColumn("syncoperation").Width;
            Properties.Settings.Default.ColumnWidth_Category_Export = this.importExportTreeList.GetColumn("category").Width;
            Properties.Settings.Default.ColumnWidth_Path_Export = this.importExportTreeList.GetColumn("targetPath").Width;
            // Persists the values so RestoreWindow and the Load handler find them the next time a
            // dialog opens.
            Properties.Settings.Default.Save();
        }


        /// <summary>
        /// Restores the window.
        /// </summary>
        private void RestoreWindow()
        {
            // A zero in either dimension means no size has been stored yet, so the designer size
            // and CenterScreen position are kept.
            if (Properties.Settings.Default.WindowHeight_Export == 0 || Properties.Settings.Default.WindowWidth_Export == 0)
            {
                return;
            }
            Height =
                Properties.Settings.Default.WindowHeight_Export;
            Width = Properties.Settings.Default.WindowWidth_Export;
            // Only a restored size switches the dialog to centering on its parent.
            this.StartPosition = FormStartPosition.CenterParent;
        }


        /// <summary>
        /// Handles the ButtonClick event of the text box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> instance containing the event data.</param>
        private void comboBoxEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Matches the caption that InitializeComponent gives the editor's only button.
            if (e.Button.Caption == "OpenFileDialog")
            {
                using (SelectCatalog selectCatalog = new SelectCatalog())
                {
                    // Before any Initialize the field is null, so the selection dialog opens
                    // without a preset category. Otherwise the target catalog's category takes
                    // precedence over the source catalog's.
                    CatalogSynchronizer catalogSynchronizer = this.synchronizer as CatalogSynchronizer;
                    if (catalogSynchronizer != null)
                    {
                        Catalog targetCatalog = catalogSynchronizer.TargetCatalog;
                        Catalog sourceCatalog = catalogSynchronizer.SourceCatalog;
           
                        if (targetCatalog != null)
                        {
                            selectCatalog.ContainerCategory = targetCatalog.Category.Value;
                        }
                        else if (sourceCatalog != null)
                        {
                            selectCatalog.ContainerCategory = sourceCatalog.Category.Value;
                        }
                    }

                    selectCatalog.AllowNewCatalog = true;
                    selectCatalog.AllowContainerSetSelection = false;
                    selectCatalog.SelectedContainerSetFile = this.targetContainerSetPath;
                    selectCatalog.SelectedCatalogFile = comboBoxEdit.Text;
                    selectCatalog.Initialize();
                    // Nothing changes unless the user confirms and a catalog file is actually
                    // chosen.
                    if (selectCatalog.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(selectCatalog.SelectedCatalogFile))
                    {
                        // A path that existed before takes the selection dialog's value, which was
                        // preset to that same path. A null path becomes an empty string instead.
                        if (this.targetContainerSetPath != null)
                        {
                            this.targetContainerSetPath = selectCatalog.SelectedContainerSetFile;
                        }
                        else
                        {
                            this.targetContainerSetPath = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(selectCatalog.SelectedCatalogFile))
                        {
                            comboBoxEdit.Text = selectCatalog.SelectedCatalogFile;                         
                            //check for selected container set (should be the same as at the beginning)
                            //--> doesn't matter, because at the end we got source- and target containerset and sourceCatalog. from there I can find the correct container
                            Catalog sourceCatalog = (this.synchronizer as CatalogSynchronizer).SourceCatalog;
                            // Rebuilds the whole dialog for the chosen file. This clears the tree
                            // (isInitialized is true by now), re-runs analysis, and reuses the
                            // stored associated element path and uuid.
                            this.Initialize(sourceCatalog, new Uri(selectCatalog.SelectedCatalogFile), this.associatedElementPath, this.associatedElementUuid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the treeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void treeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Only right clicks open a menu. The hit test returns no node for empty space, and
            // ShowContextMenu ignores that case.
            ContainerManagerTreeList containerManagerTreeList = sender as ContainerManagerTreeList;
            if (containerManagerTreeList != null && e.Button == MouseButtons.Right)
            {
                TreeListHitInfo hitInfo = containerManagerTreeList.CalcHitInfo(e.Location);
                TreeNodeBase treeNodeBase = hitInfo.Node as TreeNodeBase;
                this.ShowContextMenu(treeNodeBase, e.Location);
            }
        }

        /// <summary>
        /// Shows the context menu.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="location">The location.</param>
        private void ShowContextMenu(TreeNodeBase node, Point location)
        {
            // Nothing is shown for a missing node, or for a node whose menu is absent or has no
            // items.
            if (node != null)
            {
                if ((node.ContextMenu != null) && (node.ContextMenu.Items.Count > 0))
                {
                    // The node is focused first so that menu commands act on the node under the
                    // mouse, not on the previously focused one.
                    node.TreeList.FocusedNode = node;
                    node.ContextMenu.Show(location);
                }
            }
        }

        /// <summary>
        /// Removes the import operation.
        /// </summary>
        /// <param name="synchronizer">The synchronizer.</param>
        private static void RemoveImportOperation(ISynchronizer synchronizer)
        {
            // Walks the whole synchronizer tree depth first. On each node it clears a selected
            // Import and removes Import from the offered operations. Example: a node with Import
            // selected and possible operations {Import, Export} ends with None and {Export}.
            if (synchronizer.SyncOperation == SyncOperationEnum.Import)
            {
                synchronizer.SyncOperation = SyncOperationEnum.None;
            }

            if (synchronizer.PossibleSyncOperations.Contains(SyncOperationEnum.Import))
            {
                synchronizer.PossibleSyncOperations.Remove(SyncOperationEnum.Import);
            }

            foreach (ISynchronizer child in synchronizer.Children)
            {
                RemoveImportOperation(child);
            }
        }

        /// <summary>
        /// Refreshes the specified synchronizer.
        /// </summary>
        /// <param name="synchronizer">The synchronizer.</param>
        /// <param name="treelist">The treelist.</param>
        public static void Refresh(ISynchronizer synchronizer, ContainerManagerTreeList treelist)
        {
            // Discards all existing nodes and rebuilds them from the synchronizer. Any values set
            // on the old nodes, such as the target path column, have to be filled in again
            // afterwards.
            treelist.ClearNodes();
            TreeNodeBase node = treelist.CreateRootNode(synchronizer);

            RefreshChildNodes(synchronizer, node);
            treelist.ExpandAll();
        }

        /// <summary>
        /// Refreshes the child nodes.
        /// </summary>
        /// <param name="synchronizer">The synchronizer.</param>
        /// <param name="rootNode">The root node.</param>
        private static void RefreshChildNodes(ISynchronizer synchronizer, TreeNodeBase rootNode)
        {
            // ContainerSynchronizer levels get no node of their own; their children are attached
            // to the current parent. Example: catalog → container → file shows the file directly
            // under the catalog's root node.
            TreeNodeBase newNode;

            foreach (ISynchronizer child in synchronizer.Children)
            {
                if (child is ContainerSynchronizer)
                {
                    RefreshChildNodes(child, rootNode);
                    continue;
                }

                newNode = rootNode.CreateChildNode(child, rootNode);
                RefreshChildNodes(child, newNode);
            }
        }

        /// <summary>
        /// Initializes this export dialog without Sub-Catalogs and Sub-Model-Files
        /// </summary>
        /// <param name="sourceCatalog">Path to the catalog file and the included Source ECU model file for the import.</param>
        /// <param name="associatedElementPath">The path of the associated element (e.g Swc) of the target container.</param>
        /// <param name="associatedElementUuid">The uuid of associated element (e.g Swc) of the target container.</param>
        /// <returns>True (if the initialization was sucessfull), otherwise false.</returns>
        [Obsolete("Note: This method has to be tested at first, because at the beginning of the container mangement project, this method wasn't used at the end")]
        public bool Initialize(string sourceCatalog, string associatedElementPath, string associatedElementUuid, string[] supportedAutosarVersions)
        {
            // Reads the catalog file. If loading reports warnings with messages, the dialog raises
            // its event (which checks the MessagePool, not this document) and fails without
            // building a tree.
            ContainerCatalogXmlDocument containerCatalogXmlDocument = new ContainerCatalogXmlDocument(sourceCatalog);
            containerCatalogXmlDocument.LoadXmlFile();

            if (containerCatalogXmlDocument.AnyWarning && containerCatalogXmlDocument.Messages.Count > 0)
            {
                this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
                return false;
            }

            Catalog targetCatalog = containerCatalogXmlDocument.RootElement as Catalog;
            // The later Initialize runs only if the file's root element is a Catalog. The same
            // path string also becomes the catalog URI, so it must be absolute.
            return targetCatalog != null && this.Initialize(targetCatalog, new Uri(sourceCatalog), associatedElementPath, associatedElementUuid);
        }


        /// <summary>
        /// Initializes this export dialog without Sub-Catalogs, Sub-Model-Files and Supported Autosar Versions
        /// </summary>
        /// <param name="sourceCatalog">The source catalog.</param>
        /// <param name="catalogUri">The Uri of the catalog.</param>
        /// <param name="associatedElementPath">The path of the associated element (e.g Swc) of the target container.</param>
        /// <param name="associatedElementUuid">The uuid of associated element (e.g Swc) of the target container.</param>
        [Obsolete("Note: The parameter supportedAutosarVersions is obsolete and will be ignored. Supported AUTOSAR versions are defined by the WorkflowManager.")]
        public bool Initialize(Catalog sourceCatalog, Uri catalogUri, string associatedElementPath, string associatedElementUuid, string[] supportedAutosarVersions)
        {
            // The version array is ignored; the version list comes from WorkflowManager inside the
            // called overload.
            return this.Initialize(sourceCatalog, catalogUri, associatedElementPath, associatedElementUuid);
        }


        /// <summary>
        /// Initializes this export dialog with selected Sub-Catalogs and Sub-Model-Files
        /// </summary>
        /// <param name="sourceCatalog">The source catalog.</param>
        /// <param name="catalogUri">The Uri of the catalog.</param>
        /// <param name="associatedElementPath">The path of the associated element (e.g Swc) of the target container.</param>
        /// <param name="associatedElementUuid">The uuid of associated element (e.g Swc) of the target container.</param>
        public bool Initialize(Catalog sourceCatalog, Uri catalogUri, string associatedElementPath, string associatedElementUuid)
        {
            // The order matters: pool reset, workflow setup, controller Initialize, Analyze,
            // import removal, tree build, target paths, version list, and finally enabling OK.
            // Every early return leaves OK in its previous state and the controller field
            // unchanged.
            if (this.isInitialized)
            {
                this.importExportTreeList.ClearNodes();
            }

            this.associatedElementPath = associatedElementPath;
            this.associatedElementUuid = associatedElementUuid;

            // Empties the pool so the checks below only see messages produced by this run.
            MessagePool.Clear();
            
            WorkflowManager.Initialize();

            // Warnings from workflow setup abort the run. Later checks only fire the event for
            // warnings and abort on errors.
            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                // If the dialog is already shown modally, setting DialogResult closes it.
                this.DialogResult = DialogResult.Cancel;
                return false;
            }

            // OriginalString keeps the text exactly as given, not the escaped URI form.
            this.comboBoxEdit.Text = catalogUri.OriginalString;
            ContainerSynchronizationController containerSynchronizingController = new ContainerSynchronizationController();
            containerSynchronizingController.Initialize(catalogUri.OriginalString, this.targetContainerSetPath, sourceCatalog, associatedElementPath, associatedElementUuid);

            // Fires the event for any warnings; only an error, checked next, stops initialization.
            this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();

            if (MessagePool.RootMessageContext.AnyError)
            {
                return false;
            }

            containerSynchronizingController.Analyze();
            this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();

            if (MessagePool.RootMessageContext.AnyError)
            {
                return false;
            }

            // Clears messages that have already been reported, so a later check (such as the one
            // after OK) only sees new ones.
            MessagePool.Clear();

            ContainerSetSynchronizer containerSetSynchronizer = containerSynchronizingController.ContainerSetSynchronizer;
            RemoveImportOperation(containerSetSynchronizer);

            // Every child is treated as a ContainerSynchronizer, and catalogs are compared by
            // reference. If several match, the last one wins. If none match, the synchronizer
            // field and the tree are left as they were.
            foreach (ISynchronizer child in containerSetSynchronizer.Children)
            {
                ContainerSynchronizer containerSynchronizer = child as ContainerSynchronizer;
                if (containerSynchronizer.CatalogSynchronizer.SourceCatalog == sourceCatalog)
                {
                    this.synchronizer = containerSynchronizer.CatalogSynchronizer;
                    Refresh(this.synchronizer, this.importExportTreeList);
                }
            }

            // Runs after Refresh, because it writes into the nodes Refresh just created.
            this.FillTargetPath();
            this.cBxAutosarVersion.Items.Clear();
            this.cBxAutosarVersion.Items.AddRange(WorkflowManager.SupportedAutosarVersions);
            this.cBxAutosarVersion.SelectedItem = WorkflowManager.DefaultAutosarVersion;

            // For TargetLink the version controls are hidden, but the default version stays
            // selected and is still returned by AutosarVersionForExport.
            if (WorkflowManager.ApplicationName == "TargetLink")
            {
                this.cBxAutosarVersion.Visible = false;
                this.lblAutosarExportVersion.Visible = false;
            }

            this.isInitialized = true;

            this.btnOK.Enabled = true;

            // Assigned only here, so OK and the Updated* lists never see a controller whose
            // analysis failed.
            this.controller = containerSynchronizingController;

            // Sizes the name and operation columns to fit the new nodes.
            this.importExportTreeList.Columns.ColumnByName("name").BestFit();
            this.importExportTreeList.Columns.ColumnByName("syncoperation").BestFit();

            return true;
        }

        /// <summary>
        /// Initializes this export dialog with selected Sub-Catalogs and Sub-Model-Files
        /// </summary>
        /// <param name="sourceCatalog">The source catalog.</param>
        /// <param name="associatedElementPath">The path of the associated element (e.g Swc) of the target container.</param>
        /// <param name="associatedElementUuid">The uuid of associated element (e.g Swc) of the target container.</param>
        public bool Initialize(Catalog sourceCatalog, string associatedElementPath, string associatedElementUuid)
        {
            // catalogUri stays null unless a container synchronizer matches the source catalog in
            // the first pass below.
            Uri catalogUri = null;
            if (this.isInitialized)
            {
                this.importExportTreeList.ClearNodes();
            }

            this.associatedElementPath = associatedElementPath;
            this.associatedElementUuid = associatedElementUuid;

            MessagePool.Clear();

            WorkflowManager.Initialize();
            
            if (this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                this.DialogResult = DialogResult.Cancel;
                return false;
            }

            ContainerSynchronizationController containerSynchronizingController = new ContainerSynchronizationController();
            // First pass without a catalog path. It only builds the container set synchronizer,
            // which is needed to find the matching container and derive the catalog file path.
            containerSynchronizingController.Initialize(null, this.targetContainerSetPath, sourceCatalog, associatedElementPath, associatedElementUuid);

            this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
            if (MessagePool.RootMessageContext.AnyError)
            {
                return false;
            }

            MessagePool.Clear();

            ContainerSetSynchronizer containerSetSynchronizer = containerSynchronizingController.ContainerSetSynchronizer;
            // Removes import operations from the first pass's tree as well, before it is searched.
            RemoveImportOperation(containerSetSynchronizer);

            // Go through all required catalogs, check if it is the same catalog then get the path and analyze container set
            // to initialize the dialog with one catalog and one model file
            foreach (ISynchronizer child in containerSetSynchronizer.Children)
            {
                ContainerSynchronizer containerSynchronizer = child as ContainerSynchronizer;
                if (containerSynchronizer.CatalogSynchronizer.SourceCatalog == sourceCatalog)
                {
                    catalogUri = new Uri(this.GetCatalogFilePath(sourceCatalog, containerSynchronizer.CatalogSynchronizer));
                    // Second Initialize of the same controller, now with the derived catalog path.
                    // Analysis runs only after this pass.
                    containerSynchronizingController.Initialize(catalogUri.OriginalString, this.targetContainerSetPath, sourceCatalog, associatedElementPath, associatedElementUuid);
                    this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
                    if (MessagePool.RootMessageContext.AnyError)
                    {
                        return false;
                    }

                    containerSynchronizingController.Analyze();

                    this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();

                    if (MessagePool.RootMessageContext.AnyError)
                    {
                        return false;
                    }

                    MessagePool.Clear();
                    // Only the first matching container is analyzed.
                    break;
                }
            }

            // Read again after the second Initialize and Analyze, so import removal and the tree
            // build work on the analyzed state.
            containerSetSynchronizer = containerSynchronizingController.ContainerSetSynchronizer;
            RemoveImportOperation(containerSetSynchronizer);

            // Go through all required catalogs, get the source catalog and refresh
            // the catalog (GUI) with the sub catalog from source catalog
            foreach (ISynchronizer child in containerSetSynchronizer.Children)
            {
                ContainerSynchronizer containerSynchronizer = child as ContainerSynchronizer;
                if (containerSynchronizer.CatalogSynchronizer.SourceCatalog == sourceCatalog)
                {
                    this.synchronizer = containerSynchronizer.CatalogSynchronizer;
                    Refresh(this.synchronizer, this.importExportTreeList);
                }
            }

            this.FillTargetPath();

            // Get the target container via name and uuid, and set the combobox with this target container
            string containerCatalogFilePath = "";
            // Looks up the target container by the name and uuid of the source set's first
            // container plus the associated element, so the source set must hold at least one
            // container.
            Container container = ContainerApiHelpers.FindContainer(containerSynchronizingController.ContainerSetSynchronizer.TargetContainerSet, containerSynchronizingController.ContainerSetSynchronizer.SourceContainerSet.Containers[0].Name, containerSynchronizingController.ContainerSetSynchronizer.SourceContainerSet.Containers[0].Uuid, associatedElementPath, associatedElementUuid);
            if (container != null)
            {
                // A relative CatalogFile is resolved against the directory of the target container
                // set file. Example: set file C:\p\set.xml with CatalogFile "cat\a.ctlg" gives
                // C:\p\cat\a.ctlg.
                if (!Path.IsPathRooted(container.CatalogFile))
                {
                    containerCatalogFilePath = Path.Combine(Path.GetDirectoryName(containerSynchronizingController.ContainerSetSynchronizer.TargetContainerSetFileAccessor.FullName), container.CatalogFile);
                }
                else
                {
                    containerCatalogFilePath = container.CatalogFile;
                }
            }

            // A catalog already referenced by an existing target container takes precedence over
            // the derived path. A value of only whitespace counts as none.
            if (containerCatalogFilePath.Trim().Length != 0)
            {
                this.comboBoxEdit.Text = containerCatalogFilePath;
            }
            else
            {
                this.comboBoxEdit.Text = catalogUri.OriginalString;
            }

            // The version list is rebuilt from WorkflowManager on every run, so entries from an
            // earlier run do not remain.
            this.cBxAutosarVersion.Items.Clear();
            this.cBxAutosarVersion.Items.AddRange(WorkflowManager.SupportedAutosarVersions);
            this.cBxAutosarVersion.SelectedItem = WorkflowManager.DefaultAutosarVersion;
            if (WorkflowManager.ApplicationName == "TargetLink")
            {
                this.cBxAutosarVersion.Visible = false;
                this.lblAutosarExportVersion.Visible = false;
            }

            this.isInitialized = true;
            this.btnOK.Enabled = true;

            this.controller = containerSynchronizingController;

            this.importExportTreeList.Columns.ColumnByName("name").BestFit();
            this.importExportTreeList.Columns.ColumnByName("syncoperation").BestFit();

            return true;
        }

        /// <summary>
        /// Builds the path for a new target catalog. WorkflowManager supplies a relative name from
        /// the catalog's short name and category, ".ctlg" is appended unless already present, and
        /// the result is placed in the target container set's base directory. Example: name "Foo"
        /// in base C:\p gives C:\p\Foo.ctlg. The extension test is case-sensitive, so a name ending
        /// in ".CTLG" gets ".ctlg" appended as well.
        /// </summary>
        private string GetCatalogFilePath(Catalog sourceCatalog, CatalogSynchronizer catalogSynchronizer)
        {
            string filePath = string.Empty;

            string catalogFileName = WorkflowManager.GetNewTargetCatalogRelativeName(sourceCatalog.ShortName.Value, sourceCatalog.Category.Value);
            string catalogFileExtension = ".ctlg";

            string baseDirectory = null;
            if (catalogSynchronizer.ContainerSynchronizer != null && catalogSynchronizer.ContainerSynchronizer.ContainerSetSynchronizer != null)
            {
                baseDirectory = catalogSynchronizer.ContainerSynchronizer.ContainerSetSynchronizer.TargetContainerSetFileAccessor.BaseDirectory;
            }

            if (!catalogFileName.EndsWith(catalogFileExtension))
            {
                catalogFileName += catalogFileExtension;
            }

            filePath = Path.Combine(baseDirectory, catalogFileName);

            return filePath;
        }

        /// <summary>
        /// Fills the target path.
        /// </summary>
        private void FillTargetPath()
        {
            // Applies FillTargetPathColumn to every node in the tree.
            this.importExportTreeList.NodesIterator.DoOperation(this.FillTargetPathColumn);
        }

        /// <summary>
        /// Fills the target path column.
        /// </summary>
        /// <param name="node">The node.</param>
        private void FillTargetPathColumn(TreeListNode node)
        {
            // Only nodes backed by a FileSynchronizer are changed. An existing target file shows
            // its full name. Without a target file, a pending operation shows the file it would
            // create, and no operation shows an empty cell.
            TreeNodeBase treeNodeBase = node as TreeNodeBase;
            FileSynchronizer fileSynchronizer = treeNodeBase.Synchronizer as FileSynchronizer;
            if (fileSynchronizer != null)
            {
                if (fileSynchronizer.TargetFile != null)
                {
                    node.SetValue("targetPath", fileSynchronizer.TargetFileAccessor.FullName);
                }
                else
                {
                    if (fileSynchronizer.SyncOperation != SyncOperationEnum.None)
                    {
                        node.SetValue("targetPath", fileSynchronizer.NewTargetFileAccessor.FullName);
                    }
                    else
                    {
                        node.SetValue("targetPath", string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the message pool and fires the error event if it contains warnings.
        /// </summary>
        /// <returns>True if the message pool contains warnings, otherwise false.</returns>
        private bool CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent()
        {
            // Only warnings are checked. The event is raised at most once per call, and the return
            // value tells callers whether they should abort.
            bool hasWarnings = false;
            if (MessagePool.RootMessageContext.AnyWarning)
            {
                hasWarnings = true;

                // Raised only when a handler is attached; the arguments carry no data, so
                // subscribers must read MessagePool themselves.
                if (this.OnErrorInMessagePoolOccured != null)
                {
                    EventArgs eventArgs = new EventArgs();
                    this.OnErrorInMessagePoolOccured(this, eventArgs);
                }
            }

            return hasWarnings;     // Returns true if we have an error in the message pool
        }

        /// <summary>
        /// Handles the CellValueChanged event of the importExportTreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTreeList.CellValueChangedEventArgs"/> instance containing the event data.</param>
        private void importExportTreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The category is first written into the model, then the tree is rebuilt from the
            // synchronizer and the target paths are refilled, because Refresh throws away the old
            // nodes and their path values.
            MayChangeCategory(e);
            Refresh(this.synchronizer, this.importExportTreeList);
            this.FillTargetPath();
        }

        /// <summary>
        /// Checks if the event comes from the column "Category" and may change the category.
        /// </summary>
        /// <param name="e">
        /// The <see cref="DevExpress.XtraTreeList.CellValueChangedEventArgs"/> instance containing the event data.
        /// </param>
        public static void MayChangeCategory(CellValueChangedEventArgs e)
        {
            // Reacts only to the category column on a FileNode backed by a FileSynchronizer. The
            // new value goes to the source file's Type when a source file exists, otherwise to the
            // target file's Type.
            if (e.Column.FieldName == "category")
            {
                if (e.Node is FileNode fileNode)
                {
                    if (fileNode.Synchronizer is FileSynchronizer fileSynchronizer)
                    {
                        if (fileSynchronizer.SourceFile != null)
                        {
                            fileSynchronizer.SourceFile.Type = e.Value.ToString();
                        }
                        else
                        {
                            fileSynchronizer.TargetFile.Type = e.Value.ToString();
                        }
                    }
                }
            }
        }
        #region dialog handling

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void btnOK_Click(object sender, EventArgs e)
        {
            // Without a controller (no successful Initialize), the dialog just closes with OK.
            if (this.controller != null)
            {
                // Synchronization runs before the catalog path is set and the set is written, so
                // the written target container refers to the catalog shown in the box. Unlike in
                // Initialize, the lookup here ignores the associated element.
                this.controller.Synchronize();

                // Set the catalog relative path in target container
                Container targetContainer = ContainerApiHelpers.FindContainer(this.controller.ContainerSetSynchronizer.TargetContainerSet, this.controller.ContainerSetSynchronizer.SourceContainerSet.Containers[0].Name, this.controller.ContainerSetSynchronizer.SourceContainerSet.Containers[0].Uuid, null, null);
                if (targetContainer != null)
                {
                    targetContainer.CatalogXmlDocument.XmlFile = this.comboBoxEdit.Text;
                }

                this.controller.WriteTargetContainerSetAndTargetCatalogs();
                // Warnings from writing fire the event, but the dialog still closes with OK.
                this.CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer also sets the button's DialogResult; this handler sets it again and
            // closes explicitly.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void comboBoxEdit_TextChanged(object sender, EventArgs e)
        {
            // The tooltip repeats the full path, so a path wider than the box can still be read.
            ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;
            if (comboBoxEdit != null)
            {
                comboBoxEdit.ToolTip = comboBoxEdit.Text;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The help topic comes from the help file path, the module numbers in the resources
            // and the ExportDialog context id. Nothing is shown if no context is created.
            IHelpContext helpContext = HelpManager.CreateHelpContext(ContainerManagerHelper.GetHelpFilePath(), Convert.ToInt32(Properties.Resources.MainModuleNumber), Convert.ToInt32(Properties.Resources.SubModuleNumber), (int)HelpContextIDs.ExportDialog);
            helpContext?.Show();
        }

        /// <summary>
        /// components holds designer-managed non-control components; the controls themselves are
        /// disposed by the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The combo button's caption "OpenFileDialog" must stay in step with the
        /// check in comboBoxEdit_ButtonClick, and the CenterScreen, AcceptButton and CancelButton
        /// set here are set again in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.importExportTreeList = new ContainerManagerTreeList();
            this.lblAutosarExportVersion = new System.Windows.Forms.Label();
            this.cBxAutosarVersion = new System.Windows.Forms.ComboBox();
            this.lblCatalogFile = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.importExportTreeList)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit
            // 
            this.comboBoxEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEdit.EditValue = "";
            this.comboBoxEdit.Location = new System.Drawing.Point(84, 12);
            this.comboBoxEdit.Name = "comboBoxEdit";
            this.comboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "OpenFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "", null, null, true)});
            this.comboBoxEdit.Size = new System.Drawing.Size(509, 20);
            this.comboBoxEdit.TabIndex = 4;
            this.comboBoxEdit.TabStop = false;
            this.comboBoxEdit.TextChanged += new System.EventHandler(this.comboBoxEdit_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(437, 492);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(518, 492);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // importExportTreeList
            // 
            this.importExportTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.importExportTreeList.ImportExportMode = false;
            this.importExportTreeList.Location = new System.Drawing.Point(12, 38);
            this.importExportTreeList.Name = "importExportTreeList";
            this.importExportTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.importExportTreeList.OptionsView.ShowIndicator = false;
            this.importExportTreeList.RootNode = null;
            this.importExportTreeList.Size = new System.Drawing.Size(581, 413);
            this.importExportTreeList.TabIndex = 7;
            this.importExportTreeList.TreeListPosition = torneTec.SystemDesk.ContainerManager.ContainerApi.SourceTargetChooser.Source;
            // 
            // lblAutosarExportVersion
            // 
            this.lblAutosarExportVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAutosarExportVersion.AutoSize = true;
            this.lblAutosarExportVersion.Location = new System.Drawing.Point(13, 460);
            this.lblAutosarExportVersion.Name = "lblAutosarExportVersion";
            this.lblAutosarExportVersion.Size = new System.Drawing.Size(117, 13);
            this.lblAutosarExportVersion.TabIndex = 8;
            this.lblAutosarExportVersion.Text = "Autosar Export Version:";
            // 
            // cBxAutosarVersion
            // 
            this.cBxAutosarVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cBxAutosarVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBxAutosarVersion.FormattingEnabled = true;
            this.cBxAutosarVersion.Location = new System.Drawing.Point(135, 457);
            this.cBxAutosarVersion.Name = "cBxAutosarVersion";
            this.cBxAutosarVersion.Size = new System.Drawing.Size(59, 21);
            this.cBxAutosarVersion.TabIndex = 9;
            // 
            // lblCatalogFile
            // 
            this.lblCatalogFile.AutoSize = true;
            this.lblCatalogFile.Location = new System.Drawing.Point(13, 15);
            this.lblCatalogFile.Name = "lblCatalogFile";
            this.lblCatalogFile.Size = new System.Drawing.Size(65, 13);
            this.lblCatalogFile.TabIndex = 10;
            this.lblCatalogFile.Text = "Catalog file :";
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.Location = new System.Drawing.Point(16, 492);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 11;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // ExportDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(607, 527);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblCatalogFile);
            this.Controls.Add(this.cBxAutosarVersion);
            this.Controls.Add(this.lblAutosarExportVersion);
            this.Controls.Add(this.importExportTreeList);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.comboBoxEdit);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(390, 370);
            this.Name = "ExportDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Container";
            this.Load += new System.EventHandler(this.ExportDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.importExportTreeList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region events

        /// <summary>
        /// Raised by CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent whenever the MessagePool
        /// holds warnings, including after writing on OK.
        /// </summary>
        public event EventHandler OnErrorInMessagePoolOccured;
        #endregion
    }
}
