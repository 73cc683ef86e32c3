/**
  This module contains the implementation of the Waterfall Palette class WaterfallPalette.
  A waterfall palette is a description of a mapping from a range of integer values (point indexes)
  ranging between (and including 0 and 255) to an ARGB Color object. It specifies the linear
  interpolation of values of each color channel between the Color objects given to the constructor.
  Conceptually, one can think of the colors given to the constructor being evenly spaced along
  a 255 unit interval to which 0-255 maps. Values between the given colors are interpolated
  per channel from an input index value to its corresponding color. For example, if the
  color at i=0 is R=0, and I=1 is R=255, then the color at i=100 is R=100.

  Ideally, a palette should have a color for index 0 that is darkest and index 255 with the brightest.
  This is generally the way palettes are built. But it is not necessary to build a palette in this way.
  The values can be any legal 32-bit ARGB Color values. In practice, for images, the alpha channel
  is typically always 255.
*/

using System;
using System.Drawing;

namespace DXLog.net
{
    public class WaterfallPalette
    {
        /// <summary>
        /// Evenly spaced colour stops. The constructor guarantees at least one.
        /// </summary>
        private readonly Color[] cPoints;    // a WaterfallPalette object has an array of color points

        /// <summary>
        /// Traditional palette construction constructor given an array of colors.
        /// </summary>
        /// <param name="cs">An array of Color objects</param>
        /// <param name="copy">Whether the array is copied or used as it is</param>
        public WaterfallPalette(Color[] cs, bool copy = true)
        {
            if ((cs == null) || (cs.Length < 1))
                throw new System.Exception("Attempt to intitialize WaterfallPalette with null or zero-length array");
            // Without a copy, later changes to the caller's array change this palette too.
            if (copy)
            {
                cPoints = new Color[cs.Length];
                Array.Copy(cs, cPoints, cs.Length);
            }
            else
            {
                cPoints = cs;
            }
        }

        /// <summary>
        /// ToArray already returns a new array, so no second copy is made.
        /// </summary>
        public WaterfallPalette(System.Collections.Generic.List<Color> cs)
            : this(cs.ToArray(), false)
        {
        }

