/*
 * Base control for one live reading. Value holds the latest level; readings of 1000 or more are
 * folded back below 1000 and flagged through Overload. Subclasses turn that state into an image in
 * DrawImage. A timer repaints every RefreshInterval milliseconds (500 by default), and each paint
 * draws the subclass image at the top-left corner. A new value therefore appears on the next tick,
 * not at the moment it is set.
 */
namespace SolvoZo.Squid.GUI.Live
{
    using SolvoZo.Squid.Communication.Live;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public abstract class LiveDataDisplay : Control
    {
        private IContainer components;
        private string label;
        protected bool overload;
        private float value;
        protected System.Windows.Forms.Timer tmrRefresh;

        public LiveDataDisplay()
        {
            this.InitializeComponent();
            // NaN marks that no reading has been set yet.
            this.value = float.NaN;
            this.label = "";
            this.overload = false;
            // Made in the components container, so disposing the control stops and disposes it.
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.tmrRefresh.Tick += new EventHandler(this.tmrRefresh_Tick);
            this.tmrRefresh.Interval = 500;
            this.tmrRefresh.Enabled = true;
        }

        public abstract LiveDataDisplay Create();
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Any exception from DrawImage or from drawing is swallowed, so that paint draws
                // nothing instead of failing.
                using (Image image = this.DrawImage())
                {
                    e.Graphics.DrawImage(image, 0, 0);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Left empty, so no background is erased; the image drawn in OnPaint is the only drawing.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            this.Refresh();
        }

        public virtual void SetTimeHistory(int instrument, Core core)
        {
            try
            {
                // Takes only the most recent sample. A level of 0 is ignored and keeps the
                // previous Value. An IndexOutOfRangeException from reading the first entry, such
                // as on an empty result, is swallowed the same way.
                float level = core.GetRecentTimeHistory(instrument, 1)[0];
                if (level != 0f)
                {
                    this.Value = level;
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
        }

        protected abstract Image DrawImage();
        public virtual bool Overload
        {
            get
            {
                return this.overload;
            }
        }

        public int RefreshInterval
        {
            get
            {
                return this.tmrRefresh.Interval;
            }
            set
            {
                this.tmrRefresh.Interval = value;
            }
        }

        public virtual string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

        public virtual float Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Readings of 1000 or more keep only the remainder, rounded to one decimal, and
                // set overload. For example, 1234.56 becomes about 234.6 with Overload true. Any
                // lower value, including NaN, clears overload.
                if (value >= 1000f)
                {
                    this.value = Convert.ToSingle(Math.Round(value % 1000f, 1));
                    this.overload = true;
                }
                else
                {
                    this.value = value;
                    this.overload = false;
                }
            }
        }
    }
}
