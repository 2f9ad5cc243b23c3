/*
 * Saves and loads plain objects as XML files through XmlSerializer, and copies an HPSerializable
 * by writing it to an in-memory binary stream and reading it back into another instance.
 * DeserializeXMLData returns the default value when the file is missing, empty or fails to parse.
 * It calls PostDeserialize on a result that implements IPostDeserialize and can rewrite the file
 * from the loaded object.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace DRARORO
{
	public class ObjectSerializer
	{
		public interface IPostDeserialize
		{
			void PostDeserialize(string sourceFileName);
		}

		[Flags]
		public enum DeserializeFlags
		{
			None		= 0,
			WriteBack	= 1 << 0,
		};

		public static void SerializeXMLData(object data, string filename)
		{
			XmlSerializer serializer = new XmlSerializer(data.GetType());

			try
			{
				using (StreamWriter stream = new StreamWriter(filename))
				{
					serializer.Serialize(stream, data);
				}
			}
			catch (Exception exception)
			{
				// A missing directory is ignored and nothing is written; any other exception is
				// rethrown.
				if (exception is DirectoryNotFoundException == false)
				{
					throw exception;
				}
			}
		}

		public static BaseType DeserializeXMLData<BaseType>(string		filename,
															Type		dataType,
															DeserializeFlags		flags	= DeserializeFlags.None)
		{
			BaseType data = default(BaseType);

			///	check writeback flag
			bool bWriteBack = ( ( flags & DeserializeFlags.WriteBack ) > 0 );

			///	init serializer
			XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(dataType);

			///	read class from file
			if (File.Exists(filename))
			{
				using (StreamReader stream = new StreamReader(filename))
				{
					if (stream.EndOfStream)
					{
						// An empty file turns write-back on even without the flag, but data is
						// still the default here, so for reference types the null check below
						// skips the write.
						bWriteBack = true;
					}
					else
					{
						try
						{
							data = (BaseType) (serializer.Deserialize(stream));
						}
						catch (Exception ex)
						{
							string strError = String.Format("{0}:", filename);
							for ( Exception inner = ex; inner != null; inner = inner.InnerException )
							{
								strError = strError + " " + inner.Message;
							}

							Console.Error.WriteLine(strError);

							// A file that failed to parse is never overwritten.
							bWriteBack = false;
						}
					}
				}
			}

			///	trigger post deserialize
			IPostDeserialize postDeserialize = data as IPostDeserialize;
			if (postDeserialize != null)
			{
				// This runs before write-back, so changes made in PostDeserialize are saved into
				// the file.
				postDeserialize.PostDeserialize(filename);
			}

			///	write back if requested
			if ( bWriteBack && data != null )
			{
				SerializeXMLData(data, filename);
			}
		
			return data;
		}

		public static bool    CopyClass(HPSerializable sourceClass, ref HPSerializable destClass)
		{
			///	fail on type mismatch
			if(sourceClass.GetType() != destClass.GetType())
			{
				// The types must be identical, not just assignable; a null source or destination
				// throws at the GetType call above.
				return false;
			}

			HPStream stream = new HPStream();
			HPSerializationContext context = new HPSerializationContext();

			stream.OpenMemoryStream();

			///	write binary
			bool bSuccess = HPSerializable.SerializeBegin(context, stream, true);
			bSuccess = bSuccess && HPSerializable.Serialize(context, stream, true, ref sourceClass);
			bSuccess = bSuccess && HPSerializable.SerializeEnd(context, stream, true);

			///	read binary to new
			context = new HPSerializationContext();
			// Reading uses a fresh context and starts from the rewound stream, and each step runs
			// only if every earlier step succeeded.
			bSuccess = bSuccess && stream.SeekAbsolute(0);
			bSuccess = bSuccess && HPSerializable.SerializeBegin(context, stream, false);
			bSuccess = bSuccess && HPSerializable.Serialize(context, stream, false, ref destClass);
			bSuccess = bSuccess && HPSerializable.SerializeEnd(context, stream, false);

			return bSuccess;
		}
	}
}
