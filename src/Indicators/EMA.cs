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
	/// The EMA indicator (Exponential Moving Average) is a type of infinite impulse response filter that applies weighting factors which decrease exponentially.
	/// The weighting for each older datum decreases exponentially, never reaching zero.
	/// </summary>
	public class EMA : Indicator
	{
		private double constant1;
		private double constant2;

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= Custom.Resource.NinjaScriptIndicatorDescriptionEMA;
				Name										= Custom.Resource.NinjaScriptIndicatorNameEMA;
				IsOverlay									= true;
				IsSuspendedWhileInactive					= true;

				Period										= 14;

				AddPlot(Brushes.Goldenrod, Custom.Resource.NinjaScriptIndicatorNameEMA);
			}
			else if (State == State.Configure)
			{
				// The factor is 2/(Period+1), so Period 14 gives 0.1333 and 0.8667. It is computed
				// in Configure because user parameter values are applied after SetDefaults.
				constant1	= 2.0 / (1 + Period);
				constant2	= 1 - (2.0 / (1 + Period));
			}
		}

		protected override void OnBarUpdate()
		{
			// The first bar seeds the average with its own input, since there is no earlier value
			// to blend.
			Value[0] = CurrentBar == 0 ? Input[0] : (Input[0] * constant1) + (constant2 * Value[1]);
		}

		#region Properties
		[Display(ResourceType=typeof(Custom.Resource), Name="Period", GroupName="NinjaScriptParameters", Order=0)]
		[Range(1, int.MaxValue), NinjaScriptProperty]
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
		public EMA EMA(ISeries<double> input, int period)
		{
			return CacheIndicator(input, i => i.Period == period, () => new EMA(){ Period = period });
		}
	}
}

#endregion
