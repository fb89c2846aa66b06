/*
 * Command-line host for the container dialogs and automation classes. The first argument picks a
 * mode, the remaining arguments are file paths made absolute by Arg, and after the dialog or
 * automation run the program prints the values a host would read back. The export modes first load
 * a catalog file into memory with its file entries made absolute, as a host holds it, and tie it
 * to the element path /Host/ plus its short name. The exit code is 0 after a dialog or a
 * successful automation, 1 after a failed automation, and 2 with the usage text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog;

namespace ContainerDialogsExample
{
    /// <summary>
    /// Does the host's part: opens a dialog or runs an automation class, then prints what the host reads back.
    /// </summary>
    public static class Program
    {
        private const string Usage = @"usage:
  import       <localSet.cts> [catalog.ctlg [externalSet.cts]]   ImportDialog (optionally with a catalog imported)
  export       <targetSet.cts> <hostCatalog.ctlg> [targetCatalog.ctlg]   ExportDialog on the host's in-memory catalog
  select       [set.cts]                                      SelectCatalog
  auto-import  <localSet.cts> <catalog.ctlg> [externalSet.cts]   AutomationImport
  auto-export  <targetSet.cts> <hostCatalog.ctlg> <targetCatalog.ctlg>   AutomationExport";

        [STAThread]
        public static int Main(string[] args)
        {
            // A missing argument becomes null instead of throwing, and a present one is resolved
            // against the current directory.
            string Arg(int index) => args.Length > index ? Path.GetFullPath(args[index]) : null;
            Application.EnableVisualStyles();
            // A mode alone is accepted only for select. Example: a lone "import" gives null and
            // falls to the usage text.
            switch (args.Length > 1 || (args.Length == 1 && args[0] == "select") ? args[0] : null)
            {
                case "import":
                    using (ImportDialog dialog = new ImportDialog(Arg(1)))
                    {
                        dialog.OnErrorInMessagePoolOccured += (s, e) => Console.WriteLine("error in message pool");
                        // Three arguments import a local catalog. Four or more import from an
                        // external set, passing the set path (argument 3) before the catalog path
                        // (argument 2).
                        if (args.Length == 3)
                        {
                            dialog.ImportLocalCatalog(Arg(2));
                        }
                        else if (args.Length > 3)
                        {
                            dialog.ImportExternalCatalog(Arg(3), Arg(2));
                        }

                        Console.WriteLine("result: " + dialog.ShowDialog());
                        Print("local catalog", dialog.LocalCatalog == null ? null : dialog.LocalCatalog.ShortName.Value);
                        Print("local catalog file", dialog.LocalCatalogFilePath);
                        Console.WriteLine("import AUTOSAR files: {0}, import A2L files: {1}", dialog.ImportAutosarFiles, dialog.ImportA2LFiles);
                        PrintUpdated(dialog.DialogResult == DialogResult.OK ? dialog.UpdatedAutosarFiles : null, dialog.DialogResult == DialogResult.OK ? dialog.UpdatedA2LFiles : null);
                    }

                    return 0;
                case "export":
                    using (ExportDialog dialog = new ExportDialog(Arg(1)))
                    {
                        dialog.OnErrorInMessagePoolOccured += (s, e) => Console.WriteLine("error in message pool");
                        Catalog catalog = LoadHostCatalog(Arg(2));
                        // A fourth argument gives the target catalog URI explicitly, otherwise the
                        // overload without it is used. If the catalog fails to load, Initialize is
                        // skipped and false is printed, but the dialog is still shown.
                        bool initialized = catalog != null && (args.Length > 3
                            ? dialog.Initialize(catalog, new Uri(Arg(3)), "/Host/" + catalog.ShortName.Value, catalog.Uuid)
                            : dialog.Initialize(catalog, "/Host/" + catalog.ShortName.Value, catalog.Uuid));
                        Console.WriteLine("initialized: " + initialized);
                        Console.WriteLine("result: " + dialog.ShowDialog());
                        Print("target catalog", dialog.CatalogUri == null ? null : dialog.CatalogUri.LocalPath);
                        Print("AUTOSAR version", dialog.AutosarVersionForExport);
                        PrintUpdated(dialog.DialogResult == DialogResult.OK ? dialog.UpdatedAutosarFiles : null, dialog.DialogResult == DialogResult.OK ? dialog.UpdatedA2LFiles : null);
                    }

                    return 0;
                case "select":
                    using (SelectCatalog dialog = new SelectCatalog())
                    {
                        dialog.AllowContainerSetSelection = true;
                        dialog.AllowNewCatalog = true;
                        dialog.OpenedFromExe = true;
                        // Null when no set path was given.
                        dialog.SelectedContainerSetFile = Arg(1);
                        dialog.Initialize();
                        Console.WriteLine("result: " + dialog.ShowDialog());
                        Print("container set", dialog.SelectedContainerSetFile);
                        Print("catalog", dialog.SelectedCatalogFile);
                    }

                    return 0;
                case "auto-import":
                    AutomationImport import = new AutomationImport(Arg(1));
                    import.OnErrorInMessagePoolOccured += (s, e) => Console.WriteLine("error in message pool");
                    // The external import's outcome is not checked, so on that branch only
                    // SynchronizeImport decides the result.
                    bool imported = true;
                    if (args.Length > 3)
                    {
                        import.ImportExternalCatalog(Arg(3), Arg(2));
                    }
                    else
                    {
                        imported = import.ImportLocalCatalog(Arg(2));
                    }

                    // Arg(3) is null when no external set was given.
                    imported = imported && import.SynchronizeImport(Arg(3), Arg(2));
                    Console.WriteLine("imported: " + imported);
                    Print("local catalog", import.LocalCatalog == null ? null : import.LocalCatalog.ShortName.Value);
                    Print("local catalog file", import.LocalCatalogFilePath);
                    PrintUpdated(imported ? import.UpdatedAutosarFiles : null, imported ? import.UpdatedA2LFiles : null);
                    return imported ? 0 : 1;
                case "auto-export":
                    AutomationExport export = new AutomationExport(Arg(1), Arg(3));
                    export.OnErrorInMessagePoolOccured += (s, e) => Console.WriteLine("error in message pool");
                    Catalog hostCatalog = LoadHostCatalog(Arg(2));
                    // The steps run in order and stop at the first failure through &&: load,
                    // generate required files, initialize with the target catalog URI,
                    // synchronize.
                    bool exported = hostCatalog != null && export.GenerateRequiredFiles()
                        && export.Initialize(hostCatalog, new Uri(Arg(3)), "/Host/" + hostCatalog.ShortName.Value, hostCatalog.Uuid)
                        && export.SynchronizeExport();
                    Console.WriteLine("exported: " + exported);
                    PrintUpdated(exported ? export.UpdatedAutosarFiles : null, exported ? export.UpdatedA2LFiles : null);
                    return exported ? 0 : 1;
                default:
                    Console.WriteLine(Usage);
                    return 2;
            }
        }

        /// <summary>
        /// Reads a catalog file as the host holds it in memory: with absolute file paths.
        /// </summary>
        private static Catalog LoadHostCatalog(string file)
        {
            ContainerCatalogXmlDocument document = new ContainerCatalogXmlDocument(file);
            document.LoadXmlFile();
            Catalog catalog = document.RootElement as Catalog;
            // A catalog that did not load gives an empty loop, and null is returned.
            foreach (Ablock ablock in catalog == null ? new List<Ablock>() : catalog.Ablocks)
            {
                foreach (FileEntry entry in ablock.Files)
                {
                    // Example: catalog C:\w\a.ctlg with entry arxml\x.arxml gives
                    // C:\w\arxml\x.arxml, while an absolute entry stays as is.
                    entry.Value = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), entry.Value));
                }
            }

            return catalog;
        }

        private static void Print(string name, string value)
        {
            Console.WriteLine("{0}: {1}", name, value ?? "<none>");
        }

        private static void PrintUpdated(IList<string> autosarFiles, IList<string> a2lFiles)
        {
            Console.WriteLine("updated AUTOSAR files: " + (autosarFiles == null ? "<none>" : string.Join(", ", autosarFiles)));
            Console.WriteLine("updated A2L files: " + (a2lFiles == null ? "<none>" : string.Join(", ", a2lFiles)));
        }
    }
}
