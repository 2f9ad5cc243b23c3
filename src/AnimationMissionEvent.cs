/*
 * Holds a mission event that applies an animation action to a named animation on a single block,
 * with a loop flag, and moves these settings between the editor and binary or XML archives. The
 * binary layout is a header packing version and object length, then the class hash code, action,
 * name, loop flag and finally the base event. SerializeToXml writes the base event inside a "base"
 * element, and SerializeMemberFromXml hands that element's children back to the base handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;

namespace DRARORO
{
    public class AnimationMissionEvent : ImmediateMissionEvent
    {
        /// <summary>
        /// This must equal StaticClassHashCode, because loading compares the stored hash against
        /// the static value.
        /// </summary>
        [Browsable ( false )]
        public override int ClassHashCode
        {
            get
            {
                return -843119737;
            }
        }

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
                return -843119737;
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

        private string _mAnimationEventName = "";
        private AnimationEvents _mAction;
        private bool _mLoop;

        /// <summary>
        /// The sort orders put the name first, then the action, then the loop flag in the property
        /// grid.
        /// </summary>
        [DisplayName("Action")]
        [PropertySortOrder(1)]
        [Description("What action to execute with this event.")]
        public AnimationEvents mAction
        {
          get { return _mAction; }
          set { _mAction = value; }
        }

        [DisplayName("Animation Event Name")]
        [PropertySortOrder(0)]
        [Description("Name of the animation on this block to play.")]
        public string mAnimationEventName
        {
          get { return _mAnimationEventName; }
          set { _mAnimationEventName = value; }
        }

        [Description("If we want this animation to loop or not.")]
        [PropertySortOrder(2)]
        [DisplayName("Loop")]
        public bool mLoop
        {
          get { return _mLoop; }
          set { _mLoop = value; }
        }

        #endregion

        #region serialization

        /// <summary>
        /// The field order here is the archive layout. Save and load walk the same sequence, so any
        /// change to it needs a new class version.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
          bool success = true;

          long startOffset = stream.GetOffset();

          int classHashCode = StaticClassHashCode;
          // The top 8 bits hold the version and the low 24 bits the byte length. The length is
          // zero until save rewrites the header after everything else is written.
          UInt32 classHashCodeVersion = StaticClassVersion << 24;

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref classHashCodeVersion);

          // On load, a header of 0x00000021 splits into version 0 and a length of 33 bytes.
          UInt32 leClassVersion = (classHashCodeVersion >> 24);
          UInt32 leClassOffset = (classHashCodeVersion & 0xFFFFFF);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref classHashCode);

          // A mismatch stops all later reads, but the length check below still moves the stream to
          // the recorded end.
          if (!save && (leClassVersion != StaticClassVersion || classHashCode != StaticClassHashCode))
            success = false;

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mAction);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mAnimationEventName);

          if (success)
            success = HPSerializable.Serialize(context, stream, save, ref _mLoop);

          if (success)
            success = base.Serialize(context, stream, save);

          long endOffset = stream.GetOffset();
          long lengthOfObjectInArchive = endOffset - startOffset;

          // The header is written a second time at its original position with the measured length,
          // then the stream returns to the end so the next object follows directly.
          if (save)
          {
            classHashCodeVersion = (ClassVersion << 24) | (UInt32)lengthOfObjectInArchive;
            stream.SeekAbsolute(startOffset);
            HPSerializable.Serialize(context, stream, save, ref classHashCodeVersion);
            stream.SeekAbsolute(endOffset);
          }

          // A failed or partial read leaves the stream at startOffset plus the stored length and
          // returns false.
          if (!save && (long)leClassOffset != lengthOfObjectInArchive)
          {
            stream.SeekAbsolute(startOffset + (long)leClassOffset);
            success = false; // force failure because of size mismatch
          }

          return success;
        }

        /// <summary>
        /// Serializes a single field selected by property name; names not listed here fall through
        /// to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
          if ( memberName == "mAction" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mAction);
          } // Auto-generated else
          if ( memberName == "mAnimationEventName" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mAnimationEventName);
          } // Auto-generated else
          if ( memberName == "mLoop" )
          {
            return HPSerializable.Serialize(context, stream, save, ref _mLoop);
          } // Auto-generated else

          return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
          bool success;
          switch (node.Name)
          {
            // Each child of "base" is parsed by the base class, and the results are ANDed so a
            // single failure reports false.
            case "base":
              {
                success = true;
                foreach (XmlNode subNode in node.ChildNodes)
                  success &= base.SerializeMemberFromXml(context, subNode);
              }
              break;
            case "mAction":
              {
                mAction = ((AnimationEvents)Enum.Parse(typeof(AnimationEvents), node.InnerXml));
                return true;
              }
            case "mAnimationEventName":
              {
                mAnimationEventName = node.InnerText;
                return true;
              }
            case "mLoop":
              {
                // Boolean.Parse reads back the "True" or "False" that SerializeToXml writes, and
                // throws on any other text.
                mLoop = Boolean.Parse(node.InnerXml);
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

          // The Xref attribute is added only when the object has more than one reference.
          if (RefCount > 1)
            context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

          success &= base.SerializeToXml(context, "base");

          context.XmlWriter.WriteElementString("mAction", mAction.ToString());
          // A null name is written as an empty element.
          context.XmlWriter.WriteElementString("mAnimationEventName", (mAnimationEventName == null) ? "" : mAnimationEventName);
          context.XmlWriter.WriteElementString("mLoop", mLoop.ToString());

          context.XmlWriter.WriteEndElement();

          return success;
        }

        #endregion
    }
}
