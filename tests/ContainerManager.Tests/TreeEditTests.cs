/*
 * Exercises the import dialog's tree list through simulated clicks and drop-down choices. Each
 * test builds a workspace with a local and an external container set, opens the import dialog on
 * the local set and imports the external catalog. It then edits cells and checks node state and
 * leftover editors, and after OK it checks the files and catalog written into the local folder.
 * The Workspace is created before the dialog, so in the nested using blocks the dialog is disposed
 * first and the temporary folder and static state are cleared last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.XtraTreeList;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using Xunit;

namespace ContainerManager.Tests
{
    public class TreeEditTests
    {
        /// <summary>
        /// Shows the dialog before importing so the tree is laid out when later clicks hit-test its
        /// rows; the caller disposes the returned dialog, as the using blocks below do.
        /// </summary>
        private static ImportDialog ImportExternal(Workspace workspace)
        {
            ImportDialog dialog = new ImportDialog(workspace.LocalSet);
            dialog.Show();
            dialog.ImportExternalCatalog(workspace.ExternalSet, workspace.ExternalCatalog);
            return dialog;
        }

        [Fact]
        public void OperationCellRulesReachChildrenAndParents()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ImportDialog dialog = ImportExternal(workspace))
            {
                ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                // The test expects the first root child to be the Swc2 a-block, with its .arxml
                // and .a2l file nodes in catalog order.
                TreeNodeBase ablock = (TreeNodeBase)tree.RootNode.Nodes.ElementAt(0);
                TreeNodeBase arxml = (TreeNodeBase)ablock.Nodes.ElementAt(0), a2l = (TreeNodeBase)ablock.Nodes.ElementAt(1);

                Ui.ClickCell(ablock, "syncoperation");
                // An a-block cell offers only an empty choice and Update.
                Assert.Equal(new[] { string.Empty, SyncOperationEnum.Update.ToString() }, Ui.DropDownItems(tree));
                Ui.Choose(tree, string.Empty);
                // Nodes are fetched again after each choice so the assertions read the nodes the
                // tree holds after the edit, not references taken before it.
                ablock = (TreeNodeBase)tree.RootNode.Nodes.First();
                arxml = (TreeNodeBase)ablock.Nodes.ElementAt(0);
                a2l = (TreeNodeBase)ablock.Nodes.ElementAt(1);
                // Clearing the a-block's operation carries None down to both file nodes, and the
                // a2l cell then shows an empty string.
                Assert.Equal(SyncOperationEnum.None, arxml.SyncOperation);
                Assert.Equal(SyncOperationEnum.None, a2l.SyncOperation);
                Assert.Equal(string.Empty, a2l.GetValue("syncoperation"));

                Ui.ClickCell(arxml, "syncoperation");
                // Choosing Copy on one file raises its a-block to Update while the sibling file
                // stays None.
                Ui.Choose(tree, SyncOperationEnum.Copy.ToString());
                ablock = (TreeNodeBase)tree.RootNode.Nodes.First();
                Assert.Equal(SyncOperationEnum.Copy, ((TreeNodeBase)ablock.Nodes.ElementAt(0)).SyncOperation);
                Assert.Equal(SyncOperationEnum.Update, ablock.SyncOperation);
                Assert.Equal(SyncOperationEnum.None, ((TreeNodeBase)ablock.Nodes.ElementAt(1)).SyncOperation);

                // Every handler on these private TreeList event fields must belong to a node still
                // in the tree, so nodes dropped by the edits above must have unsubscribed; a
                // handler owned by anything else fails the test.
                List<object> nodes = new List<object>();
                tree.NodesIterator.DoOperation(nodes.Add);
                foreach (string treeListEvent in new[] { "CustomDrawNodeImages", "CustomNodeCellEdit", "ShowingEditor", "CustomDrawNodeCell" })
                {
                    Delegate handlers = (Delegate)typeof(TreeList).GetField(treeListEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tree);
                    Assert.All(handlers.GetInvocationList(), handler => Assert.Contains(handler.Target, nodes));
                }

                // The root row has no operation editor: clicking its cell leaves no combo box
                // among the tree's controls.
                Ui.ClickCell(tree.RootNode, "syncoperation");
                Assert.Empty(tree.Controls);

                // After OK only the file marked Copy lands in the local Swc2 folder.
                Ui.Click(dialog, "btnOK");
                Assert.True(System.IO.File.Exists(workspace.File("local/Swc2/Swc2.arxml")));
                Assert.False(System.IO.File.Exists(workspace.File("local/Swc2/Swc2.a2l")));
            }
        }

        [Fact]
        public void CategoryCellReachesTheCatalogEntryOfACopiedFile()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ImportDialog dialog = ImportExternal(workspace))
            {
                ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                // A local function, so every use re-reads the first file node of the first a-block
                // from the current tree.
                TreeNodeBase Arxml() => (TreeNodeBase)tree.RootNode.Nodes.First().Nodes.First();

                Ui.ClickCell(Arxml(), "category");
                // The offered categories must equal the valid file categories for .arxml at file
                // scope, in the same order.
                Assert.Equal(WorkflowManager.GetValidFileCategories(".arxml", torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110.ScopeEnum.File), Ui.DropDownItems(tree));
                Ui.Choose(tree, "Other");
                // Choosing a category writes it into the node's source file entry.
                Assert.Equal("Other", ((FileSynchronizer)Arxml().Synchronizer).SourceFile.Type);

                Ui.ClickCell(Arxml(), "syncoperation");
                // With the operation cleared, the category cell opens no editor.
                Ui.Choose(tree, string.Empty);
                Ui.ClickCell(Arxml(), "category");
                Assert.Empty(tree.Controls);

                Ui.ClickCell(Arxml(), "syncoperation");
                Ui.Choose(tree, SyncOperationEnum.Copy.ToString());
                Ui.Click(dialog, "btnOK");
                // After copying, the catalog written for Swc2 in the local folder keeps the chosen
                // category on its .arxml entry.
                Assert.Equal("Other", Workspace.Load(workspace.File("local/Swc2.ctlg")).Ablocks[0].Files.Single(f => f.Value.EndsWith(".arxml")).Type);
            }
        }
    }
}
