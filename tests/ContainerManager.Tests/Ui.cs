using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace ContainerManager.Tests
{
    /// <summary>
    /// Drives the dialogs as a user does: clicks buttons, editor buttons, check boxes and cells, answers modal dialogs.
    /// </summary>
    internal static class Ui
    {
        private const int Indent = 16;
        private static Exception failure;

        /// <summary>Runs the action on the next shown form of the given type, from within its modal loop.</summary>
        public static void WhenShown<T>(Action<T> action, string text = null) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it also ticks inside a modal
            // dialog's loop. Call this before ShowDialog, because ShowDialog blocks until the
            // dialog closes.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (text == null || f.Text == text));
                if (form != null)
                {
                    // Stops before the action runs, so the handler fires only once, even if the
                    // action opens another modal loop.
                    timer.Stop();
                    timer.Dispose();
                    try
                    {
                        action(form);
                    }
                    catch (Exception ex)
                    {
                        // An exception thrown here would escape a timer tick. It is kept for
                        // ThrowFailure, and closing the form lets ShowDialog return. Only the
                        // latest failure is kept.
                        failure = ex;
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Throws what failed in a modal dialog's handler.</summary>
        public static void ThrowFailure()
        {
            // Cleared before throwing so the failure cannot surface again in a later test.
            Exception caught = failure;
            failure = null;
            if (caught != null)
            {
                throw new InvalidOperationException("A modal dialog's handler failed.", caught);
            }
        }

        /// <summary>Gets the message a message box shows (Mono draws it from a field of its form).</summary>
        public static string MessageBoxText(Form messageBox)
        {
            // This depends on a private field of Mono's message box form. Elsewhere GetField
            // returns null and this call throws.
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(messageBox);
        }

        /// <summary>Answers the file dialog with the given title: types the file name and presses its accept button.</summary>
        public static void AnswerFileDialog(string title, string fileName)
        {
            WhenShown<Form>(dialog =>
            {
                // The file name box is the one combo box with DropDown style.
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }, title);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. It throws unless exactly one control has the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string buttonName)
        {
            Find<Button>(parent, buttonName).PerformClick();
        }

        /// <summary>Clicks the editor button with the given caption.</summary>
        public static void ClickEditorButton(Control parent, string editName, string caption)
        {
            // Every child button must carry an EditorButton in its Tag, or the cast throws.
            Find<ComboBoxEdit>(parent, editName).Controls.OfType<Button>()
                .Single(b => ((DevExpress.XtraEditors.Controls.EditorButton)b.Tag).Caption == caption).PerformClick();
        }

        /// <summary>Clicks the check box of a node.</summary>
        public static void ClickCheckBox(TreeListNode node)
        {
            // This assumes a 16-pixel indent per level and the check box one indent further. For
            // example, level 1 gives 16 + 16 + 6 = 38.
            MouseDown(node.TreeList, MouseButtons.Left, (Level(node) * Indent) + Indent + 6, RowY(node));
        }

        /// <summary>Clicks a cell, as a user does to edit it.</summary>
        public static void ClickCell(TreeListNode node, string columnName, MouseButtons button = MouseButtons.Left)
        {
            TreeList treeList = node.TreeList;
            // Sums the widths of visible columns left of the target. This assumes no horizontal
            // scrolling.
            int x = treeList.Columns.Where(c => c.Visible && c.VisibleIndex < treeList.Columns.ColumnByName(columnName).VisibleIndex).Sum(c => c.Width);
            MouseDown(treeList, button, x + 5, RowY(node));
        }

        /// <summary>Chooses an item of the drop-down the cell editor shows.</summary>
        public static void Choose(TreeList treeList, string item)
        {
            // A cell editor must already be open (see ClickCell), and only one.
            ComboBox editor = treeList.Controls.OfType<ComboBox>().Single();
            editor.SelectedItem = editor.Items.Cast<object>().Single(i => Convert.ToString(i) == item);
        }

        public static string[] DropDownItems(TreeList treeList)
        {
            return treeList.Controls.OfType<ComboBox>().Single().Items.Cast<object>().Select(Convert.ToString).ToArray();
        }

        private static int Level(TreeListNode node)
        {
            return node.ParentNode == null ? 0 : Level(node.ParentNode) + 1;
        }

        private static int RowY(TreeListNode node)
        {
            // Probes every 2 pixels down to 2000 at x = 1. Adding 4 moves the point off the row's
            // top edge. Rows outside that range throw.
            for (int y = 0; y < 2000; y += 2)
            {
                if (node.TreeList.CalcHitInfo(new System.Drawing.Point(1, y)).Node == node)
                {
                    return y + 4;
                }
            }

            throw new InvalidOperationException("The node is not shown.");
        }

        private static void MouseDown(Control control, MouseButtons button, int x, int y)
        {
            // OnMouseDown is protected, so it is invoked directly. No mouse-up follows.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }
    }
}
