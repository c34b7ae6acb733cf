// Stand-in for NinjaTrader 8's Indicator base class: the host's part in running an indicator on bars.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
	public class Bar
	{
		public DateTime Time;
		public double Open, High, Low, Close, Volume;
	}

	public partial class Indicator
	{
		public string Description { get; set; }
		public string Name { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsAutoScale { get; set; }
		public int BarsRequiredToPlot { get; set; }
		public State State { get; private set; }

		public Instrument Instrument { get; private set; } = new Instrument();
		public double TickSize { get { return Instrument.MasterInstrument.TickSize; } }
		public int BarsInProgress { get; private set; }
		public int CurrentBar { get { return currentBars[BarsInProgress]; } }
		/// <summary>
		/// Always true here, since this stub calls OnBarUpdate once per closed bar whatever
		/// Calculate is set to; NinjaTrader gives true only on a bar's first tick under OnEachTick
		/// or OnPriceChange.
		/// </summary>
		public bool IsFirstTickOfBar { get { return true; } }
		public Series<double> High { get; }
		public Series<double> Low { get; }
		public Series<double> Close { get; }
		public Series<double> Volume { get; }
		public Series<DateTime> Time { get; }
		public Series<double> Input { get; private set; }
		public Series<double>[] BarsArray { get; private set; }

		// Plots follow the primary series.
		public List<Series<double>> Values { get; } = new List<Series<double>>();
		public List<Series<Brush>> PlotBrushes { get; } = new List<Series<Brush>>();
		public Series<double> Value { get { return Values[0]; } }
		public Dictionary<string, Drawing> Drawings { get; } = new Dictionary<string, Drawing>();

		internal readonly List<string> PlotNames = new List<string>();
		internal readonly List<string> Lines = new List<string>();
		internal TextWriter Output = TextWriter.Null;
		private readonly List<int> minuteSeries = new List<int>();
		private List<Bar>[] barsArray;
		private int[] currentBars;
		private Indicator parent;
		private int parentSeries;
		private ISeries<double> source;
		private readonly List<Indicator> children = new List<Indicator>();

		protected Indicator()
		{
			High = new Series<double>(() => CurrentBar, i => Bars[i].High);
			Low = new Series<double>(() => CurrentBar, i => Bars[i].Low);
			Close = new Series<double>(() => CurrentBar, i => Bars[i].Close);
			Volume = new Series<double>(() => CurrentBar, i => Bars[i].Volume);
			Time = new Series<DateTime>(() => CurrentBar, i => Bars[i].Time);
			SetState(State.SetDefaults);
		}

		private List<Bar> Bars { get { return barsArray[BarsInProgress]; } }

		public double this[int barsAgo]
		{
			get
			{
				// An indicator made by another computes on demand up to its caller's current bar.
				while (parent != null && currentBars[0] < parent.currentBars[parentSeries])
				{
					currentBars[0]++;
					OnBarUpdate();
				}
				return Value[barsAgo];
			}
		}

		protected virtual void OnStateChange() { }

		protected virtual void OnBarUpdate() { }

		protected void AddPlot(Brush brush, string name)
		{
			AddPlot(new Stroke(brush, 1), PlotStyle.Line, name);
		}

		/// <summary>
		/// The stroke and plot style are dropped here; NinjaTrader draws the plot with them.
		/// </summary>
		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			PlotNames.Add(name);
			Values.Add(new Series<double>(() => currentBars[0]));
			PlotBrushes.Add(new Series<Brush>(() => currentBars[0]));
		}

		protected void AddLine(Brush brush, double value, string name)
		{
			AddLine(new Stroke(brush, 1), value, name);
		}

		protected void AddLine(Stroke stroke, double value, string name)
		{
			Lines.Add(name + "=" + value + " " + stroke.Brush);
		}

		/// <summary>
		/// The period type is ignored here, and value is always taken as minutes built from the
		/// primary bars, while NinjaTrader loads a series of the given period type.
		/// </summary>
		protected void AddDataSeries(BarsPeriodType barsPeriodType, int value)
		{
			minuteSeries.Add(value);
		}

		/// <summary>
		/// Writes to the indicator's output here, where NinjaTrader writes to its Log tab.
		/// </summary>
		protected void Log(string message, LogLevel logLevel)
		{
			Output.WriteLine("Log " + logLevel + ": " + message);
		}

		// Configure, the bars, Historical, then OnBarUpdate for the bars of all series in time order, the primary first.
		internal void Run(List<Bar> primary)
		{
			SetState(State.Configure);
			SetBars(new[] { primary }.Concat(minuteSeries.Select(minutes => ToMinutes(primary, minutes))).ToArray());
			Input = BarsArray[0];
			SetState(State.Historical);
			foreach (var bar in barsArray.SelectMany((bars, series) => bars.Select((b, index) => new { b.Time, series, index })).OrderBy(b => b.Time).ThenBy(b => b.series).ToList())
			{
				BarsInProgress = bar.series;
				currentBars[bar.series] = bar.index;
				OnBarUpdate();
			}
		}

		// An n-minute bar closes at the next multiple of n minutes after midnight.
		private static List<Bar> ToMinutes(List<Bar> primary, int minutes)
		{
			var result = new List<Bar>();
			foreach (Bar b in primary)
			{
				DateTime time = b.Time.Date.AddMinutes(Math.Ceiling(b.Time.TimeOfDay.TotalMinutes / minutes) * minutes);
				Bar last = result.LastOrDefault();
				if (last != null && last.Time == time)
				{
					last.High = Math.Max(last.High, b.High);
					last.Low = Math.Min(last.Low, b.Low);
					last.Close = b.Close;
					last.Volume += b.Volume;
				}
				else
					result.Add(new Bar { Time = time, Open = b.Open, High = b.High, Low = b.Low, Close = b.Close, Volume = b.Volume });
			}
			return result;
		}

		// Each series of bars, its closes in BarsArray.
		private void SetBars(params List<Bar>[] bars)
		{
			barsArray = bars;
			currentBars = bars.Select(b => -1).ToArray();
			BarsArray = bars.Select((b, series) => new Series<double>(() => currentBars[series], i => b[i].Close)).ToArray();
		}

		private void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		// The instance for the same parameters and input, else a new one on the input's bars: a series of BarsArray, else the primary.
		private T CacheIndicator<T>(ISeries<double> input, Func<T, bool> sameParameters, Func<T> create) where T : Indicator
		{
			T indicator = children.OfType<T>().FirstOrDefault(c => c.source == input && sameParameters(c));
			if (indicator == null)
			{
				indicator = create();
				indicator.parent = this;
				indicator.parentSeries = Math.Max(0, Array.IndexOf(BarsArray, input));
				indicator.source = input;
				indicator.SetBars(barsArray[indicator.parentSeries]);
				indicator.Instrument = Instrument;
				indicator.Output = Output;
				indicator.Input = new Series<double>(() => indicator.CurrentBar, input.GetValueAt);
				indicator.SetState(State.Configure);
				indicator.SetState(State.Historical);
				children.Add(indicator);
			}
			return indicator;
		}
	}
}
