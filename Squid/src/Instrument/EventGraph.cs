/*
 * Draws and edits an event template on a level-over-time chart: a thick segment between Threshold1
 * and Threshold2, with two rise slopes leading into its start and two fall slopes leaving its end.
 * OnPaint turns the decimal values into pixel positions and, in edit mode, places six draggable
 * markers. OnMouseDown picks the nearest marker, OnMouseMove converts the pointer back into a
 * value, and OnMouseUp ends the drag and raises ValueChanged. By default the x range is three
 * times MinDuration, so the segment sits in the middle third.
 */
namespace SolvoZo.Squid.Instrument
{
    using SolvoZo.Squid.Languages;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class EventGraph : UserControl
    {
        private EventHandler _ValueChanged;
        /// <summary>
        /// Diameter in pixels of each edit marker circle.
        /// </summary>
        private const int editMarkerSize = 7;
        private bool editMode;
        /// <summary>
        /// Marker positions in pixels, in the order threshold 1, threshold 2, max rise, min rise,
        /// max fall, min fall; OnMouseMove switches on this index.
        /// </summary>
        private System.Drawing.Point[] editMarkers;
        private int graphWidth;
        private int graphHeight;
        /// <summary>
        /// Pixels per level unit (hScale) and per second (wScale). OnPaint recomputes them only
        /// while no drag is in progress, so the mapping stays fixed under the pointer.
        /// </summary>
        private decimal hScale;
        private decimal wScale;
        /// <summary>
        /// Seconds shown on each side of the thick segment: (valueWidth - minDuration) / 2.
        /// </summary>
        private decimal rfWidth;
        private decimal maxFall;
        private decimal maxRise;
        private decimal minDuration;
        private decimal minFall;
        private decimal minRise;
        /// <summary>
        /// Index of the marker being dragged, or -1 when none is.
        /// </summary>
        private int moving;
        /// <summary>
        /// Pixel height kept under the plot for the x axis; yAxisWidth is the 25-pixel strip left
        /// of the plot for the y axis.
        /// </summary>
        private const int xAxisWidth = 15;
        private const int yAxisWidth = 0x19;
        private decimal threshold1;
        /// <summary>
        /// Pixel ends of the thick segment, set by OnPaint and read back by the slope cases of
        /// OnMouseMove.
        /// </summary>
        private int threshold1X;
        private int threshold1Y;
        private decimal threshold2;
        private int threshold2X;
        private int threshold2Y;
        /// <summary>
        /// Chart range: the top of the level axis and the total seconds across.
        /// </summary>
        private decimal valueHeight;
        private decimal valueWidth;

        /// <summary>
        /// Adds and removes handlers with a compare-and-swap loop. If another thread changes the
        /// delegate between the read and the exchange, CompareExchange returns the newer value and
        /// the combine or remove is retried on it.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler handler = this._ValueChanged;
                while (true)
                {
                    EventHandler original = handler;
                    EventHandler combined = (EventHandler) Delegate.Combine(original, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this._ValueChanged, combined, original);
                    if (ReferenceEquals(handler, original))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler handler = this._ValueChanged;
                while (true)
                {
                    EventHandler source = handler;
                    EventHandler remaining = (EventHandler) Delegate.Remove(source, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this._ValueChanged, remaining, source);
                    if (ReferenceEquals(handler, source))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults: both thresholds at 70, a 10-second minimum duration, slopes of 1 unit per
        /// second, a level range of 120 and an x range of 30 seconds.
        /// </summary>
        public EventGraph()
        {
            this.threshold1 = 70M;
            this.threshold2 = 70M;
            this.minDuration = 10M;
            this.maxRise = 1M;
            this.minRise = 1M;
            this.maxFall = 1M;
            this.minFall = 1M;
            this.editMode = false;
            this.moving = -1;
            this.valueHeight = 120M;
            this.valueWidth = this.minDuration * 3M;
            this.editMarkers = new System.Drawing.Point[6];
        }

        /// <summary>
        /// Returns the marker with the smallest straight-line distance to point, comparing each one
        /// against the best so far; on a tie the earlier marker stays. The array must not be empty.
        /// </summary>
        private System.Drawing.Point FindClosest(System.Drawing.Point point, System.Drawing.Point[] editMarkers)
        {
            System.Drawing.Point closest = editMarkers[0];
            foreach (System.Drawing.Point marker in editMarkers)
            {
                int dx = marker.X - point.X;
                int dy = marker.Y - point.Y;
                double distance = Math.Sqrt(Math.Pow(dx, 2.0) + Math.Pow(dy, 2.0));
                dx = closest.X - point.X;
                dy = closest.Y - point.Y;
                double closestDistance = Math.Sqrt(Math.Pow(dx, 2.0) + Math.Pow(dy, 2.0));
                if (distance < closestDistance)
                {
                    closest = marker;
                }
            }
            return closest;
        }

        /// <summary>
        /// Any press in edit mode grabs the nearest marker, however far away it is. The index is
        /// then found by position, so markers at the same spot resolve to the lowest index.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.editMode)
            {
                System.Drawing.Point point = this.FindClosest(e.Location, this.editMarkers);
                for (int i = 0; i < this.editMarkers.Length; i++)
                {
                    if (point == this.editMarkers[i])
                    {
                        this.moving = i;
                        return;
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.editMode && (this.moving >= 0))
            {
                // Slope markers follow the pointer freely; threshold markers 0 and 1 move only up
                // and down.
                if (this.moving > 1)
                {
                    this.editMarkers[this.moving] = e.Location;
                }
                else
                {
                    this.editMarkers[this.moving].Y = e.Y;
                }
                switch (this.moving)
                {
                    case 0:
                        // Converts pixel y back to a level as valueHeight - y / hScale, clamped to
                        // 0..valueHeight. For example, valueHeight 120, hScale 2 and y 100 give
                        // 120 - 50 = 70.
                        this.threshold1 = this.valueHeight - (e.Y / this.hScale);
                        if (this.threshold1 > this.valueHeight)
                        {
                            this.threshold1 = this.valueHeight;
                        }
                        else if (this.threshold1 < 0M)
                        {
                            this.threshold1 = 0M;
                        }
                        break;

                    case 1:
                        this.threshold2 = this.valueHeight - (e.Y / this.hScale);
                        if (this.threshold2 > this.valueHeight)
                        {
                            this.threshold2 = this.valueHeight;
                        }
                        else if (this.threshold2 < 0M)
                        {
                            this.threshold2 = 0M;
                        }
                        break;

                    case 2:
                        // Only acts left of the segment start, which keeps the divisor positive.
                        // The slope is the level drop from threshold1 to the pointer, divided by
                        // the seconds before threshold1X, clamped to 0..24. For example,
                        // threshold1 70, valueHeight 120, hScale 2, wScale 10, threshold1X 125 and
                        // pointer (75, 160) give (80 - 50) / (50 / 10) = 6 units per second.
                        if (this.threshold1X > e.X)
                        {
                            this.maxRise = ((e.Y / this.hScale) - (this.valueHeight - this.threshold1)) / ((this.threshold1X - e.X) / this.wScale);
                            if (this.maxRise > 24M)
                            {
                                this.maxRise = 24M;
                            }
                            else if (this.maxRise < 0M)
                            {
                                this.maxRise = 0M;
                            }
                        }
                        break;

                    case 3:
                        // Same calculation as case 2, stored as the minimum rise.
                        if (this.threshold1X > e.X)
                        {
                            this.minRise = ((e.Y / this.hScale) - (this.valueHeight - this.threshold1)) / ((this.threshold1X - e.X) / this.wScale);
                            if (this.minRise > 24M)
                            {
                                this.minRise = 24M;
                            }
                            else if (this.minRise < 0M)
                            {
                                this.minRise = 0M;
                            }
                        }
                        break;

                    case 4:
                        // Mirrors the rise cases on the right: only acts past the segment end,
                        // measures time forward from threshold2X, and clamps to 0..24.
                        if (e.X > this.threshold2X)
                        {
                            this.maxFall = ((e.Y / this.hScale) - (this.valueHeight - this.threshold2)) / ((e.X - this.threshold2X) / this.wScale);
                            if (this.maxFall > 24M)
                            {
                                this.maxFall = 24M;
                            }
                            else if (this.maxFall < 0M)
                            {
                                this.maxFall = 0M;
                            }
                        }
                        break;

                    case 5:
                        if (e.X > this.threshold2X)
                        {
                            this.minFall = ((e.Y / this.hScale) - (this.valueHeight - this.threshold2)) / ((e.X - this.threshold2X) / this.wScale);
                            if (this.minFall > 24M)
                            {
                                this.minFall = 24M;
                            }
                            else if (this.minFall < 0M)
                            {
                                this.minFall = 0M;
                            }
                        }
                        break;
                }
                // Repaints at once. During a drag OnPaint draws only the dragged marker, at the
                // pointer rather than on its line.
                this.Refresh();
            }
        }

        /// <summary>
        /// Every release in edit mode raises ValueChanged with the mouse arguments, even if no
        /// marker moved. With moving back at -1, the next paint recomputes the scales and snaps
        /// every marker onto its line.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.editMode)
            {
                this.moving = -1;
                EventHandler handler = this._ValueChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// Left empty because OnPaint covers the whole control with its own white bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn on an off-screen bitmap, which is copied to the screen in one
            // call at the end.
            Bitmap image = new Bitmap(base.Width, base.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(System.Drawing.Color.White);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            // Scales are frozen during a drag, so a pointer position keeps meaning the same value
            // while OnMouseMove converts it.
            if (this.moving == -1)
            {
                this.graphWidth = (base.Width - yAxisWidth) - 1;
                this.graphHeight = (base.Height - xAxisWidth) - 1;
                this.hScale = this.graphHeight / this.valueHeight;
                this.wScale = this.graphWidth / this.valueWidth;
            }
            System.Drawing.Font font = new System.Drawing.Font("Tahoma", 6f, System.Drawing.FontStyle.Regular);
            Brush brush = new SolidBrush(System.Drawing.Color.Black);
            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
            System.Drawing.Pen thickPen = new System.Drawing.Pen(System.Drawing.Color.Black, 2f);
            System.Drawing.Font titleFont = new System.Drawing.Font("Tahoma", 7f, System.Drawing.FontStyle.Regular);
            graphics.FillRectangle(Brushes.WhiteSmoke, yAxisWidth, 0, this.graphWidth, this.graphHeight);
            graphics.DrawRectangle(pen, yAxisWidth, 0, this.graphWidth, this.graphHeight);
            // With the default valueWidth of three times minDuration, rfWidth equals minDuration.
            // For example, 10 seconds gives a 30-second chart with the segment from 10 to 20
            // seconds.
            this.rfWidth = (this.valueWidth - this.minDuration) / 2M;
            this.threshold1X = yAxisWidth + ((int) (this.wScale * this.rfWidth));
            this.threshold1Y = (int) (this.hScale * (this.valueHeight - this.threshold1));
            this.threshold2X = this.threshold1X + ((int) (this.wScale * this.minDuration));
            this.threshold2Y = (int) (this.hScale * (this.valueHeight - this.threshold2));
            // Each slope line starts at the chart edge, at the level reached after rfWidth seconds
            // of that slope. If that level falls below the plot bottom, the end point moves to the
            // bottom instead, at the time the slope reaches level 0. For example, threshold1 70
            // and maxRise 24 give 70 - 240, which is below 0, so the line meets the bottom 70 / 24
            // ≈ 2.9 seconds before threshold1X.
            int maxRiseX = yAxisWidth;
            int maxRiseY = (int) (this.hScale * (this.valueHeight - (this.threshold1 - (this.maxRise * this.rfWidth))));
            if (maxRiseY > this.graphHeight)
            {
                maxRiseX = (int) (this.threshold1X - (this.wScale * (this.threshold1 / this.maxRise)));
                maxRiseY = this.graphHeight;
            }
            int minRiseX = yAxisWidth;
            int minRiseY = (int) (this.hScale * (this.valueHeight - (this.threshold1 - (this.minRise * this.rfWidth))));
            if (minRiseY > this.graphHeight)
            {
                minRiseX = (int) (this.threshold1X - (this.wScale * (this.threshold1 / this.minRise)));
                minRiseY = this.graphHeight;
            }
            // Fall ends mirror the rise ends on the right edge, measured forward from threshold2X.
            int maxFallX = yAxisWidth + this.graphWidth;
            int maxFallY = (int) (this.hScale * (this.valueHeight - (this.threshold2 - (this.maxFall * this.rfWidth))));
            if (maxFallY > this.graphHeight)
            {
                maxFallX = (int) (this.threshold2X + (this.wScale * (this.threshold2 / this.maxFall)));
                maxFallY = this.graphHeight;
            }
            int minFallX = yAxisWidth + this.graphWidth;
            int minFallY = (int) (this.hScale * (this.valueHeight - (this.threshold2 - (this.minFall * this.rfWidth))));
            if (minFallY > this.graphHeight)
            {
                minFallX = (int) (this.threshold2X + (this.wScale * (this.threshold2 / this.minFall)));
                minFallY = this.graphHeight;
            }
            graphics.DrawLine(thickPen, this.threshold1X, this.threshold1Y, this.threshold2X, this.threshold2Y);
            graphics.DrawLine(pen, maxRiseX, maxRiseY, this.threshold1X, this.threshold1Y);
            graphics.DrawLine(pen, minRiseX, minRiseY, this.threshold1X, this.threshold1Y);
            graphics.DrawLine(pen, this.threshold2X, this.threshold2Y, maxFallX, maxFallY);
            graphics.DrawLine(pen, this.threshold2X, this.threshold2Y, minFallX, minFallY);
            // Blanks the strip under the plot before the x-axis ticks and labels are drawn there.
            graphics.FillRectangle(Brushes.White, yAxisWidth, this.graphHeight + 1, this.graphWidth, 0x19);
            // Draws a y tick and a label right-aligned to the axis every 10 level units, from 0 up
            // to valueHeight.
            for (int i = 0; i <= this.valueHeight; i += 10)
            {
                int y = (int) (this.hScale * (this.valueHeight - i));
                graphics.DrawLine(pen, 20f, y, yAxisWidth, y);
                graphics.DrawString(i.ToString(), font, brush, (yAxisWidth - graphics.MeasureString(i.ToString(), font).Width), y);
            }
            StringFormat format = new StringFormat(StringFormatFlags.DirectionVertical);
            graphics.DrawString(Language.Level_dB, titleFont, brush, 0f, (this.graphHeight / 2), format);
            graphics.DrawLine(pen, yAxisWidth, this.graphHeight, yAxisWidth, (this.graphHeight + 5));
            // Ticks go at the axis, the segment start, the segment end and the right edge. The
            // last three carry labels in seconds, and the segment-start label is rounded to a
            // whole number.
            graphics.DrawLine(pen, this.threshold1X, this.graphHeight, this.threshold1X, (this.graphHeight + 5));
            graphics.DrawString(Math.Round(this.rfWidth).ToString(), font, brush, (this.threshold1X + 2), this.graphHeight);
            graphics.DrawLine(pen, this.threshold2X, this.graphHeight, this.threshold2X, (this.graphHeight + 5));
            graphics.DrawString((this.rfWidth + this.minDuration).ToString(), font, brush, (this.threshold2X + 2), this.graphHeight);
            graphics.DrawLine(pen, (yAxisWidth + this.graphWidth), this.graphHeight, (yAxisWidth + this.graphWidth), (this.graphHeight + 5));
            graphics.DrawString(this.valueWidth.ToString(), font, brush, ((yAxisWidth + this.graphWidth) - graphics.MeasureString(this.valueWidth.ToString(), font).Width), this.graphHeight);
            graphics.DrawString(Language.Duration_seconds, titleFont, brush, ((this.graphWidth / 2) + 5), (this.graphHeight + 5));
            if (this.editMode)
            {
                // An offset of 4 with a 7-pixel circle centres each marker on its point to within
                // a pixel.
                int markerOffset = 4;
                // Marker positions are taken from the computed line ends only when no drag is
                // active. During a drag the stored pointer position is kept and only that marker
                // is drawn.
                if (this.moving == -1)
                {
                    this.editMarkers[0] = new System.Drawing.Point(this.threshold1X, this.threshold1Y);
                    this.editMarkers[1] = new System.Drawing.Point(this.threshold2X, this.threshold2Y);
                    this.editMarkers[2] = new System.Drawing.Point(maxRiseX, maxRiseY);
                    this.editMarkers[3] = new System.Drawing.Point(minRiseX, minRiseY);
                    this.editMarkers[4] = new System.Drawing.Point(maxFallX, maxFallY);
                    this.editMarkers[5] = new System.Drawing.Point(minFallX, minFallY);
                    for (int j = 0; j < this.editMarkers.Length; j++)
                    {
                        graphics.FillEllipse(Brushes.Blue, (this.editMarkers[j].X - markerOffset), (this.editMarkers[j].Y - markerOffset), editMarkerSize, editMarkerSize);
                    }
                }
                else
                {
                    graphics.FillEllipse(Brushes.Blue, (this.editMarkers[this.moving].X - markerOffset), (this.editMarkers[this.moving].Y - markerOffset), editMarkerSize, editMarkerSize);
                }
            }
            e.Graphics.DrawImage(image, 0, 0);
            font.Dispose();
            titleFont.Dispose();
            brush.Dispose();
            pen.Dispose();
            thickPen.Dispose();
            format.Dispose();
            graphics.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// Unlike drags, the value setters apply no clamping; each stores its value and repaints at
        /// once.
        /// </summary>
        public decimal Threshold1
        {
            get
            {
                return this.threshold1;
            }
            set
            {
                this.threshold1 = value;
                this.Refresh();
            }
        }

        public decimal Threshold2
        {
            get
            {
                return this.threshold2;
            }
            set
            {
                this.threshold2 = value;
                this.Refresh();
            }
        }

        public decimal MinDuration
        {
            get
            {
                return this.minDuration;
            }
            // Also resets valueWidth to three times the new minimum, replacing any ValueWidth set
            // earlier.
            set
            {
                this.minDuration = value;
                this.valueWidth = this.minDuration * 3M;
                this.Refresh();
            }
        }

        public decimal MaxRise
        {
            get
            {
                return this.maxRise;
            }
            set
            {
                this.maxRise = value;
                this.Refresh();
            }
        }

        public decimal MinRise
        {
            get
            {
                return this.minRise;
            }
            set
            {
                this.minRise = value;
                this.Refresh();
            }
        }

        public decimal MaxFall
        {
            get
            {
                return this.maxFall;
            }
            set
            {
                this.maxFall = value;
                this.Refresh();
            }
        }

        public decimal MinFall
        {
            get
            {
                return this.minFall;
            }
            set
            {
                this.minFall = value;
                this.Refresh();
            }
        }

        public bool EditMode
        {
            get
            {
                return this.editMode;
            }
            set
            {
                this.editMode = value;
                this.Refresh();
            }
        }

        public decimal ValueHeight
        {
            get
            {
                return this.valueHeight;
            }
            set
            {
                this.valueHeight = value;
                this.Refresh();
            }
        }

        public decimal ValueWidth
        {
            get
            {
                return this.valueWidth;
            }
            // Overrides the three-times-minDuration width until MinDuration is set again.
            set
            {
                this.valueWidth = value;
                this.Refresh();
            }
        }
    }
}
