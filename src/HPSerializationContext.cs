using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARORO
{
  public class HPSerializationContext
  {
      bool mSwapBytes;                                       // Whether or not to byte swap reads/writes
      public uint BinarySerializationVersion = HPSerializable.BinarySerializationVersion;
      public uint XmlSerializationVersion = HPSerializable.CurrentXmlSerializationVersion;

      private string mFileName;                            // Name of the file being serialized
      
      // For HPXml serialization
      private ulong mCurrentObjectID;                      // Used to determine new ID for serialized objects
      private uint mLastXref;                             // Used for unique ID of xml elements to avoid duplication

      private HashSet<HPSerializable> mSerializedObjects = new HashSet<HPSerializable>();  // Hash of all serialized objects (shared pointers to these objects)
      /// <summary>
      /// The objects pending serialization. These are all of the objects where we have begun to serialize them by calling their Serializable(...) function, but haven't
      /// finished serializing the object, Once an object has been serialized, we mark it as serialized and it is added to the SerializedObjects hashset
      /// </summary>
      private HashSet<HPSerializable> mObjectsPendingSerialization = new HashSet<HPSerializable>();

      /// <summary>
      /// This is a hashset of types that we are currently in the stack of serializing right now. This is used specifically for inline xml serialized
      /// objects to prevent infinite recursion. For example if, let's say you have class A and class B and both contain inline serialized embedded objects that
      /// are of type A and B respectively. Serializing A, the first thing it will do is look at all of its inline embedded objects and see that it has an object
      /// of type B, so it serializes B. B's first step is to serialize all of its inline embedded objects and sees that it has an inline object of A and based on 
      /// (our defined) rules, by default, it will serialize ANOTHER A inline embedded in A's inline embedded B object. A will again serialize all of its children
      /// which mean it will see that it has a B, and serialize B and so on. Neither A nor B will ever have their Serializable() function get called again because
      /// Both will always be in the middle of serialization. A will always be considered pending serialization and B will always be considered pending serialization
      /// so this will go on forever. So what we do in the Serialize(HPXMLContext...) where we serialize all of the inline objects of a class, we 
      /// check if the type is already on this hashset, if it is then we throw an exception and do not serialize that class. This check happens also from the 
      /// front side of SerializeToXml() so it will catch both ways in how this could happen
      /// </summary>
      private HashSet<Type> mTypesOnStack = new HashSet<Type>();

      /// <summary>
      /// When we load an xml file, we load an XML buffer, allocate all our serialized objects, and then store them by their xref we read in from
      /// the file. As far as something like AMPSettings, or Project, or anything that is serialized with the HPXML serializer, they just have
      /// nodes of xref objects that are referenced. At the very end of loading, we go through again, serialize them (into the new object which 
      /// is created, and store this mapping of old pointer to new object. So basically at the end of reading we have updated the pointers to
      /// something new that we can now read all the way through.
      /// </summary>
      private Dictionary<uint, HPSerializable> mXrefToObjectMapping = new Dictionary<uint, HPSerializable>();
      /// <summary>
      /// Maps all guids that we have read in from the file, to their XRefs in the serialized file itself
      /// </summary>
      private Dictionary<Guid, uint> mGuidToXrefMapping = new Dictionary<Guid, uint>();
      /// <summary>
      /// In cases where we want to go through and change all objects of type X into type Y (when loading from an old XML and converting them), we store a mapping of old to new
      /// objects that were allocated during the loading process. We must store all objects as object because when we allocate/load DDSxTexture objects, for example, they return
      /// a DDSTexture object and a RenderTextureMapping object, and only the RenderTextureMapping object is the root object we want to cast to a DDSxTexture object, so it won't
      /// fit in the normal HPSerializable pointer format.
      /// </summary>
      private Dictionary<ulong, object> mOldToNewObjectMap = new Dictionary<ulong, object>();

      /// <summary>
      /// This holds information about the current serialized objects that are being serialized to and from XML. When objects are read in from an XML file,
      /// it hold information such as class name, hash code and version number. When we go to serialize an object, we first check for their class name in this
      /// dictionary. If there is an existing class info, then we read it in and check that it matches the current hashcode of the object, if it exists. If the versions
      /// and hash codes differ, then it will call an "UpgradeXmlSerialization()" function, which will load the node into a certain class (if it matches the class name)
      /// and return a pointer to this new object, allowing for older serialized objects to load into a new format version of themselves.
      /// </summary>
      private Dictionary<Type, ClassInfo> mClassInfoDict = new Dictionary<Type, ClassInfo>();

      public class ClassInfo
      {
          public string name;
          public int    id;
          public uint   version;
          public int    hashcode;

          public ClassInfo(string _name, int _id, uint _version, int _hashcode)
          {
              name    = _name;       // Classname as it is in a Tamlil Xml file, When we go to update these names I don't 
                                     // want any old names to break because of inconsistency
              id      = _id;
              version = _version;    // Cached version from the loaded Xml file
              hashcode = _hashcode;  // Cached hashcode from the loaded Xml File
          }
      };

      /// <summary>
      /// The current Xml writer that we are serializing into. This is set by the HPXmlSerializer when serialization to Xml is started
      /// </summary>
      System.Xml.XmlWriter mXmlWriter;
      /// <summary>
      /// This is the root xml node we are serializing out to. This is used both in serialization and deserialization. we store it in the context for convenience
      /// so we don't have pass it around to all variable serialize functions.
      /// </summary>
      System.Xml.XmlNode mRootXmlNode;
      /// <summary>
      /// The current xml node that we are currently operating inside deserializing
      /// </summary>
      int mCurrentXmlNodeIndex;

      public HPSerializationContext()
      {
          Reset();
      }

      public HPSerializationContext(string fileName)
      {
          Reset();
          mFileName = fileName;
      }

      public void  Reset() {
          BinarySerializationVersion = HPSerializable.BinarySerializationVersion;
          XmlSerializationVersion = HPSerializable.CurrentXmlSerializationVersion;

          mFileName = null;
          mSwapBytes = false;
          mSerializedObjects.Clear();
          mObjectsPendingSerialization.Clear();
          mXrefToObjectMapping.Clear();
          mGuidToXrefMapping.Clear();
          mTypesOnStack.Clear();
          mCurrentObjectID = 1;
          mOldToNewObjectMap.Clear();
          mClassInfoDict.Clear();
          mXmlWriter = null;
          mRootXmlNode = null;
          mCurrentXmlNodeIndex = 0;
     
          // For HPXml serialization
          mLastXref = 0;   // Unique XREF for Xml serialization nodes. Needed because we need to assign unique IDs for xml nodes "Xref"        
      }

      public bool SwapBytes
      {
          set { mSwapBytes = value; }
          get { return mSwapBytes; }
      }

      /// <summary>
      /// A hashset of all objects that have been serialized. Only contains unique objects. For example, if (not the case anymore)
      /// ToolbarIcon class serializes a texture that all ToolbarIcon objects insert into their list (it works like this),
      /// then only one texture is serialized and the rest use only its ID
      /// </summary>
      public HashSet<HPSerializable> SerializedObjects
      {
          set { mSerializedObjects = value; }
          get { return mSerializedObjects; }
      }

      public HashSet<HPSerializable> ObjectsPendingSerialization
      {
          set { mObjectsPendingSerialization = value; }
          get { return mObjectsPendingSerialization; }
      }

      public HashSet<Type> TypesOnStack
      {
          get { return mTypesOnStack; }
      }

      public Dictionary<uint, HPSerializable> XrefToObjectMapping
      {
          get { return mXrefToObjectMapping; }
      }

      public Dictionary<Guid, uint> GuidToXrefMapping
      {
          get { return mGuidToXrefMapping; }
      }

      public ulong CurrentObjectID
      {
          get { return mCurrentObjectID; }
          set { mCurrentObjectID = value; }
      }

      public Dictionary<ulong, object> OldToNewObjectMap
      {
          set { mOldToNewObjectMap = value; }
          get { return mOldToNewObjectMap; }
      }

      public Dictionary<Type, ClassInfo> ClassInfoDict
      {
          get
          {
              return mClassInfoDict;
          }
      }

      /// <summary>
      /// The current Xml Writer. This is mostly used for appending data to the writer, but can also set it to a different one.
      /// I used it to create nested xml writers to serialize par systems out to their own asset files. Since this xml writer
      /// is contained entirely inside another writer, it just appends the data to the current node
      /// </summary>
      public System.Xml.XmlWriter XmlWriter
      {
          get { return mXmlWriter; }
          set { mXmlWriter = value; }
      }

      public System.Xml.XmlNode RootXmlNode
      {
          get { return mRootXmlNode; }
          set { mRootXmlNode = value; }
      }

      public int CurrentXmlNodeIndex
      {
          get { return mCurrentXmlNodeIndex; }
          set { mCurrentXmlNodeIndex = value; }
      }

      public string FileName
      {
          get { return mFileName; }
          set { mFileName = value; }
      }

      // FOR XML SERIALIZATION!
      public uint GetNextXref()
      {
          return ++mLastXref;
      }
  };
}
