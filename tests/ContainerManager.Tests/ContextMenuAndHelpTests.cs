/*
 * Tests the context menu on a file node of the import dialog tree, and how help files are found
 * and reported when missing. The first test imports the local catalog and toggles the read-only
 * attribute of the arxml file through the node's menu. After each toggle it checks that the file
 * attribute on disk and the synchronizer's writable flag agree, then opens the workflow rule
 * dialog and reads its texts. The second test clicks the help button before and after a help file
 * is registered with HelpManager, then opens the contents page. Forms opened by an action are
 * handled by callbacks passed to Ui.WhenShown, and each callback is registered before the action
 * that opens its form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl;
using Xunit;

namespace ContainerManager.Tests
{
    public class ContextMenuAndHelpTests
    {
        /// <summary>
        /// Right-clicks the node's name cell so the node's context menu is filled, then returns the
        /// one item with the given caption; Single throws if the caption is missing or appears
        /// twice, which fails the test.
        /// </summary>
        private static DXMenuItem RightClick(TreeNodeBase node, string caption)
        {
            Ui.ClickCell(node, "name", MouseButtons.Right);
            return node.ContextMenu.Items.Single(item => item.Caption == caption);
        }

        [Fact]
        public void MakeReadOnlyAndWritableChangeTheFileAndShowWorkflowRuleOpensTheRule()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ImportDialog dialog = new ImportDialog(workspace.LocalSet))
            {
                dialog.Show();
                dialog.ImportLocalCatalog(workspace.LocalCatalog);
                ContainerManagerTreeList tree = Ui.Find<ContainerManagerTreeList>(dialog, "importExportTreeList");
                // Takes the first file of the first child of the root; in this catalog that is
                // Swc1.arxml, which is listed before Swc1.a2l.
                FileNode arxml = (FileNode)tree.RootNode.Nodes.ElementAt(0).Nodes.ElementAt(0);
                string file = workspace.File("local/Swc1/Swc1.arxml");

                // Calls the node's click handler directly, with the menu item as sender, instead
                // of clicking the popup menu; the same handler serves every item, so the sender
                // picks the action.
                arxml.contextMenu_Click(RightClick(arxml, "Make Read-Only"), EventArgs.Empty);
                Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);
                Assert.False(arxml.Synchronizer.TargetIsWritable);
                // Once the file is read-only, the menu holds exactly two items: "Make Writable"
                // replaces "Make Read-Only", and the rule entry stays.
                DXMenuItem makeWritable = RightClick(arxml, "Make Writable");
                Assert.Equal(new[] { "Make Writable", "Show Workflow Rule..." }, arxml.ContextMenu.Items.Select(i => i.Caption));

                arxml.contextMenu_Click(makeWritable, EventArgs.Empty);
                Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) == 0);
                Assert.True(arxml.Synchronizer.TargetIsWritable);

                // Filled inside the callback and asserted only after the click returns, because
                // the callback closes the rule dialog before the test continues.
                string rule = null, operation = null;
                Ui.WhenShown<ShowWorkflowRuleDialog>(ruleDialog =>
                {
                    rule = Ui.Find<TextBox>(ruleDialog, "workflowRuleTextBox").Text;
                    operation = Ui.Find<Label>(ruleDialog, "syncOperationDescription2").Text;
                    Assert.Contains("Source.File.Name: 'Swc1.arxml'", Ui.Find<TextBox>(ruleDialog, "workflowVariablesTextBox").Text);
                    Assert.StartsWith("Rule set 'Default'", Ui.Find<TextBox>(ruleDialog, "workflowRuleSetTextBox").Text);
                    ruleDialog.Close();
                });
                // This click opens the ShowWorkflowRuleDialog, which runs the callback registered
                // above; that callback captures the texts and closes the dialog, so the click
                // returns.
                arxml.contextMenu_Click(RightClick(arxml, "Show Workflow Rule..."), EventArgs.Empty);
                Assert.StartsWith("Rule 'Import of a local catalog'", rule);
                Assert.Equal("The file is imported to SystemDesk.", operation);
            }
        }

        [Fact]
        public void HelpButtonNamesTheMissingHelpFileAndRegisteredFilesAreFound()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            using (ImportDialog dialog = new ImportDialog(workspace.LocalSet))
            {
                dialog.Show();
                // One variable is reused by all three message-box callbacks; each assertion reads
                // it right after the action that opened the box.
                string message = null;
                Ui.WhenShown<Form>(box =>
                {
                    message = Ui.MessageBoxText(box);
                    box.Close();
                }, "Cannot Open Help File");
                Ui.Click(dialog, "btnHelp");
                Ui.ThrowFailure();
                Assert.Contains("ContainerManager.chm", message);

                // Registers Registered.chm under three numeric keys; the fifth argument repeats
                // the fourth. A lookup with the same first three keys returns the file, and a
                // lookup that differs only in the second key returns an empty string, not null.
                HelpManager.AddHelpFile("Registered.chm", 26, 3, 872538113, 872538113);
                Assert.Equal("Registered.chm", HelpManager.FindHelpFile(26, 3, 872538113));
                Assert.Equal(string.Empty, HelpManager.FindHelpFile(26, 4, 872538113));
                Ui.WhenShown<Form>(box =>
                {
                    message = Ui.MessageBoxText(box);
                    box.Close();
                }, "Cannot Open Help File");
                // The help button now names the registered file, but that file is absent too, so
                // the same "Cannot Open Help File" box appears.
                Ui.Click(dialog, "btnHelp");
                Assert.Contains("Registered.chm", message);

                Ui.WhenShown<Form>(box =>
                {
                    message = Ui.MessageBoxText(box);
                    box.Close();
                }, "Cannot Open Help File");
                // The contents page names a different help file from the one the dialog's help
                // button uses.
                HelpManager.ShowContentsPage();
                Assert.Contains("torneTecHelpDesk.chm", message);
            }
        }
    }
}
