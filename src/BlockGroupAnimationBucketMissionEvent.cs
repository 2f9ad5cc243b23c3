/*
 * Holds a mission event that runs an animation action, named by a bucket, on a named block group,
 * and moves its four settings between the editor and binary or XML archives. Serialize writes a
 * header with version and object length, then the class hash code, the four fields and the base
 * event, and patches the length in at the end. SerializeMember handles one field by name.
 * SerializeToXml nests the base event under a "base" element, which SerializeMemberFromXml unpacks
 * by passing each child to the base handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;

namespace DRARORO
{
    public class BlockGroupAnimationBucketMissionEvent : ImmediateMissionEvent
    {
        /// <summary>
        /// The instance and static hash codes return the same number; Serialize writes the static
        /// one and rejects a load whose stored hash differs, so the two must stay equal.
        /// </summary>
        [Browsable ( false )]
        public override int ClassHashCode
        {
            get
            {
                return -1749653258;
            }
        }

        /// <summary>
        /// The version is stored in the top 8 bits of the archive header, so it must stay below
        /// 256.
        /// </summary>
        [Browsable ( false )]
        public override uint ClassVersion
        {
            get
            {
                return 0;
            }
        }

        [Browsable ( false )]
        public override string FileExtension
        {
            get
            {
                return "";
            }
        }

        [Browsable ( false )]
        public override string DisplayName
        {
            get
            {
                return "";
            }
        }

        [Browsable ( false )]
        public static int StaticClassHashCode
        {
            get
            {
                return -1749653258;
            }
        }

        [Browsable ( false )]
        public static uint StaticClassVersion
        {
            get
            {
                return 0;
            }
        }

        [Browsable ( false )]
        public static string StaticFileExtension
        {
            get
            {
                return "";
            }
        }

        [Browsable ( false )]
        public static string StaticDisplayName
        {
            get
            {
                return "";
            }
        }

        #region members

        private string _mAnimationBucketName = "";
        private string _mBlockGroupName = "";
        private AnimationEvents _mAction;
        private AnimationLoopState _mLoopState;

        /// <summary>
        /// PropertySortOrder values 0 to 3 set the grid order: block group, bucket name, action,
        /// loop state.
        /// </summary>
        [Description("What action to execute with this event.")]
        [DisplayName("Action")]
        [PropertySortOrder(2)]
        public AnimationEvents mAction
        {
          get { return _mAction; }
          set { _mAction = value; }
        }

        [PropertySortOrder(1)]
        [Description("Name of the animation bucket to play on this block group.")]
        [DisplayName("Animation Bucket Name")]
        public string mAnimationBucketName
        {
          get { return _mAnimationBucketName; }
          set { _mAnimationBucketName = value; }
        }

        [DisplayName("Block Group Name")]
        [Description("Name of the block group to play the animation on.")]
        [PropertySortOrder(0)]
        public string mBlockGroupName
        {
          get { return _mBlockGroupName; }
          set { _mBlockGroupName = value; }
        }

        [Description("If we want this animation to loop or not.")]
        [PropertySortOrder(3)]
        [DisplayName("LoopState")]
        public AnimationLoopState mLoopState
        {
          get { return _mLoopState; }
          set { _mLoopState = value; }
        }

        #endregion

        #region serialization

        /// <summary>
        /// Fields are written in a fixed order and then the base event. Loading reads them back in
        /// that same order, so reordering or inserting a field breaks older archives unless the
        /// class version changes.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
          bool success = true;

          long startOffset = stream.GetOffset();

          int classHashCode = StaticClassHashCode;
          // The header packs the version into the top 8 bits and the object length into the low
          // 24. On save the length is written as zero here and patched at the end; on load the
          // stored header overwrites this value.
          UInt32 classHashCodeVersion = StaticClassVersion << 24;

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref classHashCodeVersion);

          // These halves are only used on load: for example, a header of 0x00000028 gives version
          // 0 and a stored length of 40 bytes.
          UInt32 leClassVersion = (classHashCodeVersion >> 24);
          UInt32 leClassOffset = (classHashCodeVersion & 0xFFFFFF);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref classHashCode);

          // A wrong version or hash clears success, so every field read below is skipped and only
          // the length check still runs.
          if (!save && (leClassVersion != StaticClassVersion || classHashCode != StaticClassHashCode))
            success = false;

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mAction);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mAnimationBucketName);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mBlockGroupName);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mLoopState);

          if (success)
            success = base.Serialize(context, stream, save);

          long endOffset = stream.GetOffset();
          long lengthOfObjectInArchive = endOffset - startOffset;

          // The length includes the header, because startOffset is taken before it. It must fit in
          // 24 bits, or the OR spills into the version bits.
          if (save)
          {
            classHashCodeVersion = (ClassVersion << 24) | (UInt32)lengthOfObjectInArchive;
            stream.SeekAbsolute(startOffset);
            HPSerializable.Serialize(context, stream, save, ref classHashCodeVersion);
            stream.SeekAbsolute(endOffset);
          }

          // If a load stopped early or used a different number of bytes than recorded, the stream
          // is moved to the recorded end of the object so reading can go on past it, and the load
          // still reports failure.
          if (!save && (long)leClassOffset != lengthOfObjectInArchive)
          {
            stream.SeekAbsolute(startOffset + (long)leClassOffset);
            success = false; // force failure because of size mismatch
          }

          return success;
        }

        /// <summary>
        /// Reads or writes one field on its own, keyed by the property name; any other name goes to
        /// the base event.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
          if ( memberName == "mAction" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mAction);
          } // Auto-generated else
          if ( memberName == "mAnimationBucketName" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mAnimationBucketName);
          } // Auto-generated else
          if ( memberName == "mBlockGroupName" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mBlockGroupName);
          } // Auto-generated else
          if ( memberName == "mLoopState" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mLoopState);
          } // Auto-generated else

          return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
          bool success;
          switch (node.Name)
          {
            // The base event's XML sits as children of a "base" element. Each child goes to the
            // base handler, and any failure clears success; this is the only case that reaches the
            // final return.
            case "base":
              {
                success = true;
                foreach (XmlNode subNode in node.ChildNodes)
                  success &= base.SerializeMemberFromXml(context, subNode);
              }
              break;
            case "mAction":
              {
                // Enum.Parse expects a member name as SerializeToXml writes it, and throws on an
                // unknown name instead of returning false.
                mAction = ((AnimationEvents)Enum.Parse(typeof(AnimationEvents), node.InnerXml));
                return true;
              }
            case "mAnimationBucketName":
              {
                mAnimationBucketName = node.InnerText;
                return true;
              }
            case "mBlockGroupName":
              {
                mBlockGroupName = node.InnerText;
                return true;
              }
            case "mLoopState":
              {
                mLoopState = ((AnimationLoopState)Enum.Parse(typeof(AnimationLoopState), node.InnerXml));
                return true;
              }
            default:
              return base.SerializeMemberFromXml(context, node);
          }
          return success;
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
          bool success = true;

          context.XmlWriter.WriteStartElement(nodeName);

          if (RefCount > 1)
            context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

          success &= base.SerializeToXml(context, "base");

          context.XmlWriter.WriteElementString("mAction", mAction.ToString());
          // A null name becomes an empty element, so loading it yields an empty string, not null.
          context.XmlWriter.WriteElementString("mAnimationBucketName", (mAnimationBucketName == null) ? "" : mAnimationBucketName);
          context.XmlWriter.WriteElementString("mBlockGroupName", (mBlockGroupName == null) ? "" : mBlockGroupName);
          context.XmlWriter.WriteElementString("mLoopState", mLoopState.ToString());

          context.XmlWriter.WriteEndElement();

          return success;
        }

        #endregion
    }
}
