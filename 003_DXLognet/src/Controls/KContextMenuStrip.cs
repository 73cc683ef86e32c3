using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace DXLog.net.Controls
{
    /// <summary>
    /// The windows' shared context menu (KForm.contextMenuStrip1). Each window moves its items
    /// into its own menu with "while (Items.Count > 0) other.Items.Add(Items[0])", which relies
    /// on an item leaving its old menu when it is added to another. Mono's WinForms keeps the
    /// item in both lists, so the loop would never end: here an item that another menu owns now
    /// is taken out of this list (and keeps its new owner).
    /// </summary>
    public class KContextMenuStrip : ContextMenuStrip
    {
        private static readonly PropertyInfo _internalOwner = typeof(ToolStripItem).GetProperty("InternalOwner", BindingFlags.NonPublic | BindingFlags.Instance);

        public KContextMenuStrip(IContainer container) : base(container)
        {
        }

        public override ToolStripItemCollection Items
        {
            get
            {
                ToolStripItemCollection items = base.Items;
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    ToolStripItem item = items[i];
                    ToolStrip owner = item.Owner;
                    if (owner != null && owner != this)
                    {
                        items.RemoveAt(i);
                        if (item.Owner != owner && _internalOwner != null && _internalOwner.CanWrite)
                            _internalOwner.SetValue(item, owner, null);
                    }
                }
                return items;
            }
        }
    }
}
