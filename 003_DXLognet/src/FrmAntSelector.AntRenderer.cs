/*
 * Paints each antenna tile of the selector lists itself, drawing into an off-screen buffer and
 * then copying it to the screen. The tile's colours come from the owning form's named colour set.
 * The owning form's shared `_antPos1` slot decides whether the tile counts as selected. Otherwise
 * the antenna's `isUsed` flag marks it as held elsewhere.
 */
using System;
using System.Drawing;
using BrightIdeasSoftware;

namespace DXLog.net;

public partial class FrmAntSelector
{
    internal class AntRenderer : BaseRenderer
    {
        private Font _defFont;

        /// <summary>
        /// Slot in the form's `_antPos1` list that this list reads its selection from: 0 for RX, 1
        /// for TX and 2 for RX1, as set up in `InitializeLayout`.
        /// </summary>
        private int _rxtxPos;

        private FrmAntSelector _kform;

        public AntRenderer(FrmAntSelector kform, Font defFont, int radioNumber, int rxTxPos)
        {
            _defFont = defFont;
            _rxtxPos = rxTxPos;
            _kform = kform;
        }

        public override bool OptionalRender(Graphics g, Rectangle r)
        {
            AntennaPos antenna = (AntennaPos)base.RowObject;
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Near;
            // Stays -1, so no tile is highlighted, until the form has received a position list.
            int selectedIndex = -1;
            if (_kform._antPos1 != null)
            {
                selectedIndex = _kform._antPos1[_rxtxPos];
            }
            // The tile is drawn into a buffer the size of `r` and shown in one step by `Render`,
            // so the clear and the text never appear separately.
            BufferedGraphics bufferedGraphics = BufferedGraphicsManager.Current.Allocate(g, r);
            g = bufferedGraphics.Graphics;
            // Selection wins over the used state: a tile that is both selected and used gets the
            // selection colours for background and text.
            if (selectedIndex == antenna.Index)
            {
                g.Clear(_kform.getColorByType("Selection back color"));
            }
            else if (antenna.isUsed)
            {
                g.Clear(_kform.getColorByType("Used back color"));
            }
            else
            {
                g.Clear(base.ListView.BackColor);
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Brush textBrush = new SolidBrush(_kform.getColorByType("Color"));
            Brush selectedBrush = new SolidBrush(_kform.getColorByType("Selection color"));
            Brush usedBrush = new SolidBrush(_kform.getColorByType("Used color"));
            RectangleF tileRect = r;
            // The text is measured without wrapping and limited to the tile width, so the drawing
            // box holds one line plus 5 pixels of slack.
            SizeF textSize = g.MeasureString(antenna.Antenna, _defFont, (int)tileRect.Width, stringFormat);
            RectangleF textRect = tileRect;
            textRect.Width = textSize.Width + 5f;
            textRect.Height = textSize.Height;
            g.DrawString(antenna.Antenna, _defFont, (selectedIndex == antenna.Index) ? selectedBrush : (antenna.isUsed ? usedBrush : textBrush), textRect, stringFormat);
            bufferedGraphics.Render();
            bufferedGraphics.Dispose();
            return true;
        }

        /// <summary>
        /// Left empty so the renderer reports no hits of its own.
        /// </summary>
        protected override void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
        {
        }
    }
}
