/*
 * Shows a modal dialog in which the user picks a catalog file (.ctlg) and, depending on the flags,
 * a container set file (.cts) from a checkbox tree built from a history list. The caller sets the
 * public properties, calls Initialize and then shows the form. Initialize moves the preselected
 * file to the front of AvailableFiles, adds associated files, builds the tree through FillTree and
 * AddFileToTree, finds the checked nodes and calls RefreshDialog to mirror them into the two combo
 * boxes. Checking a node first clears every check in BeforeCheckNode, then AfterCheckNode routes
 * by extension so one catalog and its parent container set stay checked. The combo buttons open or
 * create files, make them the selection and rerun Initialize; OK and Cancel copy node paths, or
 * nulls, back into SelectedCatalogFile and SelectedContainerSetFile.
 */
#region Using directives

using System;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ChangeOwnerDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Microsoft.Win32;
using System.Drawing;
using System.Collections.Generic;

#endregion

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog
{
  #region Types

  /// <summary>
  /// Summary description for SelectCatalog.
  /// </summary>
  public class SelectCatalog : System.Windows.Forms.Form
  {
    #region Member fields

    /// <summary>
    /// Category supplied by the caller. It is read only when a container set is picked while no
    /// container set was preselected, to derive the target catalog name.
    /// </summary>
    private string containerCategory;
    private ContainerManagerTreeList selectCatalogTreeList;
    /// <summary>
    /// The checked catalog node, or null. CatalogNodeChecked and ContainerSetNodeChecked keep it in
    /// step with the tree checks, and RefreshDialog and the OK handler read it.
    /// </summary>
    private TreeListNode selectedCatalogNode; 
    /// <summary>
    /// The checked container set node, or null. When a catalog is checked this is the catalog's
    /// parent node, which is null for a catalog at the root.
    /// </summary>
    private TreeListNode selectedContainerSetNode;    

    private bool _allowContainerSetSelection;
    private bool _allowNewCatalog;
    /// <summary>
    /// Initialize sets this when a catalog was preselected. While container set selection is off,
    /// CatalogNodeChecked then rejects catalogs with a different file name.
    /// </summary>
    private bool _useFixedCatalogName;
    private string _selectedCatalogFile;
    private string _selectedContainerSetFile;
    private string _otherContainerSetFile;
    /// <summary>
    /// History list that drives the tree. Initialize reorders and extends it and both combo
    /// handlers add to it; nothing here clears it, so it keeps growing while the dialog lives.
    /// </summary>
    private readonly IList<string> _availableFiles = new List<string>();
    /// <summary>
    /// When true, OK is enabled if either combo box has text. Otherwise the catalog combo box alone
    /// decides.
    /// </summary>
    private bool _openedFromExe;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Label lblFile;
    private ComboBoxEdit comboBoxEditCatalog;
    private System.Windows.Forms.GroupBox groupBoxTreeView;
    private System.Windows.Forms.Label labelContainerSet;
    private ComboBoxEdit comboBoxEditContainerSet;

    #endregion

    #region Properties

    /// <summary>
    /// Reports true only when both combo boxes are disabled.
    /// </summary>
    public bool HistoryMode
    {
      get
      {
        return !this.comboBoxEditCatalog.Enabled && !this.comboBoxEditContainerSet.Enabled;
      }
      // Disables both combos and hides all their buttons in history mode. The back color stays
      // white whatever the enabled state. Turning it off shows every button again, including
      // button 0, until RefreshDialog reapplies AllowNewCatalog.
      set
      {
        this.comboBoxEditCatalog.Enabled = !value;
        this.comboBoxEditContainerSet.Enabled = !value;
        this.comboBoxEditCatalog.BackColor = Color.White;
        this.comboBoxEditContainerSet.BackColor = Color.White;

        for (int index = 0; index < this.comboBoxEditCatalog.Properties.Buttons.Count; index++)
        {
          this.comboBoxEditCatalog.Properties.Buttons[index].Visible = !value;
        }

        for (int index = 0; index < this.comboBoxEditContainerSet.Properties.Buttons.Count; index++)
        {
          this.comboBoxEditContainerSet.Properties.Buttons[index].Visible = !value;
        }
      }
    }

    public bool AllowContainerSetSelection
    {
      get { return _allowContainerSetSelection; }
      set { _allowContainerSetSelection = value; }
    }

    /// <summary>
    /// Button 0 of each combo is the "SaveFileDialog" (create) button added in InitializeComponent.
    /// This setter toggles only that button, and RefreshDialog applies the same rule again on each
    /// refresh.
    /// </summary>
    public bool AllowNewCatalog
    {
      get { return _allowNewCatalog; }
      set
      {
        _allowNewCatalog = value;
        if (_allowNewCatalog)
        {
          this.comboBoxEditCatalog.Properties.Buttons[0].Visible = true;
          this.comboBoxEditContainerSet.Properties.Buttons[0].Visible = true;
        }
        else
        {
          this.comboBoxEditCatalog.Properties.Buttons[0].Visible = false;
          this.comboBoxEditContainerSet.Properties.Buttons[0].Visible = false;
        }
      }
    }

    public bool UseFixedCatalogName
    {
      get { return _useFixedCatalogName; }
      set { _useFixedCatalogName = value; }
    }

    public string SelectedCatalogFile
    {
      get { return _selectedCatalogFile; }
      set { _selectedCatalogFile = value; }
    }

    public string SelectedContainerSetFile
    {
      get { return _selectedContainerSetFile; }
      set { _selectedContainerSetFile = value; }
    }

    public string OtherContainerSetFile
    {
      get { return _otherContainerSetFile; }
      set { _otherContainerSetFile = value; }
    }

    /// <summary>
    /// Read-only reference. Callers fill the list itself before calling Initialize.
    /// </summary>
    public IList<string> AvailableFiles
    {
      get { return _availableFiles; }
    }

    public bool OpenedFromExe
    {
      get { return _openedFromExe; }
      set { _openedFromExe = value; }
    }

    public string ContainerCategory
    {
      get { return containerCategory; }
      set { containerCategory = value; }
    }

    #endregion

    #region Construction and destruction

    /// <summary>
    /// Sets up the form, the tree columns and the event wiring. The dialog is not usable until
    /// Initialize has run.
    /// </summary>
    public SelectCatalog()
    {
      InitializeComponent();

      MaximizeBox = false;
      MinimizeBox = false;
      this.CancelButton = btnCancel;
      this.AcceptButton = btnOK;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Icon = Icon.FromHandle(Resources.ContainerManager_small.GetHicon());


      // With the text editor disabled, the combo text changes only through the buttons or
      // RefreshDialog.
      comboBoxEditCatalog.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      comboBoxEditContainerSet.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

      // Image order matters: index 0 (container set) and index 1 (catalog) are the StateImageIndex
      // values used by AddContainerSet and AddCatalog.
      ImageList imageList = new ImageList();
      imageList.Images.Add("containerSet.png", Resources.containerSet);
      imageList.Images.Add("container_grey.png", Resources.container_grey);
      selectCatalogTreeList.StateImageList = imageList;

      // The field names "name" and "path" are the keys for every SetValue/GetValue call.
      // GetPathValue and the extension checks depend on "path".
      TreeListColumn nameColumn = selectCatalogTreeList.Columns.Add();
      nameColumn.Caption = "Name";
      nameColumn.Name = "name";
      nameColumn.FieldName = "name";
      nameColumn.Visible = true;
      nameColumn.VisibleIndex = 1;
      nameColumn.OptionsColumn.AllowEdit = false;
      nameColumn.OptionsColumn.ReadOnly = true;

      TreeListColumn pathColumn = selectCatalogTreeList.Columns.Add();
      pathColumn.Caption = "Path";
      pathColumn.Name = "path";
      pathColumn.FieldName = "path";
      pathColumn.Visible = true;
      pathColumn.VisibleIndex = 2;
      pathColumn.OptionsColumn.AllowEdit = false;
      pathColumn.OptionsColumn.ReadOnly = true;

      // Checkboxes are the selection mechanism. With multi-select off, the check handlers are what
      // keep the selection single.
      selectCatalogTreeList.OptionsView.ShowButtons = true;
      selectCatalogTreeList.OptionsView.ShowCheckBoxes = true;
      selectCatalogTreeList.OptionsSelection.MultiSelect = false;
      selectCatalogTreeList.OptionsView.ShowHorzLines = false;
      selectCatalogTreeList.OptionsView.ShowVertLines = false;

      // The BeforeCheckNode handler runs before the user's check takes effect and clears all
      // checks. AfterCheckNode then re-establishes the catalog/container set pair.
      this.selectCatalogTreeList.BeforeCheckNode += new CheckNodeEventHandler(this.selectCatalogTreeList_BeforeCheckNode);
      this.selectCatalogTreeList.AfterCheckNode += new NodeEventHandler(this.selectCatalogTreeList_AfterCheckNode);
      this.selectCatalogTreeList.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(this.selectCatalogTreeList_CustomDrawNodeCell);

      // OK is wired here. Cancel and Help are wired in InitializeComponent.
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      this.comboBoxEditCatalog.ButtonClick += new ButtonPressedEventHandler(this.comboBoxEditCatalog_ButtonClick);
      this.comboBoxEditContainerSet.ButtonClick += new ButtonPressedEventHandler(this.comboBoxEditContainerSet_ButtonClick);

      nameColumn.BestFit();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Operations

    /// <summary>
    /// Example: with OpenedFromExe true, an empty catalog text and a container set text "a.cts", OK
    /// is enabled. With OpenedFromExe false the same state disables it.
    /// </summary>
    private void SyncOkButtonState()
    {
        if (OpenedFromExe)
        {
            if (string.IsNullOrWhiteSpace(this.comboBoxEditCatalog.Text) && string.IsNullOrWhiteSpace(this.comboBoxEditContainerSet.Text))
            {
                this.btnOK.Enabled = false;
            }
            else
            {
                this.btnOK.Enabled = true;
            }
        }
        else
        {
            if (string.IsNullOrWhiteSpace(this.comboBoxEditCatalog.Text))
            {
                this.btnOK.Enabled = false;
            }
            else
            {
                this.btnOK.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Must run after the properties are set and before the form is shown; the combo handlers call
    /// it again after a file pick. Example: AvailableFiles [x.ctlg, s.cts] with
    /// SelectedContainerSetFile s.cts becomes [s.cts, x.ctlg]. A preselected container set takes
    /// precedence over a preselected catalog for the front slot.
    /// </summary>
    public void Initialize()
    {
      if (!string.IsNullOrEmpty(this.SelectedCatalogFile))
      {
        UseFixedCatalogName = true;
      }
      else
      {
        UseFixedCatalogName = false;
      }

      // The tree is rebuilt from scratch each time. The selected-node fields are restored
      // afterwards from the check marks.
      this.selectCatalogTreeList.ClearNodes();
      
      if (!string.IsNullOrEmpty(this.SelectedContainerSetFile))
      {
        if (this.AvailableFiles.Contains(this.SelectedContainerSetFile))
        {
          this.AvailableFiles.Remove(this.SelectedContainerSetFile);
        }

        this.AvailableFiles.Insert(0, this.SelectedContainerSetFile);
      }
      else if (!string.IsNullOrEmpty(this.SelectedCatalogFile))
      {
        if (this.AvailableFiles.Contains(this.SelectedCatalogFile))
        {
          this.AvailableFiles.Remove(this.SelectedCatalogFile);
        }

        this.AvailableFiles.Insert(0, this.SelectedCatalogFile);
      }

      // With container set selection off, the files returned for the preselected set are appended.
      // Entries already present are skipped, so no duplicates appear.
      if (!AllowContainerSetSelection && !string.IsNullOrEmpty(this.SelectedContainerSetFile))
      {
        string[] containerSets = ContainerApiHelpers.GetAssociatedContainerSetFiles(this.SelectedContainerSetFile);
        foreach (string containerSet in containerSets)
        {
          if (!this.AvailableFiles.Contains(containerSet))
          {
            this.AvailableFiles.Add(containerSet);
          }
        }
      }

      // Files associated with OtherContainerSetFile are added whatever the selection flag.
      if (!string.IsNullOrEmpty(this.OtherContainerSetFile))
      {
        string[] containerSets = ContainerApiHelpers.GetAssociatedContainerSetFiles(this.OtherContainerSetFile);
        foreach (string containerSet in containerSets)
        {
          if (!this.AvailableFiles.Contains(containerSet))
          {
            this.AvailableFiles.Add(containerSet);
          }
        }
      }
      if (AllowContainerSetSelection)
      {
        Text = Resources.SelectDialogCaptionCtsAndCtlg;
      }
      else
      {
        Text = Resources.SelectDialogCaptionCtlg;
      }

      FillTree();

      // selected node == checked node
      this.selectCatalogTreeList.NodesIterator.DoOperation(new TreeListOperationDelegate(this.GetCheckedCatalogNode));
      // Each iterator walks every node, so if several nodes are checked, the last one in iteration
      // order with the matching extension wins.
      this.selectCatalogTreeList.NodesIterator.DoOperation(new TreeListOperationDelegate(this.GetCheckedContainerSetNode));

      RefreshDialog();
    }

    /// <summary>
    /// Copies the selected nodes' paths into the properties, with an empty or missing path becoming
    /// null. Setting the combo text fires TextChanged, which re-syncs the OK button.
    /// </summary>
    private void RefreshDialog()
    {
      if (!string.IsNullOrEmpty(this.GetPathValue(selectedCatalogNode)))
      {
        this.SelectedCatalogFile = this.GetPathValue(selectedCatalogNode);
      }
      else
      {
        this.SelectedCatalogFile = null;
      }

      if (!string.IsNullOrEmpty(this.GetPathValue(selectedContainerSetNode)))
      {
        this.SelectedContainerSetFile = this.GetPathValue(selectedContainerSetNode);
      }
      else
      {
        this.SelectedContainerSetFile = null;
      }

      this.comboBoxEditContainerSet.Text = this.SelectedContainerSetFile;
      this.comboBoxEditCatalog.Text = this.SelectedCatalogFile;

      if (AllowNewCatalog)
      {
        this.comboBoxEditCatalog.Properties.Buttons[0].Visible = true;
        this.comboBoxEditContainerSet.Properties.Buttons[0].Visible = true;
      }
      else
      {
        this.comboBoxEditCatalog.Properties.Buttons[0].Visible = false;
        this.comboBoxEditContainerSet.Properties.Buttons[0].Visible = false;
      }

      this.selectCatalogTreeList.Refresh();

      // Expanding everything makes catalogs under container sets visible when only a catalog may
      // be chosen.
      if (!this.AllowContainerSetSelection)
      {
        this.selectCatalogTreeList.ExpandAll();
      }

      // Refits the name column after the nodes change.
      this.selectCatalogTreeList.Columns["name"].BestFit();
    }
    
    /// <summary>
    /// Example: with a fixed catalog "lib.ctlg" under A.cts, checking "other.ctlg" restores
    /// "lib.ctlg" and its parent and returns. Checking "lib.ctlg" under another set passes, because
    /// only file names are compared.
    /// </summary>
    private void CatalogNodeChecked(TreeListNode checkedNode)
    { 
      if (this.UseFixedCatalogName && !this.AllowContainerSetSelection && checkedNode.Checked)
      {
        string checkedNodeFileName = Path.GetFileName(this.GetPathValue(checkedNode));
        if (this.selectedCatalogNode != null)
        {
          string selectedCatalogNodeFileName = Path.GetFileName(this.GetPathValue(this.selectedCatalogNode));
          if (checkedNodeFileName != selectedCatalogNodeFileName)
          {
            checkedNode.Checked = false;
            this.selectedCatalogNode.Checked = true;
            this.selectedContainerSetNode = this.selectedCatalogNode.ParentNode;
            if (this.selectedContainerSetNode != null)
            {
              this.selectedContainerSetNode.Checked = true;
            }

            return;
          }
        }
      }

        // A checked catalog pulls its parent set along: the previous set is unchecked if it
        // differs, and the parent is checked. A root catalog leaves the set null.
        if (checkedNode.Checked)
        {
          if (this.selectedContainerSetNode != checkedNode.ParentNode)
          {
            //uncheck current container set
            if (this.selectedContainerSetNode != null)
            {
              this.selectedContainerSetNode.Checked = false;
            }

            this.selectedContainerSetNode = checkedNode.ParentNode;              
          }

          if (this.selectedContainerSetNode != null)
          {
            this.selectedContainerSetNode.Checked = true;
          }

          this.selectedCatalogNode = checkedNode;
        }
        else
        {
          // Unchecking a catalog clears both selections.
          if (this.selectedContainerSetNode != null)
          {
            this.selectedContainerSetNode.Checked = false;
          }

          this.selectedContainerSetNode = null;
          this.selectedCatalogNode = null;
        }
    }

    /// <summary>
    /// Checking a set always drops the catalog selection. When set selection is off, the dialog
    /// tries to re-find the current catalog under the new set.
    /// </summary>
    private void ContainerSetNodeChecked(TreeListNode checkedNode)
    {
      if (checkedNode.Checked)
      {
        this.selectedContainerSetNode = checkedNode;
      }
      else
      {
        this.selectedContainerSetNode = null;
      }

      this.selectedCatalogNode = null;

      if (this.selectedContainerSetNode != null && !this.AllowContainerSetSelection)
      {
        string containerSetFile = this.GetPathValue(selectedContainerSetNode);

        // Example: with old set C:\r1\a.cts and catalog C:\r1\cat\x.ctlg, the catalog path
        // relative to C:\r1 is re-applied to the new set's folder, giving D:\r2\cat\x.ctlg for
        // D:\r2\b.cts.
        if (!string.IsNullOrEmpty(this.SelectedContainerSetFile) && !string.IsNullOrEmpty(this.SelectedCatalogFile))
        {
          // get release relative filename
          string directoryOfSource = Path.GetDirectoryName(this.SelectedContainerSetFile);
          string relativeCatalogName = UriTools.GetRelativeFileName(directoryOfSource, this.SelectedCatalogFile);

          // convert relative filename to absolute filename
          string directory = Path.GetDirectoryName(containerSetFile);
          this.SelectedCatalogFile = UriTools.GetAbsoluteFileName(directory, relativeCatalogName);          
        }

        if (!string.IsNullOrEmpty(this.SelectedCatalogFile))
        {
          TreeListNode relatedNode = null;
          // Only direct children are searched, and the last child whose path equals the catalog
          // path is chosen. If none matches, the set stays selected alone.
          foreach (TreeListNode node in this.selectedContainerSetNode.Nodes)
          {
            if (this.GetPathValue(node) == this.SelectedCatalogFile)
            {
              relatedNode = node;
            }
          }

          if (relatedNode != null)
          {
            this.selectedCatalogNode = relatedNode;
            this.selectedCatalogNode.Checked = true;
          }
        }
      }

      this.RefreshDialog();
    }

    /// <summary>
    /// History entries are added with forceAdd false, so files that do not exist on disk are
    /// skipped. The preselected set and catalog are forced in even when missing.
    /// </summary>
    private void FillTree()
    {
      // fill treeview with entries of history
      if (this.AvailableFiles.Count > 0)
      {
        foreach (string file in this.AvailableFiles)
        {
          this.AddFileToTree(file, null, false);
        }
      }

      // add or select initial active catalog and containerset file
      TreeListNode containerSetNode = null;
      TreeListNode catalogNode = null;

      if (!string.IsNullOrEmpty(this.SelectedContainerSetFile))
      {
        containerSetNode = this.AddFileToTree(this.SelectedContainerSetFile, null, true);
      }

      if (!string.IsNullOrEmpty(this.SelectedCatalogFile))
      {
        // The catalog goes under the container set node, or at the root when there is none.
        // Because AddFileToTree returns an existing match, the catalog usually maps to a child the
        // set already created.
        catalogNode = this.AddFileToTree(this.SelectedCatalogFile, containerSetNode, true);
      }

      // A set is checked only when set selection is allowed, or when it holds the preselected
      // catalog.
      if (containerSetNode != null &&( AllowContainerSetSelection || catalogNode!=null))
      {
        containerSetNode.Checked = true;
      }

      if (catalogNode != null)
      {
        catalogNode.Checked = true; 
      }
    }

    /// <summary>
    /// Add file to treeview (forceAdd=true --> file path not required to exist)
    /// </summary>
    /// <param name="file">File name</param>
    /// <param name="parent">Parent tree node</param>
    /// <param name="forceAdd">Force adding of file</param>
    private TreeListNode AddFileToTree(string file, TreeListNode parent, bool forceAdd)
    {
      // Reuses a matching node under the same parent when there is one; otherwise dispatches on
      // the extension, ignoring case. Files with any other extension yield null and add nothing.
      TreeListNode childNode = GetChildNode(file, parent);      
      if (childNode==null)
      {        
        if (string.Equals(Path.GetExtension(file), ".cts", StringComparison.OrdinalIgnoreCase))
        {
          return AddContainerSet(file, parent, forceAdd);
        }

        if (string.Equals(Path.GetExtension(file), ".ctlg", StringComparison.OrdinalIgnoreCase))
        {
          return AddCatalog(file, parent, forceAdd);
        }
      }
      else
      {
        return childNode;
      }

      return null;
    }

    private TreeListNode AddCatalog(string file, TreeListNode parent, bool forceAdd)
    {
      // An empty catalog name adds nothing.
      if (string.IsNullOrEmpty(file))
      {
        return null;
      }

      if (File.Exists(file) || forceAdd)
      {
        // Null node data with a null parent creates a root node.
        TreeListNode node = this.selectCatalogTreeList.AppendNode(null, parent);
        node.SetValue("name", Path.GetFileName(file));
        node.SetValue("path", file);
        node.StateImageIndex = 1;
        return node;
      }

      return null;
    }

    /// <summary>
    /// Creates the set node, then loads the set's XML and adds a forced child for each container.
    /// Missing catalogs therefore still appear, drawn in red.
    /// </summary>
    private TreeListNode AddContainerSet(string file, TreeListNode parent, bool forceAdd)
    {
      if (File.Exists(file) || forceAdd)
      {
        TreeListNode node = this.selectCatalogTreeList.AppendNode(null, parent);
        node.SetValue("name", Path.GetFileName(file));
        node.SetValue("path", file);
        node.StateImageIndex = 0;

        // Add child Nodes for every related catalog
        ContainerSetSynchronizer cts = new ContainerSetSynchronizer();
        cts.SourceContainerSetXmlDocument.XmlFile = file;
        cts.SourceContainerSetXmlDocument.LoadXmlFile();
        // Loading may leave messages in the shared pool; they are cleared so they do not carry
        // into later checks.
        MessagePool.Clear();

        // If the file cannot be parsed, SourceContainerSet is null and the node stays without
        // children.
        if (cts.SourceContainerSet != null)
        {
          foreach (torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1.Container container in cts.SourceContainerSet.Containers)
          {
            // Each container's catalog reference is resolved against the container set's own
            // folder.
            string catalog = UriTools.GetAbsoluteFileName(Path.GetDirectoryName(file), container.CatalogFile);
            this.AddFileToTree(catalog, node, true);
          }
        }

        return node;
      }

      return null;
    }

    private void UncheckAllNodesIterator(TreeListNode node)
    {
      node.Checked = false;
    }

    /// <summary>
    /// Sets SelectedCatalogFile from every checked node, whatever its extension. The last checked
    /// node visited wins.
    /// </summary>
    private void GetCheckedNodeIterator(TreeListNode node)
    {
      if (node.Checked)
      {
        this.SelectedCatalogFile = this.GetPathValue(node);
      }
    }

    /// <summary>
    /// Null-safe: returns null for a missing node or an empty path cell, so callers can use
    /// string.IsNullOrEmpty.
    /// </summary>
    private string GetPathValue(TreeListNode node)
    {
      if (node == null)
      {
        return null;
      }
      
      if (node.GetValue("path") == null)
      {
        return null;
      }

      return node.GetValue("path").ToString();
    }

    /// <summary>
    /// Calculates a new catalog name from selected catalog and target container set
    /// </summary>
    /// <param name="checkedNode"></param>
    /// <returns></returns>
    private string GetNewCatalogPath(TreeListNode checkedNode)
    {
      string sourceCatalog = this.GetPathValue(this.selectedCatalogNode);

      //reduce and calculate new catalog name based on target container set
      string catalogName = WorkflowManager.GetNewTargetCatalogRelativeName(Path.GetFileNameWithoutExtension(sourceCatalog), WorkflowManager.GetDefaultContainerCategory("", ContainerApi.ContainerWorkflow.V110.ScopeEnum.LibraryPublish)) + ".ctlg";
      string targetContainerSet = Path.GetDirectoryName(this.GetPathValue(checkedNode));

      string catalog;
      if (!Path.IsPathRooted(targetContainerSet))
      {
        catalog = UriTools.GetRelativeFileName(targetContainerSet, catalogName);
      }
      else
      {
        catalog = UriTools.GetAbsoluteFileName(targetContainerSet, catalogName);
      }

      return catalog;
    }

    /// <summary>
    /// A child catalog node is removed only when FindContainer finds no container for the catalog's
    /// base name in the parent set. A root node is removed only when its path is not in
    /// AvailableFiles.
    /// </summary>
    private void DeleteNode(TreeListNode node)
    {
      if (node.ParentNode != null)
      {
        string containerSetFile = this.GetPathValue(node.ParentNode);
        string catalogFile = Path.GetFileNameWithoutExtension(this.GetPathValue(node));

        string containerName;

        containerName = ContainerApiHelpers.FindContainer(containerSetFile, catalogFile, null, null, null);
        if (containerName == null)
        {
          this.selectCatalogTreeList.DeleteNode(node);
        }
      }
      else
      {
        if (this.AvailableFiles != null && !this.AvailableFiles.Contains(this.GetPathValue(node)))
        {
          this.selectCatalogTreeList.DeleteNode(node);
        }
      }
    }

    /// <summary>
    /// A node counts as existing on any of three tests: the same path, the same catalog short name,
    /// or a name-column match.
    /// </summary>
    private TreeListNode GetChildNode(string path, TreeListNode baseNode)
    {
      string existingPath;      
      
      if (baseNode != null)
      {
        foreach (TreeListNode node in baseNode.Nodes)
        {          
          existingPath = this.GetPathValue(node);
          if (existingPath == path)
          {            
            return node;
          }
          if (CheckShortName(path, node))
          {
              return node;
          }
          // Under a parent, a catalog with the same file name in another folder counts as already
          // present.
          if (node.GetValue("name").ToString() == Path.GetFileName(path))
          {
              return node;
          }
        }
      }
      else
      {
        foreach (TreeListNode node in this.selectCatalogTreeList.Nodes)
        {
          existingPath = this.GetPathValue(node);
          if (existingPath == path)
          {
            return node;
          }
          if (CheckShortName(path, node))
          {
              return node;
          }
          // At the root, this test compares the node's stored path with the bare file name, so it
          // matches only nodes whose path is just a file name.
          if (this.GetPathValue(node) == Path.GetFileName(path))
          {
              return node;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Applies only when both files are catalogs, and it reads both from disk on every call.
    /// Example: node C:\a\lib_v2.ctlg with short name "lib" matches D:\lib.ctlg, because its short
    /// name equals "lib".
    /// </summary>
    private bool CheckShortName(string path, TreeListNode node)
    {
        if (string.Equals(Path.GetExtension(this.GetPathValue(node)), ".ctlg", StringComparison.OrdinalIgnoreCase) && string.Equals(Path.GetExtension(path), ".ctlg", StringComparison.OrdinalIgnoreCase))
        {
            CatalogSynchronizer source = new CatalogSynchronizer(null);
            source.SourceCatalogXmlDocument.XmlFile = this.GetPathValue(node);
            source.SourceCatalogXmlDocument.LoadXmlFile();
            // Errors in the shared MessagePool are the load-failure signal. The pool is cleared on
            // both paths so the errors do not surface elsewhere.
            if (MessagePool.CurrentContext.AnyError)
            {
                MessagePool.Clear();
                return false;
            }
            MessagePool.Clear();

            CatalogSynchronizer target = new CatalogSynchronizer(null);
            target.SourceCatalogXmlDocument.XmlFile = path;
            target.SourceCatalogXmlDocument.LoadXmlFile();
            if (MessagePool.CurrentContext.AnyError)
            {
                MessagePool.Clear();
                return false;
            }
            MessagePool.Clear();

            if (source.SourceCatalog != null && target.SourceCatalog != null && source.SourceCatalog.ShortName.Value == target.SourceCatalog.ShortName.Value)
            {
                return true;
            }
            if (source.SourceCatalog != null && source.SourceCatalog.ShortName.Value == Path.GetFileNameWithoutExtension(path))
            {
                return true;
            }
            if (target.SourceCatalog != null && target.SourceCatalog.ShortName.Value == Path.GetFileNameWithoutExtension(this.GetPathValue(node)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds a set with the default owner and lets the user edit it in ChangeOwnerForm. The set is
    /// returned whatever result that dialog gives.
    /// </summary>
    private ContainerApi.ContainerSet.V1.ContainerSetType CreateContainerSet()
    {
      ContainerApi.ContainerSet.V1.ContainerSetType containerSet;
      
      containerSet = new ContainerApi.ContainerSet.V1.ContainerSetType();
      containerSet.Owner = Resources.Owner;

      using (ChangeOwnerForm changeOwnerDialog = new ChangeOwnerForm(containerSet))
      {
        changeOwnerDialog.StartPosition = FormStartPosition.CenterParent;
        changeOwnerDialog.ShowDialog();
        return containerSet;
      }
    }


    /// <summary>
    /// Builds an empty catalog whose short name comes from the caller, with the default category
    /// and the application as creator.
    /// </summary>
    private Catalog CreateNewCatalog(string shortName)
    {
      Catalog catalog = new Catalog();
      catalog.ShortName = new ShortName();
      catalog.ShortName.Value = shortName;
      catalog.Category = new Category();
      catalog.Category.Value = Resources.DefaultContainerCategory;
      
      catalog.Creator = Resources.ApplicationName;
      catalog.CreatorVersion = Resources.ApplicationVersion;

      return catalog;
    }


    #endregion

    /// <summary>
    /// Iterator callback used by Initialize. It matches the extension without regard to case and
    /// records the last checked catalog.
    /// </summary>
    private void GetCheckedCatalogNode(TreeListNode node)
    {
      if (node.Checked && Path.GetExtension(this.GetPathValue(node)).ToLower() == ".ctlg")
      {
        this.selectedCatalogNode = node;
      }
    }

    /// <summary>
    /// Same as above, for container set nodes.
    /// </summary>
    private void GetCheckedContainerSetNode(TreeListNode node)
    {
      if (node.Checked && Path.GetExtension(this.GetPathValue(node)).ToLower() == ".cts")
      {
        this.selectedContainerSetNode = node;
      }
    }

    /// <summary>
    /// Flips the node's check state.
    /// </summary>
    private void ChangeNodeSetState(TreeListNode node)
    {
      if (node.Checked)
      {
        node.Checked = false;
      }
      else
      {
        node.Checked = true;
      }
    }

    #region Event handlers

    /// <summary>
    /// Colors by existence on disk: black for existing files, blue for a missing file that is
    /// currently selected, red for other missing files.
    /// </summary>
    private void selectCatalogTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      if (!string.IsNullOrEmpty(this.GetPathValue(e.Node)) && File.Exists(this.GetPathValue(e.Node)))
      {
        e.Appearance.ForeColor = Color.Black;
      }
      else
      {
        if (this.selectedCatalogNode == e.Node || this.selectedContainerSetNode == e.Node)
        {
          e.Appearance.ForeColor = Color.Blue;
        }
        else
        {
          e.Appearance.ForeColor = Color.Red;
        }
      }
    }


    /// <summary>
    /// Clearing every check before the new one applies keeps at most one user check. AfterCheckNode
    /// then re-checks the parent set where needed.
    /// </summary>
    private void selectCatalogTreeList_BeforeCheckNode(object sender, CheckNodeEventArgs e)
    {
      //uncheck all previously checked nodes
      this.selectCatalogTreeList.NodesIterator.DoOperation(new TreeListOperationDelegate(this.UncheckAllNodesIterator));
    }
    
    /// <summary>
    /// Nodes without a path are ignored. Other extensions get only a refresh.
    /// </summary>
    private void selectCatalogTreeList_AfterCheckNode(object sender, NodeEventArgs e)
    {
      if (!string.IsNullOrEmpty(this.GetPathValue(e.Node)))
      {
        string extension = Path.GetExtension(this.GetPathValue(e.Node)).ToLower();
        if (extension == ".ctlg")
        {
          CatalogNodeChecked(e.Node);
        }
        else if (extension == ".cts")
        {
          ContainerSetNodeChecked(e.Node);
        }

        RefreshDialog();
      }
    }

    /// <summary>
    /// The button captions "SaveFileDialog" and "OpenFileDialog" come from InitializeComponent. A
    /// cancelled dialog or a non-.ctlg file leaves everything unchanged.
    /// </summary>
    private void comboBoxEditCatalog_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // get pressed button
      string buttonCaption = e.Button.Caption;
      string file = null;

      if (buttonCaption == "SaveFileDialog")
      {
        file = ContainerManagerHelper.ShowFileSaveDialog("Catalog files (*.ctlg)|*.ctlg|All Files (*.*)|*.*", ".ctlg",
                                                         "Create Catalog");
      }
      else if (buttonCaption == "OpenFileDialog")
      {
        file = ContainerManagerHelper.ShowFileOpenDialog("", "Catalog files (*.ctlg)|*.ctlg|All Files (*.*)|*.*",
                                                         "Select Catalog");
      }

      if(string.IsNullOrEmpty(file) || Path.GetExtension(file).ToLower() != ".ctlg")
      {
        return;
      }
      // create new (empty catalog)
      if (!File.Exists(file))
      {
        ContainerCatalogXmlDocument cat = new ContainerCatalogXmlDocument(file);
        cat.RootElement = this.CreateNewCatalog(Path.GetFileNameWithoutExtension(file));
        cat.WriteXmlFile();
      }

      ContainerManagerHelper.AddRecentlyUsedFile(file);
      // Clearing the container set makes Initialize put the catalog at the front of the history
      // and add it at the root. Initialize also turns UseFixedCatalogName on.
      this.SelectedContainerSetFile = null;
      this.selectedContainerSetNode = null;
      this.SelectedCatalogFile = file;

      if (!this.AvailableFiles.Contains(file))
      {
        this.AvailableFiles.Add(file);
      }            

      Initialize();
      RefreshDialog();      
    }

    /// <summary>
    /// Perform buttonclick for container set combobox (open or saveFileDialog)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void comboBoxEditContainerSet_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      if (sender is ComboBoxEdit)
      {
        string containerSetFile = null;

        // get pressed button
        string buttonCaption = e.Button.Caption;

        if (buttonCaption == "SaveFileDialog")
        {
          containerSetFile = ContainerManagerHelper.ShowFileSaveDialog("ContainerSet files (*.cts)|*.cts|All Files (*.*)|*.*", ".cts",
                                                           "Create Container Set");
        }
        else if (buttonCaption == "OpenFileDialog")
        {
          containerSetFile = ContainerManagerHelper.ShowFileOpenDialog("", "ContainerSet files (*.cts)|*.cts|All Files (*.*)|*.*",
                                                          "Select Container Set");
        }

        if(string.IsNullOrEmpty(containerSetFile) || Path.GetExtension(containerSetFile).ToLower() != ".cts")
        {
          return;
        }

        // An existing file is loaded. A missing one is written with a new set whose owner the user
        // picks.
        if (File.Exists(containerSetFile))
        {
          torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation.ContainerSetXmlDocument containerSet = new torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation.ContainerSetXmlDocument();
          containerSet.XmlFile = containerSetFile;
          containerSet.LoadXmlFile();
        }
        else
        {
          torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation.ContainerSetXmlDocument containerSet = new torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation.ContainerSetXmlDocument();
          containerSet.RootElement = this.CreateContainerSet();
          containerSet.XmlFile = containerSetFile;
          containerSet.WriteXmlFile();
        }


        // recalculate initial catalog if container sets are renamed
        if (!string.IsNullOrEmpty(SelectedContainerSetFile) && !string.IsNullOrEmpty(SelectedCatalogFile))
        { 
          //get relative filename to source container set
          string directoryOfSource = Path.GetDirectoryName(this.SelectedContainerSetFile);
          string relativeCatalogName = UriTools.GetRelativeFileName(directoryOfSource, this.SelectedCatalogFile);

          //convert relative filename to absolute filename
          string directoryOfTarget = Path.GetDirectoryName(containerSetFile);
          this.SelectedCatalogFile = UriTools.GetAbsoluteFileName(directoryOfTarget, relativeCatalogName);            
        }
        else if (!string.IsNullOrEmpty(this.SelectedCatalogFile) && !string.IsNullOrEmpty(containerSetFile) && !string.IsNullOrEmpty(this.containerCategory))
        {
          /*   workaround: sometimes the category in the workflow list is wrong, because category isnt allways defined in container set in older releases     */

          string directoryOfTarget = Path.GetDirectoryName(containerSetFile);

          // Without a previous set, the target catalog name comes from the caller's category. If
          // that call throws or returns nothing, the "Autosar" default category for LibraryPublish
          // is used instead.
          string relativeCatalogName;
          try
          {
            relativeCatalogName = WorkflowManager.GetNewTargetCatalogRelativeName(Path.GetFileName(this.SelectedCatalogFile), this.containerCategory);
          }
          catch 
          {
            relativeCatalogName = null;
          }

          if (string.IsNullOrEmpty(relativeCatalogName))
          {
            relativeCatalogName = WorkflowManager.GetNewTargetCatalogRelativeName(Path.GetFileName(this.SelectedCatalogFile), WorkflowManager.GetDefaultContainerCategory("Autosar", ContainerApi.ContainerWorkflow.V110.ScopeEnum.LibraryPublish));
          }

          this.SelectedCatalogFile = UriTools.GetAbsoluteFileName(directoryOfTarget, relativeCatalogName);
        }

        ContainerManagerHelper.AddRecentlyUsedFile(containerSetFile);
        
        // Inserting at the front matches the order Initialize enforces for the selected set.
        if (!this.AvailableFiles.Contains(containerSetFile))
        {
          this.AvailableFiles.Insert(0, containerSetFile);
        }

        this.SelectedContainerSetFile = containerSetFile;
        Initialize();
      }
    }

    #endregion

    /// <summary>
    /// Cancel reports no selection at all and clears the shared message pool.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.SelectedCatalogFile = null;
      this.SelectedContainerSetFile = null;

      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      MessagePool.Clear();
      Close();
    }

    /// <summary>
    /// The results come from the checked nodes, not from the combo texts. A path-less node yields
    /// null.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      if (this.selectedCatalogNode != null)
      {
        this.SelectedCatalogFile = GetPathValue(this.selectedCatalogNode);
      }
      else
      {
        this.SelectedCatalogFile = null;
      }
      if (this.selectedContainerSetNode != null)
      {
        this.SelectedContainerSetFile = this.GetPathValue(this.selectedContainerSetNode);
      }
      else
      {
        this.SelectedContainerSetFile = null;
      }

      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      MessagePool.Clear();
      Close();
    }
    
    /// <summary>
    /// Shows the help of button click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonHelp_Click(object sender, EventArgs e)
    {    
      // Opens the context help page for this dialog; nothing is shown if no context can be
      // created.
      IHelpContext helpContext = HelpManager.CreateHelpContext(
          ContainerManagerHelper.GetHelpFilePath(), 
          Convert.ToInt32(Resources.MainModuleNumber), 
          Convert.ToInt32(Resources.SubModuleNumber), 
          (int)HelpContextIDs.SelectCatalogDialog);
      
      if (helpContext != null)
      {
        helpContext.Show();
      }
    }

    /// <summary>
    /// The tooltip mirrors the full path, and the OK state is re-evaluated after every text change.
    /// </summary>
    private void comboBoxEditContainerSet_TextChanged(object sender, EventArgs e)
    {
      ComboBoxEdit comboBox = sender as ComboBoxEdit;
      if (comboBox != null)
      {
        comboBox.ToolTip = comboBox.Text;
        SyncOkButtonState();
      }
    }

    private void comboBoxEditCatalog_TextChanged(object sender, EventArgs e)
    {
      ComboBoxEdit comboBox = sender as ComboBoxEdit;
      if (comboBox != null)
      {
        comboBox.ToolTip = comboBox.Text;
        SyncOkButtonState();
      }
    }

    /// <summary>
    /// Sets the initial OK state once the form loads.
    /// </summary>
    private void SelectCatalog_Load(object sender, EventArgs e)
    {
      SyncOkButtonState();
    }

    /// <summary>
    /// Unchecks every node in the tree's current selection.
    /// </summary>
    private void selectCatalogTreeList_BeforeCheckNode_1(object sender, CheckNodeEventArgs e)
    {
        foreach (TreeListNode node in this.selectCatalogTreeList.Selection)
        {
            node.Checked = false;
        }
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Each combo gets two buttons. Index 0 is captioned "SaveFileDialog" and index 1
    /// "OpenFileDialog"; the ButtonClick handlers and AllowNewCatalog rely on these captions and
    /// this order.
    /// </summary>
    private void InitializeComponent()
    {
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
      this.selectCatalogTreeList = new ContainerManagerTreeList();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.comboBoxEditCatalog = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxEditContainerSet = new DevExpress.XtraEditors.ComboBoxEdit();
      this.lblFile = new System.Windows.Forms.Label();
      this.labelContainerSet = new System.Windows.Forms.Label();
      this.groupBoxTreeView = new System.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this.selectCatalogTreeList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCatalog.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditContainerSet.Properties)).BeginInit();
      this.groupBoxTreeView.SuspendLayout();
      this.SuspendLayout();
      // 
      // selectCatalogTreeList
      // 
      this.selectCatalogTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.selectCatalogTreeList.ImportExportMode = false;
      this.selectCatalogTreeList.Location = new System.Drawing.Point(3, 16);
      this.selectCatalogTreeList.Name = "selectCatalogTreeList";
      this.selectCatalogTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.selectCatalogTreeList.OptionsView.ShowCheckBoxes = true;
      this.selectCatalogTreeList.OptionsView.ShowIndicator = false;
      this.selectCatalogTreeList.RootNode = null;
      this.selectCatalogTreeList.Size = new System.Drawing.Size(511, 300);
      this.selectCatalogTreeList.TabIndex = 0;
      this.selectCatalogTreeList.TreeListPosition = SourceTargetChooser.Source;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.Location = new System.Drawing.Point(372, 428);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.Location = new System.Drawing.Point(453, 428);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // buttonHelp
      // 
      this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonHelp.Location = new System.Drawing.Point(12, 428);
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.Size = new System.Drawing.Size(75, 23);
      this.buttonHelp.TabIndex = 7;
      this.buttonHelp.Text = "&Help";
      this.buttonHelp.UseVisualStyleBackColor = true;
      this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
      // 
      // comboBoxEditCatalog
      // 
      this.comboBoxEditCatalog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditCatalog.EditValue = "";
      this.comboBoxEditCatalog.Location = new System.Drawing.Point(83, 374);
      this.comboBoxEditCatalog.Name = "comboBoxEditCatalog";
      this.comboBoxEditCatalog.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up, "SaveFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "OpenFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, true)});
      this.comboBoxEditCatalog.Size = new System.Drawing.Size(428, 20);
      this.comboBoxEditCatalog.TabIndex = 5;
      this.comboBoxEditCatalog.TabStop = false;
      this.comboBoxEditCatalog.TextChanged += new System.EventHandler(this.comboBoxEditCatalog_TextChanged);
      // 
      // comboBoxEditContainerSet
      // 
      this.comboBoxEditContainerSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditContainerSet.EditValue = "";
      this.comboBoxEditContainerSet.Location = new System.Drawing.Point(83, 338);
      this.comboBoxEditContainerSet.Name = "comboBoxEditContainerSet";
      this.comboBoxEditContainerSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up, "SaveFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close, "OpenFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "", null, null, true)});
      this.comboBoxEditContainerSet.Size = new System.Drawing.Size(428, 20);
      this.comboBoxEditContainerSet.TabIndex = 5;
      this.comboBoxEditContainerSet.TabStop = false;
      this.comboBoxEditContainerSet.TextChanged += new System.EventHandler(this.comboBoxEditContainerSet_TextChanged);
      // 
      // lblFile
      // 
      this.lblFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblFile.AutoSize = true;
      this.lblFile.Location = new System.Drawing.Point(6, 377);
      this.lblFile.Name = "lblFile";
      this.lblFile.Size = new System.Drawing.Size(65, 13);
      this.lblFile.TabIndex = 0;
      this.lblFile.Text = "Catalog File:";
      // 
      // labelContainerSet
      // 
      this.labelContainerSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.labelContainerSet.AutoSize = true;
      this.labelContainerSet.Location = new System.Drawing.Point(6, 341);
      this.labelContainerSet.Name = "labelContainerSet";
      this.labelContainerSet.Size = new System.Drawing.Size(71, 13);
      this.labelContainerSet.TabIndex = 6;
      this.labelContainerSet.Text = "ContainerSet:";
      // 
      // groupBoxTreeView
      // 
      this.groupBoxTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxTreeView.Controls.Add(this.selectCatalogTreeList);
      this.groupBoxTreeView.Controls.Add(this.labelContainerSet);
      this.groupBoxTreeView.Controls.Add(this.lblFile);
      this.groupBoxTreeView.Controls.Add(this.comboBoxEditContainerSet);
      this.groupBoxTreeView.Controls.Add(this.comboBoxEditCatalog);
      this.groupBoxTreeView.Location = new System.Drawing.Point(12, 12);
      this.groupBoxTreeView.Name = "groupBoxTreeView";
      this.groupBoxTreeView.Size = new System.Drawing.Size(517, 410);
      this.groupBoxTreeView.TabIndex = 6;
      this.groupBoxTreeView.TabStop = false;
      this.groupBoxTreeView.Text = "Catalog History:";
      // 
      // SelectCatalog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(541, 468);
      this.Controls.Add(this.groupBoxTreeView);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.buttonHelp);
      this.MinimumSize = new System.Drawing.Size(350, 350);
      this.Name = "SelectCatalog";
      this.Text = "Select Container Set or Catalog";
      this.Load += new System.EventHandler(this.SelectCatalog_Load);
      ((System.ComponentModel.ISupportInitialize)(this.selectCatalogTreeList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCatalog.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditContainerSet.Properties)).EndInit();
      this.groupBoxTreeView.ResumeLayout(false);
      this.groupBoxTreeView.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
  #endregion
}
