/*
 * Shows a live value as a stepped line chart of its most recent readings. A queue starts with 60
 * zeros, and each Value assignment drops the oldest entry and appends the new one. DrawImage
 * builds a new TeeChart chart from the queue on every call and returns it as a bitmap.
 * SetTimeHistory replaces the queue with recent history taken from the core.
 */
using System.Collections.Generic;
using System.Reflection;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace SolvoZo.Squid.GUI.Live
{
    class TChart : LiveDataDisplay
    {
        const int TIMEHISTORY_LENGTH = 60;

        Queue<float> timeHistory;

        public TChart()
        {
            // Prefilling with 60 zeros lets the first Value assignment dequeue at once and keeps
            // 60 points on the chart until SetTimeHistory replaces the queue.
            timeHistory = new Queue<float>(new float[TIMEHISTORY_LENGTH]);
        }


        public override LiveDataDisplay Create()
        {
            return new TChart();
        }

        public override float Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
                // Dequeue followed by Enqueue keeps the queue at whatever length it already holds;
                // an empty queue makes Dequeue throw InvalidOperationException.
                timeHistory.Dequeue();
                timeHistory.Enqueue(base.Value);
            }
        }

        protected override Image DrawImage()
        {
            // Create chart
            Steema.TeeChart.TChart chart = new Steema.TeeChart.TChart();

            // Create values
            Line series = new Line();
            chart.Series.Add(series);

            // Add time history to values
            series.Add(timeHistory.ToArray());

            // Style chart
            series.Color = Color.Black;
            series.Stairs = true;

            // The chart takes the display's Size, so the bitmap created below matches it in width
            // and height.
            chart.Size = Size;
            chart.Legend.Visible = false;
            chart.Aspect.View3D = false;
            chart.Header.Visible = false;
            chart.Aspect.SmoothingMode = SmoothingMode.AntiAlias;
            chart.Aspect.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            chart.Panel.Gradient.Visible = false;
            chart.Panel.Bevel.Outer = BevelStyles.None;
            chart.BackColor = Color.WhiteSmoke;

            chart.Walls.Back.Gradient.Visible = false;
            chart.Walls.Back.Color = Color.White;

            chart.Axes.Bottom.Title.Text = Languages.Language.TimeS;
            chart.Axes.Left.Title.Text = Label;

            // Draw chart
            Bitmap img = new Bitmap(chart.Width, chart.Height);
            Graphics g = Graphics.FromImage(img);
            // The chart is drawn by calling its non-public Draw method through reflection with the
            // bitmap's Graphics. The Graphics is disposed afterwards, and the returned bitmap is
            // left for the caller.
            MethodInfo method = chart.GetType().GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance);
            method.Invoke(chart, new object[] { g });
            g.Dispose();

            return img;
        }

        public override void SetTimeHistory(int instrument, Core.Core core)
        {
            // The window length becomes however many values GetRecentTimeHistory returns, because
            // the Value setter never changes the count.
            timeHistory = new Queue<float>(core.GetRecentTimeHistory(instrument, TIMEHISTORY_LENGTH));
        }
    }
}
