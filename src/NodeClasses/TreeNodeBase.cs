/*
 * Abstract base for the nodes of a ContainerManagerTreeList, where each node wraps an
 * ISynchronizer and exposes its sync operation and diff state to the grid. The constructor gives
 * every node its own context menu and hooks the node's handlers onto the shared tree list events.
 * Because all nodes subscribe to the same events, each handler works out which node the event is
 * about, from e.Node or from the focused node. Menu items added to a node's menu are tagged with
 * that node and routed through ContextMenuClicked to node_ContextMenuClicked, which turns the
 * caption back into a command that changes the file's read-only flag or shows the workflow rule.
 * DetachTreeListEvents must run when a node leaves the tree list, or its handlers keep firing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses
{
    public abstract class TreeNodeBase : TreeListNode
    {
        #region Membervariables

        /// <summary>
        /// Source of SyncOperation and of the sync operations offered in the editor; while it is
        /// null, SyncOperation reads as None and ignores writes.
        /// </summary>
        private ISynchronizer synchronizer;
        private string name;
        private TreeNodeBase associatedNode;
        private DiffStatusEnum diffStatus;
        private TreeListMenu contextMenu;
        /// <summary>
        /// Captions that FilterOutUnrequiredContextEntries keeps; every other menu item is removed.
        /// </summary>
        private readonly List<string> contextMenuEntriesAllowed;

        #endregion

        #region Properties

        public ISynchronizer Synchronizer
        {
            get { return this.synchronizer; }
            set { this.synchronizer = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public TreeNodeBase AssociatedNode
        {
            get { return this.associatedNode; }
            set { this.associatedNode = value; }
        }

        public DiffStatusEnum DiffStatus
        {
            get { return this.diffStatus; }
            set { this.diffStatus = value; }
        }

        /// <summary>
        /// The setter silently ignores a value when there is no synchronizer or the value is not
        /// among its PossibleSyncOperations, so callers cannot force an operation the synchronizer
        /// does not offer.
        /// </summary>
        public SyncOperationEnum SyncOperation
        {
            get
            {
                if (null != this.synchronizer)
                {
                    return this.synchronizer.SyncOperation;
                }
                else
                {
                    return SyncOperationEnum.None;
                }
            }
            set
            {
                if ((null != this.synchronizer) && (this.synchronizer.PossibleSyncOperations.Contains(value)))
                {
                    this.synchronizer.SyncOperation = value;
                }
            }
        }

       

        public TreeListMenu ContextMenu
        {
            get { return this.contextMenu; }
            set { this.contextMenu = value; }
        }

        /// <summary>
        /// Throws InvalidCastException if the node sits in a tree list that is not a
        /// ContainerManagerTreeList.
        /// </summary>
        public SourceTargetChooser Side
        {
            get { return ((ContainerManagerTreeList)this.TreeList).TreeListPosition; }
        }

       #endregion

        #region constructor

        public TreeNodeBase(Int32 id, TreeListNodes owner)
            : base(id, owner)
        {
            // Relies on the base constructor having set TreeList; the event subscriptions below
            // also dereference it.
            this.contextMenu = new TreeListMenu(this.TreeList);

            // This item is added before CollectionChanged is hooked, so it gets no Tag and no
            // Click handler; its caption is not in the allowed list, so
            // FilterOutUnrequiredContextEntries removes it.
            contextMenu.Items.Add(new DXMenuItem("DummyItem"));
            // Items added from here on are tagged with this node and wired to contextMenu_Click,
            // so a click can be traced back to its node.
            contextMenu.Items.CollectionChanged +=
                new CollectionChangeEventHandler(contextMenuItems_CollectionChanged);
            contextMenu.BeforePopup += new EventHandler(this.contextMenu_BeforePopup);

            // The node listens to its own event, so a menu click raised through contextMenu_Click
            // reaches node_ContextMenuClicked.
            this.ContextMenuClicked += new EventHandler(this.node_ContextMenuClicked);
            // Each node adds its own handler to the shared tree list events, so with N nodes every
            // event runs N handlers; the guards in the handlers keep only the relevant one acting.
            this.TreeList.CustomDrawNodeImages += new CustomDrawNodeImagesEventHandler(TreeList_CustomDrawNodeImages);

            this.TreeList.CustomNodeCellEdit +=
                new GetCustomNodeCellEditEventHandler(node_CustomNodeCellEdit);

            this.TreeList.ShowingEditor +=
                new CancelEventHandler(node_ShowingEditor);

            // Captions come from the helper so they match the captions that GetContextMenuCommand
            // later maps back to commands.
            this.contextMenuEntriesAllowed =
                new List<string>(new string[]
                    {
                        ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_Writable),
                        ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_ReadOnly),
                        ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Show_Workflow_Rule)
                    });
        }

        #endregion

        #region abstract and virtual methods

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Hooked to this node's own menu BeforePopup in the constructor.
        /// </summary>
        public abstract void contextMenu_BeforePopup(object sender, EventArgs e);

        public abstract void TreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e);

        public abstract TreeNodeBase CreateChildNode(ISynchronizer synchronizer, TreeNodeBase parentNode);

        public abstract void SetColumnValues();

        public abstract void Initialize(ISynchronizer synchronizer);

        /// <summary>
        /// Detaches the node's handlers from the tree list events, once the node is removed from the tree list.
        /// </summary>
        public virtual void DetachTreeListEvents()
        {
            // Removing with a new delegate works because delegate equality compares target and
            // method, so this removes exactly this node's subscription.
            this.TreeList.CustomDrawNodeImages -= new CustomDrawNodeImagesEventHandler(TreeList_CustomDrawNodeImages);
            this.TreeList.CustomNodeCellEdit -= new GetCustomNodeCellEditEventHandler(node_CustomNodeCellEdit);
            this.TreeList.ShowingEditor -= new CancelEventHandler(node_ShowingEditor);
        }

        #endregion

        #region TreeList CustomNodeCellEdit

        public void node_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // Every node receives this event for every cell, so only the node the cell belongs to
            // supplies an editor.
            if (e.Node == this)
            {
                TreeNodeBase clickedNode = e.Node as TreeNodeBase;
                ContainerManagerTreeList treelist = this.TreeList as ContainerManagerTreeList;

                // The category choices depend on the file's extension for this node's side, taken
                // from the workflow manager.
                if (clickedNode is FileNode && e.Column.FieldName == "category")
                {
                    RepositoryItemComboBox fileTypesComboBox = new RepositoryItemComboBox();
                    // Selecting a category moves focus back to the tree list; the container combo
                    // box below shares this handler.
                    fileTypesComboBox.SelectedIndexChanged += new EventHandler(fileTypesComboBox_SelectedIndexChanged);
                    fileTypesComboBox.Name = "FileTypesComboBox";
                    fileTypesComboBox.TextEditStyle = TextEditStyles.HideTextEditor;
                    foreach (string filetype in WorkflowManager.GetValidFileCategories(ContainerManagerHelper.GetFileExtension(clickedNode.synchronizer, Side), ScopeEnum.File))
                    {
                        fileTypesComboBox.Items.Add(filetype);
                    }
                    e.RepositoryItem = fileTypesComboBox;
                }
                if (clickedNode is ContainerNode && e.Column.FieldName == "category")
                {
                    RepositoryItemComboBox containerTypesComboBox = new RepositoryItemComboBox();
                    containerTypesComboBox.Name = "ContainerTypesComboBox";
                    containerTypesComboBox.SelectedIndexChanged += new EventHandler(fileTypesComboBox_SelectedIndexChanged);
                    containerTypesComboBox.TextEditStyle = TextEditStyles.HideTextEditor;
                    foreach (string containertype in WorkflowManager.GetValidContainerCategories("", ScopeEnum.File))
                    {
                        containerTypesComboBox.Items.Add(containertype);
                    }
                    e.RepositoryItem = containerTypesComboBox;
                }


                // In import/export mode a root node (ParentNode null) gets no sync-operation combo
                // box.
                if (e.Column.FieldName == "syncoperation")
                {
                    if (!treelist.ImportExportMode || clickedNode.ParentNode != null)
                    {
                        RepositoryItemComboBox syncOperationComboBox = new RepositoryItemComboBox();
                        syncOperationComboBox.TextEditStyle = TextEditStyles.HideTextEditor;
                        syncOperationComboBox.Name = "SyncOpertaionComboBox";

                        // Throws if the node has no synchronizer; the listed choices are exactly
                        // the synchronizer's possible operations.
                        foreach (SyncOperationEnum operation in ((TreeNodeBase)e.Node).Synchronizer.PossibleSyncOperations)
                        {
                            // None is shown as an empty entry, every other operation by its enum
                            // name.
                            if (operation == SyncOperationEnum.None)
                            {
                                syncOperationComboBox.Items.Add("");
                            }
                            else
                            {
                                syncOperationComboBox.Items.Add(operation.ToString());
                            }
                        }
                        e.RepositoryItem = syncOperationComboBox;
                    }
                }
                else if ((e.Node as TreeNodeBase) is FileNode && e.Column.FieldName == "autosarversion")
                {
                    FileNode fileNode = (e.Node as TreeNodeBase) as FileNode;

                    if (fileNode.Path.EndsWith(".arxml"))
                    {
                        RepositoryItemComboBox autosarVersionCB = new RepositoryItemComboBox();

                        autosarVersionCB.Name = "AutosarVersion";
                        autosarVersionCB.TextEditStyle = TextEditStyles.HideTextEditor;
                        autosarVersionCB.Items.Add("Autosar 2.1");
                        autosarVersionCB.Items.Add("Autosar 3.0");

                        e.RepositoryItem = autosarVersionCB;
                    }
                    else
                    {
                        // A plain RepositoryItem replaces the column's default editor for files
                        // that are not .arxml.
                        e.RepositoryItem = new RepositoryItem();   
                    }
                }
                else if (!((e.Node as TreeNodeBase) is FileNode) && e.Column.FieldName == "autosarversion")
                {
                    // Nodes other than files get the plain item in the version column as well.
                    e.RepositoryItem = new RepositoryItem();
                }
            }
        }

        void fileTypesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            base.TreeList.Focus();
        }

        #endregion

        #region TreeList ShowingEditor

        /// <summary>
        /// Uses the focused node and column, not the event sender, so every subscribed node reaches
        /// the same decision; rules only ever set Cancel to true, so any one matching rule blocks
        /// editing.
        /// </summary>
        private void node_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListColumn col = this.TreeList.FocusedColumn;
            TreeNodeBase node = this.TreeList.FocusedNode as TreeNodeBase;

            if (node != null)
            {
                if (((ContainerManagerTreeList)this.TreeList).ImportExportMode == true)
                {
                    // In import/export mode a root node cannot be edited in any column; the
                    // file-category rule below is still checked, but it can only cancel as well.
                    if (node.ParentNode == null)
                    {
                        e.Cancel = true;
                    }

                    // A file's category is editable only while its operation is Conflicted,
                    // Replace or Add; with None, for example, editing is cancelled.
                    if (node is FileNode
                    && col.FieldName == "category"
                    && (node.SyncOperation != SyncOperationEnum.Conflicted
                    && node.SyncOperation != SyncOperationEnum.Replace
                    && node.SyncOperation != SyncOperationEnum.Add))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                   
                    // Side is the tree list's position, so these two rules block editing of nodes
                    // whose diff status is Single in the target list or SingleTarget in the source
                    // list.
                    if (this.Side == SourceTargetChooser.Target
                    && node.Synchronizer.DiffStatus == DiffStatusEnum.Single)
                    {
                        e.Cancel = true;
                    }
                    if (this.Side == SourceTargetChooser.Source
                    && node.Synchronizer.DiffStatus == DiffStatusEnum.SingleTarget)
                    {
                        e.Cancel = true;
                    }
                    if (node is ContainerSetNode && col.FieldName == "category")
                    {
                        e.Cancel = true;
                    }
                    if (node is ABlockNode && col.FieldName == "category")
                    {
                        e.Cancel = true;
                    }
                    // ABlockNodes named "MetaData" or "CodeFiles" cannot be renamed; a name value
                    // that is not a string reads as null and stays editable.
                    if (node is ABlockNode && col.FieldName == "name")
                    {
                        if (node.GetValue("name") as string == "MetaData"
                            ||
                            node.GetValue("name") as string == "CodeFiles")
                        {
                            e.Cancel = true;
                        }
                    }

                }
            }
        }

        #endregion

        #region ContextMenuEvents

        /// <summary>
        /// Keeps Tag and Click in step with the menu contents: added items get this node as Tag
        /// plus the click handler, and removed items lose the handler. Any element that is not a
        /// DXMenuItem throws on the cast.
        /// </summary>
        private void contextMenuItems_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    ((DXMenuItem)e.Element).Tag = this;
                    ((DXMenuItem)e.Element).Click += new EventHandler(contextMenu_Click);
                    break;
                case CollectionChangeAction.Remove:
                    ((DXMenuItem)e.Element).Click -= new EventHandler(contextMenu_Click);
                    break;
            }
        }

        /// <summary>
        /// Forwards the clicked menu item as sender, since node_ContextMenuClicked reads its Tag
        /// and Caption.
        /// </summary>
        public void contextMenu_Click(object sender, EventArgs e)
        {
            if (this.ContextMenuClicked != null)
            {
                this.ContextMenuClicked(sender, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Works on the given node's menu but uses this node's allowed list. Items are collected
        /// first and removed afterwards, because removing during the foreach would invalidate the
        /// enumerator; each removal also unhooks Click through contextMenuItems_CollectionChanged.
        /// </summary>
        public void FilterOutUnrequiredContextEntries(TreeNodeBase node)
        {
            List<DXMenuItem> removalList = new List<DXMenuItem>();
            if (null != node)
            {
                foreach (DXMenuItem item in node.ContextMenu.Items)
                {
                    if (AddToRemoveList(item.Caption))
                    {
                        removalList.Add(item);
                    }
                }
                for (int i = 0; i < removalList.Count; i++)
                {
                    node.ContextMenu.Items.Remove(removalList[i]);
                }
            }
        }
        /// <summary>
        /// Returns true unless the caption equals an allowed caption ignoring case, so an allowed
        /// caption written in other letter case is kept while "DummyItem" is removed. A null
        /// caption throws.
        /// </summary>
        private bool AddToRemoveList(string itemCaption)
        {
            bool removeItem = true;
            for (int j = 0; j < this.contextMenuEntriesAllowed.Count; j++)
            {
                if (this.contextMenuEntriesAllowed[j].ToLowerInvariant().CompareTo(itemCaption.ToLowerInvariant()) == 0)
                {
                    removeItem = false;
                    break;
                }
            }
            return removeItem;
        }


        public event EventHandler ContextMenuClicked;

        /// <summary>
        /// Senders other than a DXMenuItem are ignored; the item's Tag gives the node it was added
        /// to, and its caption gives the command.
        /// </summary>
        public void node_ContextMenuClicked(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                DXMenuItem menuItem = sender as DXMenuItem;
                TreeNodeBase clickedNode = menuItem.Tag as TreeNodeBase;

                SourceTargetChooser position = clickedNode.Side;
                ContextMenuCommands contextMenu = ContainerManagerHelper.GetContextMenuCommand(menuItem.Caption);
                RunContextMenuCommand(clickedNode, contextMenu, position);
            }
        }

        /// <summary>
        /// Commands other than these three are ignored.
        /// </summary>
        private void RunContextMenuCommand(TreeNodeBase clickedNode, ContextMenuCommands contextMenu,
           SourceTargetChooser position)
        {
            switch (contextMenu)
            {
                case ContextMenuCommands.Show_Workflow_Rule:
                    ContextMenuCommand_ShowWorkflowRule(clickedNode, position);
                    break;
                case ContextMenuCommands.Make_ReadOnly:
                    ContextMenuCommand_Make_ReadOnly(clickedNode, position);
                    break;
                case ContextMenuCommands.Make_Writable:
                    ContextMenuCommand_Make_Writable(clickedNode, position);
                    break;
            }
        }

        /// <summary>
        /// Acts only on file synchronizers. For the target side the tree is swapped and re-analyzed
        /// before Fill, then swapped and re-analyzed again to restore it, so Fill must read what it
        /// needs before the second swap. The dialog is owned by the first open form and is disposed
        /// after it closes.
        /// </summary>
        private void ContextMenuCommand_ShowWorkflowRule(TreeNodeBase clickedNode, SourceTargetChooser position)
        {
            if (null != clickedNode)
            {
                if (clickedNode.Synchronizer is FileSynchronizer)
                {
                    FileSynchronizer syncer = clickedNode.Synchronizer as FileSynchronizer;
                    using (ShowWorkflowRuleDialog dlg = new ShowWorkflowRuleDialog())
                    {
                        if (position == SourceTargetChooser.Target)
                        {
                            syncer.Root.DeepSwap();
                            syncer.Root.DeepAnalyze();
                        }
                        dlg.Fill(syncer);
                        if (position == SourceTargetChooser.Target)
                        {
                            syncer.Root.DeepSwap();
                            syncer.Root.DeepAnalyze();
                        }
                        dlg.ShowDialog(Application.OpenForms[0]);
                    }
                }
            }
        }

        /// <summary>
        /// In import/export mode the target file is always changed, whatever side was clicked.
        /// </summary>
        private void ContextMenuCommand_Make_Writable(TreeNodeBase clickedNode, SourceTargetChooser position)
        {
            if ((clickedNode.TreeList is ContainerManagerTreeList) && ((ContainerManagerTreeList)clickedNode.TreeList).ImportExportMode)
            {
                position = SourceTargetChooser.Target;
            }
            string path = ContainerManagerHelper.GetFullPath(clickedNode.Synchronizer, position);
            if (File.Exists(path))
            {
                // Clears only the ReadOnly bit and keeps the rest, e.g. ReadOnly|Archive becomes
                // Archive.
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
                // Only in import/export mode is the synchronizer re-analyzed; the tree list is
                // refreshed either way, even when the file does not exist.
                if ((this.TreeList is ContainerManagerTreeList) && ((ContainerManagerTreeList)this.TreeList).ImportExportMode)
                {
                    clickedNode.Synchronizer.Analyze();
                }
            }
            (this.TreeList).Refresh();
        }

        /// <summary>
        /// Mirror of the writable command: same target override in import/export mode, same
        /// re-analysis and refresh.
        /// </summary>
        private void ContextMenuCommand_Make_ReadOnly(TreeNodeBase clickedNode, SourceTargetChooser position)
        {
            if ((clickedNode.TreeList is ContainerManagerTreeList) && ((ContainerManagerTreeList)clickedNode.TreeList).ImportExportMode)
            {
                position = SourceTargetChooser.Target;
            }
            string path = ContainerManagerHelper.GetFullPath(clickedNode.Synchronizer, position);
            if (File.Exists(path))
            {
                // Adds the ReadOnly bit to the file's existing attributes, e.g. Archive becomes
                // Archive|ReadOnly.
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
                if ((this.TreeList is ContainerManagerTreeList) && ((ContainerManagerTreeList)this.TreeList).ImportExportMode)
                {
                    clickedNode.Synchronizer.Analyze();
                }
            }
            (this.TreeList).Refresh();
        }

        #endregion
    }
}
