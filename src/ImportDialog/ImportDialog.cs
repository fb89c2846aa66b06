/*
 * Builds and shows a preview of how a chosen catalog would be synchronized into a local container
 * set, then applies it on OK. Either combo box's ellipsis button opens a SelectCatalog chooser.
 * The chosen catalog is sent to ImportLocalCatalog or ImportExternalCatalog, depending on whether
 * the local container set already references it. Both import paths build a temporary
 * ContainerSynchronizationController and check the shared MessagePool after each step. The
 * controller field is replaced only when no step reports an error, and only then is the tree list
 * refilled. On OK that controller synchronizes and writes the target files, and on every close the
 * window and column sizes are saved to settings.
 */
using System;
using System.Windows.Forms;
using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerApi.XmlDocs;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using CellValueChangedEventArgs = DevExpress.XtraTreeList.CellValueChangedEventArgs;
using System.Drawing;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog
{
    /// <summary>
    /// Import Dialog
    /// </summary>
    public partial class ImportDialog : Form
    {
        /// <summary>
        /// synchronization controller of the current import
        /// </summary>
        private ContainerSynchronizationController controller;

        /// <summary>
        /// invoked if a warning in the message pool occurs
        /// </summary>
        public event EventHandler OnErrorInMessagePoolOccured;

        /// <summary>
        /// local CS2
        /// </summary>
        private readonly string _localContainerSetPath;

        /// <summary>
        /// local catalog path
        /// </summary>
        private string _localCatalogFilePath;

        /// <summary>
        /// local container set path
        /// </summary>
        public string LocalContainerSetPath
        {
            get { return _localContainerSetPath; }
        }

        /// <summary>
        /// local catalog path
        /// </summary>
        public string LocalCatalogFilePath
        {
            get { return _localCatalogFilePath; }
            // Keeps the backing field and the visible combo text in step; writing the combo text
            // raises comboBoxLocalCatalog_TextChanged, which refreshes the tooltip and the OK
            // button state.
            set
            {
                comboBoxLocalCatalog.Text = value;
                _localCatalogFilePath = value;
            }
        }

        /// <summary>
        /// local catalog 
        /// </summary>
        private Catalog _localCatalog;

        /// <summary>
        /// local catalog 
        /// </summary>
        public Catalog LocalCatalog
        {
            get { return _localCatalog; }
            // Assigned only in btnOK_Click, from the target catalog of the tree's root
            // synchronizer, so it stays null unless OK completes with a controller.
            private set { _localCatalog = value; }
        }

        /// <summary>
        /// Gets or set a bool value for visibility of the checkbox to import A2L files 
        /// </summary>
        public bool ShowCheckBoxImportA2LFiles
        {
            // Only the A2L checkbox can be hidden this way; the AUTOSAR checkbox is always visible
            // and both start checked.
            get { return chBxImportA2LFiles.Visible; }
            set
            {
                chBxImportA2LFiles.Visible = value;
            }
        }

        /// <summary>
        /// Get checkbox state whether AUTOSAR files should be imported or not
        /// </summary>
        public bool ImportAutosarFiles
        {
            get { return chBxImportAutosarFiles.Checked; }
        }

        /// <summary>
        /// Get checkbox state whether A2L files should be imported or not
        /// </summary>
        public bool ImportA2LFiles
        {
            get { return chBxImportA2LFiles.Checked; }
        }

        /// <summary>
        /// Get updated AUTOSAR files
        /// </summary>
        public System.Collections.Generic.IList<string> UpdatedAutosarFiles
        {
            // Reads the controller field, which is assigned only after an import finishes without
            // errors, so both file lists depend on a completed import.
            get { return controller.UpdatedAutosarFiles; }
        }

        /// <summary>
        /// Get updated A2L files
        /// </summary>
        public System.Collections.Generic.IList<string> UpdatedA2LFiles
        {
            get { return controller.UpdatedA2lFiles; }
        }

        /// <summary>
        /// c'tor only for backward compatibility reasons. DO NOT USE.
        /// </summary>
        /// <param name="localContainerSetPath">CS2 path</param>
        /// <param name="workflowDefinitionFilePath">NOT USED!!!</param>
        [Obsolete("The constructor with parameter 'workflowDefinitionFilePath' is obsolete.")]
        public ImportDialog(string localContainerSetPath, string workflowDefinitionFilePath)
            : this(localContainerSetPath)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="localContainerSetPath">Path to target container set</param>
        public ImportDialog(string localContainerSetPath)
        {
            InitializeComponent();
            importExportTreeList.ImportExportMode = true;
            importExportTreeList.Initialize();
            _localContainerSetPath = localContainerSetPath;

            // The keys "name", "syncoperation", "category" and "path" are the same strings later
            // looked up by GetColumn, ColumnByName and the CellValueChanged handler, so a renamed
            // key must be changed in all of those places.
            importExportTreeList.CreateColumn("name", "Name",
                                              "name", 0, false, false, true);
            importExportTreeList.CreateColumn("syncoperation", "Operation",
                                              "syncoperation", 2, true, false, true);
            importExportTreeList.CreateColumn("category", "Category",
                                              "category", 3, true, false, true);
            importExportTreeList.CreateColumn("path", "Path",
                                              "path", 4, false, false, true);

            // With the text editor disabled, a path can only reach these combos through the
            // chooser or the public import methods, never by typing.
            comboBoxExternalCatalog.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            comboBoxLocalCatalog.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Both combos share one handler, so which button was pressed does not matter;
            // IsExternalCatalog alone decides between local and external import.
            comboBoxExternalCatalog.ButtonClick += comboBoxSelectCatalog_ButtonClick;
            comboBoxLocalCatalog.ButtonClick += comboBoxSelectCatalog_ButtonClick;
            importExportTreeList.CellValueChanged +=
                importExportTreeList_CellValueChanged;
            importExportTreeList.MouseDown += treeList_MouseDown;
            // Runs after InitializeComponent, so saved dimensions replace the designer size before
            // the form is first shown.
            RestoreWindow();
            FormClosing += ImportDialog_FormClosing;
            LocationChanged += ImportDialog_LocationChanged;
        }

        /// <summary>
        /// Checks if ok button state is enabled.
        /// </summary>
        private void SyncOkButtonState()
        {
            // Blank or whitespace-only text counts as empty, so OK stays disabled until a local
            // catalog path is shown.
            if (String.IsNullOrWhiteSpace(comboBoxLocalCatalog.Text))
            {
                btnOK.Enabled = false;
                return;
            }
            btnOK.Enabled = true;
        }

        /// <summary>
        /// initializes Import Dialog
        /// </summary>
        private void ImportDialog_Load(object sender, EventArgs e)
        {
            // The columns exist from the constructor, so saved widths can be applied here;
            // ImportDialog_FormClosing writes them back.
            importExportTreeList.GetColumn("name").Width = Properties.Settings.Default.ColumnWidth_Name_Import;
            importExportTreeList.GetColumn("syncoperation").Width = Properties.Settings.Default.ColumnWidth_Operation_Import;
            importExportTreeList.GetColumn("category").Width = Properties.Settings.Default.ColumnWidth_Category_Import;
            importExportTreeList.GetColumn("path").Width = Properties.Settings.Default.ColumnWidth_Path_Import;
            
            // Sets the initial OK state, which is enabled only if LocalCatalogFilePath was
            // assigned before the form loaded.
            SyncOkButtonState();
        }

        private void ImportDialog_LocationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// saves window attributes and closes form
        /// </summary>
        private void ImportDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including Cancel and closing through the window frame, so the
            // last size is always kept.
            Properties.Settings.Default.WindowWidth_Import = Width;
            Properties.Settings.Default.WindowHeight_Import = Height;
            Properties.Settings.Default.ColumnWidth_Name_Import = importExportTreeList.GetColumn("name").Width;
            Properties.Settings.Default.ColumnWidth_Operation_Import = importExportTreeList.GetColumn("syncoperation").Width;
            Properties.Settings.Default.ColumnWidth_Category_Import = importExportTreeList.GetColumn("category").Width;
            Properties.Settings.Default.ColumnWidth_Path_Import = importExportTreeList.GetColumn("path").Width;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Restore dimensions and position of main window
        /// </summary>
        private void RestoreWindow()
        {
            // A zero height or width is treated as never saved, so the designer size and the
            // CenterScreen start position stay in effect.
            if (Properties.Settings.Default.WindowHeight_Import == 0
                || Properties.Settings.Default.WindowWidth_Import == 0)
                return;
                Height = Properties.Settings.Default.WindowHeight_Import;
                Width = Properties.Settings.Default.WindowWidth_Import;
                StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// event handler for select catalog button pressed
        /// </summary>
        private void comboBoxSelectCatalog_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Clears the pool and reinitializes the workflow manager so that only messages from
            // this attempt are checked; on an error the dialog result becomes Cancel, which closes
            // the dialog when it is shown modally.
            MessagePool.Clear();
            WorkflowManager.Initialize();
            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            using (var chooser = new SelectCatalog())
            {
                chooser.AllowContainerSetSelection = false;
                // Existing files are preselected in the chooser; paths whose files no longer exist
                // are left out.
                if (!String.IsNullOrEmpty(LocalContainerSetPath) && File.Exists(LocalContainerSetPath))
                {
                    chooser.SelectedContainerSetFile = LocalContainerSetPath;
                }
                if (!String.IsNullOrEmpty(LocalCatalogFilePath) && File.Exists(LocalCatalogFilePath))
                {
                    chooser.SelectedCatalogFile = LocalCatalogFilePath;
                }
                chooser.Initialize();
                // Nothing changes unless the chooser returns OK with a non-empty catalog file.
                if (chooser.ShowDialog() == DialogResult.OK
                    && !String.IsNullOrEmpty(chooser.SelectedCatalogFile))
                {
                    // For example, if a local container references C:\Cat\a.xml and the user picks
                    // c:/cat/A.xml, both become c:\cat\a.xml, so the catalog counts as local and
                    // ImportLocalCatalog handles it.
                    if (IsExternalCatalog(LocalContainerSetPath, chooser.SelectedCatalogFile))
                    {
                        ImportExternalCatalog(chooser.SelectedContainerSetFile,
                                               chooser.SelectedCatalogFile);
                    }
                    else
                    {
                        ImportLocalCatalog(chooser.SelectedCatalogFile);
                    }
                }
            }
        }

        /// <summary>
        /// shows right mouse popup menus if needed
        /// </summary>
        private void treeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Returns early unless the sender is the container manager tree list.
            if (!(sender is ContainerDialogs.TreeListControl.ContainerManagerTreeList treeList))
                return;

            if (e.Button == MouseButtons.Right)
            {
                // The hit node is null on empty space, and ShowContextMenu then does nothing.
                TreeListHitInfo info = treeList.CalcHitInfo(e.Location);
                ShowContextMenu(info.Node as TreeNodeBase, e.Location);
            }
        }

        /// <summary>
        /// shows context menu
        /// </summary>
        private static void ShowContextMenu(TreeNodeBase node, Point location)
        {
            if (node != null && node.ContextMenu != null && node.ContextMenu.Items.Count > 0)
            {
                // Focuses the clicked node first, so the focused node matches the node whose menu
                // opens; nodes with no menu or no menu items get nothing.
                node.TreeList.FocusedNode = node;
                node.ContextMenu.Show(location);
            }
        }

        /// <summary>
        /// checks whether a catalog file is not referenced by the local container set
        /// </summary>
        /// <param name="localContainerSetPath">path to container set file</param>
        /// <param name="catalogFile">catalog file path</param>
        /// <returns>true, if no container of the local container set references the catalog file; otherwise false</returns>
        private bool IsExternalCatalog(string localContainerSetPath, string catalogFile)
        {
            // If the container set cannot be read, the result is null and every catalog is treated
            // as external.
            ContainerSetType localContainerSet =
                ImportHelper.ReadContainerSet(LocalContainerSetPath, true);
            if (localContainerSet != null)
            {
                foreach (Container container in localContainerSet.Containers)
                {
                    // Comparison ignores case and treats '/' and '\' alike, but otherwise requires
                    // the same string, so a relative path and an absolute path to the same file do
                    // not match.
                    var localSet_catalogFile = container.CatalogXmlDocument.XmlFile.ToLower().Replace('/', '\\');
                    var externalSet_catalogFile = catalogFile.ToLower().Replace('/', '\\');
                    if (localSet_catalogFile == externalSet_catalogFile)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// checks for messages in message pool.
        /// if in message pool warnings occur, OnErrorInMessagePoolOccured event fires,
        /// no matter if the return value is true or false.
        /// </summary>
        /// <returns>true, if the Error-Messages occured; otherwise false</returns>
        private bool CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent()
        {
            // Warnings raise OnErrorInMessagePoolOccured, but only errors make the method return
            // true. For example, a pool with warnings but no error fires the event once and
            // returns false, and the import continues.
            if (MessagePool.RootMessageContext.AnyWarning)  //warnings can occur without error 
            {
                if (OnErrorInMessagePoolOccured != null)
                {
                    EventArgs ea = new EventArgs();
                    OnErrorInMessagePoolOccured(this, ea);
                }
            }
            if (MessagePool.RootMessageContext.AnyError)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Import local catalog into local container set
        /// </summary>
        /// <param name="localCatalogFilePath">local catalog</param>
        public void ImportLocalCatalog(string localCatalogFilePath)
        {
            // The combos and the property are updated before the empty check, so an empty path
            // clears the shown local catalog and disables OK.
            comboBoxExternalCatalog.Text = string.Empty;
            comboBoxLocalCatalog.Text = localCatalogFilePath;
            LocalCatalogFilePath = localCatalogFilePath;

            if (String.IsNullOrEmpty(localCatalogFilePath)) return;

            // Work is done on a temporary controller; if any step reports an error, the earlier
            // controller and tree contents stay unchanged.
            ContainerSynchronizationController tempController = new ContainerSynchronizationController();

            Catalog tempCatalog = ImportHelper.LoadCatalogFile(LocalCatalogFilePath);
            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            tempController.Initialize(LocalCatalogFilePath, LocalContainerSetPath, tempCatalog);
            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            tempController.Analyze();
            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }
            controller = tempController;
            // Clears the pool after a successful analysis, so the check in btnOK_Click does not
            // report this import's warnings a second time.
            ResetContainerAPI();
            FillTreeList(tempCatalog, controller);

            // Refits the name and syncoperation columns to the new content, replacing the widths
            // restored from settings for those two columns.
            OptimizeNameAndSyncoperationColumns();
        }

        private void OptimizeNameAndSyncoperationColumns()
        {
            importExportTreeList.Columns.ColumnByName("name").BestFit();
            importExportTreeList.Columns.ColumnByName("syncoperation").BestFit();
        }

        /// <summary>
        /// import external catalog (synchronize)
        /// </summary>
        /// <param name="externalContainerSetPath">external container set</param>
        /// <param name="externalCatalogFilePath">external catalog</param>
        public void ImportExternalCatalog(string externalContainerSetPath, string externalCatalogFilePath)
        {
            // Unlike the local path, this leaves the local combo alone until the analysis
            // succeeds.
            comboBoxExternalCatalog.Text = externalCatalogFilePath;

            // The helper looks for the local catalog associated with the external one, and its
            // ExternalCatalog becomes the source catalog of the synchronization.
            ImportHelper helper = new ImportHelper(LocalContainerSetPath, externalCatalogFilePath);

            helper.FindLocalAssociatedCatalog();

            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            ContainerSynchronizationController tempController = new ContainerSynchronizationController();

            tempController.Initialize(helper.ExternalCatalogPath, LocalContainerSetPath, helper.ExternalCatalog);
            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            // No pool check follows this call; messages it raises stay in the pool and are caught
            // by the check after Analyze.
            tempController.ContainerSetSynchronizer.InsertAssociatedContainerSetInTargetContainerSet(
                externalContainerSetPath);

            tempController.Analyze();
            if (CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent())
            {
                return;
            }

            controller = tempController;

            // A local catalog found by the helper is preferred; otherwise the path comes from the
            // new target catalog file of the synchronizer matching the external catalog.
            if (helper.LocalCatalog != null && (!String.IsNullOrEmpty(helper.LocalCatalogPath)))
            {
                comboBoxLocalCatalog.Text = helper.LocalCatalogPath;
                LocalCatalogFilePath = helper.LocalCatalogPath;
            }
            else
            {
                ISynchronizer catalogSync =
                    tempController.ContainerSetSynchronizer.Find(helper.ExternalCatalog);

                if (catalogSync is CatalogSynchronizer)
                {
                    LocalCatalogFilePath = ((catalogSync as CatalogSynchronizer).NewTargetCatalogFileAccessor).FullName;
                }
                else
                {
                    if (catalogSync is ContainerSynchronizer)
                    {
                        LocalCatalogFilePath = ((catalogSync as ContainerSynchronizer).NewTargetCatalogFileAccessor).FullName;
                    }
                }
                // If Find returns neither synchronizer type, LocalCatalogFilePath keeps its
                // earlier value and the combo shows that value.
                comboBoxLocalCatalog.Text = LocalCatalogFilePath;
            }

            ResetContainerAPI();
            FillTreeList(helper.ExternalCatalog, tempController);

            OptimizeNameAndSyncoperationColumns();
        }

        private static void ResetContainerAPI()
        {
            MessagePool.Clear();
        }

        /// <summary>
        /// fills tree list
        /// </summary>
        private void FillTreeList(Catalog catalogToShow, ContainerSynchronizationController controller)
        {
            // Adds one root node for each container synchronizer whose catalog synchronizer's
            // source catalog equals catalogToShow (compared with ==). That catalog is the file
            // loaded from disk for a local import, or the helper's ExternalCatalog for an external
            // import.
            ContainerSetSynchronizer containerSetSynchronizer = controller.ContainerSetSynchronizer;
            foreach (ISynchronizer syncChild in containerSetSynchronizer.Children)
            {
                ContainerSynchronizer containerSynchronizer = syncChild as ContainerSynchronizer;
                if (containerSynchronizer.CatalogSynchronizer.SourceCatalog ==
                    catalogToShow)
                {
                    CatalogSynchronizer catalogSync = containerSynchronizer.CatalogSynchronizer;
                    importExportTreeList.CreateRootNode(catalogSync);
                    // Passes the CatalogSynchronizer as the root, which is the type btnOK_Click
                    // casts RootNode.Synchronizer back to.
                    ExportDialog.ExportDialog.Refresh(catalogSync, importExportTreeList);
                }
            }
        }

        /// <summary>
        /// Edits in any column end in a category check and a refresh of the whole tree from the
        /// root synchronizer; only syncoperation edits also change the node's operation.
        /// </summary>
        private void importExportTreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.Name == "syncoperation" && e.Node is TreeNodeBase)
            {
                TreeNodeBase node = e.Node as TreeNodeBase;
                string enumValue = e.Value.ToString();
                // An empty cell value maps to "None" before parsing; Enum.Parse is case-sensitive
                // and throws for any text that is not a SyncOperationEnum name.
                if (String.IsNullOrEmpty(e.Value.ToString()))
                {
                    enumValue = "None";
                }

                node.SyncOperation =
                    (SyncOperationEnum)Enum.Parse(typeof(SyncOperationEnum), enumValue);
            }

            ExportDialog.ExportDialog.MayChangeCategory(e);
            ExportDialog.ExportDialog.Refresh(importExportTreeList.RootNode.Synchronizer, importExportTreeList);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The controller is null until an import succeeds; OK then ends with Cancel even when
            // the local combo shows a path.
            if (controller != null)
            {
                controller.Synchronize();
                controller.WriteTargetContainerSetAndTargetCatalogs();

                // The return value is ignored, so errors from writing only raise the event when
                // warnings are present and still end with DialogResult.OK.
                CheckMessagePoolAndMayFireTheErrorInMessagePoolEvent();
                LocalCatalog = ((CatalogSynchronizer)importExportTreeList.RootNode.Synchronizer).TargetCatalog;
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer also sets this button's DialogResult and makes it the form's
            // CancelButton, so pressing Esc ends the same way.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Both module numbers are stored as resource strings and converted with
            // Convert.ToInt32; the help is shown only when a context is created.
            var helpContext = HelpManager.CreateHelpContext
                (ContainerManagerHelper.GetHelpFilePath(),
                Convert.ToInt32(Properties.Resources.MainModuleNumber),
                Convert.ToInt32(Properties.Resources.SubModuleNumber),
                (int)HelpContextIDs.ImportDialog);
            if (helpContext != null) helpContext.Show();
        }

        private void comboBoxExternalCatalog_TextChanged(object sender, EventArgs e)
        {
            if (sender is ComboBoxEdit comboBoxEdit)
            {
                // The tooltip repeats the full path, which may be cut off in the fixed-width
                // combo.
                comboBoxEdit.ToolTip = comboBoxEdit.Text;
            }
        }

        private void comboBoxLocalCatalog_TextChanged(object sender, EventArgs e)
        {
            if (sender is ComboBoxEdit comboBoxEdit)
            {
                comboBoxEdit.ToolTip = comboBoxEdit.Text;
                // The local combo also refreshes the OK state, because that state depends only on
                // this combo's text.
                SyncOkButtonState();
            }
        }
    }
}
