/*
 * Internal enum with two values, Time and Price, for selecting a mode.
 */
#region Using declarations
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

namespace NinjaTrader.NinjaScript.DrawingTools
{
	internal enum RegionHighlightMode
	{
		Time,
		Price
	}
}
