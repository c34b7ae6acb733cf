/*
 * Plots each bar's volume as a histogram over a zero line, updating on every tick, and converts
 * the volume first for cryptocurrency instruments. When the calculate mode is OnPriceChange as
 * historical processing starts, an error message is both shown on the chart and written to the
 * log.
 */
#region Using declarations
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using Brushes = System.Windows.Media.Brushes;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// Volume displays total trading volume. Helps confirm strength of a trend.
	/// </summary>
	public class VOL : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description						= Custom.Resource.NinjaScriptIndicatorDescriptionVOL;
				Name							= Custom.Resource.NinjaScriptIndicatorNameVOL;
				// Zero lets the histogram start at the first bar instead of waiting for a minimum
				// count.
				BarsRequiredToPlot				= 0;
				
				Calculate						= Calculate.OnEachTick;
				DrawOnPricePanel				= false;
				IsSuspendedWhileInactive		= true;

				AddPlot(new Stroke(Brushes.DodgerBlue, 2), PlotStyle.Bar, Custom.Resource.VOLVolume);
				AddLine(Brushes.DarkGray, 0, Custom.Resource.NinjaScriptIndicatorZeroLine);
			}
			else if (State == State.Historical)
			{
				// Checked once historical processing begins, after the user's Calculate choice has
				// been applied over the default set above.
				if (Calculate == Calculate.OnPriceChange)
				{
					// Fixed tag keeps a single message on the chart however often this runs.
					Draw.TextFixed(this, "NinjaScriptInfo", string.Format(Custom.Resource.NinjaScriptOnPriceChangeError, Name), TextPosition.BottomRight);
					Log(string.Format(Custom.Resource.NinjaScriptOnPriceChangeError, Name), LogLevel.Error);
				}
			}
		}

		protected override void OnBarUpdate()
		{
			// Volume is cast to long before conversion, so any fraction is dropped for
			// cryptocurrency instruments; other instruments plot the raw value.
			Value[0] = Instrument.MasterInstrument.InstrumentType == InstrumentType.Cryptocurrency
			? Core.Globals.ToCryptocurrencyVolume((long)Volume[0])
			: Volume[0];
		}
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		public VOL VOL()
		{
			// VOL has no parameters, so the match accepts any cached instance on the same Input.
			return CacheIndicator(Input, i => true, () => new VOL());
		}
	}
}

#endregion