        /// <summary>
        /// Given an index (normally from 0-255), return a Color const holding the value
        /// defined by the palette
        /// </summary>
        /// <param name="indx">Integer index</param>
        /// <returns>A Color structure corresponding to the palette given in the constructor</returns>
        public Color getColor(int indx)
        {
            int numColors = cPoints.Length;
            if (numColors == 1)
                return cPoints[0];
            // With n colours the 0-255 range is split into n-1 equal spans of this width. With 3
            // colours basis is 128, so indx 200 gives i=1 and frac (200-128)/128 = 0.5625,
            // blending colours 1 and 2.
            double basis = 256.0 / ((double)numColors - 1.0);
            int i = (int)((double)indx / basis);
            double frac = ((double)indx - (i * basis)) / basis;

            int a = interpolate(cPoints[i].A, cPoints[i + 1].A, frac);
            int r = interpolate(cPoints[i].R, cPoints[i + 1].R, frac);
            int g = interpolate(cPoints[i].G, cPoints[i + 1].G, frac);
            int b = interpolate(cPoints[i].B, cPoints[i + 1].B, frac);
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Build up a palette from a text file. It searches for several formats 
        /// in the text file and decides which format is being used. 
        ///   (1) tuples of R G B in [0, 255] which can be separated or end-of-line
        ///   (2) tuples of A R G B in [0, 255] which can be separated or end-of-line
        ///   (3) color names which are meaningful under Color.FromName()
        ///   (4) 32-bit ARGB ints -- in dec or hex (0x) format
        ///   NOTE: If the format is mixed -- that is n-tuples with a color name at the end -- the
        ///   color name takes precedence.
        ///   
        /// </summary>
        /// <param name="path">The path to the file that holds the palette description</param>
        /// <param name="separators">Separators to look for in lines which are color tuples</param>
        /// <returns>A WaterfallPalette built from the colors read</returns>
        public static WaterfallPalette fromFile(string path, string separators = " \t,;:")
        {
            System.Collections.Generic.List<Color> ccs = new System.Collections.Generic.List<Color>();
            char[] delims = separators.ToCharArray();  
            int[] nums = new int[4];    // Array to hold rgba
            int rgb;
            System.ComponentModel.Int32Converter parser = new System.ComponentModel.Int32Converter();   // converter for numbers
            string[] contents = System.IO.File.ReadAllLines(path);
            foreach (string tline in contents)
            {
                string line = tline.Trim();
                if (line.Equals("") || line.StartsWith("//"))
                    continue;  // Ignore comment lines
                try
                {
                    // Tried first, so a bare number line, decimal or 0x hex, is never taken as a
                    // name or a tuple.
                    rgb = (int)parser.ConvertFromString(line);  // Try to parse as an ARGB int representation
                    ccs.Add(Color.FromArgb(rgb));   // add the int RGB color
                    continue;   // Do next line in the file if no exception
                }
                catch   // exception means can't convert to int
                {
                }
                // Unknown names give a colour whose ToArgb is zero, which sends the line on to the
                // tuple parse below.
                Color namedColor = Color.FromName(line); // Try to get a color by its name
                if ((namedColor.ToArgb() != 0) || line.Equals("black", System.StringComparison.CurrentCultureIgnoreCase))  // Successful color lookup
                {
                    ccs.Add(namedColor);   // add the color if no exception
                    continue; // Do next line in the file if no exception
                }
                string[] numnames = line.Split(delims); // Try the number parse in case the format is mixed
                int n = 0;
                // Empty tokens from runs of separators fail TryParse and are skipped without using
                // a slot.
                foreach (string str in numnames)
                    if (int.TryParse(str, out nums[n])) 
                        n++;                       // nums is being filled in with each acceptable number
                // Components outside 0-255 make FromArgb throw and the line is dropped. A line
                // with a count of numbers other than three or four is also dropped.
                try
                {
                    if (n == 4) ccs.Add(Color.FromArgb(nums[0], nums[1], nums[2], nums[3])); // and will create the right Color
                    if (n == 3) ccs.Add(Color.FromArgb(nums[0], nums[1], nums[2])); // and will create the right Color
                }
                catch  // will fail if the line is a comment or of unknown format
                { }
            }
            // A file that yields no colours makes the constructor throw.
            return new WaterfallPalette(ccs);
        }  // fromFile
    
        /// <summary>
        /// Save the WaterfallPalette in a disk file. By default, they are stored in ARGB(int) format.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public void toFile(string path, WaterfallPaletteFileFormat fmt = WaterfallPaletteFileFormat.INTARGBS, char rgbseparator = '\t')
        {
            // An existing file is overwritten, not appended to.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false))
            {
                sw.AutoFlush = true;
                foreach (Color c in cPoints)
                {
                    int v2;
                    switch (fmt)
                    {
                        case WaterfallPaletteFileFormat.RGBTUPLES:
                            // D3 pads each channel to three digits, so 7 becomes 007, which
                            // int.TryParse still reads back as 7.
                            sw.WriteLine(string.Format("{0:D3}{3}{1:D3}{3}{2:D3}", c.R, c.G, c.B, rgbseparator));
                            break;
                        case WaterfallPaletteFileFormat.ARGBTUPLES:
                            sw.WriteLine(string.Format("{0:D3}{4}{1:D3}{4}{2:D3}{4}{3:D3}", c.A, c.R, c.G, c.B,  rgbseparator));
                            break;
                        case WaterfallPaletteFileFormat.COLORNAMES:
                            // Colours before this one are already in the file, since each line is
                            // flushed as it is written.
                            if (c.IsNamedColor == false)
                                throw new System.Exception(c.ToString() + " is not a named color.");
                            sw.WriteLine(c.Name);
                            break;
                        case WaterfallPaletteFileFormat.INTARGBS:
                            v2 = c.ToArgb();
                            // Eight hex digits with the 0x prefix, the form fromFile tries first.
                            // Opaque red is written as 0xFFFF0000.
                            sw.WriteLine(string.Format("0x{0:X08}", v2));
                            break;
                        default:
                            throw new System.Exception("Unknown palette file format requested.");
                    }
                }
            }
        }  // toFile
        public enum WaterfallPaletteFileFormat { RGBTUPLES, ARGBTUPLES, COLORNAMES, INTARGBS };

        /// <summary>
        /// Given two starting points, interpolate to find the value
        /// of the point a fraction 'frac' of the way distance
        /// </summary>
        /// <param name="i1">First point</param>
        /// <param name="i2">Second point</param>
        /// <param name="frac">First value + frac * distance from First value to Second value</param>
        /// <returns></returns>
        private int interpolate(int i1, int i2, double frac)
        {
            // The cast truncates toward zero, so 0 to 255 at frac 0.5625 gives 143, not 144.
            return (int)((double)i1  + ((double)i2 - (double)i1) * frac);
        }
    }
}
