using System;
using System.Drawing;
using BrightIdeasSoftware;

namespace DXLog.net;

public partial class FrmAntSelector
{
    /// <summary>
    /// Draws one tile. Selection colors take precedence over used colors, which take precedence
    /// over the list's own background.
    /// </summary>
    internal class AntRenderer : BaseRenderer
    {
        private Font _defFont;

        private int _rxtxPos;

        private FrmAntSelector _kform;

        public AntRenderer(FrmAntSelector kform, Font defFont, int radioNumber, int rxTxPos)
        {
            _defFont = defFont;
            // Chooses the _antPos1 slot: 0 RX, 1 TX, 2 RX1.
            _rxtxPos = rxTxPos;
            _kform = kform;
        }

        public override bool OptionalRender(Graphics g, Rectangle r)
        {
            AntennaPos user = (AntennaPos)base.RowObject;
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Near;
            // A value of -1 matches no tile, since Index starts at 0.
            int num = -1;
            if (_kform._antPos1 != null)
            {
                num = _kform._antPos1[_rxtxPos];
            }
            // The tile is drawn off-screen and copied in one step by Render.
            BufferedGraphics bufferedGraphics = BufferedGraphicsManager.Current.Allocate(g, r);
            g = bufferedGraphics.Graphics;
            if (num == user.Index)
            {
                g.Clear(_kform.getColorByType("Selection back color"));
            }
            else if (user.isUsed)
            {
                g.Clear(_kform.getColorByType("Used back color"));
            }
            else
            {
                g.Clear(base.ListView.BackColor);
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Brush brush = new SolidBrush(_kform.getColorByType("Color"));
            Brush brush2 = new SolidBrush(_kform.getColorByType("Selection color"));
            Brush brush3 = new SolidBrush(_kform.getColorByType("Used color"));
            RectangleF rectangleF = r;
            SizeF sizeF = g.MeasureString(user.Antenna, _defFont, (int)rectangleF.Width, stringFormat);
            RectangleF rectangleF2 = rectangleF;
            // The text box is its measured width plus 5 and one line high. NoWrap keeps long names
            // on one line.
            rectangleF2.Width = sizeF.Width + 5f;
            rectangleF2.Height = sizeF.Height;
            g.DrawString(user.Antenna, _defFont, (num == user.Index) ? brush2 : (user.isUsed ? brush3 : brush), rectangleF2, stringFormat);
            bufferedGraphics.Render();
            bufferedGraphics.Dispose();
            // Returning true tells ObjectListView the tile is fully drawn.
            return true;
        }

        protected override void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
        {
        }
    }
}
