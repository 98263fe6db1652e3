// Stand-in for GroupLab.Networking's wire format (the shared dictionary's client and server speak it): one line per
// message, "<verb> <path> <type> <value>", path and value escaped with Uri.EscapeDataString, type one of the tags below.
using System;
using System.Globalization;

namespace GroupLab.Networking
{
	internal class Wire
	{
		#region type tags
		static string[] names = { "bool", "int", "long", "float", "double", "string", "datetime", "guid" };
		static Type[] types = { typeof(bool), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string), typeof(DateTime), typeof(Guid) };
		#endregion

		#region public static string TypeName(object value)
		public static string TypeName(object value)
		{
			return names[Array.IndexOf(types, value.GetType())];
		}
		#endregion

		#region public static string Text(object value)
		public static string Text(object value)
		{
			IFormattable formattable = value as IFormattable;
			if (formattable == null) return value.ToString();
			return formattable.ToString(value is DateTime ? "o" : (value is float || value is double) ? "R" : null, CultureInfo.InvariantCulture);
		}
		#endregion

		#region public static object Parse(string type, string text)
		public static object Parse(string type, string text)
		{
			Type t = types[Array.IndexOf(names, type)];
			text = Uri.UnescapeDataString(text);
			if (t == typeof(Guid)) return new Guid(text);
			if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
		}
		#endregion

		#region public static string Line(string verb, string path, object value)
		public static string Line(string verb, string path, object value)
		{
			return verb + " " + Uri.EscapeDataString(path) + " " + TypeName(value) + " " + Uri.EscapeDataString(Text(value));
		}
		#endregion

		#region public static bool Matches(string pattern, string path)
		// a pattern ending in "/*" matches every path below it; any other pattern matches only itself
		public static bool Matches(string pattern, string path)
		{
			if (pattern.EndsWith("/*")) return path.StartsWith(pattern.Substring(0, pattern.Length - 1), StringComparison.Ordinal);
			return path == pattern;
		}
		#endregion
	}
}
