using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The Options menu's plain settings dialog: one row per public field of a settings object
    /// (AutoBackupConfig, MP3Configuration, ...): a check box for bool, a number for int, a text
    /// box for string, and a grid for a list of such objects (a list field, or the object itself
    /// when it is a list). OK writes the values back into the object. Ask and Choose are the same
    /// dialog with one text or one list.
    /// </summary>
    public class FrmSettings : Form
    {
        private readonly object _settings;
        private readonly FieldInfo[] _fields;
        private readonly Control[] _editors;
        private readonly List<KeyValuePair<IList, DataGridView>> _grids = new List<KeyValuePair<IList, DataGridView>>();
        public readonly Button btnOK = new Button();

        public FrmSettings(string title, object settings)
        {
            _settings = settings;
            _fields = Array.FindAll(settings.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance), f => f.FieldType == typeof(bool) || f.FieldType == typeof(int) || f.FieldType == typeof(string));
            _editors = new Control[_fields.Length];
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            int y = 10;
            for (int i = 0; i < _fields.Length; i++, y += 28)
            {
                FieldInfo f = _fields[i];
                object value = f.GetValue(settings);
                Controls.Add(new Label { Text = f.Name, Bounds = new Rectangle(10, y + 3, 160, 20) });
                if (f.FieldType == typeof(bool))
                    _editors[i] = new CheckBox { Checked = (bool)value };
                else if (f.FieldType == typeof(int))
                    _editors[i] = new NumericUpDown { Minimum = int.MinValue, Maximum = int.MaxValue, Value = (int)value };
                else
                    _editors[i] = new TextBox { Text = Convert.ToString(value) };
                _editors[i].Name = f.Name;
                _editors[i].SetBounds(175, y, 300, 22);
                Controls.Add(_editors[i]);
            }
            foreach (FieldInfo f in settings.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (typeof(IList).IsAssignableFrom(f.FieldType))
                    y = AddGrid((IList)f.GetValue(settings), f.Name, y);
            if (settings is IList list)
                y = AddGrid(list, title, y);
            btnOK.Text = "OK";
            btnOK.SetBounds(310, y + 8, 80, 26);
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(395, y + 8, 80, 26), DialogResult = DialogResult.Cancel };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(Math.Max(485, 20 + (_grids.Count > 0 ? _grids.Max(g => g.Value.Width) : 0)), y + 44);
        }

        public Control Editor(string fieldName)
        {
            return Controls[fieldName];
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _fields.Length; i++)
            {
                if (_editors[i] is CheckBox check)
                    _fields[i].SetValue(_settings, check.Checked);
                else if (_editors[i] is NumericUpDown number)
                    _fields[i].SetValue(_settings, (int)number.Value);
                else if (_editors[i] is TextBox text)
                    _fields[i].SetValue(_settings, text.Text.Trim());
            }
            foreach (KeyValuePair<IList, DataGridView> grid in _grids)
            {
                Type type = ItemType(grid.Key);
                List<object> items = new List<object>();
                foreach (DataGridViewRow row in grid.Value.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    object item = Activator.CreateInstance(type);
                    foreach (DataGridViewColumn column in grid.Value.Columns)
                    {
                        FieldInfo f = type.GetField(column.Name);
                        // An empty cell keeps the new item's own value.
                        object value = row.Cells[column.Index].Value;
                        if (value != null && value != DBNull.Value)
                            f.SetValue(item, Convert.ChangeType(value, f.FieldType));
                    }
                    items.Add(item);
                }
                // An array keeps its length (its rows are fixed); a list takes the rows as they are.
                if (grid.Key.IsFixedSize)
                    for (int i = 0; i < items.Count; i++)
                        grid.Key[i] = items[i];
                else
                {
                    grid.Key.Clear();
                    foreach (object item in items)
                        grid.Key.Add(item);
                }
            }
            DialogResult = DialogResult.OK;
        }

        private static Type ItemType(IList list) => list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];

        // A grid of the list: a column per bool, int or string field of its items, a row per item.
        private int AddGrid(IList list, string name, int y)
        {
            DataGridView grid = new DataGridView { Name = name, AllowUserToAddRows = !list.IsFixedSize, RowHeadersWidth = 24 };
            FieldInfo[] fields = Array.FindAll(ItemType(list).GetFields(BindingFlags.Public | BindingFlags.Instance), f => f.FieldType == typeof(bool) || f.FieldType == typeof(int) || f.FieldType == typeof(string));
            foreach (FieldInfo f in fields)
            {
                DataGridViewColumn column = f.FieldType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                column.Name = column.HeaderText = f.Name;
                column.ValueType = f.FieldType;
                grid.Columns.Add(column);
            }
            foreach (object item in list)
                grid.Rows.Add(Array.ConvertAll(fields, f => f.GetValue(item)));
            grid.DataError += (s, e) => { };
            grid.SetBounds(10, y, Math.Max(465, 24 + fields.Length * 100), 160);
            Controls.Add(grid);
            _grids.Add(new KeyValuePair<IList, DataGridView>(list, grid));
            return y + 168;
        }

        private class TextValue
        {
            public string Value;
        }

        /// <summary>
        /// Asks for one text; null when cancelled.
        /// </summary>
        public static string Ask(IWin32Window owner, string title, string value)
        {
            TextValue v = new TextValue { Value = value };
            using (FrmSettings f = new FrmSettings(title, v))
                return f.ShowDialog(owner) == DialogResult.OK ? v.Value : null;
        }

        /// <summary>
        /// Asks for one of the options; its index, or -1 when cancelled.
        /// </summary>
        public static int Choose(IWin32Window owner, string title, string[] options, int selected)
        {
            using (FrmSettings f = new FrmSettings(title, new TextValue()))
            {
                ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "Value", Bounds = f._editors[0].Bounds };
                list.Items.AddRange(options);
                list.SelectedIndex = Math.Max(-1, Math.Min(options.Length - 1, selected));
                f.Controls.Remove(f._editors[0]);
                f._editors[0] = list;
                f.Controls.Add(list);
                return f.ShowDialog(owner) == DialogResult.OK ? list.SelectedIndex : -1;
            }
        }
    }
}
