// Stand-in for BrightIdeasSoftware's ObjectListView (an owner-drawn ListView over a list of model
// objects), with only the members part 003 uses. Items show their objects through the column's
// AspectName or the renderer; a click hit-tests to the item under the mouse. The tile view is
// drawn as a one-column list with rows of TileSize (Mono's ListView ignores TileSize).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
	public class OLVColumn : ColumnHeader
	{
		public string AspectName { get; set; }

		public Rectangle? CellPadding { get; set; }

		public string GetStringValue(object rowObject)
		{
			if (rowObject == null) return "";
			if (string.IsNullOrEmpty(AspectName)) return rowObject.ToString();
			Type t = rowObject.GetType();
			PropertyInfo p = t.GetProperty(AspectName);
			if (p != null) return Convert.ToString(p.GetValue(rowObject, null));
			FieldInfo f = t.GetField(AspectName);
			if (f != null) return Convert.ToString(f.GetValue(rowObject));
			return rowObject.ToString();
		}
	}

	public class OLVListItem : ListViewItem
	{
		public OLVListItem(object rowObject) { RowObject = rowObject; }

		public object RowObject { get; set; }
	}

	public class OlvListViewHitTestInfo
	{
		public OlvListViewHitTestInfo(OLVListItem item) { Item = item; }

		public OLVListItem Item { get; private set; }

		public object RowObject => Item?.RowObject;
	}

	public class TextOverlay
	{
		public string Text { get; set; }
	}

	/// <summary>
	/// Draws one item; OptionalRender returns true when it drew the whole item.
	/// </summary>
	public class BaseRenderer
	{
		public object RowObject { get; set; }

		public ObjectListView ListView { get; set; }

		public OLVListItem OLVSubItem { get; set; }

		public virtual bool OptionalRender(Graphics g, Rectangle r)
		{
			return false;
		}

		protected virtual void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
		{
		}

		internal void HitTest(OlvListViewHitTestInfo hti, int x, int y)
		{
			using (Graphics g = ListView.CreateGraphics()) HandleHitTest(g, hti, x, y);
		}
	}

	public class ObjectListView : ListView, System.ComponentModel.ISupportInitialize
	{
		public enum ColumnSelectBehaviour { None, InlineMenu, Submenu, ModelDialog }

		private List<OLVColumn> _allColumns = new List<OLVColumn>();
		private IEnumerable _objects;
		private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;
		private View _view = View.LargeIcon;
		private Size _tileSize = new Size(100, 20);

		public ObjectListView()
		{
			OwnerDraw = true;
			DoubleBuffered = true;
			OverlayText = new TextOverlay();
		}

		public List<OLVColumn> AllColumns => _allColumns;

		public new View View
		{
			get { return _view; }
			set
			{
				_view = value;
				base.View = value == View.Tile ? View.Details : value;
				ApplyTileLayout();
			}
		}

		public new Size TileSize
		{
			get { return _tileSize; }
			set
			{
				_tileSize = value;
				ApplyTileLayout();
			}
		}

		private void ApplyTileLayout()
		{
			if (_view != View.Tile) return;
			FullRowSelect = true;
			if (Columns.Count == 0) Columns.Add(new OLVColumn());
			Columns[0].Width = Math.Max(1, _tileSize.Width);
			if (SmallImageList == null || SmallImageList.ImageSize.Height != _tileSize.Height)
				SmallImageList = new ImageList { ImageSize = new Size(1, Math.Max(1, Math.Min(256, _tileSize.Height))) };
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			ApplyTileLayout();
		}

		public BaseRenderer ItemRenderer { get; set; }

		public TextOverlay OverlayText { get; private set; }

		public bool SelectAllOnControlA { get; set; }
		public bool SelectColumnsMenuStaysOpen { get; set; }
		public bool SelectColumnsOnRightClick { get; set; }
		public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
		public bool ShowFilterMenuOnRightClick { get; set; }
		public bool ShowHeaderInAllViews { get; set; }
		public bool ShowSortIndicators { get; set; }

		public IEnumerable Objects => _objects;

		/// <summary>
		/// Replaces the shown items by one item per object.
		/// </summary>
		public void SetObjects(IEnumerable collection)
		{
			_objects = collection;
			List<ListViewItem> items = new List<ListViewItem>();
			OLVColumn col = _allColumns.Count > 0 ? _allColumns[0] : null;
			if (collection != null)
			{
				foreach (object o in collection)
				{
					OLVListItem item = new OLVListItem(o);
					item.Text = col != null ? col.GetStringValue(o) : Convert.ToString(o);
					items.Add(item);
				}
			}
			BeginUpdate();
			Items.Clear();
			Items.AddRange(items.ToArray());
			EndUpdate();
			Invalidate();
		}

		/// <summary>
		/// The item under the point, or an info with a null Item where there is none.
		/// </summary>
		public OlvListViewHitTestInfo OlvHitTest(int x, int y)
		{
			OLVListItem item = GetItemAt(x, y) as OLVListItem;
			if (item == null)
			{
				foreach (ListViewItem i in Items)
				{
					if (i.Bounds.Contains(x, y)) { item = i as OLVListItem; break; }
				}
			}
			OlvListViewHitTestInfo hti = new OlvListViewHitTestInfo(item);
			if (item != null && ItemRenderer != null)
			{
				ItemRenderer.ListView = this;
				ItemRenderer.RowObject = item.RowObject;
				ItemRenderer.HitTest(hti, x, y);
			}
			return hti;
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// in the details view the row is drawn with its first cell (OnDrawSubItem)
			if (base.View == View.Details) return;
			RenderItem(e);
		}

		private void RenderItem(DrawListViewItemEventArgs e)
		{
			OLVListItem item = e.Item as OLVListItem;
			if (ItemRenderer != null && item != null)
			{
				ItemRenderer.ListView = this;
				ItemRenderer.RowObject = item.RowObject;
				ItemRenderer.OLVSubItem = item;
				if (IsMono)
				{
					// Mono's BufferedGraphics draws its buffer from its own origin, not from the
					// rectangle's: the renderer gets the item at (0, 0) of a shifted Graphics.
					System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
					e.Graphics.TranslateTransform(e.Bounds.X, e.Bounds.Y);
					bool done = ItemRenderer.OptionalRender(e.Graphics, new Rectangle(Point.Empty, e.Bounds.Size));
					e.Graphics.Restore(state);
					if (done) return;
				}
				else if (ItemRenderer.OptionalRender(e.Graphics, e.Bounds)) return;
			}
			e.DrawBackground();
			TextRenderer.DrawText(e.Graphics, e.Item.Text, Font, e.Bounds, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
			if (e.Item.Selected) e.DrawFocusRectangle();
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			if (e.ColumnIndex != 0) return;
			RenderItem(new DrawListViewItemEventArgs(e.Graphics, e.Item, e.Item.Bounds, e.ItemIndex, e.ItemState));
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}
