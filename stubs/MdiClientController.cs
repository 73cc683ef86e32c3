// Stand-in for Slusser.Components.MdiClientController (a component that paints the MDI client area
// of its parent form), with only the members part 003 sets: it gives the MdiClient its colour and
// border.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Slusser.Components
{
	public class MdiClientController : Component
	{
		private Form _parentForm;
		private Color _backColor = SystemColors.AppWorkspace;

		public bool AutoScroll { get; set; }

		public BorderStyle BorderStyle { get; set; } = BorderStyle.Fixed3D;

		public Color BackColor { get => _backColor; set { _backColor = value; Apply(); } }

		public MdiClient MdiClient { get; private set; }

		public Form ParentForm
		{
			get => _parentForm;
			set
			{
				if (_parentForm != null) _parentForm.HandleCreated -= ParentFormHandleCreated;
				_parentForm = value;
				if (_parentForm != null) _parentForm.HandleCreated += ParentFormHandleCreated;
				Apply();
			}
		}

		private void ParentFormHandleCreated(object sender, System.EventArgs e)
		{
			Apply();
		}

		private void Apply()
		{
			if (_parentForm == null) return;
			foreach (Control c in _parentForm.Controls)
			{
				if (c is MdiClient mdi)
				{
					MdiClient = mdi;
					mdi.BackColor = _backColor;
				}
			}
		}
	}
}
