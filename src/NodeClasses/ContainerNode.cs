/*
 * Builds and shows tree-list nodes for containers, each bound to a catalog synchronizer that
 * supplies one side (source or target) of a comparison. Initialize chooses which catalog fills the
 * node, and the private Set*Values helpers copy its path, name, category, file size, write time
 * and diff state into fields before SetColumnValues pushes them into the grid columns. When the
 * node's state image is drawn, DiffStatus and Side pick the icon, and a deleted or locked overlay
 * is added from the file's presence on disk and the side's writability. Before the context menu
 * opens it is rebuilt, with entries enabled or disabled by file existence, writability on both
 * sides and import/export mode.
 */
namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses
{
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Columns;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using System.IO;

	/// <summary>
	/// Contains data for Container nodes
	/// </summary>
	public class ContainerNode : TreeNodeBase
	{
		#region Fields

		#region private

		private DateTime modifiedDate;
		/// <summary>
		/// File length in bytes, truncated to int when read from disk.
		/// </summary>
		private int size;
		private string path;
		private string containerType;

		#endregion

		#endregion
		#region Properties

		#region public

		/// <summary>
		/// A node counts as empty only when both Name and Path are null or empty; a node with only
		/// one of them set is not empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				if(string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Path))
					return true;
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

		public string ContainerType
		{
			get { return containerType; }
			set { containerType = value; }
		}

		#endregion
		#endregion

		#region Methods

		#region public

		/// <summary>
		/// The default state image is the black container icon; tagging the context menu with this
		/// node lets contextMenu_BeforePopup recognise which node the popup belongs to.
		/// </summary>
		public ContainerNode(int id, TreeListNodes owner)
			: base(id, owner)
		{
			this.StateImageIndex = NodeImageIndices.Container_Black;
			ContextMenu.Tag = this;
		}

		public override void Initialize(ISynchronizer synchronizer)
		{
			// The test is on the synchronizer already stored in the property, not on the argument;
			// when it passes, the node keeps the argument's CatalogSynchronizer instead of the
			// argument itself.
			if(this.Synchronizer is ContainerSynchronizer)
				this.Synchronizer = (synchronizer as ContainerSynchronizer).CatalogSynchronizer;
			else
				this.Synchronizer = synchronizer;

			CatalogSynchronizer catSynchronizer = this.Synchronizer as CatalogSynchronizer;

			// Source side: filled from the source catalog when it exists; otherwise, only in
			// import/export mode and with a target catalog present, the target catalog fills the
			// node. Target side is filled only when a target catalog exists, so in any other case
			// the fields stay unset.
			if(Side == SourceTargetChooser.Source)
			{
				if(catSynchronizer.SourceCatalog != null)
				{
					SetSourceValues(catSynchronizer);
				}
				else if((this.TreeList as ContainerManagerTreeList).ImportExportMode && (catSynchronizer.TargetCatalog != null))
				{
					SetImportExportModeValues(catSynchronizer);
				}
			}
			else if(Side == SourceTargetChooser.Target)
			{
				if((synchronizer as CatalogSynchronizer).TargetCatalog != null)
				{
					SetTargetValues(catSynchronizer);
				}
			}
		}

		public override TreeNodeBase CreateChildNode(ISynchronizer synchronizer, TreeNodeBase parent)
		{
			// The new ABlockNode is appended under the given parent, which need not be this node,
			// with no initial cell data; its values come from Initialize with the same
			// synchronizer.
			ABlockNode node = this.TreeList.AppendNode(null, parent, typeof(ABlockNode)) as ABlockNode;
			node.Initialize(synchronizer);
			return node;
		}

		public override void SetColumnValues()
		{
			this.SetValue("name", this.Name);
			this.SetValue("size", this.Size);
			this.SetValue("path", this.Path);
			// Underscores in the category become dots for display, e.g. "A_B" shows as "A.B"; a
			// null ContainerType throws here.
			this.SetValue("category", this.ContainerType.Replace("_", "."));
			// The sync operation column is written unless the tree is in import/export mode and
			// this node is a root; SyncOperationEnum.None shows as a blank cell rather than the
			// enum name.
			if(!(this.TreeList as ContainerManagerTreeList).ImportExportMode || ParentNode != null)
				if(SyncOperation == SyncOperationEnum.None)
					this.SetValue("syncoperation", "");
				else
					this.SetValue("syncoperation", SyncOperation);
			// The modified date is written in every mode, even when the file was never found and
			// the field still holds its default.
			this.SetValue("datemodified", modifiedDate);
		}

		/// <summary>
		/// Drawing of node images
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void TreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
		{
			// This handler only acts for its own node, so every other node's draw event is
			// ignored.
			if(e.Node != this) return;

			switch(DiffStatus)
			{
				case DiffStatusEnum.None:
					e.StateImageIndex = NodeImageIndices.Empty_Node;
					break;
				case DiffStatusEnum.SourceCation:
					e.StateImageIndex = NodeImageIndices.Container_Black;
					break;
				case DiffStatusEnum.BothSides:
					e.StateImageIndex = NodeImageIndices.Container_RedBlue;
					break;
				case DiffStatusEnum.NotOnTarget:
					if(Side == SourceTargetChooser.Source)
					{
						e.StateImageIndex = NodeImageIndices.Container_Blue;
					}
					else
						e.StateImageIndex = NodeImageIndices.Empty_Node;
					break;
				case DiffStatusEnum.NotOnSource:
					if(Side == SourceTargetChooser.Source)
					{
						if((this.TreeList as ContainerManagerTreeList).ImportExportMode)
							e.StateImageIndex = NodeImageIndices.Container_Blue;
						else
							e.StateImageIndex = NodeImageIndices.Empty_Node;
					}
					else
						e.StateImageIndex = NodeImageIndices.Container_Blue;
					break;
				case DiffStatusEnum.Different:
					e.StateImageIndex = NodeImageIndices.Container_Red;
					break;
				// Equal and ContainsChildChanges leave e.StateImageIndex as the event delivered
				// it.
				case DiffStatusEnum.Equal:
					break;
				case DiffStatusEnum.ContainsChildChanges:
					break;
			}

			SourceTargetChooser chooser = this.Side;
			// In import/export mode the file and writability checks below always use the target
			// side, whatever Side this node has.
			if((this.TreeList as ContainerManagerTreeList).ImportExportMode)
				chooser = SourceTargetChooser.Target;

			if(!IsEmpty)
				if(!File.Exists(ContainerManagerHelper.GetFullPath(Synchronizer, chooser)))
				{
					// Add Overlay to image for deleted containers
					ImageList imageList = (this.TreeList as ContainerManagerTreeList).StateImageList as ImageList;
					// The overlay is composed on the image chosen above, so the switch must run
					// first.
					Image deletedImage = ContainerManagerHelper.CreateOverlayBitmap(imageList.Images[e.StateImageIndex], Resources.deleted_overlay, 0);
					// Setting the index to -1 stops the tree list drawing its own state image, so
					// only the composed bitmap appears within e.Bounds.
					e.StateImageIndex = -1;

					e.Graphics.DrawImage(deletedImage, e.Bounds);
					// The composed bitmap is only used for this one draw call, so it is disposed
					// right after drawing.
					deletedImage.Dispose();
				}
				else
				{
					// && binds tighter than ||, so this reads as (Source and source not writable)
					// or (Target and target not writable).
					if(chooser == SourceTargetChooser.Source && !Synchronizer.SourceIsWritable || chooser == SourceTargetChooser.Target && !Synchronizer.TargetIsWritable)
					{
						// Add Overlay to image for ReadOnly containers
						ImageList imageList = (this.TreeList as ContainerManagerTreeList).StateImageList as ImageList;
						Image readonlyImage = ContainerManagerHelper.CreateOverlayBitmap(imageList.Images[e.StateImageIndex], Resources.locked_overlay, 0);
						e.StateImageIndex = -1;
						e.Graphics.DrawImage(readonlyImage, e.Bounds);
						readonlyImage.Dispose();
					}
				}
		}

		/// <summary>
		/// Context menu for container nodes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void contextMenu_BeforePopup(object sender, EventArgs e)
		{
			TreeListMenu treeListMenu = sender as TreeListMenu;
			TreeNodeBase node = treeListMenu.Tag as TreeNodeBase;

			CatalogSynchronizer catSynchronizer = this.Synchronizer as CatalogSynchronizer;

			// The menu's Tag was set to this node in the constructor, so a popup tagged with
			// another node is left untouched.
			if(node != this) return;
			// Always clear context menu items
			ContextMenu.Items.Clear();

			// Items are cleared before these early returns, so an empty synchronizer or an empty
			// node gets an empty menu.
			if(Synchronizer.IsEmpty)
				return;

			if(IsEmpty) return;

			string fileName = ContainerManagerHelper.GetFullPath(Synchronizer, this.Side);
			bool fileExist = false;
			// fileExist needs a non-blank path that exists on disk; it gates most of the entries
			// below.
			if(!string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName))
				fileExist = true;
			bool isWritableSide = false;
			bool isWritableOtherSide = false;
			if(this.Side == SourceTargetChooser.Source)
			{
				isWritableSide = catSynchronizer.SourceIsWritable;
				isWritableOtherSide = catSynchronizer.TargetIsWritable;
			}
			else if(this.Side == SourceTargetChooser.Target)
			{
				isWritableSide = catSynchronizer.TargetIsWritable;
				isWritableOtherSide = catSynchronizer.SourceIsWritable;
			}

			bool synchUpwards = false;
			// Moving, renaming, excluding and deleting need the parent ContainerSynchronizer to be
			// writable on this node's side; a missing ContainerSynchronizer counts as not
			// writable.
			if(this.Side == SourceTargetChooser.Source && catSynchronizer.ContainerSynchronizer != null && catSynchronizer.ContainerSynchronizer.SourceIsWritable == true)
				synchUpwards = true;
			else if(this.Side == SourceTargetChooser.Target && catSynchronizer.ContainerSynchronizer != null && catSynchronizer.ContainerSynchronizer.TargetIsWritable == true)
				synchUpwards = true;

			switch(this.Side)
			{
				case SourceTargetChooser.Source:
					// Synchronize, customized synchronize and copy entries appear only when the
					// target container set is not virtual or this catalog already has a target;
					// they are disabled if this side's file is missing or the target side is
					// read-only.
					if(ContainerManagerHelper.ContainerSetIsVirtual(this.Synchronizer.Parent.Parent as ContainerSetSynchronizer, SourceTargetChooser.Target) == false || (this.Synchronizer as CatalogSynchronizer).TargetCatalog != null)
					{
						// Add synchronize and copy context entries
						DevExpress.Utils.Menu.DXMenuItem menuSync = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Synchronize, this.Side));
						DevExpress.Utils.Menu.DXMenuItem menuCustomizedSync = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Customized_Synchronize, this.Side));
						DevExpress.Utils.Menu.DXMenuItem menuCopy = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Copy_to, this.Side));

						ContextMenu.Items.Add(menuSync);
						ContextMenu.Items.Add(menuCustomizedSync);
						ContextMenu.Items.Add(menuCopy);

						if(fileExist == false || isWritableOtherSide == false)
						{
							menuSync.Enabled = false;
							menuCustomizedSync.Enabled = false;
							menuCopy.Enabled = false;
						}
					}
					break;

				case SourceTargetChooser.Target:
					// Mirror of the source case: the other side here is the source, and the
					// entries are disabled if this side's file is missing or the source side is
					// read-only.
					if(ContainerManagerHelper.ContainerSetIsVirtual(this.Synchronizer.Parent.Parent as ContainerSetSynchronizer, SourceTargetChooser.Source) == false || (this.Synchronizer as CatalogSynchronizer).SourceCatalog != null)
					{
						// Add synchronize and copy context entries
						DevExpress.Utils.Menu.DXMenuItem menuSync = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Synchronize, this.Side));
						DevExpress.Utils.Menu.DXMenuItem menuCustomizedSync = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Customized_Synchronize, this.Side));
						DevExpress.Utils.Menu.DXMenuItem menuCopy = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Copy_to, this.Side));

						ContextMenu.Items.Add(menuSync);
						ContextMenu.Items.Add(menuCustomizedSync);
						ContextMenu.Items.Add(menuCopy);

						if(fileExist == false || isWritableOtherSide == false)
						{
							menuSync.Enabled = false;
							menuCustomizedSync.Enabled = false;
							menuCopy.Enabled = false;
						}
					}
					break;
			}

			// Add "Add Group" context entry
			DevExpress.Utils.Menu.DXMenuItem menuAddGroup = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Add_Group));
			menuAddGroup.BeginGroup = true;
			ContextMenu.Items.Add(menuAddGroup);

			// Add "Move File..." context entry
			DevExpress.Utils.Menu.DXMenuItem menuMove = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Move_File));
			ContextMenu.Items.Add(menuMove);

			// Add "Rename" context entry
			DevExpress.Utils.Menu.DXMenuItem menuRename = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Rename));
			ContextMenu.Items.Add(menuRename);

			// Add "Change Writeablity" context entry
			string captionChangeWriteablity = null;
			// In import/export mode the caption follows the target accessor's writability;
			// otherwise it follows this node's side, so the entry offers the opposite of the
			// current state, e.g. a writable side shows Make_ReadOnly.
			if(this.TreeList is ContainerManagerTreeList && (this.TreeList as ContainerManagerTreeList).ImportExportMode)
			{
				if(catSynchronizer.TargetCatalogFileAccessor.IsWritable == true)
					captionChangeWriteablity = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_ReadOnly);
				else
					captionChangeWriteablity = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_Writable);
			}
			else
			{
				if(isWritableSide == true)
					captionChangeWriteablity = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_ReadOnly);
				else
					captionChangeWriteablity = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_Writable);
			}

			DevExpress.Utils.Menu.DXMenuItem menuChangeWriteablity = new DevExpress.Utils.Menu.DXMenuItem(captionChangeWriteablity);
			ContextMenu.Items.Add(menuChangeWriteablity);

			// Add "Exclude from container set" context entry
			DevExpress.Utils.Menu.DXMenuItem menuRemoveContainer = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.ExcludeFromContainerSet));
			ContextMenu.Items.Add(menuRemoveContainer);

			// Add "DeleteFromDisk" context entry
			DevExpress.Utils.Menu.DXMenuItem menuDeleteFromDisk = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.DeleteFromDisk));
			ContextMenu.Items.Add(menuDeleteFromDisk);

			// Add "Explorer" context entry
            DevExpress.Utils.Menu.DXMenuItem menuExplorer = new DevExpress.Utils.Menu.DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Explorer));
			menuExplorer.BeginGroup = true;
			ContextMenu.Items.Add(menuExplorer);

			// The three checks below only disable and never re-enable, so each entry ends up
			// enabled only if it passes all of them. Example: file present, side writable,
			// synchUpwards false leaves Add Group, Change Writeablity and Explorer enabled, while
			// Move, Rename, Exclude and Delete are disabled.
			if(fileExist == false)
			{
				menuMove.Enabled = false;
				menuRename.Enabled = false;
                menuChangeWriteablity.Enabled = false;
				menuDeleteFromDisk.Enabled = false;
				menuExplorer.Enabled = false;
			}

			// Read-only side: modifying entries are disabled
			if(isWritableSide == false)
			{
				menuAddGroup.Enabled = false;
				menuMove.Enabled = false;
				menuRename.Enabled = false;
				menuRemoveContainer.Enabled = false;
				menuDeleteFromDisk.Enabled = false;
			}

			if(synchUpwards == false)
			{
				menuMove.Enabled = false;
				menuRename.Enabled = false;
				menuRemoveContainer.Enabled = false;
				menuDeleteFromDisk.Enabled = false;
			}

			// In ImportExportMode unrequired entries are filtered out
			if(this.TreeList is ContainerManagerTreeList && (this.TreeList as ContainerManagerTreeList).ImportExportMode)
			{
				// Filtering runs last, after every entry has been added and its enabled state
				// settled.
				this.FilterOutUnrequiredContextEntries(this);
			}
		}

		private void SetTargetValues(CatalogSynchronizer catSynchronizer)
		{
			string fullPath = catSynchronizer.TargetCatalogFileAccessor.FullName;
			// An empty accessor path falls back to the catalog's XML file, if that has a name.
			if(string.IsNullOrEmpty(fullPath) && !string.IsNullOrEmpty(catSynchronizer.TargetCatalogXmlDocument.XmlFile))
				fullPath = catSynchronizer.TargetCatalogXmlDocument.XmlFile;

			// The name comes from the accessor's ContainerName, but is only assigned when the
			// catalog has a ShortName; otherwise the previous Name is kept.
			if(catSynchronizer.TargetCatalog.ShortName != null)
				this.Name = catSynchronizer.TargetCatalogFileAccessor.ContainerName;

			this.Path = fullPath;

			this.ContainerType = catSynchronizer.TargetCatalog.Category.Value;

			// Size and date are refreshed only when the file exists, so a missing file keeps the
			// earlier values. Convert.ToInt32 throws OverflowException for a length above
			// int.MaxValue bytes.
			if(File.Exists(fullPath))
			{
				FileInfo fileInfo = new FileInfo(fullPath);
				this.Size = Convert.ToInt32(fileInfo.Length);
				this.ModifiedDate = fileInfo.LastWriteTime;
			}

			this.DiffStatus = catSynchronizer.DiffStatus;
			this.SyncOperation = catSynchronizer.SyncOperation;

			// Columns are written last, after every field has been set, so the grid shows the
			// values just copied.
			this.SetColumnValues();
		}

		private void SetSourceValues(CatalogSynchronizer catSynchronizer)
		{
			// Same steps as SetTargetValues, but reading the source catalog, accessor and XML
			// document.
			string fullPath = catSynchronizer.SourceCatalogFileAccessor.FullName;
			if(string.IsNullOrEmpty(fullPath) && !string.IsNullOrEmpty(catSynchronizer.SourceCatalogXmlDocument.XmlFile))
				fullPath = catSynchronizer.SourceCatalogXmlDocument.XmlFile;

			if(catSynchronizer.SourceCatalog.ShortName != null)
				this.Name = catSynchronizer.SourceCatalogFileAccessor.ContainerName;

			this.Path = fullPath;

			this.ContainerType = catSynchronizer.SourceCatalog.Category.Value;

			if(File.Exists(fullPath))
			{
				FileInfo fileInfo = new FileInfo(fullPath);
				this.Size = Convert.ToInt32(fileInfo.Length);
				this.ModifiedDate = fileInfo.LastWriteTime;
			}

			this.DiffStatus = catSynchronizer.DiffStatus;
			this.SyncOperation = catSynchronizer.SyncOperation;
			this.SetColumnValues();
		}

		private void SetImportExportModeValues(CatalogSynchronizer catSynchronizer)
		{
			// In export mode the source info has to be stored in the target fields!!!
			string fullPath = catSynchronizer.TargetCatalogFileAccessor.FullName;
			if(string.IsNullOrEmpty(fullPath) && !string.IsNullOrEmpty(catSynchronizer.TargetCatalogXmlDocument.XmlFile))
				fullPath = catSynchronizer.TargetCatalogXmlDocument.XmlFile;

			if(catSynchronizer.TargetCatalog.ShortName != null)
				this.Name = catSynchronizer.TargetCatalogFileAccessor.ContainerName;

			this.Path = fullPath;

			this.ContainerType = catSynchronizer.TargetCatalog.Category.Value;

			if(File.Exists(fullPath))
			{
				FileInfo fileInfo = new FileInfo(fullPath);
				this.Size = Convert.ToInt32(fileInfo.Length);
				this.ModifiedDate = fileInfo.LastWriteTime;
			}
			// Diff status and sync operation come from the synchronizer even when no file was
			// found, so the icon and sync column still reflect the comparison.
			this.DiffStatus = catSynchronizer.DiffStatus;
			this.SyncOperation = catSynchronizer.SyncOperation;
			this.SetColumnValues();
		}
		#endregion
		#endregion
	}

}
