// Stand-in for DevExpress.XtraTreeList, written for this project: only the members its files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// A tree of nodes shown in columns: paints its rows, expands and collapses, checks, focuses and edits cells.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        private const int RowHeight = 18;
        private const int HeaderHeight = 20;
        private const int Indent = 16;
        private const int IndicatorWidth = 14;
        private int nextNodeId;
        private TreeListNode focusedNode;
        private ComboBox editor;

        public TreeList()
        {
            this.Nodes = new TreeListNodes(this, null);
            this.Columns = new TreeListColumnCollection(this);
            this.NodesIterator = new TreeListNodesIterator(this);
            this.DoubleBuffered = true;
            this.BackColor = SystemColors.Window;
        }

        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;

        public event CancelEventHandler ShowingEditor;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CheckNodeEventHandler BeforeCheckNode;

        public event NodeEventHandler AfterCheckNode;

        public TreeListNodes Nodes { get; }

        public TreeListColumnCollection Columns { get; }

        public TreeListNodesIterator NodesIterator { get; }

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public object StateImageList { get; set; }

        public TreeListColumn FocusedColumn { get; set; }

        /// <summary>
        /// Setting the focused node only repaints in this stub. The DevExpress control also raises
        /// focus events such as FocusedNodeChanged, and this stub defines none of them.
        /// </summary>
        public TreeListNode FocusedNode
        {
            get
            {
                return this.focusedNode;
            }

            set
            {
                this.focusedNode = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// This gives only the focused node, or nothing, even when OptionsSelection.MultiSelect is
        /// set. In DevExpress the selection holds every selected node, and under MultiSelect it can
        /// hold several.
        /// </summary>
        public IEnumerable<TreeListNode> Selection
        {
            get { return this.focusedNode == null ? Enumerable.Empty<TreeListNode>() : new[] { this.focusedNode }; }
        }

        /// <summary>
        /// BeginInit and EndInit have empty bodies in this stub, so nothing is deferred between
        /// them. The DevExpress control holds back layout and updates until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            return this.AppendNode(nodeData, parentNode, null);
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            TreeListNodes owner = parentNode == null ? this.Nodes : parentNode.Nodes;
            TreeListNode node = this.CreateNode(this.nextNodeId++, owner, tag);
            owner.Add(node);
            object[] values = nodeData as object[];
            for (int i = 0; values != null && i < values.Length && i < this.Columns.Count; i++)
            {
                node.SetValue(this.Columns[i].FieldName, values[i]);
            }

            this.Invalidate();
            return node;
        }

        public void ClearNodes()
        {
            this.CloseEditor();
            this.Nodes.Clear();
            this.focusedNode = null;
            this.Invalidate();
        }

        public void DeleteNode(TreeListNode node)
        {
            node.Owner.Remove(node);
            if (this.focusedNode != null && !this.AllNodes().Contains(this.focusedNode))
            {
                this.focusedNode = null;
            }

            this.Invalidate();
        }

        public void ExpandAll()
        {
            foreach (TreeListNode node in this.AllNodes())
            {
                node.Expanded = true;
            }

            this.Invalidate();
        }

        public void SetFocusedNode(TreeListNode node)
        {
            this.FocusedNode = node;
        }

        /// <summary>
        /// Only the row is found here, from Y alone and with no scroll offset, and the result names
        /// no column or hit area. The DevExpress hit info also tells the column and the element
        /// under the point.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            List<TreeListNode> rows = this.VisibleNodes();
            int row = (point.Y - HeaderHeight) / RowHeight;
            return new TreeListHitInfo(point.Y >= HeaderHeight && row < rows.Count ? rows[row] : null);
        }

        /// <summary>
        /// The tag argument is ignored here, and the node keeps no tag. The DevExpress control
        /// stores the tag passed to AppendNode on the new node.
        /// </summary>
        protected virtual TreeListNode CreateNode(int nodeId, TreeListNodes owner, object tag)
        {
            return new TreeListNode(nodeId, owner);
        }

        internal IEnumerable<TreeListNode> AllNodes()
        {
            return this.Nodes.SelectMany(node => new[] { node }.Concat(node.Descendants()));
        }

        internal List<TreeListColumn> VisibleColumns()
        {
            return this.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
        }

        /// <summary>Gets where the image of a node in the first column starts.</summary>
        internal int ImageLeft(TreeListNode node)
        {
            return (this.OptionsView.ShowIndicator ? IndicatorWidth : 0) + ((node.Level + 1) * Indent) + (this.OptionsView.ShowCheckBoxes ? 16 : 0);
        }

        /// <summary>
        /// This stub has no scroll bars, so rows below the client area are painted out of view and
        /// can't be reached. The DevExpress control scrolls to them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            List<TreeListColumn> columns = this.VisibleColumns();
            int x = this.OptionsView.ShowIndicator ? IndicatorWidth : 0;
            foreach (TreeListColumn column in columns)
            {
                Rectangle header = new Rectangle(x, 0, column.Width, HeaderHeight);
                graphics.FillRectangle(SystemBrushes.Control, header);
                graphics.DrawRectangle(SystemPens.ControlDark, header);
                TextRenderer.DrawText(graphics, column.Caption, this.Font, header, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += column.Width;
            }

            int y = HeaderHeight;
            foreach (TreeListNode node in this.VisibleNodes())
            {
                this.PaintRow(graphics, node, columns, y);
                y += RowHeight;
            }
        }

        private void PaintRow(Graphics graphics, TreeListNode node, List<TreeListColumn> columns, int y)
        {
            int x = this.OptionsView.ShowIndicator ? IndicatorWidth : 0;
            bool focused = node == this.focusedNode;
            foreach (TreeListColumn column in columns)
            {
                Rectangle cell = new Rectangle(x, y, column.Width, RowHeight);
                bool highlighted = focused && !(this.OptionsSelection.EnableAppearanceFocusedCell && column == this.FocusedColumn);
                AppearanceObject appearance = new AppearanceObject
                {
                    ForeColor = highlighted ? SystemColors.HighlightText : this.ForeColor,
                    BackColor = highlighted ? SystemColors.Highlight : this.BackColor,
                    Font = this.Font
                };
                this.CustomDrawNodeCell?.Invoke(this, new CustomDrawNodeCellEventArgs(node, appearance));
                using (Brush background = new SolidBrush(appearance.BackColor))
                {
                    graphics.FillRectangle(background, cell);
                }

                int textLeft = cell.X + 2;
                if (column == columns[0])
                {
                    int left = x + (node.Level * Indent);
                    if (this.OptionsView.ShowButtons && node.Nodes.Count > 0)
                    {
                        Rectangle box = new Rectangle(left + 3, y + 4, 9, 9);
                        graphics.DrawRectangle(SystemPens.ControlDark, box);
                        graphics.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                        if (!node.Expanded)
                        {
                            graphics.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                        }
                    }

                    if (this.OptionsView.ShowCheckBoxes)
                    {
                        ControlPaint.DrawCheckBox(graphics, left + Indent + 1, y + 2, 13, 13, node.Checked ? ButtonState.Checked : ButtonState.Normal);
                    }

                    CustomDrawNodeImagesEventArgs images = new CustomDrawNodeImagesEventArgs(node, graphics, new Rectangle(this.ImageLeft(node), y + 1, 16, 16), node.StateImageIndex, appearance);
                    this.CustomDrawNodeImages?.Invoke(this, images);
                    // Only a WinForms ImageList is drawn here. DevExpress also accepts its own
                    // image collections for StateImageList, and this stub paints those as no
                    // image.
                    ImageList imageList = this.StateImageList as ImageList;
                    if (imageList != null && images.StateImageIndex >= 0 && images.StateImageIndex < imageList.Images.Count)
                    {
                        graphics.DrawImage(imageList.Images[images.StateImageIndex], images.Bounds);
                    }

                    textLeft = this.ImageLeft(node) + 18;
                }

                Rectangle text = new Rectangle(textLeft, y, Math.Max(0, cell.Right - textLeft), RowHeight);
                TextRenderer.DrawText(graphics, CellText(node.GetValue(column.FieldName)), appearance.Font, text, appearance.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                if (this.OptionsView.ShowHorzLines)
                {
                    graphics.DrawLine(SystemPens.ControlLight, cell.Left, cell.Bottom - 1, cell.Right, cell.Bottom - 1);
                }

                if (this.OptionsView.ShowVertLines)
                {
                    graphics.DrawLine(SystemPens.ControlLight, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom);
                }

                x += column.Width;
            }
        }

        internal static string CellText(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value == default(DateTime) ? string.Empty : value.ToString();
            }

            return Convert.ToString(value);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.CloseEditor();
            TreeListNode node = this.CalcHitInfo(e.Location).Node;
            if (e.Button != MouseButtons.Left || node == null)
            {
                return;
            }

            List<TreeListColumn> columns = this.VisibleColumns();
            int x = this.OptionsView.ShowIndicator ? IndicatorWidth : 0;
            TreeListColumn column = null;
            Rectangle cell = Rectangle.Empty;
            foreach (TreeListColumn candidate in columns)
            {
                if (e.X >= x && e.X < x + candidate.Width)
                {
                    column = candidate;
                    cell = new Rectangle(x, HeaderHeight + (this.VisibleNodes().IndexOf(node) * RowHeight), candidate.Width, RowHeight);
                }

                x += candidate.Width;
            }

            int left = (this.OptionsView.ShowIndicator ? IndicatorWidth : 0) + (node.Level * Indent);
            if (column != null && column == columns[0] && e.X < left + Indent)
            {
                node.Expanded = !node.Expanded;
                this.Invalidate();
                return;
            }

            if (column != null && column == columns[0] && this.OptionsView.ShowCheckBoxes && e.X < left + Indent + 16)
            {
                bool check = !node.Checked;
                CheckNodeEventArgs args = new CheckNodeEventArgs(node);
                // These args offer no way to cancel, so the check always changes after the event.
                // In DevExpress a handler can set CanCheck to false to keep the old state.
                this.BeforeCheckNode?.Invoke(this, args);
                node.Checked = check;
                this.AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
                return;
            }

            this.FocusedColumn = column;
            this.FocusedNode = node;
            if (column != null && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly)
            {
                this.ShowEditor(node, column, cell);
            }
        }

        private void ShowEditor(TreeListNode node, TreeListColumn column, Rectangle cell)
        {
            CancelEventArgs showing = new CancelEventArgs();
            this.ShowingEditor?.Invoke(this, showing);
            if (showing.Cancel)
            {
                return;
            }

            GetCustomNodeCellEditEventArgs edit = new GetCustomNodeCellEditEventArgs(node, column);
            this.CustomNodeCellEdit?.Invoke(this, edit);
            // Only a combo box repository item gives an editor in this stub, and any other item,
            // or none, leaves the cell unedited. DevExpress falls back to the column's own editor
            // or a default text editor.
            RepositoryItemComboBox item = edit.RepositoryItem as RepositoryItemComboBox;
            if (item == null)
            {
                return;
            }

            ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = cell, Font = this.Font, Name = item.Name };
            comboBox.Items.AddRange(item.Items.ToArray());
            comboBox.SelectedItem = item.Items.FirstOrDefault(i => Convert.ToString(i) == CellText(node.GetValue(column.FieldName)));
            comboBox.SelectedIndexChanged += (sender, e) =>
            {
                object value = comboBox.SelectedItem;
                this.CloseEditor();
                node.SetValue(column.FieldName, value);
                item.RaiseSelectedIndexChanged();
                this.CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
            };
            this.editor = comboBox;
            this.Controls.Add(comboBox);
            comboBox.Focus();
            comboBox.DroppedDown = true;
        }

        private void CloseEditor()
        {
            if (this.editor != null)
            {
                this.editor.DroppedDown = false;
                this.Controls.Remove(this.editor);
                this.editor = null;
            }
        }

        private List<TreeListNode> VisibleNodes()
        {
            List<TreeListNode> rows = new List<TreeListNode>();
            AddVisible(this.Nodes, rows);
            return rows;
        }

        private static void AddVisible(TreeListNodes nodes, List<TreeListNode> rows)
        {
            foreach (TreeListNode node in nodes)
            {
                rows.Add(node);
                if (node.Expanded)
                {
                    AddVisible(node.Nodes, rows);
                }
            }
        }
    }

    /// <summary>View options of a tree list.</summary>
    public class TreeListOptionsView
    {
        public bool ShowIndicator { get; set; } = true;

        public bool ShowButtons { get; set; } = true;

        public bool ShowCheckBoxes { get; set; }

        public bool ShowHorzLines { get; set; } = true;

        public bool ShowVertLines { get; set; } = true;
    }

    /// <summary>Selection options of a tree list.</summary>
    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;

        public bool MultiSelect { get; set; }
    }

    /// <summary>What lies under a point of a tree list.</summary>
    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node)
        {
            this.Node = node;
        }

        public TreeListNode Node { get; }
    }

    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    /// <summary>Tells the node an event is about.</summary>
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            this.Node = node;
        }

        public TreeListNode Node { get; }
    }

    /// <summary>Raised before the check box of a node changes.</summary>
    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node)
            : base(node)
        {
        }
    }

    /// <summary>Lets a handler draw the state image of a node or choose another one.</summary>
    public class CustomDrawNodeImagesEventArgs : NodeEventArgs
    {
        public CustomDrawNodeImagesEventArgs(TreeListNode node, Graphics graphics, Rectangle bounds, int stateImageIndex, AppearanceObject appearance)
            : base(node)
        {
            this.Graphics = graphics;
            this.Bounds = bounds;
            this.StateImageIndex = stateImageIndex;
            this.Appearance = appearance;
        }

        public Graphics Graphics { get; }

        public Rectangle Bounds { get; }

        public int StateImageIndex { get; set; }

        public AppearanceObject Appearance { get; }
    }

    /// <summary>Lets a handler change the appearance of a cell before it is drawn.</summary>
    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, AppearanceObject appearance)
            : base(node)
        {
            this.Appearance = appearance;
        }

        public AppearanceObject Appearance { get; }
    }

    /// <summary>Lets a handler give the editor of a cell.</summary>
    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column)
            : base(node)
        {
            this.Column = column;
        }

        public TreeListColumn Column { get; }

        public RepositoryItem RepositoryItem { get; set; }
    }

    /// <summary>Tells which cell an edit changed and its new value.</summary>
    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value)
            : base(node)
        {
            this.Column = column;
            this.Value = value;
        }

        public TreeListColumn Column { get; }

        public object Value { get; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list: cell values by column field name, child nodes, check and expand state.</summary>
    public class TreeListNode
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private bool isChecked;

        public TreeListNode(int id, TreeListNodes owner)
        {
            this.Id = id;
            this.Owner = owner;
            this.TreeList = owner.TreeList;
            this.Nodes = new TreeListNodes(this.TreeList, this);
        }

        public int Id { get; }

        public TreeList TreeList { get; }

        public TreeListNodes Nodes { get; }

        public TreeListNode ParentNode
        {
            get { return this.Owner.ParentNode; }
        }

        public bool Checked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                this.isChecked = value;
                this.TreeList.Invalidate();
            }
        }

        public bool Expanded { get; set; }

        public bool Focused
        {
            get { return this.TreeList.FocusedNode == this; }
        }

        public int StateImageIndex { get; set; } = -1;

        internal TreeListNodes Owner { get; }

        internal int Level
        {
            get { return this.ParentNode == null ? 0 : this.ParentNode.Level + 1; }
        }

        /// <summary>Sets the value of a cell; unlike an edit, raises no event.</summary>
        public void SetValue(object columnId, object value)
        {
            this.values[Key(columnId)] = value;
            this.TreeList.Invalidate();
        }

        public object GetValue(object columnId)
        {
            object value;
            return this.values.TryGetValue(Key(columnId), out value) ? value : null;
        }

        internal IEnumerable<TreeListNode> Descendants()
        {
            return this.Nodes.SelectMany(node => new[] { node }.Concat(node.Descendants()));
        }

        private static string Key(object columnId)
        {
            TreeListColumn column = columnId as TreeListColumn;
            return column != null ? column.FieldName : Convert.ToString(columnId);
        }
    }

    /// <summary>The child nodes of a node, or the top nodes of a tree list.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            this.TreeList = treeList;
            this.ParentNode = parentNode;
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public int Count
        {
            get { return this.nodes.Count; }
        }

        internal void Add(TreeListNode node)
        {
            this.nodes.Add(node);
        }

        internal void Remove(TreeListNode node)
        {
            this.nodes.Remove(node);
        }

        internal void Clear()
        {
            this.nodes.Clear();
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return this.nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public delegate void TreeListOperationDelegate(TreeListNode node);

    /// <summary>Runs an operation on every node of a tree list.</summary>
    public class TreeListNodesIterator
    {
        private readonly TreeList treeList;

        internal TreeListNodesIterator(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public void DoOperation(TreeListOperationDelegate operation)
        {
            foreach (TreeListNode node in this.treeList.AllNodes().ToList())
            {
                operation(node);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list, showing the cell values of its field name.</summary>
    public class TreeListColumn
    {
        private readonly TreeList treeList;
        private int width = 100;

        internal TreeListColumn(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public string Name { get; set; }

        public string Caption { get; set; }

        public string FieldName { get; set; }

        public int VisibleIndex { get; set; }

        public bool Visible { get; set; }

        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();

        public int Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
                this.treeList.Invalidate();
            }
        }

        /// <summary>Sets the width to that of the widest cell text (with indent and image in the first column).</summary>
        public void BestFit()
        {
            List<TreeListColumn> columns = this.treeList.VisibleColumns();
            bool first = columns.Count > 0 && columns[0] == this;
            int best = TextRenderer.MeasureText(this.Caption ?? string.Empty, this.treeList.Font).Width;
            foreach (TreeListNode node in this.treeList.AllNodes())
            {
                int text = TextRenderer.MeasureText(TreeList.CellText(node.GetValue(this.FieldName)), this.treeList.Font).Width;
                best = Math.Max(best, text + (first ? this.treeList.ImageLeft(node) + 18 : 0));
            }

            this.Width = best + 8;
        }
    }

    /// <summary>Edit options of a column.</summary>
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;

        public bool AllowMove { get; set; } = true;

        public bool AllowSort { get; set; } = true;

        public bool ReadOnly { get; set; }
    }

    /// <summary>The columns of a tree list.</summary>
    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly TreeList treeList;
        private readonly List<TreeListColumn> columns = new List<TreeListColumn>();

        internal TreeListColumnCollection(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public int Count
        {
            get { return this.columns.Count; }
        }

        public TreeListColumn this[int index]
        {
            get { return this.columns[index]; }
        }

        public TreeListColumn this[string name]
        {
            get { return this.ColumnByName(name); }
        }

        public TreeListColumn Add()
        {
            TreeListColumn column = new TreeListColumn(this.treeList);
            this.columns.Add(column);
            this.treeList.Invalidate();
            return column;
        }

        public TreeListColumn ColumnByName(string name)
        {
            return this.columns.FirstOrDefault(c => c.Name == name);
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return this.columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    /// <summary>The context menu of a tree list node: <see cref="Show"/> raises BeforePopup, then pops its items up.</summary>
    public class TreeListMenu : DXSubMenuItem
    {
        private readonly TreeList treeList;

        public TreeListMenu(TreeList treeList)
            : base(string.Empty)
        {
            this.treeList = treeList;
        }

        public void Show(Point point)
        {
            this.RaiseBeforePopup();
            if (this.Items.Count == 0)
            {
                return;
            }

            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in this.Items)
            {
                if (item.BeginGroup && strip.Items.Count > 0)
                {
                    strip.Items.Add(new ToolStripSeparator());
                }

                DXMenuItem clicked = item;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled };
                menuItem.Click += (sender, e) => clicked.RaiseClick();
                strip.Items.Add(menuItem);
            }

            strip.Show(this.treeList, point);
        }
    }
}
