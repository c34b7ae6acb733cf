// Stand-in for a NinjaTrader 8 chart: creates an indicator, applies its settings, runs it on a bar file, prints the result.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.Gui.Chart
{
	public static class Chart
	{
		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: NinjaScript.exe <indicator> <bar file> [Name=Value ...]");
				return 2;
			}
			try
			{
				using (TextReader bars = File.OpenText(args[1]))
					Run(args[0], bars, Console.Out, args.Skip(2).ToArray());
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.GetBaseException().Message);
				return 1;
			}
		}

		// Bars: a header line, then Time,Open,High,Low,Close,Volume, the time at the bar's close.
		public static Indicator Run(string name, TextReader bars, TextWriter output, params string[] settings)
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Type type = typeof(Indicator).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && t.IsSubclassOf(typeof(Indicator)));
			if (type == null)
				throw new ArgumentException("No indicator " + name);
			var indicator = (Indicator)Activator.CreateInstance(type);
			foreach (string setting in settings)
			{
				string[] pair = setting.Split(new[] { '=' }, 2);
				object target = indicator;
				PropertyInfo property = type.GetProperty(pair[0]);
				if (property == null || !property.CanWrite)
					property = (target = indicator.Instrument.MasterInstrument).GetType().GetProperty(pair[0]);
				if (property == null || pair.Length < 2)
					throw new ArgumentException("No setting " + setting);
				object value = property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, pair[1]) : Convert.ChangeType(pair[1], property.PropertyType);
				Validator.ValidateProperty(value, new ValidationContext(target) { MemberName = property.Name });
				property.SetValue(target, value);
			}

			var primary = new List<Bar>();
			bars.ReadLine();
			for (string line; (line = bars.ReadLine()) != null; )
			{
				string[] fields = line.Split(',');
				double[] v = fields.Skip(1).Select(double.Parse).ToArray();
				primary.Add(new Bar { Time = DateTime.Parse(fields[0]), Open = v[0], High = v[1], Low = v[2], Close = v[3], Volume = v[4] });
			}
			indicator.Output = output;
			indicator.Run(primary);

			for (int i = 0; i < primary.Count; i++)
				output.WriteLine(primary[i].Time.ToString("s") + string.Concat(indicator.PlotNames.Select((plot, p) => "\t" + plot + "="
					+ (indicator.Values[p].Data.ContainsKey(i) ? indicator.Values[p].GetValueAt(i).ToString() : "-")
					+ (indicator.PlotBrushes[p].GetValueAt(i) == null ? "" : " " + indicator.PlotBrushes[p].GetValueAt(i)))));
			foreach (string line in indicator.Lines)
				output.WriteLine("Line " + line);
			foreach (var drawing in indicator.Drawings.Values)
				output.WriteLine(drawing);
			return indicator;
		}
	}
}
