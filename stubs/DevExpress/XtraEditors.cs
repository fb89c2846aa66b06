// Stand-in for DevExpress.XtraEditors, written for this project: only the members its files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Where the image of an editor button is placed.</summary>
    public enum ImageLocation
    {
        MiddleCenter
    }

    /// <summary>A text box with editor buttons; a click on one raises <see cref="ButtonClick"/>.</summary>
    public class ComboBoxEdit : Control
    {
        private readonly TextBox textBox = new TextBox();
        private readonly ToolTip toolTip = new ToolTip();
        private readonly List<Button> buttons = new List<Button>();
        private string toolTipText;

        public ComboBoxEdit()
        {
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.TextChanged += (sender, e) => this.OnTextChanged(e);
            // Any key press is dropped for every style except Standard, and the text box still
            // shows; in DevExpress, HideTextEditor hides the text itself.
            this.textBox.KeyPress += (sender, e) => e.Handled = this.Properties.TextEditStyle != TextEditStyles.Standard;
            this.Controls.Add(this.textBox);
            this.Properties.Buttons.Changed += this.UpdateButtons;
        }

        public event ButtonPressedEventHandler ButtonClick;

        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();

        public override string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value; }
        }

        /// <summary>
        /// EditValue is only the text here, so any value set comes back as its string; in
        /// DevExpress the editor keeps the object itself.
        /// </summary>
        public object EditValue
        {
            get { return this.Text; }
            set { this.Text = Convert.ToString(value); }
        }

        public string ToolTip
        {
            get
            {
                return this.toolTipText;
            }

            set
            {
                this.toolTipText = value;
                this.toolTip.SetToolTip(this.textBox, value);
            }
        }

        private void UpdateButtons(object sender, EventArgs e)
        {
            foreach (Button button in this.buttons)
            {
                this.Controls.Remove(button);
            }

            this.buttons.Clear();
            foreach (EditorButton editorButton in this.Properties.Buttons)
            {
                EditorButton pressed = editorButton;
                // Buttons here are plain buttons with text symbols from Symbol, and the Items list
                // is never shown as a drop-down; in DevExpress the predefined kinds draw glyphs
                // and the combo button opens the item list.
                Button button = new Button { Dock = DockStyle.Right, Width = 22, Text = Symbol(editorButton.Kind), Visible = editorButton.Visible, Enabled = editorButton.Enabled, Tag = editorButton };
                button.Click += (s, a) => this.ButtonClick?.Invoke(this, new ButtonPressedEventArgs(pressed));
                this.toolTip.SetToolTip(button, editorButton.ToolTip);
                this.buttons.Add(button);
                this.Controls.Add(button);
            }
        }

        private static string Symbol(ButtonPredefines kind)
        {
            switch (kind)
            {
                case ButtonPredefines.Combo:
                    return "v";
                case ButtonPredefines.Up:
                    return "+";
                case ButtonPredefines.Close:
                    return "o";
                default:
                    return "...";
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The kind of an editor button.</summary>
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo,
        Up,
        Close
    }

    /// <summary>Whether the text of an editor may be typed.</summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    /// <summary>A button of an editor.</summary>
    public class EditorButton
    {
        private bool visible;

        /// <summary>
        /// Only kind, caption, enabled, visible and tool tip are kept; width, side, image,
        /// shortcut, appearance, tag and super tip are ignored, whereas DevExpress stores them on
        /// the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, object superTip, bool enableImageTransparency)
        {
            this.Kind = kind;
            this.Caption = caption;
            this.Enabled = enabled;
            this.visible = visible;
            this.ToolTip = toolTip;
        }

        public ButtonPredefines Kind { get; }

        public string Caption { get; }

        public bool Enabled { get; }

        public string ToolTip { get; }

        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                this.visible = value;
                this.Collection?.RaiseChanged();
            }
        }

        internal EditorButtonCollection Collection { get; set; }
    }

    /// <summary>The buttons of an editor.</summary>
    public class EditorButtonCollection : IEnumerable<EditorButton>
    {
        private readonly List<EditorButton> buttons = new List<EditorButton>();

        internal event EventHandler Changed;

        public int Count
        {
            get { return this.buttons.Count; }
        }

        public EditorButton this[int index]
        {
            get { return this.buttons[index]; }
        }

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
            {
                button.Collection = this;
                this.buttons.Add(button);
            }

            this.RaiseChanged();
        }

        internal void RaiseChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<EditorButton> GetEnumerator()
        {
            return this.buttons.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>The items of a combo box editor.</summary>
    public class ComboBoxItemCollection : IEnumerable<object>
    {
        private readonly List<object> items = new List<object>();

        public void Add(object item)
        {
            this.items.Add(item);
        }

        public IEnumerator<object> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>Tells which editor button was pressed.</summary>
    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            this.Button = button;
        }

        public EditorButton Button { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Describes the editor of a cell; a plain item gives no editor.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        public string Name { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A drop-down list editor.</summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        public event EventHandler SelectedIndexChanged;

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public TextEditStyles TextEditStyle { get; set; }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        internal void RaiseSelectedIndexChanged()
        {
            this.SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
