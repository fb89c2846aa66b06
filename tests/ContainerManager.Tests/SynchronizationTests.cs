/*
 * Tests ContainerSynchronizationController, which is called in this order: Initialize, then
 * Analyze, then Synchronize, then WriteTargetContainerSetAndTargetCatalogs. Initialize takes the
 * source catalog path, the target set and the catalog in memory, and optionally a container path
 * and uuid. Analyze sets a diff status and a sync operation for each file, Synchronize writes the
 * files, and the last call writes the set and the catalogs. The cases are: a catalog already in
 * the set, an import from another set with newer, new and local-only files, the export of a
 * catalog built in code, a read-only target, and a missing workflow definition file.
 * WorkflowManager and MessagePool are static, so their state outlives each controller.
 */
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using Xunit;

namespace ContainerManager.Tests
{
    public class SynchronizationTests
    {
        /// <summary>
        /// Walks the first set, its first catalog and every child of that catalog's children, and
        /// matches each file synchronizer by file name. The target file is used when there is no
        /// source file, as for a file found only in the target. Single fails on no match or on two
        /// matches. The helper's name hides System.IO.File, so the tests write System.IO.File in
        /// full.
        /// </summary>
        private static FileSynchronizer File(ContainerSynchronizationController controller, string name)
        {
            return controller.ContainerSetSynchronizer.Children[0].Children[0].Children.SelectMany(a => a.Children).Cast<FileSynchronizer>()
                .Single(f => Path.GetFileName((f.SourceFile ?? f.TargetFile).Value) == name);
        }

        [Fact]
        public void ImportOfACatalogOfTheSetChangesNoFileAndListsItsFiles()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                // Both file texts are joined into one snapshot, so a single comparison covers the
                // set and the catalog.
                string before = System.IO.File.ReadAllText(workspace.LocalSet) + System.IO.File.ReadAllText(workspace.LocalCatalog);
                ContainerSynchronizationController controller = new ContainerSynchronizationController();
                controller.Initialize(workspace.LocalCatalog, workspace.LocalSet, Workspace.Load(workspace.LocalCatalog));
                controller.Analyze();
                // When the source is the set's own catalog, each file is Identical and gets
                // OnlyImportExport: it is listed for import, but not copied.
                Assert.Equal(SyncOperationEnum.OnlyImportExport, File(controller, "Swc1.arxml").SyncOperation);
                Assert.Equal(DiffStatusEnum.Identical, File(controller, "Swc1.arxml").DiffStatus);

                controller.Synchronize();
                controller.WriteTargetContainerSetAndTargetCatalogs();

