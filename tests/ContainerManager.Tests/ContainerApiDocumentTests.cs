/*
 * Checks the container set and catalog XML documents. A set that is written is read back with its
 * containers, catalogs and associated sets resolved. Unreadable files leave no root element and
 * post errors to the message pool, and container lookup matches the uuid before the name.
 */
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using Xunit;

namespace ContainerManager.Tests
{
    public class ContainerApiDocumentTests
    {
        [Fact]
        public void CatalogAndContainerSetAreWrittenAndReadBack()
        {
            using (Workspace workspace = new Workspace())
            {
                workspace.WriteCatalog("set/A.ctlg", "A", Workspace.LocalUuid, "A/a.arxml", "A/a.a2l");
                workspace.WriteCatalog("set/sub/B.ctlg", "B", Workspace.ExternalUuid);
                ContainerSetXmlDocument written = new ContainerSetXmlDocument(workspace.WriteSet("set/Set.cts", "owner", "A.ctlg", Workspace.LocalUuid, "sub/B.ctlg", Workspace.ExternalUuid));
                // LoadXmlFile parses the set so it can be changed and written back with
                // WriteXmlFile; the second document then reads the written result.
                written.LoadXmlFile();
                ((ContainerSetType)written.RootElement).AssociatedContainerSets.Add("../other/Other.cts");
                written.WriteXmlFile();

                ContainerSetXmlDocument read = new ContainerSetXmlDocument(written.XmlFile);
                read.ReadContainerSetXmlFile();
                ContainerSetType set = (ContainerSetType)read.RootElement;

                Assert.Equal("owner", set.Owner);
                // Catalog paths stay relative to the set and use the platform separator, while
                // each container's catalog document points at the absolute file.
                Assert.Equal(new[] { "A.ctlg", Path.Combine("sub", "B.ctlg") }, set.Containers.Select(c => c.CatalogFile));
                Assert.Equal(workspace.File("set/sub/B.ctlg"), set.Containers[1].CatalogXmlDocument.XmlFile);
                Catalog catalog = set.Containers[0].Catalog;
                Assert.Equal("A", catalog.ShortName.Value);
                Assert.Equal("SWC", catalog.Category.Value);
                Assert.Equal(Workspace.LocalUuid, catalog.Uuid);
                // In this data the file type follows the extension: .arxml gives AUTOSAR and .a2l
                // gives A2L.
                Assert.Equal(new[] { "A/a.arxml:AUTOSAR", "A/a.a2l:A2L" }, catalog.Ablocks.Single().Files.Select(f => f.Value + ":" + f.Type));
                // The relative associated set path ../other/Other.cts is resolved against the
                // set's folder.
                Assert.Equal(new[] { workspace.File("other/Other.cts") }, ContainerApiHelpers.GetAssociatedContainerSetFiles(written.XmlFile));
                Assert.False(MessagePool.RootMessageContext.AnyWarning);
            }
        }

        [Fact]
        public void MissingOrMalformedFileGivesNoRootElementAndAnError()
        {
            using (Workspace workspace = new Workspace())
            {
                ContainerCatalogXmlDocument missing = new ContainerCatalogXmlDocument(workspace.File("missing.ctlg"));
                missing.LoadXmlFile();
                Assert.Null(missing.RootElement);
                Assert.True(missing.AnyError);
                Assert.True(MessagePool.RootMessageContext.AnyError);

                // The message pool is shared, so it is cleared here to check the malformed case on
                // its own.
                MessagePool.Clear();
                ContainerSetXmlDocument malformed = new ContainerSetXmlDocument(workspace.Write("bad.cts", "<ContainerSet><Container"));
                malformed.ReadContainerSetXmlFile();
                Assert.Null(malformed.RootElement);
                // The truncated XML yields exactly one message on the document.
                Assert.Single(malformed.Messages);
                Assert.True(MessagePool.CurrentContext.AnyError);
            }
        }

        [Fact]
        public void FindContainerPrefersUuidOverName()
        {
            using (Workspace workspace = new Workspace())
            {
                string setFile = workspace.WriteSet("Set.cts", "owner", "A.ctlg", Workspace.LocalUuid, "B.ctlg", Workspace.ExternalUuid);
                ContainerSetXmlDocument document = new ContainerSetXmlDocument(setFile);
                document.LoadXmlFile();
                ContainerSetType set = (ContainerSetType)document.RootElement;

                // Name A with the uuid of B finds B, because a matching uuid wins; with an unknown
                // uuid the lookup falls back to the name and finds A.
                Assert.Equal("B", ContainerApiHelpers.FindContainer(set, "A", Workspace.ExternalUuid, null, null).Name);
                Assert.Equal("A", ContainerApiHelpers.FindContainer(set, "A", "unknown", null, null).Name);
                Assert.Equal("B", ContainerApiHelpers.FindContainer(setFile, "B", null, null, null));
                // The file overload returns the container name, or null when neither the uuid nor
                // the name matches.
                Assert.Null(ContainerApiHelpers.FindContainer(setFile, "C", "unknown", null, null));
            }
        }
    }
}
