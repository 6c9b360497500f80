/*
 * Draws a needle-style level meter as a bitmap for a live-data display. OnResize fits a drawing
 * box into the control. DrawImage then uses that box, together with the inherited Value, Overload
 * and Label, to paint a half-dial, a tick scale, a needle, the value text and an optional
 * three-colour warning LED. The box fields start at zero until the first resize sets them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using SolvoZo.Squid.Languages;

namespace SolvoZo.Squid.GUI.Live
{
	public class VUMeter : LiveDataDisplay
	{
		#region Private Member Variables
		private const int topOffset = 25;
		private const int leftOffset = 10;
		private const float MAX_DB_VALUE = 150;
		private const float MAX_ANGLE = 120;

		private System.ComponentModel.IContainer components = null;

		private int drawX, drawY;
		private int drawWidth, drawHeight;
		private bool showWarningLED;
		private float warnLevel1;
		private float warnLevel2;

		private Font valueFont = new Font("Tahoma", 16, FontStyle.Regular);
		private Font labelFont = new Font("Tahoma", 8, FontStyle.Regular);
		private Font axisFont = new Font("Tahoma", 6, FontStyle.Regular);

		#endregion

		#region Constructor/Destructor
		public VUMeter()
		{
			InitializeComponent();
			ShowWarningLED = false;
			WarnLevel1 = 80;
			WarnLevel2 = 85;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)	
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Properties

		public bool ShowWarningLED
		{
			set { showWarningLED = value; }
			get { return showWarningLED; }
		}

		public float WarnLevel1
		{
			get { return warnLevel1; }
			set { warnLevel1 = value; }
		}

		public float WarnLevel2
		{
			get { return warnLevel2; }
			set { warnLevel2 = value; }
		}

		#endregion

		#region Overloaded Methods
		//Overrides
		public override LiveDataDisplay Create()
		{
			// Returns a fresh meter with the constructor's default warning levels, not a copy of
			// this meter's settings.
			return new VUMeter();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// The width leaves 10 pixels on each side and the height is 0.6 of it. When that
			// height plus 50 pixels does not fit, the height comes from the control and the width
			// is set to twice it. Example: a 220x150 control gives a 200x120 box, and 120+50
			// exceeds 150, so the box becomes 200x100, placed at (10, 25).
			drawWidth = Width - 20;
			drawHeight = (int)(drawWidth * .6F);
			if(drawHeight + 50 > Height) 
			{
				drawHeight = Height - 50;
				drawWidth = drawHeight * 2;
			}
			drawX = Width/2 - drawWidth/2;
			drawY = Height/2 - drawHeight/2;
		}

		//Override DrawImage to create our image.
		protected override Image DrawImage()
		{
			Bitmap bitmap = new Bitmap(Width, Height);
			Graphics g = Graphics.FromImage(bitmap);
			g.Clear(Color.WhiteSmoke);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

			//Draw static items:
			//Labels: 
			string displayStr;
			float v;
			// A missing reading shows dashes and puts the needle and the LED check at zero.
			if (float.IsNaN(Value)) 
			{
				displayStr = "---";
				v = 0;
			}
			else
			{
				displayStr = Value.ToString("0.0#");
				v = Value;
			}
			if (Overload) 
			{
				displayStr += " " + Language.OverloadOL;
			}

			float modifier = .8F;
			// Within this method the scale centres on 75, with angle = (v - 75) * 0.8. So 0 reads
			// -60 degrees, 75 points straight up and 150 reads +60.
			float MAX_DB_VALUE = 75;

			//Used to manuver around angle quirkiness
			float angle = (v - MAX_DB_VALUE) * modifier;

			//Meter bounds
			double meterX = drawX + drawWidth/2;
			// The pivot sits 80% of the way down the box. The radius is half the box width across
			// and 80% of the box height upward, so the arc is elliptical.
			double meterY = drawY + drawHeight * 0.8;

			//Meter size
			double meterWidth = drawWidth/2;
			double meterHeight = (double)drawHeight * 0.8;

			//Paint
			g.FillRectangle(Brushes.White, 4, 4, Width-8, (int)meterY-4);

			//I want a mechanical look:
			g.FillEllipse(Brushes.Black, 
								(int)(meterX-meterWidth/4), 
								(int)(meterY-meterHeight/6), 
								(int)(meterWidth/2), 
								(int)(meterHeight/3));

			// Painting over everything below the pivot leaves only the top half of the black hub
			// showing, plus a strip for the value text.
			g.FillRectangle(Brushes.WhiteSmoke, 4, (int)meterY+1, Width-8, 100);

			// Ticks step 8 degrees from -60 to +60, which is 10 units each, giving 16 ticks
			// labelled 0 to 150. The +1 in the bound lets the last tick through if the summed
			// float lands just above 60.
			int userAngle = 0;
			//Meter Labels
			//Draw the ticks:
			for(float tickAngle = -modifier * MAX_DB_VALUE; tickAngle <= modifier * MAX_DB_VALUE + 1; tickAngle += modifier * 10) 
			{
				// Angles are measured from vertical with clockwise positive, so x uses sine and y
				// subtracts cosine. Each tick runs from 4 to 10 pixels outside the arc.
				double outX = meterX + (meterWidth + 4) * Math.Sin(tickAngle * (Math.PI/180));
				double outY = meterY - (meterHeight + 4) * Math.Cos(tickAngle * (Math.PI/180));
				double inX = meterX + (meterWidth + 10) * Math.Sin(tickAngle * (Math.PI/180));
				double inY = meterY - (meterHeight + 10) * Math.Cos(tickAngle * (Math.PI/180));

				g.DrawLine(Pens.Black, (int)outX, (int)outY, (int)inX, (int)inY);
				g.DrawString(userAngle.ToString(), axisFont, Brushes.Black, (int)inX-5, (int)inY-leftOffset);

				userAngle += leftOffset;
			}

			//Draw the arm
			double aX = meterX + meterWidth * Math.Sin(angle * (Math.PI/180));
			double aY = meterY - meterHeight * Math.Cos(angle * (Math.PI/180));
			using (Pen arm = new Pen(Color.Black, 2))
			{
				g.DrawLine(arm, (int)meterX, (int)meterY, (int)aX, (int)aY);
			}

			//Display Value (roughly) centered
			// the font of the last frame is released before its size is made anew
			if (valueFont != null) valueFont.Dispose();
			// The font's pixel size is the space between the pivot and the bottom edge, less 20,
			// so the text scales with the control.
			valueFont = new Font("Tahoma", (float)(Height-meterY-20), FontStyle.Regular, GraphicsUnit.Pixel);
			SizeF sValue = g.MeasureString(displayStr, valueFont);
			SizeF sLabel = g.MeasureString(Label, labelFont);
			g.DrawString(displayStr, valueFont, Brushes.Black, drawX + (int)(drawWidth/2 - sValue.Width/2), (int)(Height-sValue.Height)); 
			g.DrawString(Label, labelFont, Brushes.Black, drawX + (int)(drawWidth/2 - sLabel.Width/2), drawY + (int)(drawHeight/2-sLabel.Height));

			//Draw LED?
			if(ShowWarningLED)
			{
				Color LEDColor = Color.LimeGreen;
				// The thresholds are strict: with the defaults 80 and 85, a reading of 85 shows
				// gold and only readings above 85 turn red.
				if(v > WarnLevel2)
				{
					LEDColor = Color.Red;
				}
				else if (v > WarnLevel1)
				{
					LEDColor = Color.Gold;
				}

				double ledX = meterX + drawWidth*0.3;
				double ledY = meterY - drawHeight*.3;
				
				//LED border:
				g.FillEllipse(Brushes.Black, (int)ledX-2, (int)ledY - 2, leftOffset+4, leftOffset+4);

				//"Glow"
				using (SolidBrush glow = new SolidBrush(Color.FromArgb(150, LEDColor)))
					g.FillEllipse(glow, 
					(int)ledX, (int)ledY, leftOffset, leftOffset);

				//LED Border/shading
				using (SolidBrush shading = new SolidBrush(Color.FromArgb(200, LEDColor)))
					g.FillEllipse(shading,
					(int)ledX-1, (int)ledY-1, leftOffset, leftOffset);

				//LED:
				using (SolidBrush led = new SolidBrush(LEDColor))
					g.FillEllipse(led, 
					(int)ledX, (int)ledY, 8, 8);
			}

			// The caller owns the returned bitmap.
			g.Dispose();
			return bitmap;
		}
		#endregion
	}
}
