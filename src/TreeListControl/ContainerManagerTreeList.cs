/*
 * A DevExpress TreeList subclass that displays synchronization nodes for one side, source or
 * target, and keeps their sync operations consistent when the user edits them. Initialize
 * registers the state images and subscribes the cell-change handler. Until it runs, edits in the
 * operation column change nothing else. CreateRootNode picks a node class from the synchronizer's
 * runtime type and appends it with that Type as the tag; the overridden CreateNode turns the tag
 * into the matching TreeNodeBase subclass. When the "syncoperation" cell changes, the handler
 * parses the new value, pushes it down the subtree and, for some operations, marks ancestors as
 * Update.
 */
using System.Linq;
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl
{
    /// <summary>
    /// Erbt von DevExpress.XtraTreeList.TreeList
    /// </summary>
    public class ContainerManagerTreeList : TreeList
    {

        #region Properties
        /// <summary>
        /// Interne Property <see cref="TreeListPosition"/>.
        /// </summary>
        private SourceTargetChooser treeListPosition;

        /// <summary>
        /// Gibt an, ob tree list auf der source- oder target-Seite liegt
        /// </summary>
        public SourceTargetChooser TreeListPosition
        {
            get
            {
                return this.treeListPosition;
            }

            set
            {
                this.treeListPosition = value;
            }
        }

        /// <summary>
        /// Interne Property <see cref="RootNode"/>.
        /// </summary>
        private TreeNodeBase rootNode;

        /// <summary>
        /// Gets or sets the RootNode.
        /// </summary>
        public TreeNodeBase RootNode
        {
            get
            {
                return this.rootNode;
            }

            set
            {
                this.rootNode = value;
            }
        }

        /// <summary>
        /// Interne Property <see cref="ImportExportMode"/>.
        /// </summary>
        private bool importExportMode;

        /// <summary>
        /// Determines whether to display operations as in the standard mode (Add, Remove, Upgrade, Downgrade) or to modify it to equivalent in export/import mode (Add, Remove, Update, None)
        /// </summary>
        public bool ImportExportMode
        {
            get
            {
                return this.importExportMode;
            }

            set
            {
                this.importExportMode = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Methode zum Initialisieren der Tree List
        /// </summary>
        public void Initialize()
        {
            // Each image is registered under a string key, so code that selects a state image by
            // name must use these exact keys.
            ImageList imageListStates = new ImageList();
            imageListStates.Images.Add("containerSet.png", Resources.containerSet);
            imageListStates.Images.Add("container_black.png", Resources.container_black);
            imageListStates.Images.Add("container_grey.png", Resources.container_grey);
            imageListStates.Images.Add("container_blue.png", Resources.container_blue);
            imageListStates.Images.Add("container_red.png", Resources.container_red);
            imageListStates.Images.Add("container_redblue.png", Resources.container_redblue);
            imageListStates.Images.Add("container_bluegrey.png", Resources.container_bluegrey);
            imageListStates.Images.Add("container_redgrey.png", Resources.container_redgrey);
            imageListStates.Images.Add("ABlock_black.png", Resources.ABlock_black);
            imageListStates.Images.Add("ABlock_grey.png", Resources.ABlock_grey);
            imageListStates.Images.Add("ABLock_blue.png", Resources.ABLock_blue);
            imageListStates.Images.Add("ABLock_red.png", Resources.ABLock_red);
            imageListStates.Images.Add("ABLock_redblue.png", Resources.ABLock_redblue);
            imageListStates.Images.Add("ABLock_bluegrey.png", Resources.ABLock_bluegrey);
            imageListStates.Images.Add("ABLock_redgrey.png", Resources.ABLock_redgrey);
            imageListStates.Images.Add("ABLock_open_black.png", Resources.ABLock_open_black);
            imageListStates.Images.Add("ABLock_open_grey.png", Resources.ABLock_open_grey);
            imageListStates.Images.Add("ABLock_open_blue.png", Resources.ABLock_open_blue);
            imageListStates.Images.Add("ABLock_open_red.png", Resources.ABLock_open_red);
            imageListStates.Images.Add("ABLock_open_redblue.png", Resources.ABLock_open_redblue);
            imageListStates.Images.Add("ABLock_open_bluegrey.png", Resources.ABLock_open_bluegrey);
            imageListStates.Images.Add("ABLock_open_redgrey.png", Resources.ABLock_open_redgrey);
            imageListStates.Images.Add("File_grey.png", Resources.File_grey);
            imageListStates.Images.Add("File_blue.png", Resources.File_blue);
            imageListStates.Images.Add("File_red.png", Resources.File_red);
            imageListStates.Images.Add("Empty_Node.png", Resources.emptyNode);
            this.StateImageList = imageListStates;
            // Each call to Initialize adds one more subscription, so the handler runs once for
            // every call made.
            this.CellValueChanged += treeList_CellValueChanged;
        }

        /// <summary>
        /// Builds the single top-level node for a synchronizer. If the synchronizer matches none of
        /// the four types, nothing is appended and RootNode is set to null.
        /// </summary>
        public TreeNodeBase CreateRootNode(ISynchronizer synchronizer)
        {
            TreeNodeBase rootNode = null;

            if (synchronizer is ContainerSetSynchronizer)
            {
                // Null data and a null parent make this a top-level node. The Type passed as the
                // tag reaches CreateNode, which returns a ContainerSetNode, so the as-cast yields
                // a usable node.
                rootNode = this.AppendNode(null, null, typeof (ContainerSetNode)) as ContainerSetNode;
                rootNode.Initialize(synchronizer);

            }
            if (synchronizer is CatalogSynchronizer)
            {
                rootNode = this.AppendNode(null, null, typeof(ContainerNode)) as ContainerNode;
                rootNode.Initialize(synchronizer);
            }
            if (synchronizer is AblockSynchronizer)
            {
                rootNode = this.AppendNode(null, null, typeof(ABlockNode)) as ABlockNode;
                rootNode.Initialize(synchronizer);
            }
            if (synchronizer is FileSynchronizer)
            {
                rootNode = this.AppendNode(null, null, typeof(FileNode)) as FileNode;
                rootNode.Initialize(synchronizer);
            }

            // RootNode is overwritten on every call, even when the result is null.
            this.RootNode = rootNode;
            return rootNode;
        }

        /// <summary>
        /// Removes all nodes and detaches their handlers from the tree list events.
        /// </summary>
        public new void ClearNodes()
        {
            // Handlers are detached first because once base.ClearNodes has run, the iterator can
            // no longer reach the nodes. Nodes that are not TreeNodeBase are skipped by the
            // null-conditional call. Being declared with new, this runs only when called through a
            // ContainerManagerTreeList reference.
            this.NodesIterator.DoOperation(node => (node as TreeNodeBase)?.DetachTreeListEvents());
            base.ClearNodes();
        }

        /// <summary>
        /// The tag is compared by reference against the four node Types. Any other tag, including
        /// null, falls through to the base node. That node is not a TreeNodeBase, so the casts in
        /// this class yield null for it.
        /// </summary>
        protected override TreeListNode CreateNode(int nodeId, TreeListNodes owner, object tag)
        {
            if (tag== typeof(ContainerNode))
            {
                ContainerNode conlistnode = new ContainerNode(nodeId, owner);
                return conlistnode;
            }

            if (tag == typeof(ABlockNode))
            {
                ABlockNode ablocklistnode = new ABlockNode(nodeId, owner);
                return ablocklistnode;
            }


            if (tag == typeof(FileNode))
            {
                FileNode filelistnode = new FileNode(nodeId, owner);
                return filelistnode;
            }

            if (tag == typeof(ContainerSetNode))
            {
                ContainerSetNode setListNode = new ContainerSetNode(nodeId, owner);
                return setListNode;
            }


            return base.CreateNode(nodeId, owner, tag);
        }

        /// <summary>
        /// Adds and configures a column in one call. Sorting is switched off for every column
        /// created here, whatever the other arguments are.
        /// </summary>
        public TreeListColumn CreateColumn(string Name, string Caption, string FieldName, int VisibleIndex, bool allowEdit, bool allowMove, bool Visible)
        {
            TreeListColumn col = this.Columns.Add();
            col.Name = Name;
            col.Caption = Caption;
            col.FieldName = FieldName;
            col.VisibleIndex = VisibleIndex;
            col.Visible = Visible;
            col.OptionsColumn.AllowEdit = allowEdit;
            col.OptionsColumn.AllowMove = allowMove;
            col.OptionsColumn.AllowSort = false;
            
            
            return col;
        }

        /// <summary>
        /// Looks a column up by its Name, the value given as Name to CreateColumn, not by its
        /// caption or field name.
        /// </summary>
        public TreeListColumn GetColumn(string Name)
        {
            return this.Columns.ColumnByName(Name);
        }

        /// <summary>
        /// Depth-first pass that pushes the parent's operation onto each child and then recurses,
        /// so grandchildren see the child's updated value. Example: a parent set to Remove with a
        /// child set to Add resets the child to None. The child then becomes Remove only if its
        /// synchronizer allows Remove; otherwise it stays None.
        /// </summary>
        private static void SetChildNodes(TreeNodeBase parentNode)
        {
            if (parentNode != null)
            {
                foreach (TreeNodeBase node in parentNode.Nodes)
                {
                    
                    // A Remove or Downgrade parent clears any child operation that is not itself
                    // Remove or Downgrade.
                    if (parentNode.SyncOperation == SyncOperationEnum.Remove || parentNode.SyncOperation == SyncOperationEnum.Downgrade)
                        {
                            if (node.SyncOperation != SyncOperationEnum.Remove && node.SyncOperation != SyncOperationEnum.Downgrade)
                            {
                                node.SyncOperation = SyncOperationEnum.None;
                            }
                        }

                    // The parent's operation is copied only where the child's synchronizer lists
                    // it as possible, so a child may keep its own value.
                    if (node.Synchronizer.PossibleSyncOperations.Contains(parentNode.SyncOperation))
                    {
                        node.SyncOperation = parentNode.SyncOperation;
                    }

                    SetChildNodes(node);
                    

                }
            }
        }

        /// <summary>
        /// Walks up from the given node and sets each ancestor to Update. It stops at the root or
        /// at the first ancestor that is already Update or Ignore. Example: child Add, parent None,
        /// grandparent None gives Update to both. If the parent is Ignore, the walk stops and the
        /// grandparent is left unchanged.
        /// </summary>
        private static void CheckSetParentNodes(TreeNodeBase childNode)
        {
            TreeNodeBase parentNode = childNode.ParentNode as TreeNodeBase;

            if (parentNode != null)
            {
                if (parentNode.SyncOperation != SyncOperationEnum.Update && parentNode.SyncOperation != SyncOperationEnum.Ignore)
                {
                    parentNode.SyncOperation = SyncOperationEnum.Update;
                    CheckSetParentNodes(parentNode);
                }
            }
        }

        /// <summary>
        /// Reacts only to edits of nodes that are TreeNodeBase. Edits in any other column are
        /// ignored.
        /// </summary>
        void treeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            TreeNodeBase node = e.Node as TreeNodeBase;

            if (node == null)
            {
                return;
            }

            // The field name is compared exactly, so a column created with a differently cased
            // FieldName will not trigger propagation.
            if (e.Column.FieldName == "syncoperation")
                {
                    string value = Convert.ToString(e.Value);
                    // A cleared cell or a null value counts as None instead of failing to parse.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        value = "None";
                    }

                    // Enum.Parse is case-sensitive here and throws for text that names no
                    // SyncOperationEnum member.
                    node.SyncOperation = (SyncOperationEnum)Enum.Parse(typeof(SyncOperationEnum), value);

                    // Descendants are updated before ancestors. Ancestor marking depends only on
                    // this node's own value, so the subtree pass cannot change it.
                    SetChildNodes(node);

                    // Only Update, Add and Ignore mark the ancestors. Remove, Downgrade and None
                    // leave the ancestors' operations as they were.
                    if (node.SyncOperation == SyncOperationEnum.Update || node.SyncOperation == SyncOperationEnum.Add
                        || node.SyncOperation == SyncOperationEnum.Ignore)
                    {
                        CheckSetParentNodes(node);
                    }
                
                }
            

            
        }

        #endregion
    }
}
