/*
 * Plots how far each bar's close sits from an exponential moving average of the close, as a
 * percent of that close, in its own panel with a zero line. Period sets the EMA length and
 * defaults to 25. The generated factory methods hand back a cached instance when one with the same
 * input and Period already exists, so repeated calls from another indicator's bar updates reuse
 * one calculation.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
	public class DisparityIndex : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= Custom.Resource.NinjaScriptIndicatorDescriptionDisparityIndex;
				Name										= Custom.Resource.NinjaScriptIndicatorNameDisparityIndex;
				IsOverlay									= false;
				IsSuspendedWhileInactive					= true;

				Period										= 25;

				AddPlot(Brushes.DodgerBlue, Custom.Resource.NinjaScriptIndicatorDisparityLine);
				AddLine(Brushes.DarkGray, 0, Custom.Resource.NinjaScriptIndicatorZeroLine);
			}
		}
		protected override void OnBarUpdate()
		{
			// A close of zero would divide by zero and a negative close would flip the sign, so
			// such bars are skipped and this method sets no value for them.
			if (Close[0] <= 0)
				return;
			// Example: close 102 and EMA 100 give 100 * 2 / 102, about 1.96; a close below its EMA
			// gives a negative value under the zero line.
			DisparityLine[0] = (100 * (Close[0] - EMA(Close, Period)[0])) / Close[0];

	}
		#region Properties

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DisparityLine
		{
			// Values[0] is the single plot added in SetDefaults, so this series and the plot are
			// the same data.
			get { return Values[0]; }
		}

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
		/// <summary>
		/// Uses the hosting indicator's own Input as the source series.
		/// </summary>
		public DisparityIndex DisparityIndex(int period)
		{
			return DisparityIndex(Input, period);
		}

		public DisparityIndex DisparityIndex(ISeries<double> input, int period)
		{
			// The lambda matches a cached instance by Period; a new one is built only when none
			// matches for this input.
			return CacheIndicator(input, i => i.Period == period, () => new DisparityIndex(){ Period = period });
		}
	}
}

#endregion
