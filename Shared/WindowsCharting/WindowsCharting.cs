using System.Data;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace WindowsCharting
{
    /// <summary>
    /// Builds the statistics charts: one chart area in the given colours, the table's "Name"
    /// column on X and its "Value" column (and "TargetValue" where present) on Y, one series per
    /// colour. The caller binds the data (Chart.DataBind).
    /// </summary>
    public class WindowsCharting
    {
        private Chart CreateChart(DataTable dt, Color backColor, Font font, Color textColor, Color axisColor, Color markLineColor, Color shadowColor)
        {
            Chart chart = new Chart();
            chart.BackColor = backColor;
            chart.DataSource = dt;
            ChartArea area = new ChartArea("Default");
            area.BackColor = backColor;
            area.ShadowColor = shadowColor;
            foreach (Axis axis in new Axis[] { area.AxisX, area.AxisY })
            {
                axis.LineColor = axisColor;
                axis.MajorGrid.LineColor = markLineColor;
                axis.MajorTickMark.LineColor = axisColor;
                axis.LabelStyle.ForeColor = textColor;
                axis.LabelStyle.Font = font;
            }
            area.AxisX.Interval = 1;
            area.AxisX.MajorGrid.Enabled = false;
            chart.ChartAreas.Add(area);
            Legend legend = new Legend("Default");
            legend.BackColor = backColor;
            legend.ForeColor = textColor;
            legend.Font = font;
            chart.Legends.Add(legend);
            return chart;
        }

        private Series CreateSeries(string name, SeriesChartType chartType, Color color, Font font, Color textColor, string yMember)
        {
            Series s = new Series(name);
            s.ChartType = chartType;
            s.Color = color;
            s.Font = font;
            s.LabelForeColor = textColor;
            s.XValueMember = "Name";
            s.YValueMembers = yMember;
            return s;
        }

        /// <summary>
        /// One series per colour; the first is bound to "Value", the others are filled by the
        /// caller. stationTypeLegend shows the legend (one entry per station type).
        /// </summary>
        public Chart GenerateChart(DataTable dt, Color backColor, SeriesChartType chartType, Font font, Color textColor, Color axisColor, Color markLineColor, Color shadowColor, Color[] colors, bool stationTypeLegend)
        {
            Chart chart = CreateChart(dt, backColor, font, textColor, axisColor, markLineColor, shadowColor);
            for (int i = 0; i < colors.Length; i++)
            {
                Series s = CreateSeries("Series" + (i + 1), chartType, colors[i], font, textColor, "Value");
                if (i > 0)
                {
                    s.XValueMember = string.Empty;
                    s.YValueMembers = string.Empty;
                }
                s.IsVisibleInLegend = colors.Length > 1 || stationTypeLegend;
                chart.Series.Add(s);
            }
            chart.Legends[0].Enabled = colors.Length > 1 || stationTypeLegend;
            return chart;
        }

        /// <summary>
        /// The log's "Value" in valueColor and, when the table has it, "TargetValue" in targetColor.
        /// </summary>
        public Chart GenerateChart(DataTable dt, Color backColor, SeriesChartType chartType, Font font, Color textColor, Color axisColor, Color markLineColor, Color shadowColor, Color valueColor, Color targetColor)
        {
            Chart chart = CreateChart(dt, backColor, font, textColor, axisColor, markLineColor, shadowColor);
            chart.Series.Add(CreateSeries("Value", chartType, valueColor, font, textColor, "Value"));
            if (dt != null && dt.Columns.Contains("TargetValue"))
                chart.Series.Add(CreateSeries("Target", chartType, targetColor, font, textColor, "TargetValue"));
            chart.Legends[0].Enabled = chart.Series.Count > 1;
            return chart;
        }

        /// <summary>
        /// A pie of "Value" by "Name", point i in colors[i].
        /// </summary>
        public Chart GenerateChartPieContinent(DataTable dt, Color backColor, SeriesChartType chartType, Font font, Color textColor, Color shadowColor, Color[] colors)
        {
            Chart chart = CreateChart(dt, backColor, font, textColor, textColor, shadowColor, shadowColor);
            Series s = CreateSeries("Continents", chartType, colors.Length > 0 ? colors[0] : textColor, font, textColor, "Value");
            chart.Series.Add(s);
            chart.Palette = ChartColorPalette.None;
            chart.PaletteCustomColors = colors;
            return chart;
        }
    }
}
