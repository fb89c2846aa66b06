// Stand-in for DevExpress.Utils and DevExpress.Utils.Menu, written for this project: only the members its files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Colors and font used to draw a cell.</summary>
    public class AppearanceObject
    {
        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        public Font Font { get; set; }
    }

    /// <summary>Appearance of an editor button, as the designer code constructs it.</summary>
    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    /// <summary>Keyboard shortcut of an editor button.</summary>
    public class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item; a click raises <see cref="Click"/>.</summary>
    public class DXMenuItem
    {
        public DXMenuItem(string caption)
        {
            this.Caption = caption;
        }

        public event EventHandler Click;

        public string Caption { get; set; }

        public bool Enabled { get; set; } = true;

        public bool BeginGroup { get; set; }

        public object Tag { get; set; }

        internal void RaiseClick()
        {
            this.Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A menu item that holds items and raises <see cref="BeforePopup"/> before it shows them.</summary>
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption)
            : base(caption)
        {
        }

        public event EventHandler BeforePopup;

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        protected void RaiseBeforePopup()
        {
            this.BeforePopup?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The items of a menu; adding and removing raise <see cref="CollectionChanged"/>.</summary>
    public class DXMenuItemCollection : IEnumerable<DXMenuItem>
    {
        private readonly List<DXMenuItem> items = new List<DXMenuItem>();

        public event CollectionChangeEventHandler CollectionChanged;

        public int Count
        {
            get { return this.items.Count; }
        }

        public void Add(DXMenuItem item)
        {
            this.items.Add(item);
            this.CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
        }

        public void Remove(DXMenuItem item)
        {
            if (this.items.Remove(item))
            {
                this.CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
            }
        }

        public void Clear()
        {
            foreach (DXMenuItem item in this.items.ToArray())
            {
                this.Remove(item);
            }
        }

        public IEnumerator<DXMenuItem> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
