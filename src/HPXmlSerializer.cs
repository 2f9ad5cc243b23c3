/*
 * Saves and loads whole assets as XML through HPSerializable's object writer and reader. Saving
 * counts references, writes the root into a string, then writes the header and a class table built
 * from the objects actually written, followed by that string. Loading reads the class table into
 * the context before any object, so each object knows the version it was saved with. Failures,
 * exceptions included, are logged and return false, and the thread's culture is restored in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// Writes a whole asset to an XML file and reads it back:
	/// &lt;HPXml Version="n"&gt;&lt;TypeName&gt;..&lt;/TypeName&gt;&lt;Classes&gt;&lt;Class Name Id Version HashCode/&gt;..&lt;/Classes&gt;&lt;Root .../&gt;&lt;/HPXml&gt;.
	/// Both run under the invariant culture and call the root's CustomSerializeBegin before and CustomSerializeComplete after.
	/// </summary>
	public class HPXmlSerializer
	{
		public static bool Save(string fileName, HPSerializable obj)
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// The invariant culture keeps numbers such as 1.5 written and parsed the same way on
			// every machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				HPSerializationContext context = new HPSerializationContext(fileName);
				if (!obj.RunCustomSerializeBegin(context, true)) return false;

				// The root is written first, so that the class table can list every class it holds.
				StringWriter rootText = new StringWriter();
				XmlWriterSettings fragment = new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, Indent = true };
				// Counting must come before the write, because SerializeObjectToXml uses RefCount
				// to decide which objects get an Xref.
				HPSerializable.CountReferences(obj);
				using (XmlWriter rootWriter = XmlWriter.Create(rootText, fragment))
				{
					context.XmlWriter = rootWriter;
					if (!HPSerializable.SerializeObjectToXml(context, obj, obj.GetType().Name)) return false;
				}

				// One entry per run-time class among the written objects, with the last written
				// instance supplying its version and hash; ids count from 0 in dictionary order.
				Dictionary<Type, HPSerializable> classes = new Dictionary<Type, HPSerializable>();
				foreach (HPSerializable serialized in context.SerializedObjects)
				{
					classes[serialized.GetType()] = serialized;
				}
				string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
				// Missing folders of the target path are created.
				Directory.CreateDirectory(directory);
				using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
				{
					writer.WriteStartElement("HPXml");
					writer.WriteAttributeString("Version", HPSerializable.CurrentXmlSerializationVersion.ToString());
					writer.WriteElementString("TypeName", obj.GetType().Name);
					writer.WriteStartElement("Classes");
					int id = 0;
					foreach (KeyValuePair<Type, HPSerializable> pair in classes)
					{
						writer.WriteStartElement("Class");
						writer.WriteAttributeString("Name", pair.Key.Name);
						writer.WriteAttributeString("Id", (id++).ToString());
						writer.WriteAttributeString("Version", pair.Value.ClassVersion.ToString());
						writer.WriteAttributeString("HashCode", pair.Value.ClassHashCode.ToString());
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					// The root text is inserted unescaped, as already-formed XML.
					writer.WriteRaw(rootText.ToString());
					writer.WriteEndElement();
				}
				// The complete hook is reached only after a full write; a failure earlier skips
				// it.
				return obj.RunCustomSerializeComplete(context, true);
			}
			catch (Exception e)
			{
				Output.Add(HPSerializable.Output, Output.MessageType.Error, "Failed to write " + fileName + ": " + e.Message);
				return false;
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		/// <summary>Loads the root object of an HPXml file; needsSave tells whether any object upgraded itself.</summary>
		public static bool Load(string fileName, out HPSerializable obj, out bool needsSave)
		{
			obj = null;
			needsSave = false;
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				XmlDocument document = new XmlDocument();
				document.Load(fileName);
				XmlNode root = document.DocumentElement;
				HPSerializationContext context = new HPSerializationContext(fileName);
				context.RootXmlNode = root;
				XmlNode typeNode = root.SelectSingleNode("TypeName");
				// A missing or unknown TypeName fails the load before anything is created.
				Type rootType = typeNode == null ? null : HPSerializable.GetTypeFromName(typeNode.InnerText);
				if (rootType == null) return false;
				foreach (XmlNode classNode in root.SelectNodes("Classes/Class"))
				{
					// Classes this program doesn't know are skipped. A Class lacking the Name, Id,
					// Version or HashCode attribute, or holding a bad number, throws and fails the
					// load.
					Type type = HPSerializable.GetTypeFromName(classNode.Attributes["Name"].Value);
					if (type != null)
					{
						context.ClassInfoDict[type] = new HPSerializationContext.ClassInfo(type.Name, int.Parse(classNode.Attributes["Id"].Value),
							uint.Parse(classNode.Attributes["Version"].Value), int.Parse(classNode.Attributes["HashCode"].Value));
					}
				}
				// The root element is found by its class name directly under HPXml.
				XmlNode objectNode = root.SelectSingleNode(rootType.Name);
				if (objectNode == null) return false;

				HPSerializable.AnyNeedsSave = false;
				// The begin hook runs on a fresh instance of the root class because the loaded
				// object doesn't exist yet; the complete hook runs on the loaded one.
				HPSerializable begin = (HPSerializable)Activator.CreateInstance(rootType);
				if (!begin.RunCustomSerializeBegin(context, false)) return false;
				obj = HPSerializable.SerializeObjectFromXml(context, objectNode, rootType.Name);
				// When the complete hook fails, obj stays set even though the result is false.
				if (obj == null || !obj.RunCustomSerializeComplete(context, false)) return false;
				needsSave = HPSerializable.AnyNeedsSave;
				return true;
			}
			catch (Exception e)
			{
				Output.Add(HPSerializable.Output, Output.MessageType.Error, "Failed to read " + fileName + ": " + e.Message);
				return false;
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}
	}
}
