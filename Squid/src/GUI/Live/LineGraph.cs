/*
 * Keeps one or more rolling series of readings, each a fixed-length queue where every new reading
 * pushes out the oldest, and draws them as a line graph. Value feeds series 0 only, while Values
 * feeds one series per array element and adds series as needed. DrawImage copies the queues to
 * arrays, appends two flat threshold lines when both thresholds are set, and overlays the overload
 * text. SetTimeHistory seeds series 0 with recent history from the core.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using SolvoZo.Squid.Database;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.Languages;


namespace SolvoZo.Squid.GUI.Live
{
	/// <summary>
	/// Description of LineGraph.
	/// </summary>
	public class LineGraph : LiveDataDisplay
	{
		private List<Queue<float>> timeHistory;
		private int timeHistoryLength = 60;
		private List<string> labels;
		/// <summary>
		/// A threshold of -1 means it is not set, and the threshold lines are drawn only when both
		/// thresholds are above -1.
		/// </summary>
		private float threshold1 = -1;
		private float threshold2 = -1;
		private System.ComponentModel.IContainer components;
		
		
		public LineGraph()
		{
			InitializeComponent();
			
			timeHistory = new List<Queue<float>>();
			// Each queue starts with timeHistoryLength zeros, so every new reading dequeues one
			// value and enqueues one, and the length stays the same.
			timeHistory.Add(new Queue<float>(new float[timeHistoryLength]));
			
			labels = new List<string>();
		}
		
		
		public override LiveDataDisplay Create()
		{
			return new LineGraph();
		}
		
		
		public override float Value {
			get {
				return base.Value;
			}
			set {
				if(Single.IsNaN(value))
					base.Value = 0;
				else
					base.Value = value;
				
				// remove old value
				timeHistory[0].Dequeue();
				
				// add new value
				timeHistory[0].Enqueue(base.Value);
			}
		}
		
		
		public float[] Values {
			set {
				// Overload holds for this set of readings only.
				overload = false;
				// When the series already cover the array, missing is zero or negative and nothing
				// is added; extra series are never removed.
				int missing = value.Length - timeHistory.Count;
				for(int i = 0; i < missing; i++)
					timeHistory.Add(new Queue<float>(new float[timeHistoryLength]));
				
				for(int i = 0; i < value.Length; i++) {
					try {
						if(Single.IsNaN(value[i]))
							value[i] = 0;
						// A reading of 1000 or more is reduced modulo 1000 and flags overload; for
						// example, 1085.34 becomes 85.3.
						if(value[i] >= 1000f) {
							value[i] = Convert.ToSingle(Math.Round(value[i] % 1000, 1));
							overload = true;
						}
						
						// remove old value
						timeHistory[i].Dequeue();
						
						// add new value
						timeHistory[i].Enqueue(value[i]);
					} catch(ArgumentOutOfRangeException) {
					}
				}
			}
		}
		
		
		public override string Label {
			get {
				return labels[0];
			}
			set {
				// With exactly one label it is replaced; otherwise, including an empty list, the
				// value is appended.
				if(labels.Count == 1)
					labels[0] = value;
				else
					labels.Add(value);
			}
		}
		
		
		public List<string> Labels {
			get {
				return labels;
			}
			set {
				labels = value;
			}
		}
		
		
		protected override Image DrawImage()
		{
			Graph g = new Graph(Width, Height);
			
			List<float[]> timeHistories = new List<float[]>();
			foreach(Queue<float> timeHistory in this.timeHistory)
				timeHistories.Add(timeHistory.ToArray());

			// draw thresholds
			if((threshold1 > -1) && (threshold2 > -1)) {
				float[] threshold;
				threshold = new float[timeHistoryLength];
				for(int i=0; i<threshold.Length; i++) threshold[i] = threshold1;
				timeHistories.Add(threshold);

				threshold = new float[timeHistoryLength];
				for(int i=0; i<threshold.Length; i++) threshold[i] = threshold2;
				timeHistories.Add(threshold);

				// The threshold series follow the data series, so with a single data series, pen
				// index 1 colours the first threshold line.
				g.ValuePens[1] = new Pen(Color.DarkOrange);
			}

			foreach(string label in labels)
				g.Label.Add(label);
			
			foreach(Object o in timeHistories)
				g.SeriesStyle.Add(Graph.LineStyle.Line);
			
			// The last-value marker is shown only when there is a single series and no thresholds.
			g.ShowLastValue = timeHistories.Count == 1;
			g.ReverseTimeAxisLabels = true;

			Image b = g.Draw(timeHistories.ToArray());
			
			g.Dispose();
			
			// add overload message
			if(Overload == true) {
				Graphics canvas = Graphics.FromImage(b);
				canvas.DrawString(
				                  Language.Overload,
				                  new Font("Tahoma", 12, FontStyle.Bold),
				                  Brushes.Red,
				                  new PointF(50, 10)
				                 );
				canvas.Dispose();
			}
			
			return b;
		}
		
		
		public override void SetTimeHistory(int instrument, Core core)
		{
			// The new length is used for series 0 and for series or threshold lines created later;
			// any other queues keep their current length.
			this.timeHistoryLength = core.Settings.TimeHistoryLength;
			float[] th = core.GetRecentTimeHistory(instrument, timeHistoryLength);
			for(int i = 0; i < th.Length; i++) {
				if(th[i] >= 1000f) {
					th[i] = Convert.ToSingle(Math.Round(th[i] % 1000, 1));
					overload = true;
				}
			}

			timeHistory[0] = new Queue<float>(th);
		}
		
		
		public void Clear()
		{
			// Leaves one empty series, pre-filled with zeros, for later Value sets.
			timeHistory.Clear();
			timeHistory.Add(new Queue<float>(new float[timeHistoryLength]));
		}
		
		
		public void ShowThresholds(float t1, float t2)
		{
			threshold1 = t1;
			threshold2 = t2;
		}
		
		
		#region IDisposable implementation
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		
		#region Component Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
