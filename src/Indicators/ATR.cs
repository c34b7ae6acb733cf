#region Using declarations
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using Brushes = System.Windows.Media.Brushes;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// The average true range is an indicator that measures market volatility by decomposing the entire range of an asset price for that period.
	/// </summary>
	public class ATR : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description							= Custom.Resource.NinjaScriptIndicatorDescriptionATR;
				Name								= Custom.Resource.NinjaScriptIndicatorNameATR;
				IsSuspendedWhileInactive			= true;

				Period								= 14;

				AddPlot(Brushes.DarkCyan, Custom.Resource.NinjaScriptIndicatorNameATR);
			}
		}

		protected override void OnBarUpdate()
		{
			double high = High[0];
			double low = Low[0];
			// The first bar has no previous close, so its true range is just its own high minus
			// low.
			if (CurrentBar == 0)
			{
				Value[0] = high - low;
				return;
			}

			double prevClose = Close[1];
			// The true range is the largest of the bar's range and its two gaps from the previous
			// close. With high 10, low 9 and previous close 8 it is max(1, 1, 2) = 2.
			double tr = Math.Max(Math.Abs(low - prevClose), Math.Max(high - low, Math.Abs(high - prevClose)));
			// This is a running mean while fewer than Period bars exist, then Wilder smoothing.
			// With Period 14, bar 2 gives (2·prev + tr) / 3 and bar 13 onward gives (13·prev + tr)
			// / 14.
			Value[0] = (((Math.Min(CurrentBar + 1, Period) - 1) * Value[1]) + tr) / Math.Min(CurrentBar + 1, Period);
		}

		#region Properties
		/// <summary>
		/// A minimum of 1 keeps the divisor above zero.
		/// </summary>
		[Range(1, int.MaxValue), NinjaScriptProperty]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Period", GroupName = "NinjaScriptParameters", Order = 0)]
		public int Period
		{ get; set; }
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		public ATR ATR(int period)
		{
			return ATR(Input, period);
		}

		public ATR ATR(ISeries<double> input, int period)
		{
			return CacheIndicator(input, i => i.Period == period, () => new ATR(){ Period = period });
		}
	}
}

#endregion
