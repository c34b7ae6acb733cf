// Stand-in for WPF's brushes (System.Windows.Media), which Mono does not have: a brush is a named colour.
using System.Reflection;

namespace System.Windows.Media
{
	public class Brush
	{
		public readonly string Name;

		public Brush(string name) { Name = name; }

		public override string ToString() { return Name; }
	}

	public static class Brushes
	{
		/// <summary>
		/// These are fields here, whereas WPF has read-only properties.
		/// </summary>
		public static Brush DarkCyan, DodgerBlue, Goldenrod, DarkGray, RoyalBlue, HotPink, Gray, Gold, Red, Transparent, Green;

		static Brushes()
		{
			foreach (FieldInfo field in typeof(Brushes).GetFields())
				field.SetValue(null, new Brush(field.Name));
		}
	}
}
