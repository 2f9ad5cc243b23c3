/*
 * Serializes the data classes in two forms, binary chunks and XML. A binary pass runs
 * SerializeBegin, the value serializers and SerializeEnd over one HPSerializationContext. The
 * context's object table and id counter give each object in a pointer list one chunk, and later
 * references carry only its id. XML writing needs CountReferences first, so that an object reached
 * more than once is written once and then named by its Xref; XML reading maps those Xrefs back to
 * one instance. Loads find classes through a registry built once by reflection, keyed by class
 * hash code and by class name. Member changes travel upward through the parent links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// The serialization framework of every data class: parent links and change notice, the class-info
	/// properties, the binary (HPStream) and XML (HPSerializationContext.XmlWriter) serialization with their
	/// base bodies, and the type registry keyed by class hash code and class name.
	/// </summary>
	public partial class HPSerializable
	{
		#region Constants
		public const uint BinarySerializationVersion = 1;
		public const uint CurrentXmlSerializationVersion = 1;
		#endregion

		#region Member Variables
		/// <summary>
		/// Filled by BuildTypeRegistry with every concrete subclass, keyed by Type.Name, so generic
		/// definitions sit under reflection names such as "HPRectInt`1"; when two classes share a
		/// short name, the last one found is kept.
		/// </summary>
		private static Dictionary<string, Type> mClassNameToTypeMap = null;
		/// <summary>
		/// Per-thread flag raised by any NeedsSave = true. SerializeBinaryFile and
		/// HPXmlSerializer.Load clear it before loading and report it afterward, so loads on
		/// different threads don't see each other's upgrades.
		/// </summary>
		[ThreadStatic]
		private static bool mAnyNeedsSave;
		private bool mNeedsSave = false;
		/// <summary>
		/// The class version the object was read with: the top byte of the binary chunk's first
		/// word, or the Version in the XML class table (or its own ClassVersion when the table
		/// lacks the class); 0 until loaded.
		/// </summary>
		protected uint mLoadedClassVersion = 0;
		#endregion

		public event memberChanged MemberChanged;

		#region Class Info
		/// <summary>
		/// Zero and empty base answers. Only a class whose ClassHashCode is non-zero can be found
		/// by GetTypeFromHashCode, because the registry skips hash 0.
		/// </summary>
		[Browsable(false)]
		public virtual int ClassHashCode { get { return 0; } }
		[Browsable(false)]
		public virtual uint ClassVersion { get { return 0; } }
		[Browsable(false)]
		public virtual string FileExtension { get { return ""; } }
		[Browsable(false)]
		public virtual string DisplayName { get { return GetType().Name; } }
		/// <summary>
		/// Static members can't be overridden, so these only give the base answers; a subclass gets
		/// other values only by hiding them with its own members.
		/// </summary>
		[Browsable(false)]
		public static int StaticClassHashCode { get { return 0; } }
		[Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }

		/// <summary>References to this object within the document being written, counted before writing.</summary>
		[Browsable(false)]
		public uint RefCount { get; set; }
		/// <summary>
		/// The number a shared object receives from GetNextXref when it is first written to XML,
		/// and the id its later references carry; on load it is read back from the Xref attribute.
		/// </summary>
		[Browsable(false)]
		public uint Xref { get; set; }
		[Browsable(false)]
		public uint LoadedClassVersion { get { return mLoadedClassVersion; } }
		/// <summary>Set by a class that upgraded itself while loading; the load then reports that the asset needs saving.</summary>
		[Browsable(false)]
		public bool NeedsSave
		{
			get { return mNeedsSave; }
			// Only true is passed on to the thread-wide flag; setting false clears this object
			// alone.
			set { mNeedsSave = value; if (value) mAnyNeedsSave = true; }
		}
		#endregion

		#region IHasParent
		public List<ParentData> GetParents()
		{
			return mParents;
		}

		/// <summary>
		/// A parent/member pair already in the list, as Contains judges it, is not added again, so
		/// a repeated link doesn't double the change notices.
		/// </summary>
		public void AddParent(IHasParent parent, string memberName)
		{
			ParentData newParent = new ParentData(parent, memberName);
			if (mParents.Contains(newParent)) return;
			mParents.Add(newParent);
		}

		/// <summary>
		/// Raises this object's own event, then forwards to every parent with the member path
		/// lengthened. For example, a change of x in a vector held as "position" reaches the parent
		/// as "position.x", and so on upward. Returns true if a handler was found anywhere on the
		/// way. The parent list is copied first, so handlers may add or remove parents while the
		/// loop runs.
		/// </summary>
		public bool MemberValueChanged(object oldValue, object newValue, string memberName)
		{
			bool taken = false;
			memberChanged handler = MemberChanged;
			if (handler != null)
			{
				handler(this, new MemberChangedEventArgs { OldValue = oldValue, NewValue = newValue, MemberName = memberName });
				taken = true;
			}
			foreach (ParentData parent in mParents.ToArray())
			{
				taken |= parent.ParentClass.MemberValueChanged(oldValue, newValue, parent.MemberName + "." + memberName);
			}
			return taken;
		}
		#endregion

		#region Virtual Serialization
		protected virtual bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			return true;
		}

		public virtual bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			return false;
		}

		/// <summary>
		/// The base body writes an element holding only the unrecognized nodes kept on load, so XML
		/// this class can't read is written back unchanged.
		/// </summary>
		protected virtual bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			context.XmlWriter.WriteStartElement(nodeName);
			foreach (XmlNode node in mUnrecognizedXmlNodes)
			{
				node.WriteTo(context.XmlWriter);
			}
			context.XmlWriter.WriteEndElement();
			return true;
		}

		protected virtual bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			return KeepUnrecognized(this, context, node);
		}

		/// <summary>
		/// A "base" element is unwrapped and each child tried in turn; it succeeds only if every
		/// child does. Any other element is kept only while mPersistUnrecognizedXmlNodes is set.
		/// Text, comments and other non-elements return false, as does any element when persistence
		/// is off.
		/// </summary>
		private static bool KeepUnrecognized(HPSerializable obj, HPSerializationContext context, XmlNode node)
		{
			if (node.Name == "base")
			{
				bool success = true;
				foreach (XmlNode childNode in node.ChildNodes)
				{
					success &= KeepUnrecognized(obj, context, childNode);
				}
				return success;
			}
			if (!mPersistUnrecognizedXmlNodes || node.NodeType != XmlNodeType.Element)
			{
				return false;
			}
			obj.mUnrecognizedXmlNodes.Add(node);
			return true;
		}

		protected virtual bool SerializeAttributesFromXml(XmlNode node)
		{
			return true;
		}

		protected virtual bool PostSerialize(HPSerializationContext context, bool save)
		{
			return true;
		}

		protected virtual bool CustomSerializeBegin(HPSerializationContext context, bool save)
		{
			return true;
		}

		protected virtual bool CustomSerializeComplete(HPSerializationContext context, bool save)
		{
			return true;
		}
		#endregion

		#region Binary Serialization
		/// <summary>
		/// Resets the per-pass tables. Ids start at 1 because SerializePointer writes 0 for a null
		/// element.
		/// </summary>
		public static bool SerializeBegin(HPSerializationContext context, HPStream stream, bool save)
		{
			context.SerializedObjects.Clear();
			context.ObjectsPendingSerialization.Clear();
			context.OldToNewObjectMap.Clear();
			context.CurrentObjectID = 1;
			return true;
		}

		/// <summary>
		/// Only the pending list is cleared; SerializedObjects and the id map stay as the pass left
		/// them until the next SerializeBegin.
		/// </summary>
		public static bool SerializeEnd(HPSerializationContext context, HPStream stream, bool save)
		{
			context.ObjectsPendingSerialization.Clear();
			return true;
		}

		/// <summary>
		/// Serializes one value of any type the data classes hold: an HPSerializable object (loaded into the existing
		/// instance, or created from the class hash at the start of its chunk), an enum (as its underlying type), a
		/// string or a primitive.
		/// </summary>
		public static bool Serialize<T>(HPSerializationContext context, HPStream stream, bool save, ref T value)
		{
			// HPSerializable types, the base type included, go through SerializeObject, which may
			// create or replace the instance on load; the cast back through object lets a generic
			// T receive it.
			Type type = typeof(T);
			if (typeof(HPSerializable).IsAssignableFrom(type))
			{
				HPSerializable obj = value as HPSerializable;
				bool result = SerializeObject(context, stream, save, ref obj, type);
				value = (T)(object)obj;
				return result;
			}
			// An enum is stored as its underlying integer type. On save the value is converted to
			// that type; on load a boxed zero of that type is read into and then turned back into
			// the enum.
			if (type.IsEnum)
			{
				Type underlying = Enum.GetUnderlyingType(type);
				object raw = save ? Convert.ChangeType(value, underlying) : Activator.CreateInstance(underlying);
				if (!SerializePrimitive(context, stream, save, ref raw, underlying)) return false;
				value = (T)Enum.ToObject(type, raw);
				return true;
			}
			object data = value;
			if (!SerializePrimitive(context, stream, save, ref data, type)) return false;
			value = (T)data;
			return true;
		}

		private static bool SerializePrimitive(HPSerializationContext context, HPStream stream, bool save, ref object data, Type type)
		{
			// A null string is written as "", and a load into a null string field starts from a
			// string instance; every other value passes as a boxed T.
			if (data == null && type == typeof(string)) data = "";
			return stream.ReadWrite(ref data, save, context.SwapBytes);
		}

		/// <summary>A list: uint32 count, then each element as Serialize&lt;T&gt; writes it.</summary>
		public static bool Serialize<T>(HPSerializationContext context, HPStream stream, bool save, ref SerializableList<T> list)
		{
			// A null list is created. On load the existing instance is cleared and refilled, so
			// any holder of that list sees the loaded items, and the loop runs for the count read
			// from the stream, not for the old list.Count.
			if (list == null) list = new SerializableList<T>();
			uint count = (uint)list.Count;
			if (!Serialize<uint>(context, stream, save, ref count)) return false;
			if (save)
			{
				for (int i = 0; i < list.Count; i++)
				{
					T item = list[i];
					if (!Serialize<T>(context, stream, save, ref item)) return false;
				}
				return true;
			}
			List<T> loaded = list;
			loaded.Clear();
			for (uint i = 0; i < count; i++)
			{
				T item = default(T);
				if (!Serialize<T>(context, stream, save, ref item)) return false;
				loaded.Add(item);
			}
			return true;
		}

		/// <summary>
		/// A list of objects that keeps each element's run-time class: uint32 count, then per element a uint64 id
		/// (0 for null) followed, the first time the id appears in this pass, by the object's chunk.
		/// </summary>
		public static bool SerializePointer<T>(HPSerializationContext context, HPStream stream, bool save, ref SerializableList<T> list, bool flag = false)
		{
			// The id map lives for the whole pass, so ids are unique across every pointer list in
			// it. For [A, B, A] the save writes 3, then id 1 with A's chunk, id 2 with B's chunk,
			// then id 1 alone. The load creates A and B once and adds A twice.
			if (list == null) list = new SerializableList<T>();
			uint count = (uint)list.Count;
			if (!Serialize<uint>(context, stream, save, ref count)) return false;
			List<T> items = list;
			if (!save) items.Clear();
			for (int i = 0; i < count; i++)
			{
				HPSerializable obj = save ? (object)items[i] as HPSerializable : null;
				ulong id = 0;
				bool writeObject = false;
				if (save && obj != null)
				{
					// A repeat is found by scanning the map for the same reference, so the cost
					// grows with the number of objects written so far.
					if (context.SerializedObjects.Contains(obj))
					{
						foreach (KeyValuePair<ulong, object> pair in context.OldToNewObjectMap)
						{
							if (pair.Value == obj) { id = pair.Key; break; }
						}
					}
					else
					{
						id = context.CurrentObjectID++;
						context.SerializedObjects.Add(obj);
						context.OldToNewObjectMap[id] = obj;
						writeObject = true;
					}
				}
				if (!Serialize<ulong>(context, stream, save, ref id)) return false;
				if (save)
				{
					if (writeObject && !SerializeObject(context, stream, true, ref obj, typeof(T))) return false;
					continue;
				}
				object existing = null;
				// Id 0 adds null. A known id adds the instance already loaded. A new id reads the
				// chunk that follows and records it; obj is null here, so SerializeObject creates
				// the class named by the chunk's hash.
				if (id != 0 && !context.OldToNewObjectMap.TryGetValue(id, out existing))
				{
					if (!SerializeObject(context, stream, false, ref obj, typeof(T))) return false;
					context.OldToNewObjectMap[id] = obj;
					existing = obj;
				}
				items.Add((T)existing);
			}
			return true;
		}

		private static bool SerializeObject(HPSerializationContext context, HPStream stream, bool save, ref HPSerializable obj, Type declaredType)
		{
			if (save)
			{
				// Saving null writes a default instance of the declared type in its place, so the
				// reader always finds a chunk; an abstract declared type can't be created and
				// fails.
				if (obj == null)
				{
					if (declaredType.IsAbstract) return false;
					obj = (HPSerializable)Activator.CreateInstance(declaredType);
				}
				return obj.Serialize(context, stream, true);
			}
			// On load the chunk header is only peeked at: a uint32 whose top byte is the class
			// version, then the int32 class hash.
			uint fourCC = 0;
			Type type = declaredType;
			long offset = stream.GetOffset();
			try
			{
				fourCC = EndianSwap.ReadUInt32(stream.Reader, context.SwapBytes);
				Type found = GetTypeFromHashCode(EndianSwap.ReadInt32(stream.Reader, context.SwapBytes));
				// A hash naming a class that isn't the declared type or a subclass of it is
				// ignored, and the declared type is used.
				if (found != null && declaredType.IsAssignableFrom(found)) type = found;
			}
			catch (Exception)
			{
			}
			// A failed peek, such as one at the end of the stream, is swallowed, leaving fourCC 0
			// and the declared type. Either way the stream returns to the chunk start, so the
			// object's Serialize begins at the same offset.
			stream.SeekAbsolute(offset);
			// An existing instance is loaded in place, whatever class the hash names.
			if (obj == null)
			{
				// A bare HPSerializable holds nothing: an unknown class hash fails the load.
				if (type.IsAbstract || type.ContainsGenericParameters || type == typeof(HPSerializable)) return false;
				obj = (HPSerializable)Activator.CreateInstance(type);
			}
			// A first word whose top byte is 2 gives version 2.
			obj.mLoadedClassVersion = fourCC >> 24;
			// PostSerialize runs only on load, and only after Serialize succeeds.
			return obj.Serialize(context, stream, false) && obj.PostSerialize(context, false);
		}

		/// <summary>One whole pass over a stream: SerializeBegin, the object, SerializeEnd.</summary>
		private static bool SerializePass(HPSerializationContext context, HPStream stream, bool save, ref HPSerializable obj)
		{
			bool success = SerializeBegin(context, stream, save);
			// This calls Serialize<HPSerializable>, so the declared type is HPSerializable and a
			// null obj can be created only from a registered class hash.
			success = success && Serialize(context, stream, save, ref obj);
			return success && SerializeEnd(context, stream, save);
		}

		/// <summary>The object's own chunk, as the engine commands carry it.</summary>
		public static bool ExportToBinaryBytes(object obj, out byte[] data)
		{
			data = null;
			HPSerializable serializable = obj as HPSerializable;
			if (serializable == null) return false;
			HPStream stream = new HPStream();
			HPSerializationContext context = new HPSerializationContext();
			stream.OpenMemoryStream();
			// data stays null unless the whole pass succeeds; the stream is closed either way.
			bool success = SerializePass(context, stream, true, ref serializable);
			if (success) data = stream.Data;
			stream.CloseFile();
			return success;
		}

		/// <summary>Loads bytes made by ExportToBinaryBytes into obj, creating it from the class hash when null.</summary>
		public static bool ImportFromBinaryBytes(ref HPSerializable obj, byte[] data)
		{
			if (data == null) return false;
			HPStream stream = new HPStream();
			HPSerializationContext context = new HPSerializationContext();
			stream.OpenMemoryStream(data);
			bool success = SerializePass(context, stream, false, ref obj);
			stream.CloseFile();
			return success;
		}

		/// <summary>A binary asset file: the root object's chunk, between its CustomSerializeBegin and -Complete.</summary>
		public static bool SerializeBinaryFile(string fileName, ref HPSerializable obj, bool save, out bool needsSave)
		{
			needsSave = false;
			HPStream stream = new HPStream();
			// A file that can't be opened returns false with needsSave still false.
			if (!stream.OpenFile(fileName, save)) return false;
			HPSerializationContext context = new HPSerializationContext(fileName);
			// Cleared before the pass, so needsSave reflects only objects touched while
			// serializing this file.
			mAnyNeedsSave = false;
			try
			{
				// With a null obj, as when loading a new one, the begin hook is skipped; the
				// complete hook then runs on the object the pass created.
				bool success = obj == null || obj.CustomSerializeBegin(context, save);
				success = success && SerializePass(context, stream, save, ref obj);
				success = success && obj.CustomSerializeComplete(context, save);
				needsSave = mAnyNeedsSave;
				return success;
			}
			finally
			{
				stream.CloseFile();
			}
		}
		#endregion

		#region Xml Serialization
		public static bool SerializeObjectToXml(HPSerializationContext context, HPSerializable obj, string nodeName)
		{
			// Null writes nothing and counts as success.
			if (obj == null) return true;
			// An object already written in this pass whose RefCount, set by CountReferences, is
			// over 1 becomes an empty element carrying only its Xref.
			if (obj.RefCount > 1 && context.SerializedObjects.Contains(obj))
			{
				context.XmlWriter.WriteStartElement(nodeName);
				context.XmlWriter.WriteAttributeString("Xref", obj.Xref.ToString());
				context.XmlWriter.WriteEndElement();
				return true;
			}
			Type type = obj.GetType();
			// A class already being written higher up the stack is refused even for a different
			// instance, which ends recursion through cycles; the error is logged and the write
			// fails.
			if (context.TypesOnStack.Contains(type))
			{
				Output.Add(mOutput, Output.MessageType.Error, "Refused to write " + type.Name + " inside itself (" + nodeName + ")");
				return false;
			}
			// Only shared objects get an Xref, assigned before their body is written.
			if (obj.RefCount > 1) obj.Xref = context.GetNextXref();
			context.SerializedObjects.Add(obj);
			context.TypesOnStack.Add(type);
			try
			{
				return obj.SerializeToXml(context, nodeName);
			}
			finally
			{
				// The type leaves the stack even if the body throws, so later siblings of the same
				// class can still be written.
				context.TypesOnStack.Remove(type);
			}
		}

		public static HPSerializable SerializeObjectFromXml(HPSerializationContext context, XmlNode node, string typeName = null)
		{
			// An Xref already mapped returns the instance made earlier, ignoring this node's
			// children; a first Xref registers the new object under that number.
			XmlAttribute xrefAttribute = node.Attributes == null ? null : node.Attributes["Xref"];
			uint xref = 0;
			HPSerializable existing = null;
			if (xrefAttribute != null && uint.TryParse(xrefAttribute.Value, out xref) && context.XrefToObjectMapping.TryGetValue(xref, out existing))
			{
				return existing;
			}
			// typeName, when given, takes the place of the element name; HPXmlSerializer.Load
			// passes it for the root.
			Type type = GetTypeFromName(typeName ?? node.Name);
			if (type == null || type.IsAbstract)
			{
				Output.Add(mOutput, Output.MessageType.Error, "Unknown type " + (typeName ?? node.Name) + " in " + context.FileName);
				return null;
			}
			HPSerializable obj = (HPSerializable)Activator.CreateInstance(type);
			if (xrefAttribute != null)
			{
				obj.Xref = xref;
				context.XrefToObjectMapping[xref] = obj;
			}
			HPSerializationContext.ClassInfo info;
			// The file's class table gives the version and hash the data was written with; without
			// an entry the current class values are assumed, so no upgrade appears needed.
			if (context.ClassInfoDict.TryGetValue(type, out info))
			{
				obj.mLoadedClassVersion = info.version;
				obj.mLoadedClassHashCode = info.hashcode;
			}
			else
			{
				obj.mLoadedClassVersion = obj.ClassVersion;
				obj.mLoadedClassHashCode = obj.ClassHashCode;
			}
			// The results of the attribute, member and PostSerialize calls are ignored, so a bad
			// member leaves its default and the object is still returned. Only element children
			// are passed on.
			obj.SerializeAttributesFromXml(node);
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element)
				{
					obj.SerializeMemberFromXml(context, childNode);
				}
			}
			obj.PostSerialize(context, false);
			return obj;
		}

		/// <summary>Counts the references to each object reachable from root through its public properties.</summary>
		internal static void CountReferences(HPSerializable root)
		{
			// Depth-first walk with a stack. Each arrival at an HPSerializable adds one to its
			// count, but only the first arrival expands it, so cycles end. An object reached from
			// two properties ends with RefCount 2; the root ends with 1. Lists are expanded on
			// every arrival and are not counted, and only items that are HPSerializable or IList
			// are followed.
			Dictionary<HPSerializable, uint> counts = new Dictionary<HPSerializable, uint>();
			Stack<object> pending = new Stack<object>();
			pending.Push(root);
			while (pending.Count > 0)
			{
				object current = pending.Pop();
				HPSerializable obj = current as HPSerializable;
				if (obj != null)
				{
					uint count;
					counts.TryGetValue(obj, out count);
					counts[obj] = count + 1;
					if (count > 0) continue;
				}
				if (current is IEnumerable && !(current is string))
				{
					foreach (object item in (IEnumerable)current)
					{
						if (item is HPSerializable || item is IList) pending.Push(item);
					}
				}
				if (obj == null) continue;
				foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					// Indexers are skipped, as are properties whose declared type is neither
					// HPSerializable nor IList; a getter that throws is treated as null.
					if (!property.CanRead || property.GetIndexParameters().Length > 0) continue;
					if (!typeof(HPSerializable).IsAssignableFrom(property.PropertyType) && !typeof(IList).IsAssignableFrom(property.PropertyType)) continue;
					object value = null;
					try { value = property.GetValue(obj, null); } catch (Exception) { }
					if (value != null) pending.Push(value);
				}
			}
			// Only objects reached in this walk get a count; others keep whatever RefCount they
			// had.
			foreach (KeyValuePair<HPSerializable, uint> pair in counts)
			{
				pair.Key.RefCount = pair.Value;
			}
		}

		/// <summary>
		/// Internal entry points to the protected hooks and to the thread flag, used by
		/// HPXmlSerializer.
		/// </summary>
		internal bool RunCustomSerializeBegin(HPSerializationContext context, bool save) { return CustomSerializeBegin(context, save); }
		internal bool RunCustomSerializeComplete(HPSerializationContext context, bool save) { return CustomSerializeComplete(context, save); }
		internal static bool AnyNeedsSave { get { return mAnyNeedsSave; } set { mAnyNeedsSave = value; } }
		#endregion

		#region Type Registry
		/// <summary>
		/// Built once, under a lock, on the first lookup. Every concrete subclass is named. Those
		/// with a public parameterless constructor and no open generic parameters are created once
		/// to read ClassHashCode. Hash 0, or a constructor that throws, keeps the class out of the
		/// hash map, and two classes with the same hash keep the last. The hash map is assigned
		/// last, so a non-null value marks a finished build.
		/// </summary>
		private static void BuildTypeRegistry()
		{
			lock (mTypeClassLock)
			{
				if (mTypeClassMap != null) return;
				Dictionary<int, Type> typeClassMap = new Dictionary<int, Type>();
				mClassNameToIdMap = new Dictionary<string, int>();
				mClassNameToTypeMap = new Dictionary<string, Type>();
				foreach (Type type in typeof(HPSerializable).Assembly.GetTypes())
				{
					if (!typeof(HPSerializable).IsAssignableFrom(type) || type.IsAbstract) continue;
					mClassNameToTypeMap[type.Name] = type;
					if (type.ContainsGenericParameters || type.GetConstructor(Type.EmptyTypes) == null) continue;
					int hashCode = 0;
					try { hashCode = ((HPSerializable)Activator.CreateInstance(type)).ClassHashCode; } catch (Exception) { }
					mClassNameToIdMap[type.Name] = hashCode;
					if (hashCode != 0) typeClassMap[hashCode] = type;
				}
				mTypeClassMap = typeClassMap;
			}
		}

		public static Type GetTypeFromHashCode(int hashCode)
		{
			BuildTypeRegistry();
			Type type;
			// Hash 0 never matches.
			return hashCode != 0 && mTypeClassMap.TryGetValue(hashCode, out type) ? type : null;
		}

		/// <summary>A class by name; generic classes may be named in C# form, such as "HPRectInt&lt;int&gt;".</summary>
		public static Type GetTypeFromName(string name)
		{
			BuildTypeRegistry();
			Type type;
			// "HPRectInt<int>" splits at '<' into "HPRectInt" and "int", then looks up
			// "HPRectInt`1". No type "System.int" exists even ignoring case, and "int" names no
			// data class, so the alias table supplies Int32 and HPRectInt<int> is made. "Single"
			// resolves through "System.Single" first. The name must end with '>'.
			int open = name.IndexOf('<');
			if (open < 0)
			{
				return mClassNameToTypeMap.TryGetValue(name, out type) ? type : null;
			}
			string[] argumentNames = name.Substring(open + 1, name.Length - open - 2).Split(',');
			if (!mClassNameToTypeMap.TryGetValue(name.Substring(0, open) + "`" + argumentNames.Length, out type)) return null;
			Type[] arguments = new Type[argumentNames.Length];
			for (int i = 0; i < arguments.Length; i++)
			{
				string argumentName = argumentNames[i].Trim();
				arguments[i] = Type.GetType("System." + argumentName, false, true) ?? GetTypeFromName(argumentName) ?? TypeFromAlias(argumentName);
				if (arguments[i] == null) return null;
			}
			return type.MakeGenericType(arguments);
		}

		private static Type TypeFromAlias(string alias)
		{
			switch (alias)
			{
				case "int": return typeof(int);
				case "uint": return typeof(uint);
				case "short": return typeof(short);
				case "ushort": return typeof(ushort);
				case "long": return typeof(long);
				case "ulong": return typeof(ulong);
				case "float": return typeof(float);
				case "bool": return typeof(bool);
			}
			return null;
		}

		/// <summary>The type itself when it can be created, and every subclass that can.</summary>
		public static List<Type> GetSubclassTypes(Type baseType)
		{
			// Only the base type's own assembly is searched.
			List<Type> types = new List<Type>();
			foreach (Type type in baseType.Assembly.GetTypes())
			{
				if (baseType.IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters)
				{
					types.Add(type);
				}
			}
			return types;
		}

		public static uint RandomUInt32()
		{
			// Random is not thread-safe, so access is locked; four random bytes become one uint32.
			lock (mRandom)
			{
				byte[] bytes = new byte[4];
				mRandom.NextBytes(bytes);
				return BitConverter.ToUInt32(bytes, 0);
			}
		}
		#endregion
	}
}
