/*
 * Draws the gridsquare map window: it crops a world map bitmap around a center locator, overlays
 * field and square grid lines and field captions, then shades worked 4-character squares and dots
 * station and spot positions. RefreshWorkedData fills the locator lists from the active band's
 * QSOs and the main form's spots, and RefreshMap calls ShowMap, which builds a fresh bitmap and
 * sets topLat and leftLong, before drawing the marks onto that bitmap. The marking methods depend
 * on those view edges and on pictureBox1.Image, so they run only after ShowMap. AddWorkedLocator
 * and AddSpot update the lists one item at a time and do not redraw.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DXLogDAL;
using DXLog.net.Properties;
using DXLogCalculators;

namespace DXLog.net
{
    public partial class FrmWkdGridsquares : KForm
    {
        /// <summary>
        /// Lets ShowMap and RefreshMap call themselves again on the UI thread through Invoke.
        /// </summary>
        private delegate void RefreshMapCB();

        /// <summary>
        /// Source of the own grid square, the QSO list, the active band and the contest's field
        /// types.
        /// </summary>
        private ContestData cdata;

        /// <summary>
        /// Read by every drawing and collecting method without a null check, so it must be assigned
        /// before the first layout; the Properties dialog replaces it.
        /// </summary>
        public MapProperties mapProperties;
        private readonly Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        /// <summary>
        /// Distinct first-4-character locator prefixes, shaded as whole squares; workedStations
        /// holds full locator strings for dots, and notWorkedSpotLocators holds spot locators drawn
        /// as green dots.
        /// </summary>
        System.Collections.Generic.List<string> workedLocators = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> workedStations = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> notWorkedSpotLocators = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Loaded once and treated as the whole world, 360 degrees wide and 180 high, by the scale
        /// factors in ShowMap.
        /// </summary>
        readonly Bitmap wmMap = new Bitmap(Resources.world_map_big);
        /// <summary>
        /// Longitude of the view's left edge and latitude of its top edge in degrees, set by
        /// ShowMap and read by every drawing and marking method.
        /// </summary>
        double leftLong;
        double topLat;

        #region Constructors

        public FrmWkdGridsquares()
        {
            InitializeComponent();
        }

        public FrmWkdGridsquares(ContestData contestData)
        {
            this.cdata = contestData;

            InitializeComponent();

            this.FormLayoutChangeEvent += this.handle_FormLayoutChangeEvent;
            this.HideFontAndColorMenu();
            this.AdjustContextMenuSizeOption();

            // Move form menu to context menu
            while (this.contextMenuStrip1.Items.Count > 0)
            {
                // Adding an item to contextMenuStrip2 takes it out of contextMenuStrip1, so
                // Items[0] is a different item on each pass and the loop ends once the first strip
                // is empty.
                this.contextMenuStrip2.Items.Add(this.contextMenuStrip1.Items[0]);
            }
        }

        private void handle_FormLayoutChangeEvent()
        {
            // A layout change triggers a full rebuild of the data and the map.
            this.InitializeLayout();
        }
        #endregion

        #region Initilization and other form methods
        public override void InitializeLayout()
        {
            // Applies the fixed Courier New font, then rebuilds the worked data and redraws.
            this.InitializeLayout(this._windowFont);
            this.RefreshWorkedData();
            this.RefreshMap();
        }
        #endregion

        #region Main entry for worked data

        private void ShowMap()
        {
            if (this.InvokeRequired)
            {
                RefreshMapCB cb = new RefreshMapCB(ShowMap);
                this.Invoke(cb);
                return;
            }

            // compute center coordinates
            string mapCenter;

            // The own grid is cut to 4 characters and used only if it is two letters A to R
            // followed by two digits; otherwise the configured center is used.
            if (mapProperties.alwaysCenterOnQTH)
            {
                mapCenter = cdata.dalHeader.GridSquare;

                if (mapCenter.Length > 4)
                    mapCenter = mapCenter.Substring(0, 4);

                // Check if it contains a valid locator
                if (!System.Text.RegularExpressions.Regex.IsMatch(mapCenter, "^[A-R]{2}[0-9]{2}$"))
                    mapCenter = mapProperties.mapCenter;
            }
            else
            {
                mapCenter = mapProperties.mapCenter;
            }

            // The configured center is also cut to 4 characters, so the view centers on a square,
            // not a subsquare.
            if (mapCenter.Length > 4)
                mapCenter = mapCenter.Substring(0, 4);

            MaidenheadLocator.LatLong centerCoordinates = MaidenheadLocator.LocatorToLatLong(mapCenter);

            // compute top left coordinates
            topLat = centerCoordinates.Lat + (mapProperties.degHeight / (double)2);
            // Example: center latitude 50 and degHeight 20 give topLat 60; center longitude 10 and
            // degWidth 40 give leftLong -10.
            leftLong = centerCoordinates.Long - (mapProperties.degWidth / (double)2);

            // check if on the poles
            if ((90 - topLat) < 0)
            {
                // The top edge cannot go above the north pole.
                topLat = 90;
            }

            if (((90 - topLat) + mapProperties.degHeight) > 180)
            {
                // If the bottom edge would fall below the south pole, the view is moved up so the
                // bottom sits at -90; degHeight 20 gives topLat -70.
                topLat = (90 - mapProperties.degHeight) * -1;
            }

            if ((180 + leftLong) < 0)
            {
                // The left edge cannot go west of -180.
                leftLong = -180;
            }

            if ((180 + leftLong + mapProperties.degWidth) > 360)
            {
                // The right edge cannot pass 180, so the view is shifted west by the overflow.
                leftLong = 180 - mapProperties.degWidth;
            }

            // Source pixels per degree; for example, a 3600-pixel-wide map gives 10.
            double coeffWidth = ((double)wmMap.Width / 360);
            double coeffHeight = ((double)wmMap.Height / 180);

            // The crop is measured from the map's top-left corner, in degrees east of -180 and
            // south of the pole; leftLong -10 and topLat 60 start it at 170 and 30 degrees.
            Rectangle srcRectangle = new Rectangle(
                (int)((180 + leftLong) * coeffWidth),
                (int)((90 - topLat) * coeffHeight),
                (int)(mapProperties.degWidth * coeffWidth),
                (int)(mapProperties.degHeight * coeffHeight));

            // Each degree is shown as scalePixDeg pixels, so 40 by 20 degrees at scale 10 gives a
            // 400 by 200 window; every drawing method relies on this scale.
            ClientSize = new Size((int)(mapProperties.degWidth * mapProperties.scalePixDeg),
                                    (int)(mapProperties.degHeight * mapProperties.scalePixDeg));

            // A new bitmap is built on each call, so marks from an earlier draw are discarded.
            Bitmap b = new Bitmap((int)(mapProperties.degWidth * mapProperties.scalePixDeg), (int)(mapProperties.degHeight * mapProperties.scalePixDeg));

            // pictureBox1 is docked to fill the form, so its size follows the ClientSize set
            // above.
            CopyRegionIntoImage(wmMap,
                              srcRectangle,
                              ref b,
                              new Rectangle(0, 0,
                                            pictureBox1.Width,
                                            pictureBox1.Height));

            // Big field lines are drawn whenever grid squares are shown, and square lines only
            // when optShowFieldsOnly is set; captions need optShowCaption.
            if (mapProperties.optShowGridsquares)
            {
                DrawBigFields(b);
                if (mapProperties.optShowFieldsOnly)
                    DrawSmallFields(b);

                if (mapProperties.optShowCaption)
                {
                    DrawBigFieldNames(b);
                }
            }

            // RefreshMap later draws its marks directly onto this image.
            pictureBox1.Image = b;
        }

        private void DrawBigFields(Bitmap bmp)
        {
            // Draws two-pixel lines every 10 degrees of latitude and 20 of longitude, with indices
            // counted from the north pole and from -180.
            using (Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                // draw the horizontal lines
                int firstTopLat = ((int)Math.Floor(90 - topLat));
                int lastTopLat = firstTopLat + mapProperties.degHeight + 1;

                for (int idxLat = firstTopLat; idxLat < lastTopLat; idxLat++)
                {
                    // On a multiple of 10 the index jumps 9 and the loop adds 1, so it moves to
                    // the next field line; other indices step by one until they reach a multiple.
                    if (idxLat % 10 == 0)
                    {
                        // The strict comparison skips a line on the top edge itself; topLat 60
                        // gives index 30, so the first line drawn is 40, at (40 - 30) * scale.
                        if (idxLat > 90 - topLat)
                        {
                            int relHorPosiotion = (int)((idxLat - (90 - topLat)) * mapProperties.scalePixDeg);
                            g.DrawLine(Pens.Gray, new Point(0, relHorPosiotion), new Point(bmp.Width, relHorPosiotion));
                            g.DrawLine(Pens.Gray, new Point(0, relHorPosiotion + 1), new Point(bmp.Width, relHorPosiotion + 1));
                        }
                        idxLat = idxLat + 10 - 1;
                    }
                }

                // draw the vertical lines
                int firstLeftLong = ((int)Math.Floor(180 + leftLong) - 1);
                int lastLeftLong = firstLeftLong + mapProperties.degWidth + 1;

                for (int idxLong = firstLeftLong; idxLong < lastLeftLong; idxLong++)
                {
                    if (idxLong % 20 == 0)
                    {
                        // leftLong -10 puts the edge at 170, so index 180 draws at (180 - 170) *
                        // scale and the loop then jumps 20.
                        if (idxLong > 180 + leftLong)
                        {
                            int relVerPosiotion = (int)((idxLong - (180 + leftLong)) * mapProperties.scalePixDeg);
                            g.DrawLine(Pens.Gray, new Point(relVerPosiotion, 0), new Point(relVerPosiotion, bmp.Height));
                            g.DrawLine(Pens.Gray, new Point(relVerPosiotion + 1, 0), new Point(relVerPosiotion + 1, bmp.Height));
                            idxLong = idxLong + 20 - 1;
                        }
                    }
                }
            }
        }

        private void DrawSmallFields(Bitmap bmp)
        {
            // Draws one-pixel lines at every whole degree of latitude and every even degree of
            // longitude, the 1-by-2-degree size of a 4-character square.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // draw the horizontal lines
                int firstTopLat = ((int)Math.Floor(90 - topLat));
                int lastTopLat = firstTopLat + mapProperties.degHeight + 1;

                for (int idxLat = firstTopLat; idxLat < lastTopLat; idxLat++)
                {
                    if (idxLat > 90 - topLat)
                    {
                        int deltaLat = (int)((idxLat - (90 - topLat)) * mapProperties.scalePixDeg);
                        g.DrawLine(Pens.Gray, new Point(0, deltaLat), new Point(bmp.Width, deltaLat));
                    }
                }

                // draw the vertical lines
                int firstLeftLong = ((int)Math.Floor(180 + leftLong) - 1);
                int lastLeftLong = firstLeftLong + mapProperties.degWidth + 1;

                for (int idxLong = firstLeftLong; idxLong < lastLeftLong; idxLong++)
                {
                    if (idxLong % 2 == 0)
                    {
                        if (idxLong > 180 + leftLong)
                        {
                            int deltaLong = (int)((idxLong - (180 + leftLong)) * mapProperties.scalePixDeg);
                            g.DrawLine(Pens.Gray, new Point(deltaLong, 0), new Point(deltaLong, bmp.Height));
                        }
                        // After an even index, skips the odd index that follows.
                        idxLong = idxLong + 2 - 1;
                    }
                }
            }
        }

        private void DrawBigFieldNames(Bitmap bmp)
        {
            // Writes each field's two-letter name at the center of its 20-by-10-degree area.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                int firstTopLat = (int)Math.Floor(90 - topLat);
                int lastTopLat = firstTopLat + mapProperties.degHeight + 1;

                int firstLeftLong = (int)Math.Floor(180 + leftLong) - 1;
                int lastLeftLong = firstLeftLong + mapProperties.degWidth + 1;

                // Starts one field row higher, because each caption sits half a field above its
                // line; without this, fields cut by the top edge would have no name.
                firstTopLat = firstTopLat - 10;

                // Gray with alpha 192, so the map shows through the 64-point bold captions.
                Color color = Color.FromArgb(192, Color.Gray);
                Brush textBrush = new SolidBrush(color);
                Font stringFont = Helper.GetSpecialFont(FontStyle.Bold, 64);

                for (int idxLat = firstTopLat; idxLat < lastTopLat; idxLat++)
                {
                    if (idxLat % 10 == 0)
                    {
                        int coordVertical = (int)((idxLat - (90 - topLat)) * mapProperties.scalePixDeg);
                        int xLong = firstLeftLong - 20;
                        // xLat is the latitude of the line, the south edge of the field being
                        // named; idxLat 40 gives 50, the field spanning 50 to 60.
                        int xLat = 90 - idxLat;
                        for (int idxLong = xLong; idxLong < lastLeftLong + 25; idxLong++)
                        {
                            if (idxLong % 20 == 0)
                            {
                                int coordHorizontal = (int)((idxLong - (180 + leftLong)) * mapProperties.scalePixDeg);
                                // Index 180 gives longitude 0, so the caption is that of the field
                                // from 0 to 20 east, centered 10 degrees right of its west line.
                                int xxLong = idxLong - 180;
                                string caption = MaidenheadLocator.LatLongToLocator(xLat, xxLong).Substring(0, 2);
                                // The measured text size is halved and subtracted so the caption
                                // is centered, not hung from its top-left corner.
                                int xx = coordHorizontal + (20 * mapProperties.scalePixDeg) / 2 - ((int)g.MeasureString(caption, stringFont).Width / 2);
                                int yy = coordVertical - (10 * mapProperties.scalePixDeg) / 2 - ((int)g.MeasureString(caption, stringFont).Height / 2);
                                g.DrawString(caption, stringFont, textBrush, new Point(xx, yy));

                                idxLong = idxLong + 20 - 1;
                            }
                        }

                        idxLat = idxLat + 10 - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Draw a small mark at the position of a station, red if worked, green otherwise
        /// </summary>
        /// <param name="locator"></param>
        private void MarkPosition(string locator, bool worked)
        {
            // Turns the locator into degrees from the north pole and from -180, subtracts the view
            // edges and scales; lat 50 and lon 10 with topLat 60, leftLong -10 and scale 10 give x
            // 200 and y 100.
            MaidenheadLocator.LatLong coord = MaidenheadLocator.LocatorToLatLong(locator);
            double lat = coord.Lat;
            double lon = coord.Long;

            lat = 90 - lat;
            lon = 180 + lon;

            int markX = (int)((lon - (180 + leftLong)) * mapProperties.scalePixDeg);
            int markY = (int)((lat - (90 - topLat)) * mapProperties.scalePixDeg);

            // The offset of 1 centers the 3-by-3 square on the point.
            Rectangle markRect = new Rectangle(markX - (1), markY - (1), 3, 3);

            using (Graphics g = Graphics.FromImage(pictureBox1.Image))
            {
                Color color = worked ? Color.Red : Color.Green;
                using (Brush textBrush = new SolidBrush(color))
                    g.FillRectangle(textBrush, markRect);
            }
        }

        /// <summary>
        /// Fill with gray the full occupied grid
        /// </summary>
        /// <param name="locator"></param>
        private void MarkGridSquare(string locator)
        {
            // The local topLat and leftLong hold this square's top-left corner, while this.topLat
            // and this.leftLong are the view edges.
            MaidenheadLocator.LatLong coord = DXLogCalculators.MaidenheadLocator.LocatorToLatLong(locator);
            int topLat = (int)Math.Floor(90 - coord.Lat);
            int leftLong = ((int)Math.Floor(180 + coord.Long));

            // Squares are 2 degrees wide, so the corner is moved down to an even value; longitude
            // 11 becomes 191 and then 190.
            while (leftLong % 2 != 0)
            {
                leftLong--;
            }

            int coordHorizontal = (int)((leftLong - (180 + this.leftLong)) * mapProperties.scalePixDeg);
            int coordVertical = (int)((topLat - (90 - this.topLat)) * mapProperties.scalePixDeg);

            int width = mapProperties.scalePixDeg * 2;
            int height = mapProperties.scalePixDeg;

            Rectangle markRect = new Rectangle(coordHorizontal, coordVertical, width, height);
            using (Graphics g = Graphics.FromImage(pictureBox1.Image))
            {
                // Gray with alpha 128 shades the square but keeps the map visible.
                Color color = Color.FromArgb(128, Color.Gray);
                using (Brush textBrush = new SolidBrush(color))
                    g.FillRectangle(textBrush, markRect);
            }
        }

        /// <summary>
        /// RefreshWorkedData force a refresh of the worked data and recompute the map
        /// </summary>
        public void RefreshWorkedData()
        {
            // Rebuilds the worked lists from the non-XQSO contacts on the active band, filling
            // each list only when its display option is on.
            workedLocators.Clear();
            workedStations.Clear();

            string aband = cdata.ActiveR12Band;
            
            var contacts = cdata.QSOList.FindAll(obj => obj.Band == aband && !obj.XQSO).ToList();

            System.Threading.Tasks.Parallel.ForEach(contacts, obj =>
            {
                string locator = string.Empty;

                // The locator comes from the first field whose type starts with GRID, checked in
                // the order Rcvd4, RecInfo, RecInfo2, RecInfo3.
                if (cdata.activeContest.cdata.field_rcvd_type.StartsWith("GRID"))
                    locator = obj.Rcvd4;
                else if (cdata.activeContest.cdata.field_recinfo_type.StartsWith("GRID"))
                    locator = obj.RecInfo;
                else if (cdata.activeContest.cdata.field_recinfo2_type.StartsWith("GRID"))
                    locator = obj.RecInfo2;
                else if (cdata.activeContest.cdata.field_recinfo3_type.StartsWith("GRID"))
                    locator = obj.RecInfo3;

                // Null locators and ones shorter than 4 characters are skipped, since both lists
                // rely on a 4-character prefix.
                if (locator != null && locator.Length >= 4)
                {
                    if (mapProperties.optColorizeWorked)
                    {
                        // Parallel.ForEach runs on several threads, so every add is made under the
                        // list's lock.
                        lock (workedLocators)
                        {
                            if (!workedLocators.Contains(locator.Substring(0, 4)))
                                workedLocators.Add(locator.Substring(0, 4));
                        }
                    }

                    if (mapProperties.optShowContacts)
                    {
                        lock (workedStations)
                        {
                            if (!workedStations.Contains(locator))
                                workedStations.Add(locator);
                        }
                    }
                }
            });

            // The main form is the parent if there is one, otherwise the owner; if neither exists
            // the spot list keeps its old contents.
            FrmMain frm = (FrmMain)(ParentForm ?? this.Owner);

            if (frm != null) {
                // The list object is replaced, so the locks in RefreshMap and AddSpot apply to
                // whichever list is current.
                notWorkedSpotLocators = frm.GetLocatorsFromSpots(aband);
            }
        }

        /// <summary>
        /// RefreshMap recomputes the map with worked correspondents
        /// </summary>
        public void RefreshMap()
        {
            // Cross-thread situation may happen when the band is changed from another thread
            if (this.InvokeRequired)
            {
                RefreshMapCB cb = new RefreshMapCB(RefreshMap);
                this.Invoke(cb);
                return;
            }

            // ShowMap must come first: it creates the image and sets the view edges that the marks
            // use.
            ShowMap();

            // Squares are shaded first, then worked dots, then spot dots, so the spots end up on
            // top.
            if (mapProperties.optColorizeWorked)
            {
                foreach (string locator in this.workedLocators)
                {
                    this.MarkGridSquare(locator);
                }
            }

            if (mapProperties.optShowContacts)
            {
                foreach (string locator in this.workedStations)
                {
                    this.MarkPosition(locator, true);
                }
            }

            if (mapProperties.optDisplaySpots)
            {
                lock (notWorkedSpotLocators)
                {
                    foreach (string locator in this.notWorkedSpotLocators)
                    {
                        this.MarkPosition(locator, false);
                    }
                }
            }

            // The image was changed in place, so the picture box is told to repaint.
            pictureBox1.Invalidate(true);
      
        }
        #endregion

        #region Manage Database Operations so they don't create errors
        /// <summary>
        /// Updates the lists for one QSO without checking the band or display options and without
        /// redrawing; an XQSO removes its square and station instead of adding them.
        /// </summary>
        public void AddWorkedLocator(DXQSO qso)
        {
            string locator = string.Empty;

            if (cdata.activeContest.cdata.field_rcvd_type.StartsWith("GRID"))
                locator = qso.Rcvd4;
            else if (cdata.activeContest.cdata.field_recinfo_type.StartsWith("GRID"))
                locator = qso.RecInfo;
            else if (cdata.activeContest.cdata.field_recinfo2_type.StartsWith("GRID"))
                locator = qso.RecInfo2;
            else if (cdata.activeContest.cdata.field_recinfo3_type.StartsWith("GRID"))
                locator = qso.RecInfo3;

            if (string.IsNullOrEmpty(locator) || locator.Length < 4)
                return;

            lock (workedLocators)
            {
                if (!workedLocators.Contains(locator.Substring(0, 4)) && !qso.XQSO)
                    workedLocators.Add(locator.Substring(0, 4));

                if (workedLocators.Contains(locator.Substring(0, 4)) && qso.XQSO)
                    workedLocators.Remove(locator.Substring(0, 4));
            }

            lock (workedStations)
            {
                if (!workedStations.Contains(locator) && !qso.XQSO)
                    workedStations.Add(locator);

                if (workedStations.Contains(locator) && qso.XQSO)
                    workedStations.Remove(locator);
            }
        }
        /// <summary>
        /// Adds a spot grid once, skipping empty strings; the map shows it only after the next
        /// RefreshMap.
        /// </summary>
        public void AddSpot(string grid)
        {
            if (grid != string.Empty)
            {
                lock (notWorkedSpotLocators)
                {
                    if (!notWorkedSpotLocators.Contains(grid))
                        notWorkedSpotLocators.Add(grid);
                }
            }
        }

        public void ActiveBandChanged()
        {
            // The lists hold only one band's data, so a band change rebuilds them and redraws.
            RefreshWorkedData();
            RefreshMap();
        }
        #endregion

        #region Context menu and Statistics Properties
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // On OK the new properties are adopted and saved through the main form, and the data
            // is rebuilt because collecting depends on optColorizeWorked and optShowContacts.
            FrmWkdGridsquaresProperties dlg = new FrmWkdGridsquaresProperties(this.mapProperties);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.mapProperties = dlg.mapProperties;
                FrmMain frm = (FrmMain)(ParentForm == null ? this.Owner : this.ParentForm);
                if (frm != null)
                    frm.SaveGridsquareMapProperties(mapProperties);

                this.RefreshWorkedData();
                this.RefreshMap();
            }
        }
        #endregion

        #region Code for screenshot image functions
        private void copyTheMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu is hidden and the form repainted first, so the screenshot does not show
                // the open menu.
                contextMenuStrip2.Hide();
                this.Refresh();

                Clipboard.SetImage(ScreenCapture.CaptureWindow(this.Handle));
            }
            catch (Exception x)
            {
                // Any capture or clipboard failure is shown to the user instead of being thrown.
                MessageBox.Show("Can't copy form to image. Error text:\n" + x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void CopyRegionIntoImage(Bitmap srcBitmap, Rectangle srcRegion, ref Bitmap destBitmap, Rectangle destRegion)
        {
            using (Graphics grD = Graphics.FromImage(destBitmap))
            {
                // The source region is given in source pixels and scaled to fill the destination
                // region.
                grD.DrawImage(srcBitmap, destRegion, srcRegion, GraphicsUnit.Pixel);
            }
        }
        #endregion
    }
}
