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
		AssertPlot(Run("EMA", Bars("10,10,10,10,1", "16,16,16,16,1", "13,13,13,13,1"), out _, "Period=5"), 10, 12, 37 / 3.0);
	}

	[Fact]
	public void PeriodZeroIsRefusedAndNothingRuns()
	{
		var output = new StringWriter();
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
		Assert.Contains("09:32:00\tDisparityLine=-", output);
		Assert.Equal(100 * (16 - 10.5) / 16, disparity.Values[0].GetValueAt(2), 9);
	}

	[Fact]
	public void VolPlotsTheVolumeOrTheCryptocurrencyAmount()
	{
		string bars = Bars("1,1,1,1,150000000", "1,1,1,1,7");
		AssertPlot(Run("VOL", bars, out _), 150000000, 7);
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
		AssertPlot(vol, SampleBars[0][4]);
	}
}
