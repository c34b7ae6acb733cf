/*
 * A volume panel indicator that also watches two extra minute series: the primary bars feed a
 * volume histogram with threshold coloring and high volume marks drawn on the price panel, the
 * first added series feeds a scaled disparity reading with arrows and a Movement line, and the
 * second feeds a four bar ATR readout. All three share OnBarUpdate and are told apart by
 * BarsInProgress. The disparity result is kept in fields, so primary bar updates plot the latest
 * value the secondary series produced. TrendLevel derives from PriceLevel and adds no members.
 */
#region Using declarations
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows.Media;
#endregion

//This namespace holds Drawing tools in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>
	/// Its constructor is empty, so it carries only what PriceLevel defines.
	/// </summary>
	public class TrendLevel : PriceLevel
	{
	
		public TrendLevel()
		{
	
		}
	}
}

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
	public class BeldeLia : Indicator
	{
		/// <summary>
		/// Disparity times 10000, kept between updates of the first added series.
		/// </summary>
		private double		dDisparity;
		/// <summary>
		/// Value the Movement plot shows: the scaled disparity moved toward zero by 1000, or 0
		/// inside the band from -1000 to 1000; written once per secondary bar and read on every
		/// primary update.
		/// </summary>
		private double		dPrintedDisparity;
		/// <summary>
		/// Cycles from 1 up to nMaximumLines and picks which HorizLine tag is drawn next, so older
		/// lines are reused rather than piling up.
		/// </summary>
		private	int			nLineCount;
		/// <summary>
		/// Bar index that last advanced nLineCount; starting at -1 lets bar 0 count as new.
		/// </summary>
		private	int			nLineBar = -1;

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "BeldeLia";
				// The primary series runs on every tick, while the two added series are gated by
				// IsFirstTickOfBar below, so they act once per bar.
				Calculate									= Calculate.OnEachTick;
				IsOverlay									= false;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= false;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= false;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsAutoScale									= false;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive					= true;
			}
			else if (State == State.Configure)
			{
				// Added in Configure with the clamped property values at that moment, so this
				// becomes BarsArray[1] and the next BarsArray[2]; the order fixes the
				// BarsInProgress numbers checked in OnBarUpdate.
				AddDataSeries(BarsPeriodType.Minute, nTimeFrame);
				AddDataSeries(BarsPeriodType.Minute, nTimeFrameATR);
				// Plot order sets the indexes: MyVolume is Values[0] and PlotBrushes[0], Movement
				// is Values[1] and PlotBrushes[1].
				AddPlot(new Stroke(pRegularVolume, DashStyleHelper.Solid, nVolumeBarSize), PlotStyle.Bar, "MyVolume");
				AddPlot(new Stroke(pMovementLineColor, eMovementLineDashStyle, nMovementLineSize), PlotStyle.Line, "Movement");
				// The threshold lines take nMomentumVolume and nHighVolume as they stand at
				// configure time.
				AddLine(new Stroke(pMomentumVolumeColor, DashStyleHelper.Solid, nVolumeLineSize), nMomentumVolume, "Hline");
				AddLine(new Stroke(pRegularVolume, DashStyleHelper.Solid, 1), 0, "zline");
				AddLine(new Stroke(pHighVolumeColor, DashStyleHelper.Solid, nVolumeLineSize), nHighVolume, "HVline");
				Name = "";
			}
		}

		protected override void OnBarUpdate()
		{
			if (BarsInProgress == 0)
			{
				// Volume of the current primary bar, converted by VOL for cryptocurrency
				// instruments.
				MyVolume[0] = VOL()[0];
				if(DisplayMovementLine == true){
					// Carries forward the last disparity value so the line is drawn on every
					// primary bar, not only when a secondary bar opens.
					Movement[0] = dPrintedDisparity;
					if (Movement[0] == 0)
						PlotBrushes[1][0] = MovementLineDeadColor;
			else
				PlotBrushes[1][0] = MovementLineColor;
					
				}

				// A fixed tag makes each tick replace the same text instead of adding another.
				Draw.TextFixed(this, "volis", MyVolume[0].ToString()+" : VOLUME", TextPosition.BottomRight);
				
				// Higher threshold is checked first; with defaults 500 and 1000, volume 1200 gets
				// the high color, 750 the momentum color and 400 the regular one. With the option
				// off no brush is set here.
				if(DisplayHighVolumeColorChange == true){
					if (MyVolume[0] > nHighVolume)
					{
					PlotBrushes[0][0] = pHighVolumeColor;
					}
				else
					if (MyVolume[0] > nMomentumVolume)
					{
						PlotBrushes[0][0] = pMomentumVolumeColor;
					}
				else
					PlotBrushes[0][0] = pRegularVolume;
				}
				// Runs whether or not the color option is on.
				if (MyVolume[0] > nHighVolume)
				{	
					// Drawings in between go to the price panel; the flag is turned back off at
					// the end of this block.
					DrawOnPricePanel = true;
					if (DisplayHighVolumeBox == true)
					{
						// Tag is unique per bar, so later ticks redraw the same box; it spans from
						// one bar back to one bar ahead and covers the bar's high to low at
						// opacity 80.
						Draw.Rectangle(this, "HVM" + CurrentBar, false, 1, High[0], -1, Low[0], Brushes.Transparent , pHighVolumeColor, 80);
					}
						
					if (DisplayHighVolumeLineCount == true)
					{
						if (nLineBar != CurrentBar){	// one line a bar, redrawn on its later ticks
							nLineBar = CurrentBar;
							// With nMaximumLines 5 the count runs 1, 2, 3, 4, 5, 1, so tags
							// HorizLine0 to HorizLine4 are reused and at most five lines show.
							nLineCount = nMaximumLines > nLineCount ? nLineCount + 1 : 1;
				}
					// Horizontal line at the bar's midpoint, 72 hours long; later ticks of the
					// same bar redraw it with the updated high and low.
					Draw.Line(this, "HorizLine" + (nLineCount - 1), false, Time[0], (High[0]+Low[0])/2, Time[0].AddHours(72), (High[0]+Low[0])/2, pHighVolumeColor, DashStyleHelper.Solid, nVolumeLineSize);
					}

					
					DrawOnPricePanel = false;
				}
				
     
			}
			if (BarsInProgress == 1 && IsFirstTickOfBar)
			{
				// Disparity over 25 bars of the first added series. Example: 0.15 scales to 1500
				// and prints 500, -0.12 to -1200 and prints -200, and 0.05 to 500 and prints 0.
				double disparity = DisparityIndex(BarsArray[1], 25)[0];
					dDisparity = disparity * 10000; 
				if (dDisparity >= 1000)
					dPrintedDisparity = dDisparity - 1000;
				else
				if (dDisparity <= -1000)
					dPrintedDisparity = dDisparity + 1000;
				else	
					dPrintedDisparity = 0;		
				if(DisplayArrow == true){
					// The ±0.1 cutoffs equal the ±1000 band above, so an arrow appears exactly
					// when Movement is nonzero; the y value 0 places it at the panel's zero level.
					if (disparity > 0.1)
						Draw.ArrowUp(this, CurrentBar.ToString(), false, 0, 0, Brushes.Green);
					else
						if (disparity < -0.1)
							Draw.ArrowDown(this, CurrentBar.ToString(), false, 0, 0, Brushes.Red);
				}
				if(DisplayMovementLine == true){
					// Same assignment as in the primary block, applied at once when the secondary
					// value changes.
					Movement[0] = dPrintedDisparity;
					if (Movement[0] == 0)
						PlotBrushes[1][0] = MovementLineDeadColor;
			else
				PlotBrushes[1][0] = MovementLineColor;
				}  // End of the movement paint filter
				
			}
			
			if (BarsInProgress == 2 && IsFirstTickOfBar)
			{
							// Four bar ATR of the second added series, rounded to two places.
							// Example: ATR 1.2345 with tick size 0.25 shows 1.23 and 4.94 ticks.
							decimal localATR = Convert.ToDecimal(Math.Round(ATR(BarsArray[2], 4)[0],2));
			decimal tickATR =  Convert.ToDecimal(Math.Round(ATR(BarsArray[2], 4)[0]/TickSize,2));
				Draw.TextFixed(this, "ATRIS", "ATR: "+(localATR).ToString() +" / "+(tickATR).ToString(), TextPosition.TopRight);
			}
		}
		#region Properties
		/// <summary>
		/// Brush properties are XmlIgnore, so each has a hidden string property that stores the
		/// brush through Serialize when settings are saved and rebuilds it on load.
		/// </summary>
		private Brush		pRegularVolume					= Brushes.RoyalBlue;

		[XmlIgnore]
		[Display(ResourceType=typeof(Custom.Resource), Name="Regular Volume Color", GroupName="Volume", Order=16)]
		public Brush RegularVolume
		{
			get { return pRegularVolume; }
			set { pRegularVolume	= value;	}
		}
		

		[Browsable(false)]
		public string					pRegularVolumeSerialize
		{
			get { return Serialize.BrushToString(pRegularVolume); }
			set { pRegularVolume = Serialize.StringToBrush(value); }
		}
	
		private int nVolumeBarSize		= 1;
		
		[Display(Name="Volume Bar Size", Order = 18, GroupName="Volume")]
		public int VolumeBarSize
		{
		get { return nVolumeBarSize; }
		// Values below 1 are raised to 1; the other numeric setters here clamp the same way.
		set { nVolumeBarSize = Math.Max(1, value); }
		}
		private int nVolumeLineSize		= 1;
		
		[Display(Name="Volume Line Size", Order = 18, GroupName="Volume")]
		public int VolumeLineSize
		{
		get { return nVolumeLineSize; }
		set { nVolumeLineSize = Math.Max(1, value); }
		}
	
		
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> MyVolume
		{	
			// Same plot the volume bars and their PlotBrushes[0] colors use.
			get { return Values[0]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Movement
		{
			get { return Values[1]; }
		}

		private bool bDisplayMovementLine		= true;

		[NinjaScriptProperty]
		[Display(Name="Display Movement Line", Description="", Order=-1, GroupName="Movement Line")]
		public bool DisplayMovementLine
		{
		get { return bDisplayMovementLine; }
		set { bDisplayMovementLine = value; }
		}

		private Brush		pMovementLineColor					= Brushes.HotPink;
		[XmlIgnore]
		[Display(ResourceType=typeof(Custom.Resource), Name="Movement Line Color", GroupName="Movement Line", Order=17)]
		public Brush MovementLineColor
		{
			get { return pMovementLineColor; }
			set { pMovementLineColor	= value;	}
		}
		/// <summary>
		/// Used for the Movement line whenever its value is 0, inside the dead band.
		/// </summary>
		private Brush		pMovementLineDeadColor					= Brushes.Gray;

		[Browsable(false)]
		public string					pMovementLineColorSerialize
		{
			get { return Serialize.BrushToString(pMovementLineColor); }
			set { pMovementLineColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType=typeof(Custom.Resource), Name="Movement Line Dead Color", GroupName="Movement Line", Order=18)]
		public Brush MovementLineDeadColor
		{
			get { return pMovementLineDeadColor; }
			set { pMovementLineDeadColor	= value;	}
		}
		[Browsable(false)]
		public string					pMovementLineDeadColorSerialize
		{
			get { return Serialize.BrushToString(pMovementLineDeadColor); }
			set { pMovementLineDeadColor = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eMovementLineDashStyle		= DashStyleHelper.Solid;

		/// <summary>
		/// Hidden from the property grid, so the default Solid applies unless set elsewhere.
		/// </summary>
		[Display(ResourceType=typeof(Custom.Resource), Name="Line Style", GroupName="Movement Line", Order=19)]
		[Browsable(false)]
		public DashStyleHelper MovementLineDashStyle
		{
		get { return eMovementLineDashStyle; }
		set { eMovementLineDashStyle	= value; }
		}
		private int nMovementLineSize		= 2;
		
		[Display(Name="Movement Line Size", Description="", Order=0, GroupName="Movement Line")]
		public int MovementLineSize
		{
		get { return nMovementLineSize; }
		set { nMovementLineSize = Math.Max(1, value); }
		}
		
		private bool bDisplayArrow		= true;
		
		[NinjaScriptProperty]
		[Display(Name="Display Arrows", Description="", Order=4, GroupName="Arrow")]
		public bool DisplayArrow
		{
		get { return bDisplayArrow; }
		set { bDisplayArrow = value; }
		}
		
		/// <summary>
		/// Read only in Configure to add the series, so a change takes effect once the indicator is
		/// configured again.
		/// </summary>
		private int nTimeFrame			= 2;
		
		[Display(Name="Time Frame in Minutes", Description="", Order=0, GroupName="Arrow")]
		public int TimeFrame
		{
		get { return nTimeFrame; }
		set { nTimeFrame = Math.Max(1, value); }
		}
				private int nTimeFrameATR			= 1;
		
		[Display(Name="ATR Time Frame in Minutes", Description="", Order=0, GroupName="ATR")]
		public int TimeFrameATR
		{
		get { return nTimeFrameATR; }
		set { nTimeFrameATR = Math.Max(1, value); }
		}
		
		/// <summary>
		/// The color test compares against the current value, while the plotted line keeps the
		/// configure time value.
		/// </summary>
		private int nMomentumVolume		= 500;
		
		[Display(Name="Momentum Volume", Description="", Order=2, GroupName="Volume")]
		public int MomentumVolume
		{
		get { return nMomentumVolume; }
		set { nMomentumVolume = Math.Max(1, value); }
		}
		
		private int nHighVolume		= 1000;
		
		[Display(Name="High Volume", Description="", Order=3, GroupName="Volume")]
		public int HighVolume
		{
		get { return nHighVolume; }
		set { nHighVolume = Math.Max(1, value); }
		}
		

		
		private Brush		pMomentumVolumeColor					= Brushes.Gold;
		[XmlIgnore]
		[Display(ResourceType=typeof(Custom.Resource), Name="Momentum Volume Color", GroupName="Volume", Order=16)]
		public Brush MomentumVolumeColor
		{
			get { return pMomentumVolumeColor; }
			set { pMomentumVolumeColor	= value;	}
		}


		[Browsable(false)]
		public string					pMomentumVolumeColorSerialize
		{
			get { return Serialize.BrushToString(pMomentumVolumeColor); }
			set { pMomentumVolumeColor = Serialize.StringToBrush(value); }
		}
		private Brush		pHighVolumeColor					= Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType=typeof(Custom.Resource), Name="High Volume Color", GroupName="Volume", Order=17)]
		public Brush HighVolumeColor
		{
			get { return pHighVolumeColor; }
			set { pHighVolumeColor	= value;	}
		}
		[Browsable(false)]
		public string					pHighVolumeColorSerialize
		{
			get { return Serialize.BrushToString(pHighVolumeColor); }
			set { pHighVolumeColor = Serialize.StringToBrush(value); }
		}

		private bool bDisplayHighVolumeLineCount		= true;

		[NinjaScriptProperty]
		[Display(Name="Display High Volume Lines", Description="", Order=18, GroupName="Volume")]
		public bool DisplayHighVolumeLineCount
		{
		get { return bDisplayHighVolumeLineCount; }
		set { bDisplayHighVolumeLineCount = value; }
		}
		
		/// <summary>
		/// Cap on how many high volume horizontal lines stay on the chart at once.
		/// </summary>
		private int nMaximumLines		= 5;
		
		[Display(Name="Maximum Lines of Volume", Description="", Order=2, GroupName="Volume")]
		public int MaximumLines
		{
		get { return nMaximumLines; }
		set { nMaximumLines = Math.Max(1, value); }
		}
		
		private bool bDisplayHighVolumeBox		= true;
		
		[Display(Name="Display High Volume Box", Description="", Order=18, GroupName="Volume")]
		public bool DisplayHighVolumeBox
		{
		get { return bDisplayHighVolumeBox; }
		set { bDisplayHighVolumeBox = value; }
		}
		
		private bool bDisplayHighVolumeColorChange		= true;
		
		[Display(Name="Display High Volume Color Change", Description="", Order=18, GroupName="Volume")]
		public bool DisplayHighVolumeColorChange
		{
		get { return bDisplayHighVolumeColorChange; }
		set { bDisplayHighVolumeColorChange = value; }
		}
		#endregion
	}
}
