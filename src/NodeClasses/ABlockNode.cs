/*
 * Tree node for one a-block on the source or target side of the container manager tree list.
 * Initialize takes the name and diff status from the a-block synchronizer for the node's side, and
 * CreateChildNode appends and initializes a FileNode for a file synchronizer. The drawing and
 * context-menu handlers return early unless the event concerns this node. In import/export mode
 * the source side also shows target-only a-blocks, write protection is judged by the target side,
 * and the context menu is trimmed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses
{
    /// <summary>
    /// Implements a-block nodes: children of a container node, parents of file nodes.
    /// </summary>
    public class ABlockNode : TreeNodeBase
    {
        #region Public properties

        public override bool IsEmpty
        {
            // A node whose side has no a-block never gets a name and counts as empty, which
            // suppresses the lock overlay and the context menu.
            get { return String.IsNullOrEmpty(this.Name); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ABlockNode"/> class.
        /// </summary>
        /// <param name="id">ID of node.</param>
        /// <param name="owner">Owner of the node.</param>
        public ABlockNode(int id, TreeListNodes owner)
            : base(id, owner)
        {
            this.StateImageIndex = NodeImageIndices.ABlock_Black;
            // The menu's Tag points back to this node so contextMenu_BeforePopup can tell whether
            // a popup belongs to it.
            this.ContextMenu.Tag = this;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the node.
        /// </summary>
        /// <param name="synchronizer">Corresponding a-block synchronizer</param>
        public override void Initialize(ISynchronizer synchronizer)
        {
            this.Synchronizer = synchronizer;
            AblockSynchronizer ablockSynchronizer = synchronizer as AblockSynchronizer;

            Ablock ablock = null;
            if (this.Side == SourceTargetChooser.Source)
            {
                ablock = ablockSynchronizer.SourceAblock;
                // In import/export mode a source node falls back to the target a-block, so an
                // a-block that exists only in the target still shows its name on the source side.
                if (ablock == null && ((ContainerManagerTreeList)this.TreeList).ImportExportMode)
                {
                    ablock = ablockSynchronizer.TargetAblock;
                }
            }
            else if (this.Side == SourceTargetChooser.Target)
            {
                ablock = ablockSynchronizer.TargetAblock;
            }

            // Without an a-block the node keeps no name and its status and columns are left unset.
            if (ablock != null)
            {
                this.Name = ablock.ShortName.Value;
                this.DiffStatus = synchronizer.DiffStatus;
                this.SetColumnValues();
            }
        }

        public override TreeNodeBase CreateChildNode(ISynchronizer synchronizer, TreeNodeBase parentNode)
        {
            FileNode node = this.TreeList.AppendNode(null, parentNode, typeof(FileNode)) as FileNode;
            node.Initialize(synchronizer);
            return node;
        }

        public override void SetColumnValues()
        {
            this.SetValue("name", this.Name);

            // None shows as an empty cell rather than the enum name.
            if (this.SyncOperation == SyncOperationEnum.None)
            {
                this.SetValue("syncoperation", "");
            }
            else
            {
                this.SetValue("syncoperation", this.SyncOperation);
            }
        }

        /// <summary>
        /// Drawing of node images: the open a-block images for expanded nodes
        /// </summary>
        public override void TreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            if (e.Node != this)
            {
                return;
            }

            // Each diff status maps to a colour, with the open variant while expanded. Example:
            // ContainsChildChanges on an expanded node gives ABlock_Open_Red.
            bool open = this.Expanded;
            switch (this.DiffStatus)
            {
                case DiffStatusEnum.None:
                    e.StateImageIndex = NodeImageIndices.Empty_Node;
                    break;
                case DiffStatusEnum.Identical:
                    e.StateImageIndex = open ? NodeImageIndices.ABlock_Open_Grey : NodeImageIndices.ABlock_Grey;
                    break;
                // A source-only a-block is drawn blue on the source side and as an empty image on
                // the target side.
                case DiffStatusEnum.OnlyInSource:
                    if (this.Side == SourceTargetChooser.Source)
                    {
                        e.StateImageIndex = open ? NodeImageIndices.ABlock_Open_Blue : NodeImageIndices.ABlock_Blue;
                    }
                    else
                    {
                        e.StateImageIndex = NodeImageIndices.Empty_Node;
                    }

                    break;
                case DiffStatusEnum.OnlyInTarget:
                    // In import/export mode target-only a-blocks are drawn blue on the source side
                    // too, matching the fallback in Initialize.
                    if (this.Side == SourceTargetChooser.Target || ((ContainerManagerTreeList)this.TreeList).ImportExportMode)
                    {
                        e.StateImageIndex = open ? NodeImageIndices.ABlock_Open_Blue : NodeImageIndices.ABlock_Blue;
                    }
                    else
                    {
                        e.StateImageIndex = NodeImageIndices.Empty_Node;
                    }

                    break;
                case DiffStatusEnum.ContainsChildChanges:
                    e.StateImageIndex = open ? NodeImageIndices.ABlock_Open_Red : NodeImageIndices.ABlock_Red;
                    break;
                default:
                    e.StateImageIndex = open ? NodeImageIndices.ABlock_Open_Black : NodeImageIndices.ABlock_Black;
                    break;
            }

            SourceTargetChooser side = this.Side;
            // In import/export mode write protection is judged by the target side, whichever side
            // the node is on.
            if (((ContainerManagerTreeList)this.TreeList).ImportExportMode)
            {
                side = SourceTargetChooser.Target;
            }

            // A non-empty node on a read-only side gets a lock overlay. Setting StateImageIndex to
            // -1 stops the list from also drawing the plain image, and the composed bitmap is
            // disposed after drawing.
            if (!this.IsEmpty && ((side == SourceTargetChooser.Source && !this.Synchronizer.SourceIsWritable)
                || (side == SourceTargetChooser.Target && !this.Synchronizer.TargetIsWritable)))
            {
                ImageList imageList = this.TreeList.StateImageList as ImageList;
                Image image = ContainerManagerHelper.CreateOverlayBitmap(imageList.Images[e.StateImageIndex], Resources.locked_overlay);
                e.StateImageIndex = -1;
                e.Graphics.DrawImage(image, e.Bounds);
                image.Dispose();
            }
        }

        /// <summary>
        /// Context menu for a-block nodes
        /// </summary>
        public override void contextMenu_BeforePopup(object sender, EventArgs e)
        {
            TreeListMenu treeListMenu = sender as TreeListMenu;
            TreeNodeBase node = treeListMenu.Tag as TreeNodeBase;

            // Returns unless the popup was opened for this node.
            if (node != this)
            {
                return;
            }

            // Items are rebuilt on every popup, so an empty synchronizer or a nameless node gets
            // an empty menu.
            this.ContextMenu.Items.Clear();

            if (this.Synchronizer.IsEmpty || this.IsEmpty)
            {
                return;
            }

            // Writability here follows the node's own side, unlike the image code, which uses the
            // target side in import/export mode.
            bool catalogIsWritable = this.Side == SourceTargetChooser.Source ? this.Synchronizer.SourceIsWritable : this.Synchronizer.TargetIsWritable;

            DXMenuItem addFiles = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Add_Files));
            this.ContextMenu.Items.Add(addFiles);

            DXMenuItem rename = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Rename));
            this.ContextMenu.Items.Add(rename);

            DXMenuItem delete = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Delete));
            this.ContextMenu.Items.Add(delete);

            // On a read-only catalog the three commands stay visible but are disabled.
            if (catalogIsWritable == false)
            {
                addFiles.Enabled = false;
                rename.Enabled = false;
                delete.Enabled = false;
            }

            if ((this.TreeList as ContainerManagerTreeList) != null
                && (this.TreeList as ContainerManagerTreeList).ImportExportMode)
            {
                // In import/export mode the entries not needed there are removed after being
                // added.
                this.FilterOutUnrequiredContextEntries(this);
            }
        }

        #endregion
    }
}
