/*
 * Gives each test its own temporary folder and builders for the files an import needs: raw files,
 * catalogs with one a-block, and container sets pointing at catalogs, written through the
 * container API's XML documents. Construction and disposal both clear the message pool and the
 * workflow definition file, which are static state shared across tests; for this reason the
 * assembly attribute turns off parallel test runs. Tests create a Workspace, call
 * WithLocalAndExternal or the writers, and read results back with Load. Dispose deletes the folder
 * and then rethrows any failure a modal dialog handler recorded in Ui.
 */
using System;
using System.IO;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ContainerManager.Tests
{
    /// <summary>
    /// A temporary folder with container sets, catalogs and files for one test; resets the API's static state.
    /// </summary>
    internal sealed class Workspace : IDisposable
    {
        /// <summary>
        /// Fixed UUIDs, each written both into a catalog and into the set entry that points at that
        /// catalog in WithLocalAndExternal.
        /// </summary>
        public const string LocalUuid = "11111111-1111-1111-1111-111111111111";
        public const string ExternalUuid = "22222222-2222-2222-2222-222222222222";

        public Workspace()
        {
            // A fresh GUID in N format (32 hex digits, no hyphens) keeps the folders of separate
            // tests apart.
            this.Root = Path.Combine(Path.GetTempPath(), "cm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Root);
            // Clears static state before the test runs, in case an earlier test left messages or a
            // workflow definition file behind.
            MessagePool.Clear();
            WorkflowManager.WorkflowDefinitionFile = null;
        }

        public string Root { get; }

        public string LocalSet => this.File("local/Local.cts");

        public string LocalCatalog => this.File("local/Swc1.ctlg");

        public string ExternalSet => this.File("external/External.cts");

        public string ExternalCatalog => this.File("external/Swc2.ctlg");

        public string File(string relative)
        {
            // Callers write forward slashes, converted to the platform separator; for example
            // "local/Swc1.ctlg" becomes Root\local\Swc1.ctlg on Windows.
            return Path.Combine(this.Root, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Creates missing folders, overwrites the file and backdates its last write time by
        /// minutesAgo; with the default 0 the time is now.
        /// </summary>
        public string Write(string relative, string content, int minutesAgo = 0)
        {
            string file = this.File(relative);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, content);
            System.IO.File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(-minutesAgo));
            return file;
        }

        /// <summary>Writes a catalog with one a-block "MetaData" holding the given files (relative to the catalog), each of the category of its extension.</summary>
        public string WriteCatalog(string relative, string shortName, string uuid, params string[] files)
        {
            Catalog catalog = new Catalog { Uuid = uuid, ShortName = new ShortName { Value = shortName }, Category = new Category { Value = "SWC" }, Creator = "SystemDesk" };
            Ablock ablock = new Ablock { ShortName = new ShortName { Value = "MetaData" } };
            foreach (string file in files)
            {
                // Only the extension decides the type: .a2l gives A2L, anything else AUTOSAR.
                ablock.Files.Add(new FileEntry { Value = file, Type = file.EndsWith(".a2l") ? "A2L" : "AUTOSAR" });
            }

            catalog.Ablocks.Add(ablock);
            // The catalog becomes the document's root and is serialized to File(relative).
            ContainerCatalogXmlDocument document = new ContainerCatalogXmlDocument(this.File(relative)) { RootElement = catalog };
            document.WriteXmlFile();
            return document.XmlFile;
        }

        /// <summary>Writes a container set whose containers are named after their catalog files and carry the given UUIDs.</summary>
        public string WriteSet(string relative, string owner, params string[] catalogAndUuid)
        {
            ContainerSetType set = new ContainerSetType { Owner = owner };
            // Arguments come in pairs, catalog file then UUID, so the loop steps by two; for
            // example ("Swc1.ctlg", LocalUuid) yields one container named Swc1.
            for (int i = 0; i < catalogAndUuid.Length; i += 2)
            {
                set.Containers.Add(new Container { Name = Path.GetFileNameWithoutExtension(catalogAndUuid[i]), CatalogFile = catalogAndUuid[i], Uuid = catalogAndUuid[i + 1] });
            }

            ContainerSetXmlDocument document = new ContainerSetXmlDocument(this.File(relative)) { RootElement = set };
            document.WriteXmlFile();
            return document.XmlFile;
        }

        /// <summary>Local set with Swc1 (an .arxml and an .a2l file); external set with Swc2 (the same).</summary>
        public Workspace WithLocalAndExternal()
        {
            // Both sides use the same relative layout but differ in names, UUIDs, owners and arxml
            // content.
            this.Write("local/Swc1/Swc1.arxml", "<AUTOSAR>Swc1</AUTOSAR>");
            this.Write("local/Swc1/Swc1.a2l", "/begin PROJECT Swc1");
            this.WriteCatalog("local/Swc1.ctlg", "Swc1", LocalUuid, "Swc1/Swc1.arxml", "Swc1/Swc1.a2l");
            this.WriteSet("local/Local.cts", "torneTec", "Swc1.ctlg", LocalUuid);
            this.Write("external/Swc2/Swc2.arxml", "<AUTOSAR>Swc2 v2</AUTOSAR>");
            this.Write("external/Swc2/Swc2.a2l", "/begin PROJECT Swc2");
            this.WriteCatalog("external/Swc2.ctlg", "Swc2", ExternalUuid, "Swc2/Swc2.arxml", "Swc2/Swc2.a2l");
            this.WriteSet("external/External.cts", "Supplier", "Swc2.ctlg", ExternalUuid);
            return this;
        }

        public static Catalog Load(string catalogFile)
        {
            ContainerCatalogXmlDocument document = new ContainerCatalogXmlDocument(catalogFile);
            document.LoadXmlFile();
            // The as cast yields null if the loaded root is not a Catalog.
            return document.RootElement as Catalog;
        }

        public void Dispose()
        {
            // Clears attributes such as read-only on every file first, since a recursive
            // Directory.Delete fails on read-only files.
            foreach (string file in Directory.GetFiles(this.Root, "*", SearchOption.AllDirectories))
            {
                System.IO.File.SetAttributes(file, FileAttributes.Normal);
            }

            Directory.Delete(this.Root, true);
            // Resets static state after deletion and rethrows a recorded dialog failure last, so
            // the folder and static state are cleaned before that failure surfaces.
            MessagePool.Clear();
            WorkflowManager.WorkflowDefinitionFile = null;
            Ui.ThrowFailure();
        }
    }
}
