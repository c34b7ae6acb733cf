/*
 * Runs indicators by name through Chart.Run, either on the sample file bars.csv beside the test
 * assembly or on short bar lists built by Bars. The tests then check plot values, plot brushes,
 * lines, drawings and printed output. Settings go in as Name=Value strings, as on the command
 * line. SampleBars drops each row's time, so a test reads it by bar number as Open 0, High 1, Low
 * 2, Close 3, Volume 4, the same bar numbers the plots use.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;

public class ChartTests
{
	private static readonly string Sample = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bars.csv"));
	private static readonly double[][] SampleBars = Sample.Trim().Split('\n').Skip(1).Select(l => l.Split(',').Skip(1).Select(double.Parse).ToArray()).ToArray();

	// One-minute bars from 09:31, each row Open,High,Low,Close,Volume.
	private static string Bars(params string[] rows)
	{
		// Row i closes at 09:(31+i), so a list of more than 29 rows would give minute 60 and fail
		// to parse.
		return "Time,Open,High,Low,Close,Volume\n" + string.Concat(rows.Select((row, i) => "2026-01-05 09:" + (31 + i) + ":00," + row + "\n"));
	}

	private static Indicator Run(string name, string bars, out string output, params string[] settings)
	{
		var writer = new StringWriter();
		Indicator indicator = Chart.Run(name, new StringReader(bars), writer, settings);
		output = writer.ToString();
		return indicator;
	}

	private static void AssertPlot(Indicator indicator, params double[] expected)
	{
		// Checks only the first expected.Length bars of the first plot, to 9 decimal places; a bar
		// never set reads as 0.
		for (int i = 0; i < expected.Length; i++)
			Assert.Equal(expected[i], indicator.Values[0].GetValueAt(i), 9);
	}

	[Fact]
	public void AtrAveragesTheTrueRangeOverAtMostPeriodBars()
	{
		// True ranges: 2, 2, 3, then 3 from the last bar's high to the close before it.
		AssertPlot(Run("ATR", Bars("10,11,9,10,1", "10,12,10,11,1", "11,14,11,13,1", "15,16,15,15.5,1"), out _, "Period=3"), 2, 2, 7 / 3.0, 23 / 9.0);
	}

	[Fact]
	public void EmaStartsAtTheCloseThenWeighsEachCloseTwoOverPeriodPlusOne()
	{
		// With Period 5 the weight is 2/6 = 1/3: 10 + (16 − 10) / 3 = 12, then 12 + (13 − 12) / 3
		// = 37/3.
		AssertPlot(Run("EMA", Bars("10,10,10,10,1", "16,16,16,16,1", "13,13,13,13,1"), out _, "Period=5"), 10, 12, 37 / 3.0);
	}

	[Fact]
	public void PeriodZeroIsRefusedAndNothingRuns()
	{
		var output = new StringWriter();
		// Chart.Run validates each setting before it reads any bars or hands the writer to the
		// indicator, so a refused value leaves the output empty.
		var refusal = Assert.Throws<ValidationException>(() => Chart.Run("ATR", new StringReader(Sample), output, "Period=0"));
		Assert.Contains("Period", refusal.Message);
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void DisparityIndexIsThePercentFromTheEmaOfTheSameBars()
	{
		Indicator ema = Run("EMA", Sample, out _, "Period=5"), disparity = Run("DisparityIndex", Sample, out _, "Period=5");
		for (int i = 0; i < SampleBars.Length; i++)
			Assert.Equal(100 * (SampleBars[i][3] - ema.Values[0].GetValueAt(i)) / SampleBars[i][3], disparity.Values[0].GetValueAt(i), 9);
	}

	[Fact]
	public void DisparityIndexLeavesACloseOfZeroUnsetWhileItsEmaTakesItIn()
	{
		Indicator disparity = Run("DisparityIndex", Bars("10,10,10,10,1", "0,0,0,0,1", "16,16,16,16,1"), out string output, "Period=3");
		// With Period 3 the EMA weight is 1/2, so the EMA runs 10, 5, 10.5: the zero close still
		// moves it, though bar 1 gets no disparity and prints as '-'.
		Assert.Contains("09:32:00\tDisparityLine=-", output);
		Assert.Equal(100 * (16 - 10.5) / 16, disparity.Values[0].GetValueAt(2), 9);
	}

	[Fact]
	public void VolPlotsTheVolumeOrTheCryptocurrencyAmount()
	{
		string bars = Bars("1,1,1,1,150000000", "1,1,1,1,7");
		AssertPlot(Run("VOL", bars, out _), 150000000, 7);
		// Chart.Run sets InstrumentType on the instrument's MasterInstrument when the indicator
		// has no writable property of that name; the expected amounts are the volumes divided by
		// 100000000.
		AssertPlot(Run("VOL", bars, out _, "InstrumentType=Cryptocurrency"), 1.5, 0.00000007);
	}

	[Fact]
	public void VolOnPriceChangeShowsAndLogsItsError()
	{
		Indicator vol = Run("VOL", Sample, out string output, "Calculate=OnPriceChange");
		Drawing info = vol.Drawings["NinjaScriptInfo"];
		Assert.Equal("BottomRight", info.Start);
		Assert.StartsWith("VOL ", info.Text);
		Assert.Contains("Log Error: " + info.Text, output);
		// Only bar 0's plot value is checked here.
		AssertPlot(vol, SampleBars[0][4]);
	}

	private static string[] Tags(Indicator indicator, string kind)
	{
		return indicator.Drawings.Values.Where(d => d.Kind.StartsWith(kind)).Select(d => d.Tag).ToArray();
	}

	[Fact]
	public void BeldeLiaPlotsVolumeBarsColouredByThresholds()
	{
		Indicator beldeLia = Run("BeldeLia", Sample, out string output);
		for (int i = 0; i < SampleBars.Length; i++)
		{
			double volume = SampleBars[i][4];
			Assert.Equal(volume, beldeLia.Values[0].GetValueAt(i));
			// A volume of exactly 1000 is Gold and one of exactly 500 is RoyalBlue, since both
			// bounds are strict.
			Assert.Equal(volume > 1000 ? "Red" : volume > 500 ? "Gold" : "RoyalBlue", beldeLia.PlotBrushes[0].GetValueAt(i).Name);
		}
		Assert.Contains("Line Hline=500 Gold\nLine zline=0 RoyalBlue\nLine HVline=1000 Red\n", output);
		Assert.Equal("410 : VOLUME", beldeLia.Drawings["volis"].Text);
	}

	[Fact]
	public void BeldeLiaMarksHighVolumeOnThePricePanel()
	{
		Indicator beldeLia = Run("BeldeLia", Sample, out _);
		Assert.Equal(new[] { "HVM5", "HVM9", "HVM14", "HVM25", "HVM28", "HVM33", "HVM37" }, Tags(beldeLia, "Rectangle"));
		Drawing box = beldeLia.Drawings["HVM5"];
		// The box for bar 5 spans one bar on each side, from bar 4 to bar 6, between bar 5's high
		// and low.
		Assert.Equal(new object[] { "bar 4 of series 0", "bar 6 of series 0", SampleBars[5][1], SampleBars[5][2], "Red", true },
			new object[] { box.Start, box.End, box.StartY, box.EndY, box.AreaBrush.Name, box.OnPricePanel });
		// Five lines for bars 5 to 28; bar 33 starts the count again with HorizLine0 and bar 37 draws HorizLine1 anew.
		Assert.Equal(new[] { "HorizLine0", "HorizLine1", "HorizLine2", "HorizLine3", "HorizLine4" }, Tags(beldeLia, "Line"));
		Drawing line = beldeLia.Drawings["HorizLine1"];
		// Bar 37 closes at 10:08, 37 minutes after 09:31; the line runs three days to the right at
		// the midpoint of that bar's high and low.
		Assert.Equal(new object[] { "2026-01-05T10:08:00", "2026-01-08T10:08:00", (SampleBars[37][1] + SampleBars[37][2]) / 2, true },
			new object[] { line.Start, line.End, line.StartY, line.OnPricePanel });
		Assert.Equal("2026-01-05T10:04:00", beldeLia.Drawings["HorizLine0"].Start);
		Assert.Empty(Tags(Run("BeldeLia", Sample, out _, "DisplayHighVolumeBox=false"), "Rectangle"));
		Assert.Empty(Tags(Run("BeldeLia", Sample, out _, "DisplayHighVolumeLineCount=false"), "Line"));
	}

	[Fact]
	public void BeldeLiaDrawsMovementAndArrowsFromTheDisparityOfTwoMinuteBars()
	{
		// DisparityIndex(25) of the 2-minute bars: 1.0838476592 on the bar closing 09:34, -4.3279399223 at 10:10.
		Indicator beldeLia = Run("BeldeLia", Sample, out _);
		// The expected Movement values are the disparity times 10000, moved 1000 toward zero:
		// 10838.48 − 1000 on bar 3, which closes at 09:34, and −43279.40 + 1000 on bar 39 at
		// 10:10.
		Assert.Equal(10838.476591901 - 1000, beldeLia.Values[1].GetValueAt(3), 6);
		Assert.Equal(-43279.399222581 + 1000, beldeLia.Values[1].GetValueAt(39), 6);
		Assert.Equal(new[] { "Gray", "HotPink" }, new[] { beldeLia.PlotBrushes[1].GetValueAt(2).Name, beldeLia.PlotBrushes[1].GetValueAt(3).Name });
		Assert.Equal(Enumerable.Range(1, 14).Select(i => "ArrowUp" + i).Concat(Enumerable.Range(15, 5).Select(i => "ArrowDown" + i)),
			beldeLia.Drawings.Values.Where(d => d.Kind.StartsWith("Arrow")).Select(d => d.Kind + d.Tag));
		// Tag 15 is anchored on bar 15 of series 1, the two-minute bars, and is drawn off the
		// price panel.
		Assert.Equal("bar 15 of series 1", beldeLia.Drawings["15"].Start);
		Assert.False(beldeLia.Drawings["15"].OnPricePanel);
		Assert.Empty(Tags(Run("BeldeLia", Sample, out _, "DisplayArrow=false"), "Arrow"));
		Run("BeldeLia", Sample, out string output, "DisplayMovementLine=false");
		// With the Movement line off, bar 3 has no Movement value and prints '-', while its volume
		// of 380 stays RoyalBlue, being under 500.
		Assert.Contains("09:34:00\tMyVolume=380 RoyalBlue\tMovement=-\n", output);
	}

	[Fact]
	public void BeldeLiaShowsTheAtrOfItsTimeFrameInPriceAndTicks()
	{
		// ATR(4) of the sample's own 1-minute bars is 1.2608.
		Drawing readout = Run("BeldeLia", Sample, out _, "TickSize=0.25").Drawings["ATRIS"];
		// TickSize 0.25 goes to the MasterInstrument; 1.2608 rounds to 1.26, and 1.2608 / 0.25 =
		// 5.0432 rounds to 5.04 ticks.
		Assert.Equal(new[] { "TopRight", "ATR: 1.26 / 5.04" }, new[] { readout.Start, readout.Text });
	}

	[Fact]
	public void BeldeLiaSettingsChangeItsSeriesAndColours()
	{
		// 14 three-minute bars, arrows on bars 1 to 13; ATR(4) of the 2-minute bars is 1.8958.
		Indicator beldeLia = Run("BeldeLia", Sample, out _, "TimeFrame=3", "TimeFrameATR=2", "pHighVolumeColorSerialize=DarkCyan");
		Assert.Equal("13", Tags(beldeLia, "Arrow").Last());
		// At the default TickSize of 0.01, 1.8958 shows as 1.9 and as 1.8958 / 0.01 = 189.58
		// ticks.
		Assert.Equal("ATR: 1.9 / 189.58", beldeLia.Drawings["ATRIS"].Text);
		Assert.Equal(new[] { "DarkCyan", "DarkCyan", "DarkCyan" },
			new[] { beldeLia.PlotBrushes[0].GetValueAt(5).Name, beldeLia.Drawings["HVM5"].AreaBrush.Name, beldeLia.Drawings["HorizLine1"].Brush.Name });
		Assert.Equal("39", Tags(Run("BeldeLia", Sample, out _, "TimeFrame=0"), "Arrow").Last());
	}
}
