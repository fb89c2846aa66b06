/*
 * Represents one file in a DevExpress tree list that compares a source and a target container,
 * either as a source-side or a target-side node. Initialize reads name, path, status and disk
 * details from a FileSynchronizer for the node's side and writes them into the grid columns. Two
 * drawing handlers then choose the state icon and the cell colours from DiffStatus, Side and the
 * tree list's import/export mode, and overlay a deleted or locked mark. The context menu is
 * rebuilt on every popup, with items enabled or disabled from file existence and writability. The
 * constructor subscribes CustomDrawNodeCell, so DetachTreeListEvents must run before the node is
 * discarded.
 */
using System;
using System.Drawing;
using System.IO;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses
{
    /// <summary>
    /// Implements file nodes which are somewhere in the tree hierarchy and not the root node.
    /// </summary>
    public class FileNode : TreeNodeBase
    {
        #region Private fields

        /// <summary>
        /// Last write time read from disk; stays at the DateTime default when the file did not
        /// exist while values were loaded.
        /// </summary>
        private DateTime modifiedDate;
        /// <summary>
        /// File length in bytes, held as int; stays 0 when the file was missing at load time.
        /// </summary>
        private int size;
        /// <summary>
        /// Full path taken from the side's file accessor, not the synchronizer's file value.
        /// </summary>
        private string path;
        private string fileType;
        /// <summary>
        /// Only ever passed through to the "autosarversion" column; nothing in this class assigns
        /// it.
        /// </summary>
        private string autosarExportVersion;

        #endregion

        #region Public properties

        /// <summary>
        /// True only when both Name and Path are null or empty; a node with a name but an empty
        /// Path is not empty. The image handler and the context menu both skip their file checks
        /// for empty nodes.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                if (String.IsNullOrEmpty(this.Name) && String.IsNullOrEmpty(this.Path))
                {
                    return true;
                }

                return false;
            }
        }

        public DateTime ModifiedDate
        {
            get { return modifiedDate; }
            set { modifiedDate = value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public string FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }

        public string AutosarExportVersion
        {
            get { return autosarExportVersion; }
            set { autosarExportVersion = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileNode"/> class.
        /// </summary>
        /// <param name="id">ID of node.</param>
        /// <param name="owner">Owner of the node.</param>
        public FileNode(int id, TreeListNodes owner)
            : base(id, owner)
        {
            // Grey is only the starting icon; TreeList_CustomDrawNodeImages replaces it on every
            // draw according to DiffStatus.
            StateImageIndex = NodeImageIndices.File_Grey;
            // contextMenu_BeforePopup compares this Tag with itself to decide whether the menu
            // being opened belongs to this node.
            ContextMenu.Tag = this;
            // The event is raised for every cell of every node, so the handler filters on e.Node;
            // DetachTreeListEvents removes this subscription again.
            this.TreeList.CustomDrawNodeCell += TreeList_CustomDrawNodeCell;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the node.
        /// </summary>
        /// <param name="synchronizer">Corresponding synchronizer object</param>
        public override void Initialize(ISynchronizer synchronizer)
        {
            // Stored before any branch so the drawing handlers and the context menu can use it
            // even when no values get loaded.
            Synchronizer = synchronizer;

            // A source-side node normally shows the source file; in import/export mode with no
            // source file it shows the target file instead. If neither case applies, the fields
            // keep their defaults and IsEmpty stays true.
            if (this.Side == SourceTargetChooser.Source)
            {
                // The synchronizer must be a FileSynchronizer; otherwise the as-cast yields null
                // and the next member access throws.
                FileSynchronizer fileSynchronizer = synchronizer as FileSynchronizer;

                if (fileSynchronizer.SourceFile != null)
                {
                    this.SetSourceValues(synchronizer);
                }
                else if ((this.TreeList as ContainerManagerTreeList).ImportExportMode && (fileSynchronizer.TargetFile != null))
                {
                    // Requires the tree list to be a ContainerManagerTreeList, because the as-cast
                    // result is dereferenced directly.
                    this.SetImportExportValues(synchronizer);
                }
            }
            else if (this.Side == SourceTargetChooser.Target)
            {
                FileSynchronizer fileSynchronizer = synchronizer as FileSynchronizer;

                if (fileSynchronizer.TargetFile != null)
                {
                    // A target-side node with no target file is left empty, so it is drawn as a
                    // blank placeholder row.
                    this.SetTargetValues(synchronizer);
                }
            }
        }

        /// <summary>
        /// Copies the fields into the grid cells by column field name. It runs at the end of each
        /// Set*Values method, so later field changes only appear after another call.
        /// </summary>
        public override void SetColumnValues()
        {
            this.SetValue("name", this.Name);
            this.SetValue("size", this.Size);
            this.SetValue("path", this.Path);
            this.SetValue("category", this.FileType);
            
            // SyncOperation None is written as an empty string, so the column shows blank rather
            // than the enum name.
            if (this.SyncOperation == SyncOperationEnum.None)
            {
                this.SetValue("syncoperation", "");
            }
            else
            {
                this.SetValue("syncoperation", this.SyncOperation);
            }

            this.SetValue("datemodified", this.modifiedDate);
            this.SetValue("autosarversion", this.autosarExportVersion);
        }

        /// <summary>
        /// Always returns null, so a file node is a leaf and never gets children.
        /// </summary>
        public override TreeNodeBase CreateChildNode(ISynchronizer synchronizer, TreeNodeBase parentNode)
        {
            return null;
        }

        public override void DetachTreeListEvents()
        {
            // Removes the handler added in the constructor before the base cleanup runs. Without
            // this, the tree list keeps a delegate that references the node and keeps calling it
            // on every redraw.
            this.TreeList.CustomDrawNodeCell -= TreeList_CustomDrawNodeCell;
            base.DetachTreeListEvents();
        }

        public override void TreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            // The handler is shared across all nodes' subscriptions, so each node reacts only to
            // its own draw request.
            if (e.Node != this)
            {
                return;
            }

            // Chooses the icon from DiffStatus and Side. For example, OnlyInSource gives a blue
            // icon on the source side and an empty placeholder on the target side, where the file
            // is absent.
            switch (this.DiffStatus)
            {
                case DiffStatusEnum.Invalid:
                    e.StateImageIndex = NodeImageIndices.Empty_Node;
                    break;
                case DiffStatusEnum.Identical:
                    e.StateImageIndex = NodeImageIndices.File_Grey;
                    break;
                case DiffStatusEnum.SourceNewer:
                    e.StateImageIndex = NodeImageIndices.Empty_Node;
                    break;
                case DiffStatusEnum.OnlyInSource:
                    if (this.Side == SourceTargetChooser.Source)
                    {
                        e.StateImageIndex = NodeImageIndices.File_Blue;
                    }
                    else
                    {
                        e.StateImageIndex = NodeImageIndices.Empty_Node;
                    }

                    break;
                case DiffStatusEnum.OnlyInTarget:
                    // On the source side, OnlyInTarget is shown blue only in import/export mode,
                    // because there the source node displays the target file.
                    if (this.Side == SourceTargetChooser.Source)
                    {
                        ContainerManagerTreeList containerMngrTreeList = (ContainerManagerTreeList)this.TreeList;
                        if (containerMngrTreeList.ImportExportMode)
                        {
                            e.StateImageIndex = NodeImageIndices.File_Blue;
                        }
                        else
                        {
                            e.StateImageIndex = NodeImageIndices.Empty_Node;
                        }
                    }
                    else
                    {
                        e.StateImageIndex = NodeImageIndices.File_Blue;
                    }

                    break;
                case DiffStatusEnum.Conflict:
                {
                    // A conflict is marked red on both sides, with the icon and the foreground
                    // colour set together.
                    e.StateImageIndex = NodeImageIndices.File_Red;
                    e.Appearance.ForeColor = Color.Red;
                    break;
                }

                // SourceOlder and TargetNewer mirror each other: the side holding the older copy
                // gets the red icon and the other side gets grey.
                case DiffStatusEnum.SourceOlder:
                    switch (this.Side)
                    {
                        case SourceTargetChooser.Source:
                            e.StateImageIndex = NodeImageIndices.File_Red;
                            break;
                        case SourceTargetChooser.Target:
                            e.StateImageIndex = NodeImageIndices.File_Grey;
                            break;
                        default:
                            break;
                    }

                    break;
                case DiffStatusEnum.TargetNewer:

                    switch (this.Side)
                    {
                        case SourceTargetChooser.Source:
                            e.StateImageIndex = NodeImageIndices.File_Grey;
                            break;
                        case SourceTargetChooser.Target:
                            e.StateImageIndex = NodeImageIndices.File_Red;
                            break;
                        default:
                            break;
                    }

                    break;
                default:
                    // Statuses not listed keep whatever StateImageIndex the event already carried.
                    break;
            }

            // In import/export mode the disk and writability checks always use the target side,
            // since that is the file the node displays.
            SourceTargetChooser side = this.Side;
            ContainerManagerTreeList containerManagerTreeList = (ContainerManagerTreeList)this.TreeList;
            if (containerManagerTreeList.ImportExportMode)
            {
                side = SourceTargetChooser.Target;
            }

            // Check if the file is writable or not
            if (!this.IsEmpty)
            {
                // Check access for target files:
                if (!File.Exists(ContainerManagerHelper.GetFullPath(this.Synchronizer, side)))
                {
                    // When the file is missing on disk, the chosen icon is combined with the
                    // deleted overlay and painted straight into the bounds. Setting
                    // StateImageIndex to -1 stops the grid from also drawing the plain icon. The
                    // icon at e.StateImageIndex must exist in the image list.
                    ImageList imageList = this.TreeList.StateImageList as ImageList;
                    Image image = ContainerManagerHelper.CreateOverlayBitmap(imageList.Images[e.StateImageIndex], Resources.deleted_overlay);
                    e.StateImageIndex = -1;
                    e.Graphics.DrawImage(image, e.Bounds);
                    // The composed bitmap is temporary and is disposed right after being painted.
                    image.Dispose();
                }
                else if ((side == SourceTargetChooser.Source && !this.Synchronizer.SourceIsWritable)
                    || (side == SourceTargetChooser.Target && !this.Synchronizer.TargetIsWritable))
                {
                    // Checked only when the file exists, so a deleted overlay takes precedence
                    // over a locked one. Writability here is the container-level flag of the
                    // chosen side.
                    ImageList imageList = this.TreeList.StateImageList as ImageList;
                    Image image = ContainerManagerHelper.CreateOverlayBitmap(imageList.Images[e.StateImageIndex], Resources.locked_overlay);
                    e.StateImageIndex = -1;
                    e.Graphics.DrawImage(image, e.Bounds);
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets only the text appearance (colours and font) of this node's cells; icons are handled
        /// in TreeList_CustomDrawNodeImages.
        /// </summary>
        private void TreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (e.Node == this)
            {
                switch (this.DiffStatus)
                {
                    // Identical files keep the default appearance.
                    case DiffStatusEnum.Identical:
                        break;
                    case DiffStatusEnum.OnlyInSource:
                        if (this.Side == SourceTargetChooser.Source)
                        {
                            // When focused, the row uses highlight background with white text, so
                            // blue text is never drawn on the selection colour.
                            if (e.Node.Focused)
                            {
                                e.Appearance.BackColor = SystemColors.Highlight;
                                e.Appearance.ForeColor = Color.White;
                            }
                            else
                            {
                                e.Appearance.ForeColor = Color.Blue;
                            }
                        }

                        break;
                    case DiffStatusEnum.OnlyInTarget:
                        // OnlyInTarget is coloured blue on both sides. In import/export mode,
                        // unfocused rows are also set in italics.
                        if (((ContainerManagerTreeList)this.TreeList).ImportExportMode)
                        {
                            if (e.Node.Focused)
                            {
                                e.Appearance.BackColor = SystemColors.Highlight;
                                e.Appearance.ForeColor = Color.White;
                            }
                            else
                            {
                                e.Appearance.ForeColor = Color.Blue;
                                // Builds a new italic Font from the current appearance font on
                                // each draw of such a cell.
                                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
                            }
                        }
                        else
                        {
                            if (e.Node.Focused)
                            {
                                e.Appearance.BackColor = SystemColors.Highlight;
                                e.Appearance.ForeColor = Color.White;
                            }
                            else
                            {
                                e.Appearance.ForeColor = Color.Blue;
                            }
                        }
                        break;
                    case DiffStatusEnum.Conflict:
                        e.Appearance.ForeColor = Color.Red;
                        break;
                    case DiffStatusEnum.SourceOlder:
                    {
                        // Mirrors the icon logic: red text on the side with the older copy, gray
                        // on the other.
                        switch (this.Side)
                        {
                            case SourceTargetChooser.Source:
                            {
                                e.Appearance.ForeColor = Color.Red;
                                break;
                            }

                            case SourceTargetChooser.Target:
                            {
                                e.Appearance.ForeColor = Color.Gray;
                                break;
                            }
                        }

                        break;
                    }

                    case DiffStatusEnum.TargetNewer:

                        switch (this.Side)
                        {
                            case SourceTargetChooser.Source:
                            {
                                e.Appearance.ForeColor = Color.Gray;
                                break;
                            }

                            case SourceTargetChooser.Target:
                            {
                                e.Appearance.ForeColor = Color.Red;
                                break;
                            }
                        } 

                        break;
                    default:
                        break;
                }
            }
        }

        public override void contextMenu_BeforePopup(object sender, EventArgs e)
        {
            // The sender must be a TreeListMenu; its Tag holds the node set in the constructor.
            // The popup event reaches every subscribed node, so all but the owner return here.
            TreeListMenu treeListMenu = sender as TreeListMenu;
            TreeNodeBase node = treeListMenu.Tag as TreeNodeBase;

            if (node != this)
            {
                return;
            }

            // The menu is rebuilt on every popup, so items and enabled states always reflect the
            // current disk and synchronizer state.
            this.ContextMenu.Items.Clear();
            FileSynchronizer fileSynchronizer = this.Synchronizer as FileSynchronizer;

            // An empty synchronizer or an empty node gets a menu with no items.
            if (this.Synchronizer.IsEmpty || this.IsEmpty)
            {
                this.ContextMenu.Items.Clear();
                return;
            }

            // Existence is checked on this side's full path. A null or blank path counts as not
            // existing, without calling File.Exists.
            string filePath = ContainerManagerHelper.GetFullPath(this.Synchronizer, this.Side);
            bool fileExists = false;
            if (String.IsNullOrWhiteSpace(filePath) == false && File.Exists(filePath))
            {
                fileExists = true;
            }

            // containerIsWritable is the container-level flag of this side, while fileIsWritable
            // comes from the side's file accessor; the two gate different items below.
            bool containerIsWritable = false;
            switch (this.Side)
            {
                case SourceTargetChooser.Source:
                    containerIsWritable = fileSynchronizer.SourceIsWritable;
                    break;
                case SourceTargetChooser.Target:
                    containerIsWritable = fileSynchronizer.TargetIsWritable;
                    break;
                default:
                    break;
            }

            bool fileIsWritable = false;
            switch (this.Side)
            {
                case SourceTargetChooser.Source:
                    fileIsWritable = fileSynchronizer.SourceFileAccessor.IsWritable;
                    break;
                case SourceTargetChooser.Target:
                    fileIsWritable = fileSynchronizer.TargetFileAccessor.IsWritable;
                    break;
                default:
                    break;
            }

            switch (this.Side)
            {
                case SourceTargetChooser.Source:
                    // Target check is important in import/export mode
                    if (fileSynchronizer.AblockSynchronizer.TargetAblock != null)
                    {
                        DXMenuItem copy_to_target_Cmd = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Copy_to, this.Side));
                        ContextMenu.Items.Add(copy_to_target_Cmd);

                        if (fileExists == false
                            || fileSynchronizer.TargetFileAccessor.IsWritable == false
                            || fileSynchronizer.TargetIsWritable == false)
                        {
                            copy_to_target_Cmd.Enabled = false;
                        }
                    }

                    // Both compare items need a configured DiffToolPath and an existing file on
                    // this side.
                    DXMenuItem compare_to_file = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Compare_with, this.Side));
                    compare_to_file.BeginGroup = true;
                    ContextMenu.Items.Add(compare_to_file);

                    if (String.IsNullOrEmpty(Settings.Default.DiffToolPath) == true
                        || fileExists == false)
                    {
                        compare_to_file.Enabled = false;
                    }

                    DXMenuItem compare_to_file_external = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Compare_with_external_file, this.Side));
                    compare_to_file.BeginGroup = true;
                    ContextMenu.Items.Add(compare_to_file_external);

                    if (String.IsNullOrEmpty(Settings.Default.DiffToolPath) == true
                        || fileExists == false)
                    {
                        compare_to_file_external.Enabled = false;
                    }

                    DXMenuItem compare_to_sd = null;
                    // Added only when the product name matches and the file exists. It is enabled
                    // only while that product is running and the extension, lower-cased, is .arxml
                    // or .epc; for example "Model.ARXML" yields ".arxml" and stays enabled.
                    if (WorkflowManager.ProductName == "SystemDesk")
                    {
                        if (fileExists == true)
                        {
                            compare_to_sd = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Compare_with_SystemDesk));
                            ContextMenu.Items.Add(compare_to_sd);

                            string postfix = System.IO.Path.GetExtension(fileSynchronizer.SourceFileAccessor.FullName).ToLower();
                            if (ContainerManagerHelper.SystemDeskIsRunning() == false || (postfix != ".arxml" && postfix != ".epc"))
                            {
                                compare_to_sd.Enabled = false;
                            }
                        }
                    }

                    break;

                case SourceTargetChooser.Target:
                    // Source check is important in import/export mode
                    if (fileSynchronizer.AblockSynchronizer.SourceAblock != null)
                    {
                        DXMenuItem copy_to_source_Cmd = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Copy_to, this.Side));
                        ContextMenu.Items.Add(copy_to_source_Cmd);

                        if (fileExists == false
                            || fileSynchronizer.SourceFileAccessor.IsWritable == false
                            || fileSynchronizer.SourceIsWritable == false)
                        {
                            copy_to_source_Cmd.Enabled = false;
                        }
                    }

                    DXMenuItem compare_to_targetFile = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Compare_with, this.Side));
                    compare_to_targetFile.BeginGroup = true;
                    ContextMenu.Items.Add(compare_to_targetFile);

                    if (String.IsNullOrEmpty(Settings.Default.DiffToolPath) == true
                        || fileExists == false)
                    {
                        compare_to_targetFile.Enabled = false;
                    }

                    DXMenuItem compare_to_targetFile_external = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Compare_with_external_file, this.Side));
                    compare_to_targetFile.BeginGroup = true;
                    ContextMenu.Items.Add(compare_to_targetFile_external);

                    if (String.IsNullOrEmpty(Settings.Default.DiffToolPath) == true
                        || fileExists == false)
                    {
                        compare_to_targetFile_external.Enabled = false;
                    }

                    if (WorkflowManager.ProductName == "SystemDesk")
                    {
                        if (fileExists == true)
                        {
                            DXMenuItem compare_to_sd_target = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Compare_with_SystemDesk));
                            ContextMenu.Items.Add(compare_to_sd_target);

                            string postfix = System.IO.Path.GetExtension(fileSynchronizer.TargetFileAccessor.FullName).ToLower();
                            if (ContainerManagerHelper.SystemDeskIsRunning() == false || (postfix != ".arxml" && postfix != ".epc"))
                            {
                                compare_to_sd_target.Enabled = false;
                            }
                        }
                    }

                    break;

                default:
                    break;
            }

            // These items are added for both sides after the side-specific ones.
            DXMenuItem selectFile = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Select_File));
            selectFile.BeginGroup = true;
            ContextMenu.Items.Add(selectFile);

            DXMenuItem moveFile = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Move_File));
            ContextMenu.Items.Add(moveFile);

            DXMenuItem rename = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Rename));
            ContextMenu.Items.Add(rename);

            string readOnlyCaption = null;
            // In import/export mode the caption follows the target file's writability, since the
            // node shows the target file; otherwise it follows this side's file. A writable file
            // gets Make_ReadOnly and a read-only one gets Make_Writable.
            if ((this.TreeList as ContainerManagerTreeList) != null
                 && (this.TreeList as ContainerManagerTreeList).ImportExportMode)
            {
                bool isWritable = fileSynchronizer.TargetFileAccessor.IsWritable;
                if (isWritable)
                {
                    readOnlyCaption = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_ReadOnly);
                }
                else
                {
                    readOnlyCaption = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_Writable);
                }
            }
            else
            {
                if (fileIsWritable)
                {
                    readOnlyCaption = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_ReadOnly);
                }
                else
                {
                    readOnlyCaption = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_Writable);
                }
            }

            DXMenuItem readOnly = new DXMenuItem(readOnlyCaption);
            ContextMenu.Items.Add(readOnly);

            DXMenuItem excludeFromCatalog = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.ExcludeFromCatalog));
            ContextMenu.Items.Add(excludeFromCatalog);

            DXMenuItem deleteFromDisk = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.DeleteFromDisk));
            ContextMenu.Items.Add(deleteFromDisk);

            DXMenuItem showWorkflowRule = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Show_Workflow_Rule));
            showWorkflowRule.BeginGroup = true;
            ContextMenu.Items.Add(showWorkflowRule);

            DXMenuItem explorer = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Explorer));
            ContextMenu.Items.Add(explorer);

            // A missing file disables the items that act on the file on disk; Select file and
            // Exclude from catalog stay available.
            if (fileExists == false)
            {
                moveFile.Enabled = false;
                rename.Enabled = false;
                deleteFromDisk.Enabled = false;
                readOnly.Enabled = false;
                explorer.Enabled = false;
            }

            // A read-only container disables the items that change container content. An item can
            // be disabled by both checks; neither check re-enables anything.
            if (containerIsWritable == false)
            {
                selectFile.Enabled = false;
                moveFile.Enabled = false;
                rename.Enabled = false;
                excludeFromCatalog.Enabled = false;
                deleteFromDisk.Enabled = false;
            }

            // Show workflow rule is enabled only when the synchronizer has a workflow rule.
            if ((fileSynchronizer.WorkflowRule == null))
            {
                showWorkflowRule.Enabled = false;
            }

            if (this.TreeList as ContainerManagerTreeList != null
                && (this.TreeList as ContainerManagerTreeList).ImportExportMode)
            {
                // Called last, so it receives the fully built menu with all enabled states already
                // set.
                FilterOutUnrequiredContextEntries(this);
            }
        }
        #endregion

        #region Private methods

        #region Node Implementation

        /// <summary>
        /// The name is the file-name part of TargetFile.Value, while Path is the accessor's full
        /// name. For example, a Value of "cfg/a.arxml" gives the Name "a.arxml".
        /// </summary>
        private void SetTargetValues(ISynchronizer synchronizer)
        {
            FileSynchronizer fileSynchronizer = synchronizer as FileSynchronizer;
            string filePath = fileSynchronizer.TargetFileAccessor.FullName;
            this.Name = System.IO.Path.GetFileName(fileSynchronizer.TargetFile.Value);
            this.Path = filePath;
            this.DiffStatus = synchronizer.DiffStatus;
            this.SyncOperation = synchronizer.SyncOperation;
            this.FileType = fileSynchronizer.TargetFile.Type;

            // If the file is missing, Size and ModifiedDate keep their earlier values: 0 and the
            // default date on a first load.
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                // Convert.ToInt32 throws OverflowException for files longer than 2,147,483,647
                // bytes.
                this.Size = Convert.ToInt32(fileInfo.Length);
                this.ModifiedDate = fileInfo.LastWriteTime;
            }

            // Pushes the freshly loaded fields into the grid columns right away.
            SetColumnValues();
        }

        /// <summary>
        /// Loads the same target data as SetTargetValues, but for a source-side node in
        /// import/export mode, so the source row displays the target file.
        /// </summary>
        private void SetImportExportValues(ISynchronizer synchronizer)
        {
            FileSynchronizer fileSynchronizer = synchronizer as FileSynchronizer;
            string filePath = fileSynchronizer.TargetFileAccessor.FullName;
            this.Name = System.IO.Path.GetFileName(fileSynchronizer.TargetFile.Value);
            this.Path = filePath;
            this.DiffStatus = synchronizer.DiffStatus;
            this.SyncOperation = synchronizer.SyncOperation;
            this.FileType = fileSynchronizer.TargetFile.Type;

            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                this.Size = Convert.ToInt32(fileInfo.Length);
                this.ModifiedDate = fileInfo.LastWriteTime;
            }

            SetColumnValues();
        }

        /// <summary>
        /// Source counterpart of SetTargetValues: name, path, type and disk details come from
        /// SourceFile and SourceFileAccessor.
        /// </summary>
        private void SetSourceValues(ISynchronizer synchronizer)
        {
            FileSynchronizer fileSynchronizer = synchronizer as FileSynchronizer;
            string filePath = fileSynchronizer.SourceFileAccessor.FullName;
            this.Name = System.IO.Path.GetFileName(fileSynchronizer.SourceFile.Value);
            this.Path = filePath;
            this.DiffStatus = synchronizer.DiffStatus;
            this.SyncOperation = synchronizer.SyncOperation;
            this.FileType = fileSynchronizer.SourceFile.Type;

            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                // Same int conversion as on the target side, so it throws for files of 2 GiB or
                // more.
                this.Size = Convert.ToInt32(fileInfo.Length);
                this.ModifiedDate = fileInfo.LastWriteTime;
            }

            SetColumnValues();
        }

        #endregion

        #endregion

    }
}
