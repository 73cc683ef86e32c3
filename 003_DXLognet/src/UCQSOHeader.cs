/*
 * Builds a single-row strip of column captions for a QSO list. SetElementSize reads a QSOFields
 * settings object, applies its font to every label, then walks the columns in a fixed
 * left-to-right order. It hides the columns the settings turn off and places each shown label at a
 * running x offset, so hidden columns leave no gap. The control then sizes itself to the total
 * width and widens its parent to match. WndProc drops left and right mouse button messages sent to
 * the control itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class UCQSOHeader : UserControl
    {
        /// <summary>
        /// Win32 mouse button message ids that WndProc swallows before the base handler sees them.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;

        public UCQSOHeader()
        {
            // The designer's captions and positions hold until SetElementSize is called, which
            // rewrites them for every column it shows.
            InitializeComponent();
        }

        /// <summary>
        /// Lays out the header from qf. The control must already have a Parent, because the last
        /// step sets Parent.Width; without one it throws NullReferenceException.
        /// </summary>
        public void SetElementSize(QSOFields qf)
        {
            // loc is the running x offset. Each shown column starts at loc and then advances it by
            // its own size plus fieldSpace.
            int loc;
            foreach (Control c in Controls)
            {
                // The font is set on every child, hidden ones included, so a column shown by a
                // later call already has the right font.
                c.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize);
            }

            loc = 0;
    
            // Visible is assigned before the test, so a hidden column keeps its old position and
            // size but adds nothing to loc.
            lbQSO.Visible = qf.idVisible;
            if (lbQSO.Visible)
            {
                lbQSO.Text = qf.idName;
                lbQSO.Location = new Point(loc, 0);
                // Example: with idSize 52 and fieldSpace 2, the QSO label covers x 0..51 and the
                // next shown column starts at 54.
                lbQSO.Size = new Size(qf.idSize, qf.FontHeight);
                loc += qf.idSize + qf.fieldSpace;
            }

            lbFreq.Visible = qf.freqVisible;
            if (lbFreq.Visible)
            {
                lbFreq.Text = qf.freqName;
                lbFreq.Location = new Point(loc, 0);
                lbFreq.Size = new Size(qf.freqSize, qf.FontHeight);
                loc += qf.freqSize + qf.fieldSpace;
            }

            // Band, UTC, callsign and received have no visibility flag, so they are always placed
            // and always advance loc.
            lbBand.Text = qf.bandName;
            lbBand.Location = new Point(loc, 0);
            lbBand.Size = new Size(qf.bandSize, qf.FontHeight);
            loc += qf.bandSize + qf.fieldSpace;

            lbMode.Visible = qf.modeVisible;
            if (lbMode.Visible)
            {
                lbMode.Text = qf.modeName;
                lbMode.Location = new Point(loc, 0);
                lbMode.Size = new Size(qf.modeSize, qf.FontHeight);
                loc += qf.modeSize + qf.fieldSpace;
            }

            lbPeriod.Visible = qf.periodVisible;
            if (lbPeriod.Visible)
            {
                lbPeriod.Text = qf.periodName;
                lbPeriod.Location = new Point(loc, 0);
                lbPeriod.Size = new Size(qf.periodSize, qf.FontHeight);
                loc += qf.periodSize + qf.fieldSpace;
            }

            lbDate.Visible = qf.dateVisible;
            if (lbDate.Visible)
            {
                lbDate.Text = qf.dateName;
                lbDate.Location = new Point(loc, 0);
                lbDate.Size = new Size(qf.dateSize, qf.FontHeight);
                loc += qf.dateSize + qf.fieldSpace;
            }

            lbUTC.Text = qf.utcName;
            lbUTC.Location = new Point(loc, 0);
            lbUTC.Size = new Size(qf.utcSize, qf.FontHeight);
            loc += qf.utcSize + qf.fieldSpace;

            lbCallsign.Text = qf.callsignName;
            lbCallsign.Location = new Point(loc, 0);
            lbCallsign.Size = new Size(qf.callsignSize, qf.FontHeight);
            loc += qf.callsignSize + qf.fieldSpace;

            lbSent.Visible = qf.sentVisible;
            if (lbSent.Visible)
            {
                lbSent.Text = qf.sentName;
                lbSent.Location = new Point(loc, 0);
                lbSent.Size = new Size(qf.sentSize, qf.FontHeight);
                loc += qf.sentSize + qf.fieldSpace;
            }

            lbNr.Visible = qf.nrVisible;
            if (lbNr.Visible)
            {
                lbNr.Text = qf.nrName;
                lbNr.Location = new Point(loc, 0);
                lbNr.Size = new Size(qf.nrSize, qf.FontHeight);
                loc += qf.nrSize + qf.fieldSpace;
            }

            // The received column sits between the optional number column and the optional
            // received-info columns, so hiding either neighbour just shifts the columns after it
            // left.
            lbRcvd.Text = qf.rcvdName;
            lbRcvd.Location = new Point(loc, 0);
            lbRcvd.Size = new Size(qf.rcvdSize, qf.FontHeight);
            loc += qf.rcvdSize + qf.fieldSpace;

            lbRecInfo.Visible = qf.recInfoVisible;
            if (lbRecInfo.Visible)
            {
                lbRecInfo.Text = qf.recInfoName;
                lbRecInfo.Location = new Point(loc, 0);
                lbRecInfo.Size = new Size(qf.recInfoSize, qf.FontHeight);
                loc += qf.recInfoSize + qf.fieldSpace;
            }

            lbRecInfo2.Visible = qf.recInfo2Visible;
            if (lbRecInfo2.Visible)
            {
                lbRecInfo2.Text = qf.recInfo2Name;
                lbRecInfo2.Location = new Point(loc, 0);
                lbRecInfo2.Size = new Size(qf.recInfo2Size, qf.FontHeight);
                loc += qf.recInfo2Size + qf.fieldSpace;
            }

            lbRecInfo3.Visible = qf.recInfo3Visible;
            if (lbRecInfo3.Visible)
            {
                lbRecInfo3.Text = qf.recInfo3Name;
                lbRecInfo3.Location = new Point(loc, 0);
                lbRecInfo3.Size = new Size(qf.recInfo3Size, qf.FontHeight);
                loc += qf.recInfo3Size + qf.fieldSpace;
            }

            lbPts.Visible = qf.ptsVisible;
            if (lbPts.Visible)
            {
                lbPts.Text = qf.ptsName;
                lbPts.Location = new Point(loc, 0);
                lbPts.Size = new Size(qf.ptsSize, qf.FontHeight);
                loc += qf.ptsSize + qf.fieldSpace;
            }

            lbMult.Visible = qf.multVisible;
            if (lbMult.Visible)
            {
                lbMult.Text = qf.multName;
                lbMult.Location = new Point(loc, 0);
                lbMult.Size = new Size(qf.multSize, qf.FontHeight);
                loc += qf.multSize + qf.fieldSpace;
            }

            lbAz.Visible = qf.azVisible;
            if (lbAz.Visible)
            {
                lbAz.Text = qf.azName;
                lbAz.Location = new Point(loc, 0);
                lbAz.Size = new Size(qf.azSize, qf.FontHeight);
                loc += qf.azSize + qf.fieldSpace;
            }

            lbStn.Visible = qf.stnVisible;
            if (lbStn.Visible)
            {
                lbStn.Text = qf.stnName;
                lbStn.Location = new Point(loc, 0);
                lbStn.Size = new Size(qf.stnSize, qf.FontHeight);
                loc += qf.stnSize + qf.fieldSpace;
            }

            lbOperator.Visible = qf.opVisible;
            if (lbOperator.Visible)
            {
                lbOperator.Text = qf.opName;
                lbOperator.Location = new Point(loc, 0);
                lbOperator.Size = new Size(qf.opSize, qf.FontHeight);
                loc += qf.opSize + qf.fieldSpace;
            }

            // At this point loc already includes the fieldSpace after the last column; 10 more
            // pixels are added. Example: only band 43, UTC 41, callsign 125 and rcvd 76 with
            // fieldSpace 2 give loc 293 and a width of 303.
            ClientSize = new Size(loc + 10, qf.FontHeight);
            // Width is the outer size that follows from the new ClientSize, so the parent matches
            // the header's full width.
            Parent.Width = Width;
        }

        protected override void WndProc(ref Message m)
        {
            // The listed messages return without calling base.WndProc, so button presses, releases
            // and double-clicks on the control's own surface raise no mouse events. All other
            // messages go to the base handler.
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                case WM_LBUTTONDBLCLK:
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                    return;
            }
            base.WndProc(ref m);
        }
    }
}
