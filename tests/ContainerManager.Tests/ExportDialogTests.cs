/*
 * Tests ExportDialog, which gets a source catalog held in memory, a target catalog path, a
 * container path and a uuid through Initialize. It fills the tree with target paths, and on OK
 * writes the files, the target catalog and, when there is one, the entry in the target container
 * set. The cases cover: a host catalog exported into the set, a catalog of the set re-exported to
 * another folder, an export without any set, re-choosing the target through the catalog chooser,
 * and Initialize without a target path, which derives the target catalog name. The tests check the
 * results on disk and through the dialog's Updated lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using Xunit;

namespace ContainerManager.Tests
{
    public class ExportDialogTests
    {
        /// <summary>
        /// Loads the external catalog and rewrites each file entry to an absolute path under
        /// external/. The catalog handed to Initialize lives only in memory, so its entries are
        /// made absolute instead of being left relative to a catalog file.
        /// </summary>
        private static Catalog HostCatalog(Workspace workspace)
        {
            Catalog catalog = Workspace.Load(workspace.ExternalCatalog);
            catalog.Ablocks[0].Files.ForEach(f => f.Value = workspace.File("external/" + f.Value));
            return catalog;
        }

        [Fact]
        public void InitializeFillsTheTreeAndOkWritesTheTargetContainer()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ExportDialog dialog = new ExportDialog(workspace.LocalSet))
            {
                dialog.Show();
                string targetCatalog = workspace.File("local/Exported/Swc2.ctlg");
                // The target catalog local/Exported/Swc2.ctlg puts the container folder Swc2
                // beside it, with files under MetaData. For example, Swc2.arxml goes to
                // local/Exported/Swc2/MetaData/Swc2.arxml, as the next assertion checks.
                Assert.True(dialog.Initialize(HostCatalog(workspace), new Uri(targetCatalog), "/Host/Swc2", "host-uuid"));

                ContainerManagerTreeList treeList = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                Assert.Equal(new[] { workspace.File("local/Exported/Swc2/MetaData/Swc2.arxml"), workspace.File("local/Exported/Swc2/MetaData/Swc2.a2l") },
                    treeList.RootNode.Nodes.ElementAt(0).Nodes.Select(n => (string)n.GetValue("targetPath")));
                // The version combo lists exactly WorkflowManager.SupportedAutosarVersions, in the
                // same order, and 4.3.0 is preselected for the export.
                Assert.Equal(WorkflowManager.SupportedAutosarVersions, Ui.Find<ComboBox>(dialog, "cBxAutosarVersion").Items.Cast<string>());
                Assert.Equal("4.3.0", dialog.AutosarVersionForExport);
                Assert.Equal(targetCatalog, Ui.Find<ComboBoxEdit>(dialog, "comboBoxEdit").Text);

                Ui.Click(dialog, "btnOK");

                // Only the arxml is reported as an updated AUTOSAR file, though both files are
                // written and the target catalog gets two entries. FindContainer then finds the
                // new container Swc2 in the set by its path and uuid.
                Assert.Equal(new[] { workspace.File("local/Exported/Swc2/MetaData/Swc2.arxml") }, dialog.UpdatedAutosarFiles);
                Assert.True(File.Exists(workspace.File("local/Exported/Swc2/MetaData/Swc2.a2l")));
                Assert.Equal(2, Workspace.Load(targetCatalog).Ablocks[0].Files.Count);
                Assert.Equal("Swc2", ContainerApiHelpers.FindContainer(workspace.LocalSet, null, null, "/Host/Swc2", "host-uuid"));
            }
        }

        [Fact]
        public void OkOnACatalogOfTheSetMovedToAnotherFolderKeepsItsEntriesNamingTheSameFiles()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ExportDialog dialog = new ExportDialog(workspace.LocalSet))
            {
                // Uses a catalog that already belongs to the local set, with entries made absolute
                // under local/ in the same way HostCatalog does for external/.
                Catalog catalog = Workspace.Load(workspace.LocalCatalog);
                catalog.Ablocks[0].Files.ForEach(f => f.Value = workspace.File("local/" + f.Value));
                string targetCatalog = workspace.File("local/Exported/Swc1.ctlg");
                // Passes the catalog's own uuid, so the export targets the container the set
                // already knows, but with a catalog file in another folder.
                Assert.True(dialog.Initialize(catalog, new Uri(targetCatalog), "/Host/Swc1", catalog.Uuid));

                // Calls the OK handler directly; the dialog is never shown in this test.
                dialog.btnOK_Click(null, EventArgs.Empty);

                // The entries of the written catalog, resolved against local/Exported, lead back
                // to the original files in local/Swc1, so the move changes the relative paths but
                // not the files they name.
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.arxml"), workspace.File("local/Swc1/Swc1.a2l") },
                    Workspace.Load(targetCatalog).Ablocks[0].Files.Select(f => UriTools.GetAbsoluteFileName(workspace.File("local/Exported"), f.Value)));
            }
        }

        [Fact]
        public void OkWithoutATargetSetWritesTheCatalogAndItsFilesButNoSet()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ExportDialog dialog = new ExportDialog(null))
            {
                string targetCatalog = workspace.File("lone/Swc2.ctlg");
                Assert.True(dialog.Initialize(HostCatalog(workspace), new Uri(targetCatalog), "/Host/Swc2", "host-uuid"));
                ContainerManagerTreeList treeList = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                // With no set, every file node of the container gets the Copy operation.
                Assert.All(treeList.RootNode.Nodes.ElementAt(0).Nodes, n => Assert.Equal(SyncOperationEnum.Copy, ((FileSynchronizer)((TreeNodeBase)n).Synchronizer).SyncOperation));

                dialog.btnOK_Click(null, EventArgs.Empty);

                Assert.Equal(new[] { workspace.File("lone/Swc2/MetaData/Swc2.arxml"), workspace.File("lone/Swc2/MetaData/Swc2.a2l") },
                    Workspace.Load(targetCatalog).Ablocks[0].Files.Select(f => UriTools.GetAbsoluteFileName(workspace.File("lone"), f.Value)).Where(File.Exists));
                // The only .cts files under the workspace are the two it came with, so no
                // container set was written.
                Assert.Empty(Directory.GetFiles(workspace.Root, "*.cts", SearchOption.AllDirectories).Except(new[] { workspace.LocalSet, workspace.ExternalSet }));
            }
        }

        [Fact]
        public void CatalogButtonReinitializesOnTheChosenTargetCatalog()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ExportDialog dialog = new ExportDialog(workspace.LocalSet))
            {
                dialog.Show();
                Assert.True(dialog.Initialize(HostCatalog(workspace), new Uri(workspace.File("local/Swc2.ctlg")), "/Host/Swc2", "host-uuid"));

                Ui.WhenShown<SelectCatalog>(chooser =>
                {
                    ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(chooser, "selectCatalogTreeList");
                    // The chooser opens with the first set and its second catalog checked, which
                    // is the current target local/Swc2.ctlg.
                    Assert.True(tree.Nodes.ElementAt(0).Checked && tree.Nodes.ElementAt(0).Nodes.ElementAt(1).Checked);
                    Ui.Click(chooser, "btnOK");
                });
                // The editor button named "OpenFileDialog" opens the SelectCatalog chooser; after
                // its OK the dialog initializes again on the chosen catalog, so the tree has a
                // single root named Swc2 and the version list is filled again.
                Ui.ClickEditorButton(dialog, "comboBoxEdit", "OpenFileDialog");

                ContainerManagerTreeList treeList = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                Assert.Equal(workspace.File("local/Swc2.ctlg"), Ui.Find<ComboBoxEdit>(dialog, "comboBoxEdit").Text);
                Assert.Equal("Swc2", treeList.RootNode.GetValue("name"));
                Assert.Single(treeList.Nodes);
                Assert.Equal(WorkflowManager.SupportedAutosarVersions, Ui.Find<ComboBox>(dialog, "cBxAutosarVersion").Items.Cast<string>());
            }
        }

        [Fact]
        public void InitializeWithoutATargetCatalogNamesANewOneInTheTargetSet()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ExportDialog dialog = new ExportDialog(workspace.LocalSet))
            {
                dialog.Show();
                // This overload takes no target path; the target catalog is named after the source
                // catalog's short name in the folder of the target set, so Swc2 becomes
                // local/Swc2.ctlg.
                Assert.True(dialog.Initialize(HostCatalog(workspace), "/Host/Swc2", "host-uuid"));
                Assert.Equal(workspace.File("local/Swc2.ctlg"), Ui.Find<ComboBoxEdit>(dialog, "comboBoxEdit").Text);

                Ui.Click(dialog, "btnOK");

                // The a2l file is reported in UpdatedA2LFiles, and the new catalog gets the short
                // name Swc2.
                Assert.Equal(new[] { workspace.File("local/Swc2/MetaData/Swc2.a2l") }, dialog.UpdatedA2LFiles);
                Assert.Equal("Swc2", Workspace.Load(workspace.File("local/Swc2.ctlg")).ShortName.Value);
            }
        }
    }
}
