// Stand-in for the NativeUI menu library: menus are plain state; the pool prints the open menu when it
// changes and lets it act on the keys bound to its controls. Only the members the script calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GTA;

namespace NativeUI
{
    public delegate void ItemActivatedEvent(UIMenu sender, UIMenuItem selectedItem);
    public delegate void ItemCheckboxEvent(UIMenuCheckboxItem sender, bool Checked);
    public delegate void ItemListEvent(UIMenuListItem sender, int newIndex);
    public delegate void ItemSelectEvent(UIMenu sender, UIMenuItem selectedItem, int index);
    public delegate void IndexChangedEvent(UIMenu sender, int newIndex);
    public delegate void ListChangedEvent(UIMenu sender, UIMenuListItem listItem, int newIndex);
    public delegate void CheckboxChangeEvent(UIMenu sender, UIMenuCheckboxItem checkboxItem, bool Checked);

    public class UIMenuItem
    {
        public enum BadgeStyle { None }

        public UIMenuItem(string text) : this(text, "") { }
        /// <summary>
        /// This stub drops the description, whereas NativeUI keeps it as the item's Description.
        /// </summary>
        public UIMenuItem(string text, string description) { Text = text; }

        public event ItemActivatedEvent Activated;
        internal string Text { get; }

        /// <summary>
        /// This stub ignores the badge, whereas NativeUI stores it and draws it beside the item.
        /// </summary>
        public void SetLeftBadge(BadgeStyle badge) { }

        internal virtual string Label => Text;
        internal void OnActivated(UIMenu sender) { Activated?.Invoke(sender, this); }
    }

    public class UIMenuCheckboxItem : UIMenuItem
    {
        public UIMenuCheckboxItem(string text, bool check, string description) : base(text, description) { Checked = check; }

        public event ItemCheckboxEvent CheckboxEvent;
        public bool Checked { get; set; }

        internal override string Label => (Checked ? "[x] " : "[ ] ") + Text;
        internal void OnChanged() { CheckboxEvent?.Invoke(this, Checked); }
    }

    public class UIMenuListItem : UIMenuItem
    {
        readonly List<object> items;

        public UIMenuListItem(string text, List<object> items, int index) : this(text, items, index, "") { }

        public UIMenuListItem(string text, List<object> items, int index, string description) : base(text, description)
        {
            this.items = items;
            Index = index;
        }

        public event ItemListEvent OnListChanged;
        public int Index { get; set; }

        public dynamic IndexToItem(int index) => items[index];

        internal override string Label => Text + " < " + items[Index] + " >";

        internal void Move(int step)
        {
            Index = (Index + step + items.Count) % items.Count;
            OnListChanged?.Invoke(this, Index);
        }
    }

    public class UIMenu
    {
        public enum MenuControls { Up, Down, Left, Right, Select, Back }

        readonly Dictionary<UIMenuItem, UIMenu> children = new Dictionary<UIMenuItem, UIMenu>();
        readonly Dictionary<MenuControls, List<Keys>> keys = new Dictionary<MenuControls, List<Keys>>();
        UIMenu parent;

        public UIMenu(string title, string subtitle) { Title = title; Subtitle = subtitle; }

        public event ItemSelectEvent OnItemSelect;
        public event IndexChangedEvent OnIndexChange;
        public event ListChangedEvent OnListChange;
        public event CheckboxChangeEvent OnCheckboxChange;

        internal string Title { get; }
        internal string Subtitle { get; }
        public List<UIMenuItem> MenuItems { get; } = new List<UIMenuItem>();
        internal int CurrentSelection { get; set; }
        public bool Visible { get; set; }
        public bool ControlDisablingEnabled { get; set; } = true;
        public bool MouseEdgeEnabled { get; set; } = true;

        public void AddItem(UIMenuItem item) { MenuItems.Add(item); }
        public void RefreshIndex() { CurrentSelection = 0; }
        /// <summary>
        /// This stub does nothing here, whereas NativeUI uses the flag to enable or disable the
        /// game controls not needed to operate a menu.
        /// </summary>
        public void DisEnableControls(bool enable) { }

        public void BindMenuToItem(UIMenu child, UIMenuItem item)
        {
            children[item] = child;
            child.parent = this;
        }

        public void SetKey(MenuControls control, Keys key)
        {
            if (!keys.ContainsKey(control)) keys[control] = new List<Keys>();
            keys[control].Add(key);
        }

        public void ResetKey(MenuControls control) { keys.Remove(control); }

        internal string Render() =>
            "[menu] " + Title + " | " + Subtitle + string.Concat(MenuItems.Select((item, i) =>
                "\n  " + (i == CurrentSelection ? "> " : "  ") + item.Label));

        internal void ProcessKey(Keys key)
        {
            MenuControls? bound = keys.Where(k => k.Value.Contains(key)).Select(k => (MenuControls?)k.Key).FirstOrDefault();
            if (bound == null) return;
            MenuControls control = bound.Value;
            if (control == MenuControls.Back)
            {
                Visible = false;
                if (parent != null) parent.Visible = true;
                return;
            }
            int count = MenuItems.Count;
            if (count == 0) return;
            UIMenuItem item = MenuItems[CurrentSelection];
            if (control == MenuControls.Up || control == MenuControls.Down)
            {
                CurrentSelection = (CurrentSelection + (control == MenuControls.Up ? count - 1 : 1)) % count;
                OnIndexChange?.Invoke(this, CurrentSelection);
            }
            else if (item is UIMenuListItem list && (control == MenuControls.Left || control == MenuControls.Right))
            {
                list.Move(control == MenuControls.Left ? -1 : 1);
                OnListChange?.Invoke(this, list, list.Index);
            }
            else if (control == MenuControls.Select && item is UIMenuCheckboxItem box)
            {
                box.Checked = !box.Checked;
                box.OnChanged();
                OnCheckboxChange?.Invoke(this, box, box.Checked);
            }
            else if (control == MenuControls.Select)
            {
                item.OnActivated(this);
                OnItemSelect?.Invoke(this, item, CurrentSelection);
                if (children.TryGetValue(item, out UIMenu child))
                {
                    Visible = false;
                    child.Visible = true;
                }
            }
        }
    }

    public class MenuPool
    {
        readonly List<UIMenu> menus = new List<UIMenu>();
        string lastDrawing;

        public void Add(UIMenu menu) { menus.Add(menu); }
        public List<UIMenu> ToList() => menus.ToList();
        public bool IsAnyMenuOpen() => menus.Any(m => m.Visible);
        public void CloseAllMenus() { menus.ForEach(m => m.Visible = false); }

        /// <summary>Draws the open menu: prints it whenever it changes.</summary>
        public void ProcessMenus()
        {
            string drawing = menus.FirstOrDefault(m => m.Visible)?.Render();
            if (drawing != lastDrawing) ScriptDomain.Print(drawing ?? "[menu] closed");
            lastDrawing = drawing;
        }

        public void ProcessKey(Keys key) { menus.FirstOrDefault(m => m.Visible)?.ProcessKey(key); }
    }
}
