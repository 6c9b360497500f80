/*
 * Draws a compass-style wind indicator into a new bitmap of the size fixed at construction. It
 * draws eight spokes 45 degrees apart, a white disc over their inner part, a black hub, and a
 * thick line from the centre toward the given direction. The returned image is not disposed here.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SolvoZo.Squid.GUI
{
    class WindDirection
    {
        private int width;
        private int height;

        #region Constructor

        public WindDirection(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
        #endregion
        #region Draw to bitmap

        public Image DrawImage(int direction)
        {
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.Clear(Color.WhiteSmoke);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            float windDirection = direction;

            double centerX = width / 2.0;
            double centerY = height / 2.0;
            double radius = Math.Min(height, width) / 2.0;

            double borderRadius = radius * 0.9;
            double centerRadius = borderRadius * 0.2;

            // Angles run clockwise from straight up. Sine drives x and minus cosine drives y
            // because screen y grows downward, so 90 degrees points right.
            for (int angle = 0; angle < 360; angle += 45)
            {
                g.DrawLine(Pens.Black, (int)centerX, (int)centerY, (int)(centerX + radius * Math.Sin(angle * Math.PI / 180.0)), (int)(centerY - radius * Math.Cos(angle * Math.PI / 180.0)));
            }

            // The disc's radius is 0.9 of the spoke length, so only the outer tenth of each spoke
            // stays visible as a tick mark.
            g.FillEllipse(Brushes.White, (int)(centerX - borderRadius), (int)(centerY - borderRadius), (int)(borderRadius * 2), (int)(borderRadius * 2));

            double x = centerX + borderRadius * Math.Sin(windDirection * Math.PI / 180.0);
            double y = centerY - borderRadius * Math.Cos(windDirection * Math.PI / 180.0);

            g.FillEllipse(Brushes.Black, (int)(centerX - centerRadius), (int)(centerY - centerRadius), (int)(centerRadius * 2), (int)(centerRadius * 2));

            using (Pen arrow = new Pen(Color.Black, 2.0f))
            {
                g.DrawLine(arrow, (int)centerX, (int)centerY, (int)x, (int)y);
            }

            g.Dispose();

            return image;
        }
        #endregion
    }
}
