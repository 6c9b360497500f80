/*
 * Renders level series into a bitmap. Draw scans every series for the longest length and the value
 * range, builds a dB axis rounded to tens and an x scale of one step per value, then paints in
 * order: marker shading, grid and labels, the frame, the series lines, the legend and the optional
 * last value, so later layers sit on top. Properties set before Draw choose labels, pens,
 * time-axis labels and markers. DrawTo wraps Draw for a single series and writes PNG bytes to a
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace SolvoZo.Squid.GUI
{
    /// <summary>
    /// Draws series of levels, one value a second, as lines against a dB axis and a time axis,
    /// with shaded markers over periods of the first series.
    /// </summary>
    public class Graph : IDisposable
    {
        public enum LineStyle { Line }

        /// <summary>
        /// A marked period, as the offsets of its first and last value in the series.
        /// </summary>
        public class Marker
        {
            public int Start { get; set; }
            public int End { get; set; }
        }

        /// <summary>
        /// Pixel margins around the plot area: the left one holds the dB labels, the top one the
        /// legend and the bottom one the time labels.
        /// </summary>
        private const int LEFT = 40;
        private const int RIGHT = 10;
        private const int TOP = 20;
        private const int BOTTOM = 20;

        private int width;
        private int height;
        private List<string> label = new List<string>();
        private List<LineStyle> seriesStyle = new List<LineStyle>();
        /// <summary>
        /// Series take these pens by index modulo six, so a seventh series reuses blue; the legend
        /// takes its text colour from the same entry.
        /// </summary>
        private Pen[] valuePens = { new Pen(Color.Blue), new Pen(Color.Red), new Pen(Color.DarkRed), new Pen(Color.Green), new Pen(Color.Purple), new Pen(Color.Brown) };
        private bool showLastValue;
        private bool reverseTimeAxisLabels;
        private DateTime startDate;
        private List<Marker> markers = new List<Marker>();
        private Font font = new Font("Tahoma", 8);

        public Graph(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The legend text of each series.
        /// </summary>
        public List<string> Label
        {
            get { return label; }
        }

        public List<LineStyle> SeriesStyle
        {
            get { return seriesStyle; }
        }

        /// <summary>
        /// The pen of each series, by its index.
        /// </summary>
        public Pen[] ValuePens
        {
            get { return valuePens; }
        }

        /// <summary>
        /// Writes the last value of the first series in the top right corner.
        /// </summary>
        public bool ShowLastValue
        {
            set { showLastValue = value; }
        }

        /// <summary>
        /// Labels the time axis in seconds before the last value (-60 ... 0) instead of from the
        /// first.
        /// </summary>
        public bool ReverseTimeAxisLabels
        {
            set { reverseTimeAxisLabels = value; }
        }

        /// <summary>
        /// The time of the first value; when set the time axis shows clock times.
        /// </summary>
        public DateTime StartDate
        {
            set { startDate = value; }
        }

        public List<Marker> Markers
        {
            set { markers = value; }
        }

        public Image Draw(float[][] series)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);

                // Starting at 1 keeps the x scale and tick maths defined when every series is
                // empty.
                int length = 1;
                float min = float.MaxValue, max = float.MinValue;
                foreach (float[] values in series)
                {
                    length = Math.Max(length, values.Length);
                    foreach (float v in values)
                    {
                        min = Math.Min(min, v);
                        max = Math.Max(max, v);
                    }
                }
                // the level axis runs in whole tens of dB around the values, 30 to 100 without any
                float low = min == float.MaxValue ? 30 : (float)Math.Floor(min / 10) * 10;
                float high = max == float.MinValue ? 100 : (float)Math.Ceiling(max / 10) * 10;
                // When all values share one ten, e.g. exactly 70 dB, floor and ceiling meet, so
                // the axis is widened to 70–80 to avoid dividing by zero in y.
                if (high <= low)
                {
                    high = low + 10;
                }

                RectangleF plot = new RectangleF(LEFT, TOP, width - LEFT - RIGHT, height - TOP - BOTTOM);
                // With 61 values and a 400-pixel image the plot is 350 wide, so each second takes
                // 350 / 60 ≈ 5.8 pixels and the last value lands on the right edge.
                float xScale = plot.Width / Math.Max(1, length - 1);
                // Maps a level to a pixel row: low sits on the plot's bottom edge and high on its
                // top edge.
                Func<float, float> y = v => plot.Bottom - (v - low) / (high - low) * plot.Height;

                using (Brush shade = new SolidBrush(Color.FromArgb(60, Color.Orange)))
                {
                    foreach (Marker marker in markers)
                    {
                        // Marker offsets are clamped to the axis, and a marker that ends up empty
                        // or reversed draws nothing.
                        float x1 = plot.Left + Math.Max(0, marker.Start) * xScale;
                        float x2 = plot.Left + Math.Min(length - 1, marker.End) * xScale;
                        if (x2 > x1)
                        {
                            g.FillRectangle(shade, x1, plot.Top, x2 - x1, plot.Height);
                        }
                    }
                }

                // One grid line and label per 10 dB from low to high inclusive; the label is
                // raised 6 pixels so it sits roughly centred on its line.
                for (float v = low; v <= high; v += 10)
                {
                    g.DrawLine(Pens.LightGray, plot.Left, y(v), plot.Right, y(v));
                    g.DrawString(v.ToString("0", CultureInfo.CurrentCulture), font, Brushes.Black, 2, y(v) - 6);
                }
                for (int tick = 0; tick <= 4; tick++)
                {
                    // Five ticks at quarter points, using integer division: with 61 values they
                    // fall at 0, 15, 30, 45 and 60, and with reversed labels they read -60, -45,
                    // -30, -15 and 0.
                    int index = (length - 1) * tick / 4;
                    float x = plot.Left + index * xScale;
                    string text;
                    // A StartDate left at its default counts as not set, so clock times take
                    // precedence over the other two label modes only when a real date is given.
                    if (startDate != default(DateTime))
                        text = startDate.AddSeconds(index).ToString("T", CultureInfo.CurrentCulture);
                    else if (reverseTimeAxisLabels)
                        text = (index - (length - 1)).ToString(CultureInfo.CurrentCulture) + " s";
                    else
                        text = index.ToString(CultureInfo.CurrentCulture) + " s";
                    SizeF size = g.MeasureString(text, font);
                    // Each label is centred on its tick but shifted as needed to stay inside the
                    // image at either end.
                    g.DrawString(text, font, Brushes.Black, Math.Max(0, Math.Min(width - size.Width, x - size.Width / 2)), plot.Bottom + 3);
                }
                g.DrawRectangle(Pens.Black, plot.Left, plot.Top, plot.Width, plot.Height);

                for (int s = 0; s < series.Length; s++)
                {
                    float[] values = series[s];
                    Pen pen = valuePens[s % valuePens.Length];
                    // A line joins each pair of neighbours, so a series with fewer than two values
                    // draws nothing.
                    for (int i = 1; i < values.Length; i++)
                    {
                        g.DrawLine(pen, plot.Left + (i - 1) * xScale, y(values[i - 1]), plot.Left + i * xScale, y(values[i]));
                    }
                }

                float legend = plot.Left;
                for (int s = 0; s < label.Count; s++)
                {
                    using (Brush brush = new SolidBrush(valuePens[s % valuePens.Length].Color))
                    {
                        g.DrawString(label[s], font, brush, legend, 3);
                    }
                    // Labels run left to right along the top, each placed after the previous one's
                    // measured width plus 10 pixels.
                    legend += g.MeasureString(label[s], font).Width + 10;
                }

                // Only the first series is used, and its final element is shown, right-aligned to
                // the plot's right edge.
                if (showLastValue && series.Length > 0 && series[0].Length > 0)
                {
                    string last = series[0][series[0].Length - 1].ToString("0.0", CultureInfo.CurrentCulture) + " dB";
                    using (Font big = new Font("Tahoma", 12, FontStyle.Bold))
                    {
                        g.DrawString(last, big, Brushes.Black, plot.Right - g.MeasureString(last, big).Width, 0);
                    }
                }
            }
            // The caller owns the bitmap and disposes it, as DrawTo does.
            return image;
        }

        /// <summary>
        /// Draws one series and writes it to the stream as a PNG image.
        /// </summary>
        public void DrawTo(Stream stream, float[] values)
        {
            // The PNG is encoded into a memory stream first and then copied, so the target stream
            // need not be seekable.
            using (Image image = Draw(new float[][] { values }))
            using (MemoryStream png = new MemoryStream())
            {
                image.Save(png, ImageFormat.Png);
                png.WriteTo(stream);
            }
        }

        public void Dispose()
        {
            font.Dispose();
        }
    }
}
