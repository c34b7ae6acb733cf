// Stand-in for the NinjaTrader 8 types that the NinjaScript files use; NinjaTrader itself is a Windows platform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper { Solid }

	public enum PlotStyle { Bar, Line }

	public class Stroke
	{
		public readonly Brush Brush;
		public readonly DashStyleHelper DashStyleHelper;
		public readonly float Width;

		public Stroke(Brush brush, float width) : this(brush, DashStyleHelper.Solid, width) { }

		public Stroke(Brush brush, DashStyleHelper dashStyleHelper, float width)
		{
			Brush = brush;
			DashStyleHelper = dashStyleHelper;
			Width = width;
		}
	}

	public static class Serialize
	{
		public static string BrushToString(Brush brush) { return brush.Name; }

		public static Brush StringToBrush(string name) { return (Brush)typeof(Brushes).GetField(name).GetValue(null); }
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification { Right }
}

namespace NinjaTrader.Gui.Tools { }

namespace NinjaTrader.Cbi
{
	public enum LogLevel { Error }

	public enum InstrumentType { Stock, Cryptocurrency }

	public class MasterInstrument
	{
		public InstrumentType InstrumentType { get; set; }
		public double TickSize { get; set; } = 0.01;
	}

	public class Instrument
	{
		public MasterInstrument MasterInstrument { get; } = new MasterInstrument();
	}
}

namespace NinjaTrader.Data
{
	public enum BarsPeriodType { Minute }
}

namespace NinjaTrader.Core
{
	public static class Globals
	{
		// The host stores a cryptocurrency's volume as whole hundred-millionths.
		public static double ToCryptocurrencyVolume(long volume) { return volume / 100000000.0; }
	}
}

namespace NinjaTrader.Custom
{
	public static class Resource
	{
		public static string NinjaScriptIndicatorNameATR => "ATR";
		public static string NinjaScriptIndicatorDescriptionATR => "Average true range: how far prices move in a bar.";
		public static string NinjaScriptIndicatorNameEMA => "EMA";
		public static string NinjaScriptIndicatorDescriptionEMA => "Exponential moving average.";
		public static string NinjaScriptIndicatorNameDisparityIndex => "DisparityIndex";
		public static string NinjaScriptIndicatorDescriptionDisparityIndex => "How far the close stands from its exponential moving average, in percent.";
		public static string NinjaScriptIndicatorNameVOL => "VOL";
		public static string NinjaScriptIndicatorDescriptionVOL => "Volume of each bar.";
		public static string NinjaScriptIndicatorDisparityLine => "DisparityLine";
		public static string NinjaScriptIndicatorZeroLine => "Zero line";
		public static string VOLVolume => "Volume";
		public static string NinjaScriptOnPriceChangeError => "{0} does not work with Calculate OnPriceChange; use OnEachTick or OnBarClose.";
		public static string Period => "Period";
	}
}

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, Historical }

	public enum Calculate { OnBarClose, OnEachTick, OnPriceChange }

	public class NinjaScriptPropertyAttribute : Attribute { }

	public interface ISeries<T>
	{
		T this[int barsAgo] { get; }
		T GetValueAt(int barIndex);
	}

	// Values by bar number, read and set bars ago from the owner's current bar; read-only when read is given.
	public class Series<T> : ISeries<T>
	{
		internal readonly Dictionary<int, T> Data = new Dictionary<int, T>();
		private readonly Func<int> currentBar;
		private readonly Func<int, T> read;

		internal Series(Func<int> currentBar, Func<int, T> read = null)
		{
			this.currentBar = currentBar;
			this.read = read;
		}

		public T this[int barsAgo]
		{
			// A bar index before the first bar gives default(T) here for a series without read,
			// while NinjaTrader throws an index out-of-range error for a barsAgo beyond the loaded
			// bars.
			get { return GetValueAt(currentBar() - barsAgo); }
			set { Data[currentBar() - barsAgo] = value; }
		}

		public T GetValueAt(int barIndex)
		{
			T value;
			return read != null ? read(barIndex) : Data.TryGetValue(barIndex, out value) ? value : default(T);
		}
	}
}

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class PriceLevel { }

	// A drawing as the chart keeps it. A bar anchor is a bar number of the series in progress.
	public class Drawing
	{
		public string Kind, Tag, Start, End;
		public double? StartY, EndY;
		public Brush Brush, AreaBrush;
		public int? Opacity;
		public bool OnPricePanel;
		public string Text;

		public override string ToString()
		{
			return string.Join("; ", GetType().GetFields().Where(f => f.GetValue(this) != null).Select(f => f.Name + "=" + f.GetValue(this)));
		}
	}

	public static class Draw
	{
		public static Drawing TextFixed(Indicator owner, string tag, string text, TextPosition textPosition)
		{
			return Add(owner, new Drawing { Kind = "TextFixed", Tag = tag, Start = textPosition.ToString(), Text = text });
		}

		public static Drawing Rectangle(Indicator owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, Brush areaBrush, int areaOpacity)
		{
			return Add(owner, new Drawing { Kind = "Rectangle", Tag = tag, Start = BarAnchor(owner, startBarsAgo), End = BarAnchor(owner, endBarsAgo), StartY = startY, EndY = endY, Brush = brush, AreaBrush = areaBrush, Opacity = areaOpacity });
		}

		/// <summary>
		/// The dash style and width are ignored here, as is isAutoScale by every Draw method of
		/// this stub; NinjaTrader draws with them.
		/// </summary>
		public static Drawing Line(Indicator owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Add(owner, new Drawing { Kind = "Line", Tag = tag, Start = startTime.ToString("s"), End = endTime.ToString("s"), StartY = startY, EndY = endY, Brush = brush });
		}

		public static Drawing ArrowUp(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
		{
			return Add(owner, new Drawing { Kind = "ArrowUp", Tag = tag, Start = BarAnchor(owner, barsAgo), StartY = y, Brush = brush });
		}

		public static Drawing ArrowDown(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
		{
			return Add(owner, new Drawing { Kind = "ArrowDown", Tag = tag, Start = BarAnchor(owner, barsAgo), StartY = y, Brush = brush });
		}

		private static string BarAnchor(Indicator owner, int barsAgo)
		{
			return "bar " + (owner.CurrentBar - barsAgo) + " of series " + owner.BarsInProgress;
		}

		private static Drawing Add(Indicator owner, Drawing drawing)
		{
			drawing.OnPricePanel = owner.DrawOnPricePanel;
			return owner.Drawings[drawing.Tag] = drawing;
		}
	}
}
