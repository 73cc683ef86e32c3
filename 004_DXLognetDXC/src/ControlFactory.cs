using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CtrlCloneTst
{
    /// <summary>
    /// Makes copies of controls, e.g. the controls of a tab for a new tab.
    /// </summary>
    public static class ControlFactory
    {
        /// <summary>
        /// A new control of the same type with the same name and the values of all properties that
        /// the designer sets (browsable, writable). Event handlers and child controls are not copied.
        /// </summary>
        public static Control CloneCtrl(Control srcCtl)
        {
            Control newCtl = (Control)Activator.CreateInstance(srcCtl.GetType());
            newCtl.Name = srcCtl.Name;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(srcCtl))
            {
                if (!property.IsBrowsable || property.IsReadOnly)
                    continue;
                try
                {
                    property.SetValue(newCtl, property.GetValue(srcCtl));
                }
                catch
                {
                    // A property the new control refuses (a selection of items it has not) keeps its default.
                }
            }
            return newCtl;
        }
    }
}
