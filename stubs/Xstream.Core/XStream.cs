// Stand-in for Xstream.Core's XStream: writes an object graph as XML (every instance field, public or private, each
// value tagged with its type's full name) and rebuilds the same graph from that XML, by reflection.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace Xstream.Core
{
	public class XStream
	{
		#region fields
		private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		#endregion

		#region public string ToXml(object value)
		/// <summary>The object graph as XML.</summary>
		public string ToXml(object value)
		{
			StringWriter text = new StringWriter();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.NewLineHandling = NewLineHandling.Entitize;
			XmlWriter writer = XmlWriter.Create(text, settings);
			Write(writer, "xstream", value);
			writer.Close();
			return text.ToString();
		}
		#endregion

		#region public object FromXml(string xml)
		/// <summary>The object graph that ToXml wrote as xml.</summary>
		public object FromXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			doc.LoadXml(xml);
			return Read(doc.DocumentElement);
		}
		#endregion

		#region private void Write(XmlWriter writer, string name, object value)
		// one element: no type attribute for null; text for simple values (none for an empty string: an indented rewrite
		// would put its indentation into an element written with an empty text); key/value children for a dictionary;
		// item children for other enumerables; one child per field for any other object
		private void Write(XmlWriter writer, string name, object value)
		{
			writer.WriteStartElement(XmlConvert.EncodeLocalName(name));
			if (value != null)
			{
				Type type = value.GetType();
				writer.WriteAttributeString("type", type.FullName);
				if (IsSimple(type) && !"".Equals(value))
					writer.WriteString(value is DateTime ? ((DateTime)value).ToString("o")
						: value is float || value is double ? ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture)
						: Convert.ToString(value, CultureInfo.InvariantCulture));
				else if (value is IDictionary)
					foreach (DictionaryEntry entry in (IDictionary)value)
					{
						Write(writer, "key", entry.Key);
						Write(writer, "value", entry.Value);
					}
				else if (value is IEnumerable)
					foreach (object item in (IEnumerable)value)
						Write(writer, "item", item);
				else
					for (Type t = type; t != null; t = t.BaseType)
						foreach (FieldInfo field in t.GetFields(FIELDS))
							Write(writer, field.Name, field.GetValue(value));
			}
			writer.WriteEndElement();
		}
		#endregion

		#region private object Read(XmlElement element)
		private object Read(XmlElement element)
		{
			if (!element.HasAttribute("type"))
				return null;
			Type type = FindType(element.GetAttribute("type"));
			if (IsSimple(type))
			{
				string text = element.InnerText;
				if (type == typeof(DateTime))
					return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				if (type.IsEnum)
					return Enum.Parse(type, text);
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			ArrayList children = new ArrayList();
			foreach (XmlNode node in element.ChildNodes)
				if (node is XmlElement)
					children.Add(Read((XmlElement)node));
			if (typeof(IDictionary).IsAssignableFrom(type))
			{
				IDictionary dictionary = (IDictionary)Create(type);
				for (int i = 0; i < children.Count; i += 2)
					dictionary.Add(children[i], children[i + 1]);
				return dictionary;
			}
			if (type.IsArray)
				return children.ToArray(type.GetElementType());
			if (typeof(IList).IsAssignableFrom(type))
			{
				IList list = (IList)Create(type);
				foreach (object item in children)
					list.Add(item);
				return list;
			}
			// an enumerable that cannot be rebuilt as its own type comes back as its items
			if (typeof(IEnumerable).IsAssignableFrom(type))
				return children;
			object value = Create(type);
			int index = 0;
			foreach (XmlNode node in element.ChildNodes)
				if (node is XmlElement)
					FindField(type, XmlConvert.DecodeName(node.Name)).SetValue(value, children[index++]);
			return value;
		}
		#endregion

		#region private static bool IsSimple(Type type)
		// values written as text
		private static bool IsSimple(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
		}
		#endregion

		#region private static object Create(Type type)
		// through the parameterless constructor where there is one, else without running a constructor
		private static object Create(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return FormatterServices.GetUninitializedObject(type);
		}
		#endregion

		#region private static Type FindType(string name)
		// the type of that full name among the loaded assemblies
		private static Type FindType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type != null)
					return type;
			}
			throw new TypeLoadException("Type not found: " + name);
		}
		#endregion

		#region private static FieldInfo FindField(Type type, string name)
		// the instance field of that name, declared by the type or a base type
		private static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; ; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, FIELDS);
				if (field != null)
					return field;
			}
		}
		#endregion
	}
}
