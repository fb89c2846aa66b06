/*
 * Runs the automation import, export and helper entry points end to end against temporary
 * workspaces. Each test builds files on disk, calls the steps in the order the API expects, and
 * then checks the returned flags, the reported updated files and what was written. Import calls
 * ImportLocalCatalog or ImportExternalCatalog before SynchronizeImport, and export calls
 * GenerateRequiredFiles, Initialize and SynchronizeExport in turn. The failure tests count how
 * often OnErrorInMessagePoolOccured is raised, to show that an error is reported once and that the
 * next step fails as well.
 */
using System;
using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation;
using Xunit;

namespace ContainerManager.Tests
{
    public class AutomationTests
    {
        [Fact]
        public void AutomationImportOfALocalCatalogGivesItsFiles()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                AutomationImport import = new AutomationImport(workspace.LocalSet);
                Assert.True(import.ImportLocalCatalog(workspace.LocalCatalog));
                // A null set means the catalog is synchronized without a source container set; the
                // reported lists hold only the local Swc1 files, split into AUTOSAR and A2L files.
                Assert.True(import.SynchronizeImport(null, workspace.LocalCatalog));

                Assert.Equal("Swc1", import.LocalCatalog.ShortName.Value);
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.arxml") }, import.UpdatedAutosarFiles);
                Assert.Equal(new[] { workspace.File("local/Swc1/Swc1.a2l") }, import.UpdatedA2LFiles);
            }
        }

        [Fact]
        public void AutomationImportOfAnExternalCatalogCopiesItIntoTheLocalSet()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                AutomationImport import = new AutomationImport(workspace.LocalSet);
                import.ImportExternalCatalog(workspace.ExternalSet, workspace.ExternalCatalog);
                // The external catalog is placed beside the local set and named after its file
                // before anything is synchronized.
                Assert.Equal(workspace.File("local/Swc2.ctlg"), import.LocalCatalogFilePath);
                Assert.True(import.SynchronizeImport(workspace.ExternalSet, workspace.ExternalCatalog));

                Assert.Equal("Swc2", import.LocalCatalog.ShortName.Value);
                Assert.Equal(new[] { workspace.File("local/Swc2/Swc2.arxml") }, import.UpdatedAutosarFiles);
                Assert.True(File.Exists(workspace.File("local/Swc2/Swc2.a2l")));
                // Passing the external set records it as an associated container set of the local
                // set.
                Assert.Equal(new[] { workspace.ExternalSet }, ContainerApiHelpers.GetAssociatedContainerSetFiles(workspace.LocalSet));
            }
        }

        [Fact]
        public void AutomationImportOfAnExternalCatalogWithoutItsSetCopiesItIntoTheLocalSet()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                AutomationImport import = new AutomationImport(workspace.LocalSet);
                import.ImportExternalCatalog(null, workspace.ExternalCatalog);
                Assert.True(import.SynchronizeImport(null, workspace.ExternalCatalog));

                Assert.Equal(new[] { workspace.File("local/Swc2/Swc2.arxml") }, import.UpdatedAutosarFiles);
                Assert.Equal("<AUTOSAR>Swc2 v2</AUTOSAR>", File.ReadAllText(workspace.File("local/Swc2/Swc2.arxml")));
                // Without an external set, the copy still brings over the file content and both
                // file entries of the catalog, but no set association is recorded.
                Assert.Equal(2, Workspace.Load(workspace.File("local/Swc2.ctlg")).Ablocks[0].Files.Count);
                Assert.Empty(ContainerApiHelpers.GetAssociatedContainerSetFiles(workspace.LocalSet));
            }
        }

        [Fact]
        public void AutomationImportOfAMissingCatalogFiresTheEventAndFails()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                int fired = 0;
                AutomationImport import = new AutomationImport(workspace.LocalSet);
                import.OnErrorInMessagePoolOccured += (sender, e) => fired++;

                // The missing catalog makes the import return false and raise the error event
                // exactly once; a later SynchronizeImport also fails rather than working on an
                // empty state.
                Assert.False(import.ImportLocalCatalog(workspace.File("local/Missing.ctlg")));
                Assert.Equal(1, fired);
                Assert.False(import.SynchronizeImport(null, workspace.File("local/Missing.ctlg")));
            }
        }

        [Fact]
        public void AutomationExportWritesTheTargetContainer()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                string targetSet = workspace.File("export/Target.cts");
                string targetCatalog = workspace.File("export/Swc2.ctlg");
                Catalog catalog = Workspace.Load(workspace.ExternalCatalog);
                // Catalog file entries are relative, so here they are made absolute under
                // external; Initialize receives only the catalog object and the target location.
                catalog.Ablocks[0].Files.ForEach(f => f.Value = workspace.File("external/" + f.Value));

                AutomationExport export = new AutomationExport(targetSet, targetCatalog);
                Assert.True(export.GenerateRequiredFiles());
                Assert.True(export.Initialize(catalog, new Uri(targetCatalog), "/Host/Swc2", "host-uuid"));
                Assert.True(export.SynchronizeExport());

                // The files land in a MetaData folder inside a folder named after the container,
                // next to the target catalog, for example export/Swc2/MetaData/Swc2.arxml.
                Assert.Equal(new[] { workspace.File("export/Swc2/MetaData/Swc2.arxml") }, export.UpdatedAutosarFiles);
                Assert.Equal(new[] { workspace.File("export/Swc2/MetaData/Swc2.a2l") }, export.UpdatedA2LFiles);
                Assert.Equal(2, Workspace.Load(targetCatalog).Ablocks[0].Files.Count);
                // FindContainer matches the host path and uuid that were given to Initialize in
                // the target set, and returns the container name Swc2.
                Assert.Equal("Swc2", ContainerApiHelpers.FindContainer(targetSet, null, null, "/Host/Swc2", "host-uuid"));
            }
        }

        [Fact]
        public void AutomationExportOfTwoCatalogsWithTheSameFileNamesKeepsEachContainersFile()
        {
            using (Workspace workspace = new Workspace())
            {
                string targetSet = workspace.File("out/Set.cts");
                foreach (string name in new[] { "SwcA", "SwcB" })
                {
                    // Both hosts use the same relative entry MetaData/Types.arxml with different
                    // content, so an export that wrote both to one place would overwrite the
                    // first.
                    workspace.Write("host" + name + "/MetaData/Types.arxml", "<AUTOSAR>" + name + "</AUTOSAR>");
                    Catalog catalog = Workspace.Load(workspace.WriteCatalog("host" + name + "/" + name + ".ctlg", name, Guid.NewGuid().ToString(), "MetaData/Types.arxml"));
                    catalog.Ablocks[0].Files[0].Value = workspace.File("host" + name + "/MetaData/Types.arxml");
                    AutomationExport export = new AutomationExport(targetSet, workspace.File("out/" + name + ".ctlg"));
                    // The && chain stops at the first step that returns false, so this one
                    // assertion covers all three steps.
                    Assert.True(export.GenerateRequiredFiles() && export.Initialize(catalog, new Uri(workspace.File("out/" + name + ".ctlg")), "/Host/" + name, catalog.Uuid) && export.SynchronizeExport());
                }

                foreach (string name in new[] { "SwcA", "SwcB" })
                {
                    // Each written catalog's entry is resolved against out and must still hold
                    // that container's own content.
                    string entry = Workspace.Load(workspace.File("out/" + name + ".ctlg")).Ablocks[0].Files[0].Value;
                    Assert.Equal("<AUTOSAR>" + name + "</AUTOSAR>", File.ReadAllText(Path.Combine(workspace.File("out"), entry)));
                }
            }
        }

        [Fact]
        public void AutomationExportWithoutACatalogFiresTheEventAndFails()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                int fired = 0;
                AutomationExport export = new AutomationExport(workspace.LocalSet, workspace.File("local/New.ctlg"));
                export.OnErrorInMessagePoolOccured += (sender, e) => fired++;

                // A null catalog makes Initialize fail and raise the error event once;
                // SynchronizeExport then returns false.
                Assert.False(export.Initialize(null, new Uri(workspace.File("local/New.ctlg")), null, null));
                Assert.Equal(1, fired);
                Assert.False(export.SynchronizeExport());
            }
        }

        [Fact]
        public void AutomationHelperWritesNewFilesAndAssociatesThem()
        {
            using (Workspace workspace = new Workspace())
            {
                string set = workspace.File("new/New.cts");
                string catalog = workspace.File("new/Cat.ctlg");
                Assert.True(AutomationHelper.WriteNewContainerSetFile(set));
                Assert.True(AutomationHelper.WriteNewCatalogFile(catalog));
                // The catalog is given by its path relative to the set's folder.
                Assert.True(AutomationHelper.AssociateContainerSetAndCatalog(set, "Cat.ctlg"));

                Catalog written = Workspace.Load(catalog);
                // The short name comes from the file name Cat.ctlg, and SWC is the category a new
                // catalog gets.
                Assert.Equal("Cat", written.ShortName.Value);
                Assert.Equal("SWC", written.Category.Value);
                ContainerSetXmlDocument document = new ContainerSetXmlDocument(set);
                document.ReadContainerSetXmlFile();
                Container container = Assert.Single(((ContainerSetType)document.RootElement).Containers);
                Assert.Equal("Cat", container.Catalog.ShortName.Value);

                // Importing the associated catalog fills in the container's name and uuid from the
                // catalog, so the set document is read again to see them.
                AutomationImport import = new AutomationImport(set);
                Assert.True(import.ImportLocalCatalog(catalog) && import.SynchronizeImport(null, catalog));
                document.ReadContainerSetXmlFile();
                container = Assert.Single(((ContainerSetType)document.RootElement).Containers);
                Assert.Equal("Cat", container.Name);
                Assert.Equal(written.Uuid, container.Uuid);
                // Associating a catalog with a set file that does not exist returns false.
                Assert.False(AutomationHelper.AssociateContainerSetAndCatalog(workspace.File("none/None.cts"), "Cat.ctlg"));
            }
        }
    }
}
