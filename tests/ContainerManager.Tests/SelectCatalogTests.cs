/*
 * Tests the SelectCatalog chooser, which shows container sets as tree roots with their catalogs
 * below them. The tests check that a checked catalog also checks its set and unchecks every other
 * node, and that clearing the check empties the catalog field and disables OK. They also cover
 * creating a new set, with its owner prompt, and a new catalog. When both a set and a catalog are
 * preset, other catalogs are refused and Cancel leaves no selection. Work that needs the shown
 * modal form goes into Ui.WhenShown callbacks, and ShowDialog returns once a callback clicks OK or
 * Cancel.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ChangeOwnerDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.SelectCatalogDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using Xunit;

namespace ContainerManager.Tests
{
    public class SelectCatalogTests
    {
        /// <summary>
        /// Adds the external set, by its path relative to the local folder, to the local set's
        /// associated sets and saves the file, so the chooser lists both sets.
        /// </summary>
        private static void Associate(Workspace workspace)
        {
            ContainerSetXmlDocument document = new ContainerSetXmlDocument(workspace.LocalSet);
            document.LoadXmlFile();
            ((ContainerSetType)document.RootElement).AssociatedContainerSets.Add("../external/External.cts");
            document.WriteXmlFile();
        }

        [Fact]
        public void HistoryTreeKeepsOneCatalogAndItsSetCheckedAndOkReturnsThem()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (SelectCatalog chooser = new SelectCatalog())
            {
                Associate(workspace);
                // The set is preselected before Initialize builds the tree, so the tree can start
                // from it.
                chooser.SelectedContainerSetFile = workspace.LocalSet;
                chooser.Initialize();
                ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(chooser, "selectCatalogTreeList");
                TreeListNode local = tree.Nodes.ElementAt(0), external = tree.Nodes.ElementAt(1);
                // Tree order: the local set first with Swc1.ctlg, then the associated external set
                // with Swc2.ctlg.
                Assert.Equal(new object[] { "Local.cts", "Swc1.ctlg", "External.cts", "Swc2.ctlg" },
                    new[] { local.GetValue("name"), local.Nodes.ElementAt(0).GetValue("name"), external.GetValue("name"), external.Nodes.ElementAt(0).GetValue("name") });

                Ui.WhenShown<SelectCatalog>(form =>
                {
                    // Checking a catalog also checks its set.
                    Ui.ClickCheckBox(external.Nodes.ElementAt(0));
                    Assert.True(external.Checked && external.Nodes.ElementAt(0).Checked);
                    // Checking a catalog in another set moves the whole selection: the local pair
                    // becomes checked and the external pair unchecked, so at most one catalog is
                    // checked at a time.
                    Ui.ClickCheckBox(local.Nodes.ElementAt(0));
                    Assert.True(local.Checked && local.Nodes.ElementAt(0).Checked);
                    Assert.False(external.Checked || external.Nodes.ElementAt(0).Checked);
                    // A second click on the same catalog unchecks it and its set, which leaves the
                    // catalog field empty and OK disabled.
                    Ui.ClickCheckBox(local.Nodes.ElementAt(0));
                    Assert.False(local.Checked || local.Nodes.ElementAt(0).Checked);
                    Assert.Equal(string.Empty, Ui.Find<ComboBoxEdit>(form, "comboBoxEditCatalog").Text);
                    Assert.False(Ui.Find<Button>(form, "btnOK").Enabled);
                    Ui.ClickCheckBox(external.Nodes.ElementAt(0));
                    Ui.Click(form, "btnOK");
                });

                Assert.Equal(DialogResult.OK, chooser.ShowDialog());
                // The result holds both the chosen catalog and the set that contains it.
                Assert.Equal(workspace.ExternalCatalog, chooser.SelectedCatalogFile);
                Assert.Equal(workspace.ExternalSet, chooser.SelectedContainerSetFile);
            }
        }

        [Fact]
        public void NewContainerSetAsksForItsOwnerAndNewCatalogIsCreated()
        {
            // Starts from an empty workspace with no set, so the new set has to be created.
            using (Workspace workspace = new Workspace())
            using (SelectCatalog chooser = new SelectCatalog())
            {
                Directory.CreateDirectory(workspace.File("new"));
                // Both flags are set before Initialize; the test then uses the buttons that create
                // a set and a catalog.
                chooser.AllowContainerSetSelection = true;
                chooser.AllowNewCatalog = true;
                chooser.Initialize();
                ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(chooser, "selectCatalogTreeList");

                Ui.WhenShown<SelectCatalog>(form =>
                {
                    // The file-dialog answer and the owner callback are queued before the button
                    // that opens them; the owner form appears after the save dialog, within the
                    // same click.
                    Ui.AnswerFileDialog("Create Container Set", workspace.File("new/New.cts"));
                    Ui.WhenShown<ChangeOwnerForm>(owner =>
                    {
                        Ui.Find<TextBox>(owner, "textBoxOwner").Text = "Integrator";
                        Ui.Click(owner, "btnOK");
                    });
                    Ui.ClickEditorButton(form, "comboBoxEditContainerSet", "SaveFileDialog");
                    Assert.Equal("New.cts", tree.Nodes.ElementAt(0).GetValue("name"));
                    Assert.True(tree.Nodes.ElementAt(0).Checked);
                    // The new set is checked in the tree and added at the top of the recently used
                    // files, with its path stored using backslashes.
                    Assert.Equal(workspace.File("new/New.cts").Replace('/', '\\'), Settings.Default.RecentUsedFiles[0]);

                    Ui.AnswerFileDialog("Create Catalog", workspace.File("new/Cat.ctlg"));
                    Ui.ClickEditorButton(form, "comboBoxEditCatalog", "SaveFileDialog");
                    // The catalog file is written as soon as it is created, and its short name
                    // comes from the file name: Cat.ctlg gives Cat.
                    Assert.Equal("Cat", Workspace.Load(workspace.File("new/Cat.ctlg")).ShortName.Value);
                    Ui.Click(form, "btnOK");
                });

                Assert.Equal(DialogResult.OK, chooser.ShowDialog());
                Assert.Equal(workspace.File("new/Cat.ctlg"), chooser.SelectedCatalogFile);
                ContainerSetXmlDocument created = new ContainerSetXmlDocument(workspace.File("new/New.cts"));
                created.LoadXmlFile();
                // The owner typed into ChangeOwnerForm is saved in the new set file.
                Assert.Equal("Integrator", ((ContainerSetType)created.RootElement).Owner);
            }
        }

        [Fact]
        public void FixedCatalogNameRefusesAnotherCatalogAndCancelSelectsNothing()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (SelectCatalog chooser = new SelectCatalog())
            {
                Associate(workspace);
                chooser.SelectedContainerSetFile = workspace.LocalSet;
                // Presetting both the set and the catalog turns on UseFixedCatalogName.
                chooser.SelectedCatalogFile = workspace.LocalCatalog;
                chooser.Initialize();
                ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(chooser, "selectCatalogTreeList");
                Assert.True(chooser.UseFixedCatalogName);
                Assert.True(tree.Nodes.ElementAt(0).Checked && tree.Nodes.ElementAt(0).Nodes.ElementAt(0).Checked);

                Ui.WhenShown<SelectCatalog>(form =>
                {
                    // With a fixed catalog name, clicking a catalog of another set leaves it
                    // unchecked, and the preset catalog stays checked.
                    Ui.ClickCheckBox(tree.Nodes.ElementAt(1).Nodes.ElementAt(0));
                    Assert.False(tree.Nodes.ElementAt(1).Nodes.ElementAt(0).Checked);
                    Assert.True(tree.Nodes.ElementAt(0).Nodes.ElementAt(0).Checked);
                    Ui.Click(form, "btnCancel");
                });

                Assert.Equal(DialogResult.Cancel, chooser.ShowDialog());
                // Cancel clears SelectedCatalogFile, even though it was set before Initialize.
                Assert.Null(chooser.SelectedCatalogFile);
            }
        }
    }
}
