// Stand-in for the DevExpress XtraBars popup menus, built on System.Windows.Forms (ContextMenuStrip).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarItem
    {
        public BarItem() { }

        public BarItem(BarManager manager, string caption)
        {
            Caption = caption;
            manager.Items.Add(this);
        }

        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick() { ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
    }

    public class BarSubItem : BarItem
    {
        public BarSubItem(BarManager manager, string caption) : base(manager, caption) { }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
        /// <summary>
        /// This is always true, unlike DevExpress, where it is true only for links shown in a menu
        /// rather than on a bar.
        /// </summary>
        public bool IsLinkInMenu { get { return true; } }
    }

    public class BarItemLinkCollection : List<BarItemLink>
    {
        public BarItemLink Add(BarItem item) { return Add(item, false); }

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = new BarItemLink(item, beginGroup);
            base.Add(link);
            return link;
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class LinkPersistInfoCollection
    {
        private readonly BarItemLinkCollection m_Links;

        internal LinkPersistInfoCollection(BarItemLinkCollection links) { m_Links = links; }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                m_Links.Add(info.Item);
            }
        }
    }

    public class BarDockControl : Control { }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container.Add(this); }

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        /// <summary>
        /// The form is only stored and no bars are docked to it, unlike DevExpress, which hosts its
        /// bars on this form.
        /// </summary>
        public Control Form { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public int MaxItemId { get; set; }
        public ToolTipController ToolTipController { get; set; }

        // the links of the popup menus are made when they are added
        public void ForceLinkCreate() { }

        public ToolTipController GetToolTipController() { return ToolTipController; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();

        public PopupMenu(IContainer container)
        {
            container.Add(this);
            LinksPersistInfo = new LinkPersistInfoCollection(ItemLinks);
        }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinkPersistInfoCollection LinksPersistInfo { get; }
        public event CancelEventHandler BeforePopup;

        public void ShowPopup(Point point)
        {
            CancelEventArgs e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel)
            {
                return;
            }
            m_Menu.Items.Clear();
            AddLinks(m_Menu.Items, ItemLinks);
            m_Menu.Show(point);
        }

        private static void AddLinks(ToolStripItemCollection items, BarItemLinkCollection links)
        {
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && 0 < items.Count)
                {
                    items.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem menuItem = new ToolStripMenuItem(link.Item.Caption) { Enabled = link.Item.Enabled };
                BarSubItem subItem = link.Item as BarSubItem;
                if (null != subItem)
                {
                    AddLinks(menuItem.DropDownItems, subItem.ItemLinks);
                }
                else
                {
                    menuItem.Click += delegate { link.Item.OnItemClick(); };
                }
                items.Add(menuItem);
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Menu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
