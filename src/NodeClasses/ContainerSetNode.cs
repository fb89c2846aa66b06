namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using System.Drawing;

	using DevExpress.XtraTreeList;
	using DevExpress.XtraTreeList.Nodes;
	using DevExpress.XtraTreeList.Menu;
	using DevExpress.Utils.Menu;

	using torneTec.SystemDesk.ContainerManager.ContainerApi;
	using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;
	using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
	using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
    using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;

	/// <summary>
	/// ContainerSetNode class inherited from TreeNodeBase class.
	/// </summary>
	public class ContainerSetNode : TreeNodeBase
	{
		/// <summary>
        /// size Field
        /// </summary>
		private int size;

		/// <summary>
        /// path Field
        /// </summary>
		private string path;

		/// <summary>
		/// modifiedDate Field
		/// </summary>
		private DateTime modifiedDate;

		/// <summary>
		/// IsEmpty Property define
		/// </summary>
		public override bool IsEmpty
		{
			// Only the Name is checked here. Path may still be null for a node whose file was not
			// found.
			get
			{
				if (string.IsNullOrEmpty(this.Name))	{ return true; }
				return false;
			}
		}

		/// <summary>
		/// Size Property define
		/// </summary>
		public int Size
		{
			// Size, Path and ModifiedDate have no setters. They are filled only by Initialize, and
			// only when the file exists.
			get { return this.size; }
		}

		/// <summary> 
		/// Path Property define
		/// </summary>
		public string Path
		{
			get { return this.path; }
		}

		/// <summary> 
		/// ModifiedDate Property define
		/// </summary>
		public DateTime ModifiedDate
		{
			get { return this.modifiedDate; }
		}


		/// <summary>
		/// Constructor of ContainerSetNode class.
		/// Init class by set container set node image index
		/// and set the node as tag of its context menu.
		/// </summary>
		/// <param name="id">int: id of node</param>
		/// <param name="owner">TreeListNodes: owner treelist nodes</param>
		public ContainerSetNode(int id, TreeListNodes owner)
			: base(id, owner)
		{
			// The Tag lets contextMenu_BeforePopup recognise popups that belong to this node.
			this.StateImageIndex = NodeImageIndices.ContainerSetStandard;
            this.ContextMenu.Tag = this;
		}


		/// <summary>
		/// Initializes the node with container set synchronizer.
		/// </summary>
		/// <param name="synchronizer">ISynchronizer: synchronizer</param>
		public override void Initialize(ISynchronizer synchronizer)
		{
			this.Synchronizer = synchronizer;
			ContainerSetSynchronizer sync = synchronizer as ContainerSetSynchronizer;

			switch (this.Side)
			{
				case SourceTargetChooser.Source:
					// All four parts must be present before the node takes any values. Otherwise
					// Name, DiffStatus and SyncOperation stay unchanged, but the columns are still
					// rewritten below.
					if (sync.SourceContainerSet != null && sync.SourceContainerSetXmlDocument != null && sync.SourceContainerSetFileAccessor != null && !string.IsNullOrEmpty(sync.SourceContainerSetXmlDocument.XmlFile))
					{
						// The displayed name is the XML file name without directory or extension,
						// e.g. "Plant.xml" is shown as "Plant".
						this.Name = System.IO.Path.GetFileNameWithoutExtension(sync.SourceContainerSetXmlDocument.XmlFile);
						if (File.Exists(sync.SourceContainerSetFileAccessor.FullName))
						{
							FileInfo containerSetFile = new FileInfo(sync.SourceContainerSetFileAccessor.FullName);
							this.modifiedDate = containerSetFile.LastWriteTime;
							// Convert.ToInt32 throws OverflowException for a file longer than
							// 2,147,483,647 bytes.
							this.size = Convert.ToInt32(containerSetFile.Length);
							this.path = containerSetFile.FullName;
						}
						this.DiffStatus = sync.DiffStatus;
						this.SyncOperation = sync.SyncOperation;
					}
					break;
				case SourceTargetChooser.Target:
                    if (sync.TargetContainerSet != null && sync.TargetContainerSetXmlDocument != null && sync.TargetContainerSetFileAccessor != null && !string.IsNullOrEmpty(sync.TargetContainerSetXmlDocument.XmlFile))
					{
						this.Name = System.IO.Path.GetFileNameWithoutExtension(sync.TargetContainerSetXmlDocument.XmlFile);
						if (File.Exists(sync.TargetContainerSetFileAccessor.FullName))
						{
							FileInfo containerSetFile = new FileInfo(sync.TargetContainerSetFileAccessor.FullName);
							this.modifiedDate = containerSetFile.LastWriteTime;
							this.size = Convert.ToInt32(containerSetFile.Length);
							this.path = containerSetFile.FullName;
						}
						this.DiffStatus = sync.DiffStatus;
						this.SyncOperation = sync.SyncOperation;
					}
					break;
			}

			this.SetColumnValues();
		}


		/// <summary>
		/// Creates the child node from container set node.
		/// </summary>
		/// <param name="synchronizer">ISynchronizer: synchronizer</param>
		/// <param name="parent">TreeNodeBase: tree node base</param>
		/// <returns>TreeNodeBase: created tree list node</returns>
		public override TreeNodeBase CreateChildNode(ISynchronizer synchronizer, TreeNodeBase parent)
		{
			ContainerNode node = this.TreeList.AppendNode(null, parent, typeof(ContainerNode)) as ContainerNode;
			// Children are ContainerNode instances. If AppendNode returns another type, null is
			// returned without initializing anything.
			if (node != null)	{ node.Initialize(synchronizer); }
			return node;
		}


		/// <summary>
		/// Sets the column values.
		/// </summary>
		public override void SetColumnValues()
		{
			this.SetValue("name", this.Name);
			// Size and date are written only for a non-empty node, so an empty row does not show 0
			// or DateTime.MinValue.
			if (!this.IsEmpty)
			{
				this.SetValue("size", this.Size);
				this.SetValue("datemodified", this.modifiedDate);
			}
			this.SetValue("path", this.Path);
			// This is a direct cast, so a tree list of another type throws InvalidCastException
			// here. A root node in import/export mode leaves the sync operation column untouched.
			if (!((ContainerManagerTreeList)(this.TreeList)).ImportExportMode || this.ParentNode != null)
			{
				if (this.SyncOperation == SyncOperationEnum.None)
				{
					this.SetValue("syncoperation", "");
				}
				else
				{
					this.SetValue("syncoperation", this.SyncOperation);
				}
			}
		}


		/// <summary>
		/// Method: contextMenu_BeforePopup()
		/// Parameter: object sender
		/// Parameter: EventArgs e
		/// Return: void
		/// set the ContextMenu item IsVisible.
		/// </summary>
		/// <param name="sender">TreeListMenu</param>
		/// <param name="e"></param>
		public override void contextMenu_BeforePopup(object sender, EventArgs e)
		{
            TreeListMenu menu = sender as TreeListMenu;
            TreeNodeBase node = menu.Tag as TreeNodeBase;
            ContainerSetSynchronizer sync = this.Synchronizer as ContainerSetSynchronizer;

            if (node != this)
				return;

            this.ContextMenu.Items.Clear();
            // An empty node or synchronizer gets a menu with only the Open entry, so the user can
            // load a set.
            if (this.Synchronizer.IsEmpty || this.IsEmpty)
            {
                DXMenuItem item = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Open_ContainerSet));
                this.ContextMenu.Items.Add(item);
                return;
            }

            // Despite their names, these flags mean "this node's side" and "the opposite side".
            // The target-side case swaps them.
            bool sourceIsWritable = false;
            bool targetIsWritable = false;
            switch (this.Side)
            {
                case SourceTargetChooser.Source:
                    sourceIsWritable = sync.SourceIsWritable;
                    targetIsWritable = sync.TargetIsWritable;
                    break;
                case SourceTargetChooser.Target:
                    sourceIsWritable = sync.TargetIsWritable;
                    targetIsWritable = sync.SourceIsWritable;
                    break;
            }

            switch (this.Side)
            {
                case SourceTargetChooser.Source:
                    // Sync entries appear only when the opposite set exists and is not virtual.
                    // They are disabled when the opposite side is read-only.
                    if (sync.TargetContainerSet != null && !ContainerManagerHelper.ContainerSetIsVirtual((ContainerSetSynchronizer)this.Synchronizer, SourceTargetChooser.Target))
                    {
                        DXMenuItem item = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Synchronize, this.Side));
                        DXMenuItem customizedSyncItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Customized_Synchronize, this.Side));
                        ContextMenu.Items.Add(item);
                        ContextMenu.Items.Add(customizedSyncItem);
                        if (!targetIsWritable)
                        {
                            item.Enabled = false;
                            customizedSyncItem.Enabled = false;
                        }
                    }
                    break;
                case SourceTargetChooser.Target:
                    if (sync.SourceContainerSet != null && !ContainerManagerHelper.ContainerSetIsVirtual((ContainerSetSynchronizer)this.Synchronizer, SourceTargetChooser.Source))
                    {
                        DXMenuItem item = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Synchronize, this.Side));
                        DXMenuItem customizedSyncItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Customized_Synchronize, this.Side));
                        ContextMenu.Items.Add(item);
                        ContextMenu.Items.Add(customizedSyncItem);
                        if (!targetIsWritable)
                        {
                            item.Enabled = false;
                            customizedSyncItem.Enabled = false;
                        }
                    }
                    break;
            }

            DXMenuItem addContainerItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Add_Container));
            addContainerItem.BeginGroup = true;
            ContextMenu.Items.Add(addContainerItem);

            DXMenuItem addFromFileItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Add_Container_from_File));
            ContextMenu.Items.Add(addFromFileItem);

            DXMenuItem renameItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Rename));
            ContextMenu.Items.Add(renameItem);

            string makeItem;
            if (sourceIsWritable)
            {
                makeItem = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_ReadOnly);
            }
            else
            {
                makeItem = ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Make_Writable);
            }
            DXMenuItem roItem = new DXMenuItem(makeItem);
            ContextMenu.Items.Add(roItem);

            DXMenuItem openContainerSetItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Open_ContainerSet));
            openContainerSetItem.BeginGroup = true;
            ContextMenu.Items.Add(openContainerSetItem);

            DXMenuItem changeOwnerItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Change_Owner));
            ContextMenu.Items.Add(changeOwnerItem);

            DXMenuItem exploreItem = new DXMenuItem(ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Explorer));
            exploreItem.BeginGroup = true;
            ContextMenu.Items.Add(exploreItem);

            // On a read-only side, Explorer is disabled together with the editing entries. Open,
            // Make Writable/ReadOnly and the sync entries are not affected here.
            if (!sourceIsWritable)
            {
                addContainerItem.Enabled = false;
                addFromFileItem.Enabled = false;
                renameItem.Enabled = false;
                changeOwnerItem.Enabled = false;
                exploreItem.Enabled = false;
            }


            // Filtering runs after all entries and enabled states are set.
            if (this.TreeList is ContainerManagerTreeList && (this.TreeList as ContainerManagerTreeList).ImportExportMode)
            {
                FilterOutUnrequiredContextEntries(this);
            }

		}




		/// <summary>
		/// Method: TreeList_CustomDrawNodeImages()
		///	Parameter: object sender
		/// Parameter: CustomDrawNodeImagesEventArgs e
		/// Return: void
		/// Handles the TreeList CustomDrawNodeImages event.
		/// </summary>
		/// <param name="sender">TreeList</param>
		/// <param name="e">CustomDrawNodeImagesEventArgs</param>
		public override void TreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
		{
			if (e.Node != this)
				return;

			SourceTargetChooser side = this.Side;
			// In import/export mode the lock check always uses the target side.
			if (((ContainerManagerTreeList)(this.TreeList)).ImportExportMode)
			{
				side = SourceTargetChooser.Target;
			}

			if (!this.IsEmpty)
			{
				if ((side == SourceTargetChooser.Source && !this.Synchronizer.SourceIsWritable) ||
					(side == SourceTargetChooser.Target && !this.Synchronizer.TargetIsWritable))
				{
					ImageList images = ((ContainerManagerTreeList)(this.TreeList)).StateImageList as ImageList;
					// The overlay is built from the image the constructor (or a previous draw)
					// set. An index of -1 then stops the default image from being drawn, and the
					// bitmap is disposed after each paint.
					Image image = ContainerManagerHelper.CreateOverlayBitmap(images.Images[e.StateImageIndex], Resources.locked_overlay, 0);
					e.StateImageIndex = -1;
					e.Graphics.DrawImage(image, e.Bounds);
					image.Dispose();
				}
			}
		}

	}
}
