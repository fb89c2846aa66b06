/*
 * Tests ImportDialog on the local set. The first test picks a local catalog through the
 * SelectCatalog chooser and imports it with OK. It checks the tree, the catalog path and the
 * result properties: LocalCatalog, the Updated lists split by file type, and both Import flags.
 * The second test imports a catalog from the external set, checks the local catalog name and Copy
 * operation the dialog proposes, then cancels and checks that neither the set file nor the
 * container folder changed.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using Xunit;

namespace ContainerManager.Tests
{
    public class ImportDialogTests
    {
        [Fact]
        public void CatalogButtonSelectsALocalCatalogAndOkImportsIt()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ImportDialog dialog = new ImportDialog(workspace.LocalSet))
            {
                dialog.Show();
                // OK stays disabled until a catalog has been chosen.
                Assert.False(Ui.Find<Button>(dialog, "btnOK").Enabled);

                Ui.WhenShown<SelectCatalog>(chooser =>
                {
                    ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(chooser, "selectCatalogTreeList");
                    // Checks the first catalog of the first set, Swc1.ctlg in Local.cts, then
                    // confirms the chooser with OK.
                    Ui.ClickCheckBox(tree.Nodes.ElementAt(0).Nodes.ElementAt(0));
                    Ui.Click(chooser, "btnOK");
                });
                // The editor button "ExternalOpenFileDialog" opens the chooser handled by the
                // callback above.
                Ui.ClickEditorButton(dialog, "comboBoxExternalCatalog", "ExternalOpenFileDialog");

                ContainerManagerTreeList treeList = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                Assert.Equal("Swc1", treeList.RootNode.GetValue("name"));
                // The file nodes follow the order of the catalog entries: arxml first, then a2l.
                Assert.Equal(new[] { "Swc1.arxml", "Swc1.a2l" }, treeList.RootNode.Nodes.ElementAt(0).Nodes.Select(n => (string)n.GetValue("name")));
                Assert.Equal(workspace.LocalCatalog, dialog.LocalCatalogFilePath);
                Assert.True(Ui.Find<Button>(dialog, "btnOK").Enabled);

                Ui.Click(dialog, "btnOK");

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Swc1", dialog.LocalCatalog.ShortName.Value);
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.arxml") }, dialog.UpdatedAutosarFiles);
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.a2l") }, dialog.UpdatedA2LFiles);
                // Each Updated list holds only its own file type: the arxml in UpdatedAutosarFiles
                // and the a2l in UpdatedA2LFiles.
                Assert.True(dialog.ImportAutosarFiles && dialog.ImportA2LFiles);
            }
        }

        [Fact]
        public void ExternalCatalogNamesTheNewLocalCatalogAndCancelChangesNothing()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ImportDialog dialog = new ImportDialog(workspace.LocalSet))
            {
                // Snapshot of the set file, compared after Cancel to show the dialog wrote
                // nothing.
                string before = File.ReadAllText(workspace.LocalSet);
                dialog.Show();
                // Swc2 is not yet in the local set, so the dialog names a new local catalog
                // local/Swc2.ctlg and proposes Copy for its files.
                dialog.ImportExternalCatalog(workspace.ExternalSet, workspace.ExternalCatalog);

                ContainerManagerTreeList treeList = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                Assert.Equal(workspace.File("local/Swc2.ctlg"), dialog.LocalCatalogFilePath);
                TreeNodeBase arxml = (TreeNodeBase)treeList.RootNode.Nodes.ElementAt(0).Nodes.ElementAt(0);
                Assert.Equal(SyncOperationEnum.Copy, arxml.SyncOperation);
                Assert.Equal("AUTOSAR", arxml.GetValue("category"));

                Ui.Click(dialog, "btnCancel");

                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
                Assert.Equal(before, File.ReadAllText(workspace.LocalSet));
                // Cancel creates no container folder for the proposed import.
                Assert.False(Directory.Exists(workspace.File("local/Swc2")));
            }
        }
    }
}
