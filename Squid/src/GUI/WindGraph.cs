/*
 * Renders a strip image: a labelled compass circle on the left, then one WindDirection arrow per
 * dictionary entry, drawn from its value, with the entry's time captioned below. Entries run left
 * to right in dictionary enumeration order, so the width grows with their count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using SolvoZo.Squid.Extra;

namespace SolvoZo.Squid.GUI {
	public class WindGraph {
		private Dictionary<TimeSpan, Int32> data;

		/// <summary>
		/// Creates a new <see cref="WindGraph"/> instance.
		/// </summary>
		public WindGraph(Dictionary<TimeSpan, Int32> data) {
			this.data = data;
		}

		public Image DrawImage() {
			int diagramSize = 40;
			int arrowSize = 30;
			int padding = 10;
			int margin = 5;
			// Each entry adds one arrow plus a margin; three entries give 40 + 10 + 35 * 3 = 155
			// pixels.
			int width = diagramSize + padding + (arrowSize + margin) * data.Count;
			int height = diagramSize + 1;

			Bitmap b = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(b);
			g.Clear(Color.WhiteSmoke);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			Font f = new Font("Tahoma", 10, GraphicsUnit.Pixel);

			g.FillEllipse(Brushes.White, 0, 0, diagramSize, diagramSize);
			g.DrawEllipse(Pens.Black, 0, 0, diagramSize, diagramSize);
			g.DrawLine(Pens.Black, 12, diagramSize / 2, diagramSize - 12, diagramSize / 2);
			g.DrawLine(Pens.Black, diagramSize / 2, 12, diagramSize / 2, diagramSize - 12);
			g.DrawString("N", f, Brushes.Black, diagramSize / 2 - 5, 0);
			g.DrawString("S", f, Brushes.Black, diagramSize / 2 - 5, (diagramSize - 12));
			g.DrawString("W", f, Brushes.Black, 0, diagramSize / 2 - 5);
			g.DrawString("E", f, Brushes.Black, (diagramSize - 10), (diagramSize / 2 - 5));

			int x = diagramSize + padding;
			WindDirection wd;
			foreach (KeyValuePair<TimeSpan, Int32> kvp in data) {
				wd = new WindDirection(arrowSize, arrowSize);
				// The arrow is disposed as soon as it is drawn, because its pixels are already
				// copied into b.
				using (Image arrow = wd.DrawImage(kvp.Value)) {
					g.DrawImage(arrow, x, 0);
				}
				// Hours is the time-of-day component, so a key of 1.02:30:00 is labelled 02:30.
				g.DrawString(kvp.Key.Hours.ToString("00") + ":" + kvp.Key.Minutes.ToString("00"), f, Brushes.Black, x, arrowSize);
				x += arrowSize + margin;
			}

			f.Dispose();
			g.Dispose();

			// The font and graphics are released above, but the bitmap goes to the caller, who
			// must dispose it.
			return b;
		}
	}
}
