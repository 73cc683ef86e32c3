/*
 * Lets the user pick the colors of a spectrum display: a waterfall gradient of two to nine colors,
 * plus eleven colors for amplitude, threshold, slider and usage marks. The constructor takes the
 * current arrays, fills in defaults where they are missing or short, and paints each color onto
 * its button. Each color button opens a ColorDialog seeded with the current value and writes the
 * choice back to both the button and its array slot. The combo box sets how many waterfall colors
 * are in use, resizing WaterfallColors and respacing the buttons, and each waterfall change
 * repaints the gradient panel. After OK the caller reads WaterfallColors and AmplitudeColors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.Forms
{
	public partial class FrmSpectrumColors : Form
	{
        // The waterfall colors
        public Color[] WaterfallColors;

		// And the amplitude colors: below threshold fill and outline, above threshold fill and outline, threshold, bar inner, bar elapsed, inactive, active, in use, available
		public Color[] AmplitudeColors;

		/// <summary>
		/// Waterfall color buttons in left-to-right order, so index i here and index i of
		/// WaterfallColors refer to the same color.
		/// </summary>
		private Button[] waterfallColorButtons = new Button[9];

		public FrmSpectrumColors(Color[] waterfallColors, Color[] amplitudeColors)
		{
			WaterfallColors = waterfallColors;
			AmplitudeColors = amplitudeColors;
			// InitializeComponent must run before the buttons are collected below, since the
			// button fields stay null until it creates them.
			InitializeComponent();
			waterfallColorButtons[0] = this.btnWaterfallColor1;
			waterfallColorButtons[1] = this.btnWaterfallColor2;
			waterfallColorButtons[2] = this.btnWaterfallColor3;
			waterfallColorButtons[3] = this.btnWaterfallColor4;
			waterfallColorButtons[4] = this.btnWaterfallColor5;
			waterfallColorButtons[5] = this.btnWaterfallColor6;
			waterfallColorButtons[6] = this.btnWaterfallColor7;
			waterfallColorButtons[7] = this.btnWaterfallColor8;
			waterfallColorButtons[8] = this.btnWaterfallColor9;
			// Item k holds the text k + 2, so SelectedIndex 0 means two colors and SelectedIndex 7
			// means nine.
			for (int i = 2; i <= 9; i++)
				this.cbWaterfallColors.Items.Add(i.ToString());

			// If nothing passed in, create defaults
			if (waterfallColors == null || WaterfallColors.Length < 2) {
				WaterfallColors = new Color[9] { Color.DarkBlue, Color.MediumBlue, Color.RoyalBlue, Color.DodgerBlue, Color.Turquoise, Color.Lime, Color.Gold, Color.DarkOrange, Color.Tomato };
			}

			// Set the buttons and menu guff for how many colors are being used
			for (int i = 0; i < WaterfallColors.Length; i++) {
				waterfallColorButtons[i].BackColor = WaterfallColors[i];
			}
			// Setting the index raises cbWaterfallColors_SelectedIndexChanged, which hides the
			// unused buttons and spaces the rest; five colors, for example, give SelectedIndex 3.
			cbWaterfallColors.SelectedIndex = WaterfallColors.Length - 2;

			// If the colors were not supplied or are incomplete, create or complete them
			if (AmplitudeColors == null || AmplitudeColors.Length < 11) {
				// Eleven entries, in the order listed on AmplitudeColors. A shorter supplied array
				// is completed from these, since indices 0 to 10 are read below.
				var defaultAmplitudeColors = new Color[11] { Color.Blue, Color.Navy, Color.Blue, Color.Navy, Color.White, Color.PaleGreen, Color.White, Color.White, Color.White, Color.White, Color.WhiteSmoke };
				// A supplied array of 2 to 10 entries overwrites the first defaults, while one of
				// 0 or 1 entries is dropped in favor of all defaults. An array of 11 or more is
				// kept as passed, so edits in amplitudeColor write into the caller's array.
				if (AmplitudeColors != null && AmplitudeColors.Length >= 2)
					Array.Copy(AmplitudeColors, defaultAmplitudeColors, AmplitudeColors.Length);
				AmplitudeColors = defaultAmplitudeColors;
			}
			btnAmplitudeBelowFill.BackColor = AmplitudeColors[0];
			btnAmplitudeBelowOutline.BackColor = AmplitudeColors[1];
			btnAmplitudeAboveFill.BackColor = AmplitudeColors[2];
			btnAmplitudeAboveOutline.BackColor = AmplitudeColors[3];
			btnThreshold.BackColor = AmplitudeColors[4];
			btnBarInner.BackColor = AmplitudeColors[5];
			btnBarElapsed.BackColor = AmplitudeColors[6];
			btnInactive.BackColor = AmplitudeColors[7];
			btnActive.BackColor = AmplitudeColors[8];
			btnInUse.BackColor = AmplitudeColors[9];
			btnAvailable.BackColor = AmplitudeColors[10];
			pnWaterfallColors.Invalidate();
		}
		
		private void btnWaterfallColor_Click(object sender, EventArgs e)
		{
			int i;
			// Finds which button raised the event, leaving i as the index of the waterfall color
			// to edit.
			for (i = 0; i < 9; i++)
                if (sender == waterfallColorButtons[i])
                    break;
            ColorDialog MyColorDialog = new ColorDialog();
            MyColorDialog.AnyColor = true;
            MyColorDialog.SolidColorOnly = true;
            MyColorDialog.AllowFullOpen = true;
            MyColorDialog.Color = WaterfallColors[i];

			// Show the dialog box
            if (MyColorDialog.ShowDialog() == DialogResult.OK) {
                waterfallColorButtons[i].BackColor = MyColorDialog.Color;
                WaterfallColors[i] = MyColorDialog.Color;
                this.pnWaterfallColors.Invalidate();
            }
		}

		private void cbWaterfallColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Adjust all of the stuff here - the buttons, location, and the actual color array
			int numcolors = cbWaterfallColors.SelectedIndex + 2;

			// Enable or disable the relevant number of buttons
			for (int i = 0; i < 9; ++i) {
				// Buttons at or past the count are hidden and disabled, so only indices below
				// numcolors can be clicked.
				waterfallColorButtons[i].Enabled = i < numcolors;
				waterfallColorButtons[i].Visible = i < numcolors;
			}

			// If less than current number of colors, trim.  Otherwise, append the right number of white.
			if (numcolors < WaterfallColors.Length) {
				var newColors = new Color[numcolors];
				for (int i = 0; i < numcolors; ++i)
					newColors[i] = WaterfallColors[i];
				WaterfallColors = newColors;
			} else if (numcolors > WaterfallColors.Length) {
				var newColors = new Color[numcolors];
				for (int i = 0; i < WaterfallColors.Length; ++i)
					newColors[i] = WaterfallColors[i];
				// New slots start white, both in the array and on their buttons.
				for (int i = WaterfallColors.Length; i < numcolors; ++i) {
					newColors[i] = Color.White;
					waterfallColorButtons[i].BackColor = Color.White;
				}
				WaterfallColors = newColors;
			}

			// Move everything to be equally spaced.  The panel location remains fixed
			int offset = pnWaterfallColors.Location.X;
			for (int i = 0; i < WaterfallColors.Length; ++i) {
				var buttonLocation = this.waterfallColorButtons[i].Location;
				// Spreads the buttons over 488 pixels from the panel's left edge. With 5 colors
				// and an offset of 24, the X values are 24, 146, 268, 390 and 512. Integer
				// division truncates, and the minimum of two colors keeps the divisor above zero.
				buttonLocation.X = offset + 488 * i / (WaterfallColors.Length - 1);
				this.waterfallColorButtons[i].Location = buttonLocation;
			}
			this.pnWaterfallColors.Invalidate();
		}

		private void btnWaterfallDefaults_Click(object sender, EventArgs e)
		{
			// Restores all nine default colors and shows every button. The index change below
			// respaces the buttons only if it differs from the current index, because
			// SelectedIndexChanged fires only on a change.
			WaterfallColors = new Color[9] { Color.DarkBlue, Color.MediumBlue, Color.RoyalBlue, Color.DodgerBlue, Color.Turquoise, Color.Lime, Color.Gold, Color.DarkOrange, Color.Tomato };
			for (int i = 0; i < WaterfallColors.Length; ++i) {
				waterfallColorButtons[i].Enabled = true;
				waterfallColorButtons[i].Visible = true;
				waterfallColorButtons[i].BackColor = WaterfallColors[i];
			}
			cbWaterfallColors.SelectedIndex = WaterfallColors.Length - 2;
			this.pnWaterfallColors.Invalidate();
		}

		private void btnWaterfallReverse_Click(object sender, EventArgs e)
		{
			// Swaps from both ends toward the middle. With an odd count the middle color stays
			// put; five colors, for example, swap 0 with 4 and 1 with 3.
			for (int i = 0; i < WaterfallColors.Length / 2; ++i) {
				var tmpColor = WaterfallColors[i];
				WaterfallColors[i] = WaterfallColors[WaterfallColors.Length - i - 1];
				WaterfallColors[WaterfallColors.Length - i - 1] = tmpColor;
			}
			for (int i = 0; i < WaterfallColors.Length; ++i)
				waterfallColorButtons[i].BackColor = WaterfallColors[i];
			this.pnWaterfallColors.Invalidate();
		}

		private void WaterfallColors_paint(object sender, PaintEventArgs e)
		{
            // Takes 256 graded colors from the palette and draws each as two one-pixel lines, so
            // the strip spans 512 pixels, the width of the panel.
            WaterfallPalette palette = new WaterfallPalette(WaterfallColors, true);
            Pen pen = new Pen(Color.Black);
            // Draw 256 lines; thickness 2.  These will be overdrawn in the actual panel by the buttons.
            for (int i = 0; i < 256; i++) {
                pen.Color = palette.getColor(i);
                e.Graphics.DrawLine(pen, i *2, 0, i*2, 30);
                e.Graphics.DrawLine(pen, i * 2 + 1, 0, i * 2 + 1, 30);
            }
            pen.Dispose();
		}

		private void btnAmplitudeBelowFill_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 0);
		}

		private void btnAmplitudeBelowOutline_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 1);
		}

        private void btnAmplitudeAboveFill_Click(object sender, EventArgs e)
        {
			this.amplitudeColor(sender, 2);
		}

		private void btnAmplitudeAboveOutline_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 3);
		}

		private void btnThreshold_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 4);
		}

		private void btnBarInner_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 5);
		}

		private void btnBarElapsed_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 6);
		}

		private void btnInactive_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 7);
		}

		private void btnActive_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 8);
		}

		private void btnInUse_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 9);
		}

		private void btnAvailable_Click(object sender, EventArgs e)
		{
			this.amplitudeColor(sender, 10);
		}		

		/// <summary>
		/// Shared by the eleven amplitude buttons. index is the AmplitudeColors slot, in the order
		/// listed on that field, and button is the clicked control whose background shows the
		/// color.
		/// </summary>
		private void amplitudeColor(object button, int index)
		{
            ColorDialog MyColorDialog = new ColorDialog();
            MyColorDialog.AnyColor = true;
            MyColorDialog.SolidColorOnly = true;
            MyColorDialog.AllowFullOpen = true;
            MyColorDialog.Color = AmplitudeColors[index];

            // Show the dialog box
            if (MyColorDialog.ShowDialog() == DialogResult.OK) {
                ((Button)button).BackColor = MyColorDialog.Color;
                // Cancelling the dialog skips this block, leaving both the button and the array
                // unchanged.
                AmplitudeColors[index] = MyColorDialog.Color;
            }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult to OK tells the caller to read the edited arrays.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
