#region Using declarations
using System.ComponentModel;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

namespace NinjaTrader.NinjaScript.DrawingTools
{
	// Specifies the vertical and horizontal positions relatives of the text in the chart panel.
	[TypeConverter("NinjaTrader.Custom.ResourceEnumConverter")]
	public enum TextPosition
	{
		/// <summary>
		/// Values follow declaration order from zero, so reordering changes each member's number.
		/// </summary>
		BottomLeft,
		BottomRight,
		Center,
		TopLeft,
		TopRight
	}
}