                // The files are still reported in the Updated lists, split by type, even though
                // nothing on disk changed.
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.arxml") }, controller.UpdatedAutosarFiles);
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.a2l") }, controller.UpdatedA2lFiles);
                Assert.Equal(before, System.IO.File.ReadAllText(workspace.LocalSet) + System.IO.File.ReadAllText(workspace.LocalCatalog));
                // MessagePool.RootMessageContext is global; this checks that no step raised a
                // warning.
                Assert.False(MessagePool.RootMessageContext.AnyWarning);
            }
        }

        [Fact]
        public void ImportFromAnotherSetCopiesNewAndNewerFilesAndRecordsTheSet()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                // The local copy holds "v1", while the final assertion expects the external "v2";
                // Analyze reports the source as newer.
                workspace.Write("local/Swc2/Swc2.arxml", "<AUTOSAR>Swc2 v1</AUTOSAR>", 60);
                workspace.Write("local/Swc2/Old.arxml", "<AUTOSAR>only local</AUTOSAR>");
                // The local catalog for Swc2 carries the external uuid, so it is matched as the
                // same container. Old.arxml exists only on the local side.
                workspace.WriteCatalog("local/Swc2.ctlg", "Swc2", Workspace.ExternalUuid, "Swc2/Swc2.arxml", "Swc2/Old.arxml");
                // Rewrites the local set so that it lists both catalogs with their uuids.
                workspace.WriteSet("local/Local.cts", "torneTec", "Swc1.ctlg", Workspace.LocalUuid, "Swc2.ctlg", Workspace.ExternalUuid);

                ContainerSynchronizationController controller = new ContainerSynchronizationController();
                controller.Initialize(workspace.ExternalCatalog, workspace.LocalSet, Workspace.Load(workspace.ExternalCatalog));
                // Records the external set as associated with the local set; the assertion on
                // GetAssociatedContainerSetFiles checks this after writing.
                controller.ContainerSetSynchronizer.InsertAssociatedContainerSetInTargetContainerSet(workspace.ExternalSet);
                controller.Analyze();
                // Expected results: Swc2.arxml is SourceNewer and gets Overwrite, Swc2.a2l exists
                // only in the source and gets Copy, and Old.arxml is OnlyInTarget and gets None,
                // so it is kept.
                Assert.Equal(DiffStatusEnum.SourceNewer, File(controller, "Swc2.arxml").DiffStatus);
                Assert.Equal(SyncOperationEnum.Overwrite, File(controller, "Swc2.arxml").SyncOperation);
                Assert.Equal(SyncOperationEnum.Copy, File(controller, "Swc2.a2l").SyncOperation);
                Assert.Equal(DiffStatusEnum.OnlyInTarget, File(controller, "Old.arxml").DiffStatus);
                Assert.Equal(SyncOperationEnum.None, File(controller, "Old.arxml").SyncOperation);
                Assert.Equal(ExecutionModeEnum.ImportAndExportAndSynchronization, File(controller, "Old.arxml").GetVariableValue("ExecutionMode"));

                controller.Synchronize();
                controller.WriteTargetContainerSetAndTargetCatalogs();

                Assert.Equal("<AUTOSAR>Swc2 v2</AUTOSAR>", System.IO.File.ReadAllText(workspace.File("local/Swc2/Swc2.arxml")));
                Assert.Equal("/begin PROJECT Swc2", System.IO.File.ReadAllText(workspace.File("local/Swc2/Swc2.a2l")));
                // The existing entries keep their order and the copied a2l is appended; paths are
                // normalized to forward slashes before comparing.
                Assert.Equal(new[] { "Swc2/Swc2.arxml", "Swc2/Old.arxml", "Swc2/Swc2.a2l" }, Workspace.Load(workspace.File("local/Swc2.ctlg")).Ablocks[0].Files.Select(f => f.Value.Replace('\\', '/')));
                Assert.Equal(new[] { workspace.ExternalSet }, ContainerApiHelpers.GetAssociatedContainerSetFiles(workspace.LocalSet));
                // Only the newly copied a2l is reported, not any a2l that was left unchanged.
                Assert.Equal(new[] { workspace.File("local/Swc2/Swc2.a2l") }, controller.UpdatedA2lFiles);
            }
        }

        [Fact]
        public void ExportOfAnInMemoryCatalogCreatesTheTargetContainer()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                // A catalog built only in memory, with one ablock "Model" and one absolute AUTOSAR
                // entry.
                Catalog catalog = new Catalog { ShortName = new ShortName { Value = "Host" }, Category = new Category { Value = "SWC" } };
                catalog.Ablocks.Add(new Ablock { ShortName = new ShortName { Value = "Model" } });
                catalog.Ablocks[0].Files.Add(new FileEntry { Value = workspace.File("external/Swc2/Swc2.arxml"), Type = "AUTOSAR" });

                ContainerSynchronizationController controller = new ContainerSynchronizationController();
                // The target catalog is local/Host/Host.ctlg, registered under the container path
                // /Host and the uuid "host-uuid". Files are copied into Host/Model beside the
                // catalog, a folder named after the catalog and the ablock.
                controller.Initialize(workspace.File("local/Host/Host.ctlg"), workspace.LocalSet, catalog, "/Host", "host-uuid");
                controller.Analyze();
                controller.Synchronize();
                controller.WriteTargetContainerSetAndTargetCatalogs();

                string copied = workspace.File("local/Host/Host/Model/Swc2.arxml");
                Assert.Equal(new[] { copied }, controller.UpdatedAutosarFiles);
                Assert.True(System.IO.File.Exists(copied));
                // The entry is stored relative to the catalog's folder: Host/Model/Swc2.arxml.
                Assert.Equal("Host/Model/Swc2.arxml", Workspace.Load(workspace.File("local/Host/Host.ctlg")).Ablocks[0].Files[0].Value.Replace('\\', '/'));
                Assert.Equal("Host", ContainerApiHelpers.FindContainer(workspace.LocalSet, null, null, "/Host", "host-uuid"));
            }
        }

        [Fact]
        public void ReadOnlyTargetFileIsNotOverwrittenByTheDefaultRules()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                string target = workspace.Write("local/Swc2/Swc2.arxml", "old", 60);
                workspace.WriteCatalog("local/Swc2.ctlg", "Swc2", Workspace.ExternalUuid, "Swc2/Swc2.arxml");
                workspace.WriteSet("local/Local.cts", "torneTec", "Swc2.ctlg", Workspace.ExternalUuid);
                // Marked read-only after writing; the matching catalog and set make this file the
                // target of Swc2.arxml.
                System.IO.File.SetAttributes(target, FileAttributes.ReadOnly);

                ContainerSynchronizationController controller = new ContainerSynchronizationController();
                controller.Initialize(workspace.ExternalCatalog, workspace.LocalSet, Workspace.Load(workspace.ExternalCatalog));
                controller.ContainerSetSynchronizer.InsertAssociatedContainerSetInTargetContainerSet(workspace.ExternalSet);
                controller.Analyze();
                FileSynchronizer file = File(controller, "Swc2.arxml");
                // Analyze exposes the flag as the workflow variable TargetIsWritable. With it
                // false, Overwrite is not offered, so Synchronize leaves the content "old".
                Assert.False((bool)file.GetVariableValue("TargetIsWritable"));
                Assert.DoesNotContain(SyncOperationEnum.Overwrite, file.PossibleSyncOperations);

                controller.Synchronize();
                Assert.Equal("old", System.IO.File.ReadAllText(target));
            }
        }

        [Fact]
        public void MissingWorkflowFileIsReported()
        {
            using (Workspace workspace = new Workspace())
            {
                // Points the static WorkflowManager at a file that does not exist; Initialize then
                // reports an error in the root message context and leaves the supported version
                // list empty.
                WorkflowManager.WorkflowDefinitionFile = workspace.File("missing.ctw");
                WorkflowManager.Initialize();
                Assert.True(MessagePool.RootMessageContext.AnyError);
                Assert.Empty(WorkflowManager.SupportedAutosarVersions);
            }
        }
    }
}
