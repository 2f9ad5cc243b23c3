/*
 * Moves a projectile description between its fields and two formats: an XML element tree and a
 * binary HPStream. Binary save and load share one method, Serialize, which walks a fixed field
 * order under a save flag, brackets it with a class header carrying version and byte size plus a
 * class hash code, then hands off to the base class for inherited data. SerializeMember does the
 * same per-field work for one member chosen by name. XML output from SerializeToXml nests
 * inherited data under a base element, and SerializeMemberFromXml reads one child element at a
 * time, sending that base element's children and any unrecognized names to the base class.
 */
using System;
using System.Xml;

namespace DRARORO
{
    public partial class ProjectileDescription : HPSerializable
    {
        #region Serialization

            /// <summary>
            /// Handles a single XML element whose name selects the field to set; a false return
            /// comes only from the base class, since every field case here returns true or throws
            /// on a malformed value.
            /// </summary>
            protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
            {
                bool result = true;

                switch (node.Name)
                {
                    // The base element written by SerializeToXml holds inherited members; each of
                    // its children goes to the base class, and &= keeps looping after a failure so
                    // every child is still applied while the combined result turns false.
                    case "base":
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, child);
                        }
                        return result;
                    }
                    case "mAcceleration":
                    {
                        // float.Parse reads the inner XML under the current culture, matching the
                        // culture-dependent ToString used when writing; text that is not a number
                        // throws FormatException.
                        mAcceleration = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mAuraBoneAttachment":
                    {
                        // Strings use InnerText rather than InnerXml so escaped characters such as
                        // &amp; come back as literal characters; an empty element yields an empty
                        // string, never null.
                        mAuraBoneAttachment = node.InnerText;
                        return true;
                    }
                    case "mDamageBonusPer100m":
                    {
                        mDamageBonusPer100m = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mDamageRange":
                    {
                        mDamageRange = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mDefaultAuras":
                    {
                        // The list is replaced rather than appended to, so loading over an
                        // existing object drops any auras it held; an element with no children
                        // leaves an empty list.
                        mDefaultAuras = new SerializableList<HPAuraReference>();
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            // Each child is built by SerializeObjectFromXml and cast to
                            // HPAuraReference; a non-null result of another type throws
                            // InvalidCastException.
                            mDefaultAuras.Add((HPAuraReference)SerializeObjectFromXml(context, child, null));
                        }

                        return true;
                    }
                    case "mDoesDamageToTarget":
                    {
                        // bool.Parse accepts True or False in any letter case, matching what
                        // bool.ToString writes; values such as 1 or yes throw FormatException.
                        mDoesDamageToTarget = bool.Parse(node.InnerXml);
                        return true;
                    }
                    case "mEventMap":
                    {
                        // Replaced the same way as mDefaultAuras, with children cast to
                        // HPStringPair.
                        mEventMap = new SerializableList<HPStringPair>();
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            mEventMap.Add((HPStringPair)SerializeObjectFromXml(context, child, null));
                        }

                        return true;
                    }
                    case "mGravity":
                    {
                        mGravity = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mLaunchStageTime":
                    {
                        mLaunchStageTime = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mLockOnTarget":
                    {
                        mLockOnTarget = bool.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMaxFireAngle":
                    {
                        mMaxFireAngle = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMaxFireSpeed":
                    {
                        mMaxFireSpeed = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMaxFlightTime":
                    {
                        mMaxFlightTime = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMaxSpinSpeed":
                    {
                        mMaxSpinSpeed = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMinFireAngle":
                    {
                        mMinFireAngle = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMinFireSpeed":
                    {
                        mMinFireSpeed = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMinFlightTime":
                    {
                        mMinFlightTime = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMinSpinSpeed":
                    {
                        mMinSpinSpeed = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mMobTargetNodeName":
                    {
                        mMobTargetNodeName = node.InnerText;
                        return true;
                    }
                    case "mModelAssetName":
                    {
                        mModelAssetName = node.InnerText;
                        return true;
                    }
                    case "mPositionTargetZOffset":
                    {
                        mPositionTargetZOffset = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mPreImpactDetonationDistance":
                    {
                        mPreImpactDetonationDistance = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mPreImpactStreamerParticleCount":
                    {
                        // uint.Parse rejects negative or fractional values and anything above
                        // 4,294,967,295 with an exception.
                        mPreImpactStreamerParticleCount = uint.Parse(node.InnerXml);
                        return true;
                    }
                    case "mPreImpactStreamerParticleName":
                    {
                        mPreImpactStreamerParticleName = node.InnerText;
                        return true;
                    }
                    case "mPreImpactStreamerParticleSeparationDistance":
                    {
                        mPreImpactStreamerParticleSeparationDistance = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mPreImpactVelocityScale":
                    {
                        mPreImpactVelocityScale = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mProjectileTypeName":
                    {
                        mProjectileTypeName = node.InnerText;
                        return true;
                    }
                    case "mShowModel":
                    {
                        mShowModel = bool.Parse(node.InnerXml);
                        return true;
                    }
                    case "mStreamerImpactParticleName":
                    {
                        mStreamerImpactParticleName = node.InnerText;
                        return true;
                    }
                    case "mTargetDetonationRange":
                    {
                        mTargetDetonationRange = float.Parse(node.InnerXml);
                        return true;
                    }
                    case "mTurnRatePerSecond":
                    {
                        mTurnRatePerSecond = float.Parse(node.InnerXml);
                        return true;
                    }
                    default:
                        // Names not listed here, including a top-level element for an inherited
                        // member, are passed to the base class unchanged.
                        return base.SerializeMemberFromXml(context, node);
                }
            }

            /// <summary>
            /// Reads or writes one field by name, depending on save, using the same Serialize or
            /// SerializePointer call that the whole-object Serialize uses for that field; names not
            /// listed fall through to the base class.
            /// </summary>
            public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
            {
                switch(memberName)
                {
                    case "mAcceleration":
                        return Serialize(context, stream, save, ref _mAcceleration);
                    case "mAuraBoneAttachment":
                        return Serialize(context, stream, save, ref _mAuraBoneAttachment);
                    case "mDamageBonusPer100m":
                        return Serialize(context, stream, save, ref _mDamageBonusPer100m);
                    case "mDamageRange":
                        return Serialize(context, stream, save, ref _mDamageRange);
                    case "mDefaultAuras":
                        // mDefaultAuras is the one field routed through SerializePointer, with
                        // false as its final argument, matching the call in Serialize; keep the
                        // two in step.
                        return SerializePointer(context, stream, save, ref _mDefaultAuras, false);
                    case "mDoesDamageToTarget":
                        return Serialize(context, stream, save, ref _mDoesDamageToTarget);
                    case "mEventMap":
                        // mEventMap uses the plain Serialize overload, unlike mDefaultAuras, both
                        // here and in the whole-object Serialize.
                        return Serialize(context, stream, save, ref _mEventMap);
                    case "mGravity":
                        return Serialize(context, stream, save, ref _mGravity);
                    case "mLaunchStageTime":
                        return Serialize(context, stream, save, ref _mLaunchStageTime);
                    case "mLockOnTarget":
                        return Serialize(context, stream, save, ref _mLockOnTarget);
                    case "mMaxFireAngle":
                        return Serialize(context, stream, save, ref _mMaxFireAngle);
                    case "mMaxFireSpeed":
                        return Serialize(context, stream, save, ref _mMaxFireSpeed);
                    case "mMaxFlightTime":
                        return Serialize(context, stream, save, ref _mMaxFlightTime);
                    case "mMaxSpinSpeed":
                        return Serialize(context, stream, save, ref _mMaxSpinSpeed);
                    case "mMinFireAngle":
                        return Serialize(context, stream, save, ref _mMinFireAngle);
                    case "mMinFireSpeed":
                        return Serialize(context, stream, save, ref _mMinFireSpeed);
                    case "mMinFlightTime":
                        return Serialize(context, stream, save, ref _mMinFlightTime);
                    case "mMinSpinSpeed":
                        return Serialize(context, stream, save, ref _mMinSpinSpeed);
                    case "mMobTargetNodeName":
                        return Serialize(context, stream, save, ref _mMobTargetNodeName);
                    case "mModelAssetName":
                        return Serialize(context, stream, save, ref _mModelAssetName);
                    case "mPositionTargetZOffset":
                        return Serialize(context, stream, save, ref _mPositionTargetZOffset);
                    case "mPreImpactDetonationDistance":
                        return Serialize(context, stream, save, ref _mPreImpactDetonationDistance);
                    case "mPreImpactStreamerParticleCount":
                        return Serialize(context, stream, save, ref _mPreImpactStreamerParticleCount);
                    case "mPreImpactStreamerParticleName":
                        return Serialize(context, stream, save, ref _mPreImpactStreamerParticleName);
                    case "mPreImpactStreamerParticleSeparationDistance":
                        return Serialize(context, stream, save, ref _mPreImpactStreamerParticleSeparationDistance);
                    case "mPreImpactVelocityScale":
                        return Serialize(context, stream, save, ref _mPreImpactVelocityScale);
                    case "mProjectileTypeName":
                        return Serialize(context, stream, save, ref _mProjectileTypeName);
                    case "mShowModel":
                        return Serialize(context, stream, save, ref _mShowModel);
                    case "mStreamerImpactParticleName":
                        return Serialize(context, stream, save, ref _mStreamerImpactParticleName);
                    case "mTargetDetonationRange":
                        return Serialize(context, stream, save, ref _mTargetDetonationRange);
                    case "mTurnRatePerSecond":
                        return Serialize(context, stream, save, ref _mTurnRatePerSecond);
                    default:
                        return base.SerializeMember(context, memberName, stream, save);
                }
            }

            /// <summary>
            /// Reads or writes the whole object in one pass: a uint class header, the class hash
            /// code, every field in the fixed order below, then the base class data. On save the
            /// header is rewritten afterwards with the real byte size; on load the stored size is
            /// checked against the bytes consumed.
            /// </summary>
            protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
            {
                bool result = true;

                // Recorded so the header can be rewritten in place on save, and so the stored size
                // can be measured and skipped on load.
                long offsetBefore = stream.GetOffset();

                int classHashCode = StaticClassHashCode;
                // The top 8 bits carry the version and the low 24 bits the byte size; the size is
                // not yet known, so saving first writes it as zero, giving 0x05000000 for version
                // 5.
                uint classHeader = StaticClassVersion << 24;

                // On load the same call overwrites classHeader with the stored value, so the
                // unpacking below sees the stream's version and size rather than this class's.
                if (result) result = Serialize(context, stream, save, ref classHeader);

                // Unpack class header.
                uint classVersion = classHeader >> 24;
                // The mask keeps the low 24 bits, so a stored header of 0x050000C8 unpacks to
                // version 5 and size 200 bytes; the largest size it can express is 16,777,215.
                uint classHeaderOffset = classHeader & 0xffffff;

                // On save this writes StaticClassHashCode; on load it replaces the local with the
                // stored hash for the check below.
                if (result) result = Serialize(context, stream, save, ref classHashCode);

                // Only loading is checked: a different version or hash sets result false, which
                // skips every later field read because each is guarded by if (result), yet the
                // size check at the end still runs.
                if (!save)
                {
                    // Version/hashcode check.
                    if (classVersion != StaticClassVersion || classHashCode != StaticClassHashCode)
                    {
                        result = false;
                    }
                }

                // Initialize reference counted object pointers.
                if (_mDefaultAuras == null)
                {
                    // Both lists are made non-null before the field calls so Serialize and
                    // SerializePointer always receive an object, whether saving a description
                    // whose list was set to null or loading into one.
                    _mDefaultAuras = new SerializableList<HPAuraReference>();
                }
                if (_mEventMap == null)
                {
                    _mEventMap = new SerializableList<HPStringPair>();
                }

                // Fields go in alphabetical order by name, and load depends on the same order as
                // save; inserting, removing or reordering a line changes the binary layout, so
                // such a change also calls for a new StaticClassVersion so older streams fail the
                // version check. The first failing call stops all later ones.
                if (result) result = Serialize(context, stream, save, ref _mAcceleration);
                if (result) result = Serialize(context, stream, save, ref _mAuraBoneAttachment);
                if (result) result = Serialize(context, stream, save, ref _mDamageBonusPer100m);
                if (result) result = Serialize(context, stream, save, ref _mDamageRange);
                if (result) result = SerializePointer(context, stream, save, ref _mDefaultAuras, false);
                if (result) result = Serialize(context, stream, save, ref _mDoesDamageToTarget);
                if (result) result = Serialize(context, stream, save, ref _mEventMap);
                if (result) result = Serialize(context, stream, save, ref _mGravity);
                if (result) result = Serialize(context, stream, save, ref _mLaunchStageTime);
                if (result) result = Serialize(context, stream, save, ref _mLockOnTarget);
                if (result) result = Serialize(context, stream, save, ref _mMaxFireAngle);
                if (result) result = Serialize(context, stream, save, ref _mMaxFireSpeed);
                if (result) result = Serialize(context, stream, save, ref _mMaxFlightTime);
                if (result) result = Serialize(context, stream, save, ref _mMaxSpinSpeed);
                if (result) result = Serialize(context, stream, save, ref _mMinFireAngle);
                if (result) result = Serialize(context, stream, save, ref _mMinFireSpeed);
                if (result) result = Serialize(context, stream, save, ref _mMinFlightTime);
                if (result) result = Serialize(context, stream, save, ref _mMinSpinSpeed);
                if (result) result = Serialize(context, stream, save, ref _mMobTargetNodeName);
                if (result) result = Serialize(context, stream, save, ref _mModelAssetName);
                if (result) result = Serialize(context, stream, save, ref _mPositionTargetZOffset);
                if (result) result = Serialize(context, stream, save, ref _mPreImpactDetonationDistance);
                if (result) result = Serialize(context, stream, save, ref _mPreImpactStreamerParticleCount);
                if (result) result = Serialize(context, stream, save, ref _mPreImpactStreamerParticleName);
                if (result) result = Serialize(context, stream, save, ref _mPreImpactStreamerParticleSeparationDistance);
                if (result) result = Serialize(context, stream, save, ref _mPreImpactVelocityScale);
                if (result) result = Serialize(context, stream, save, ref _mProjectileTypeName);
                if (result) result = Serialize(context, stream, save, ref _mShowModel);
                if (result) result = Serialize(context, stream, save, ref _mStreamerImpactParticleName);
                if (result) result = Serialize(context, stream, save, ref _mTargetDetonationRange);
                if (result) result = Serialize(context, stream, save, ref _mTurnRatePerSecond);

                // Inherited data comes after this class's own fields and inside the same header,
                // so the recorded size covers it too.
                if (result) result = base.Serialize(context, stream, save);

                long offsetAfter = stream.GetOffset();
                // The size spans the header, the hash code, the fields and the base data; for
                // example, starting at offset 1000 and ending at 1200 gives 200.
                long size = offsetAfter - offsetBefore;

                // Saving patches the header, while loading compares the bytes consumed with the
                // stored size; on a mismatch, such as a version failure that stopped reading
                // early, the stream jumps to offsetBefore plus the stored size so whatever follows
                // starts at the right place, and the load fails.
                if (save)
                {
                    // Pack class header!
                    classHeader = (ClassVersion << 24) | (uint)size;
                    // Seek back to the placeholder, write the version and real size, then return
                    // to the end so the caller continues after this object.
                    stream.SeekAbsolute(offsetBefore);
                    // The return value is ignored here, so a failure while patching the header
                    // does not change result.
                    Serialize(context, stream, save, ref classHeader);
                    stream.SeekAbsolute(offsetAfter);
                }
                else if(size != (long)classHeaderOffset)
                {
                    // Skip class data. (Arbitrary size!)
                    stream.SeekAbsolute(offsetBefore + classHeaderOffset);
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Writes the object as one element named nodeName holding a base element for inherited
            /// members followed by one child element per field, in the same alphabetical order as
            /// the binary layout; SerializeMemberFromXml matches these children by name, so their
            /// order does not matter on read.
            /// </summary>
            protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
            {
                bool result = true;
                context.XmlWriter.WriteStartElement(nodeName);


                // Written only when RefCount is above 1; a singly referenced object gets no Xref
                // attribute.
                if (RefCount > 1)
                {
                    context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
                }

                // result is true at this point, so the base call always runs; its output goes
                // under a child element named base, which SerializeMemberFromXml hands back to the
                // base class child by child.
                result = result && base.SerializeToXml(context, "base");

                // Numeric and bool fields use ToString under the current culture; only the base
                // call affects the returned result, since these writes return nothing.
                context.XmlWriter.WriteElementString("mAcceleration", mAcceleration.ToString());

                // A null string is written as an empty element, and reading it back yields an
                // empty string, so null does not survive a round trip.
                context.XmlWriter.WriteElementString("mAuraBoneAttachment", (mAuraBoneAttachment == null)? "":mAuraBoneAttachment);

                context.XmlWriter.WriteElementString("mDamageBonusPer100m", mDamageBonusPer100m.ToString());

                context.XmlWriter.WriteElementString("mDamageRange", mDamageRange.ToString());

                // A null or empty list writes no element at all; reading such output leaves the
                // list at whatever the object already held, which for a new object is the empty
                // list from the field initializer.
                if (mDefaultAuras != null && mDefaultAuras.Count > 0)
                {
                    context.XmlWriter.WriteStartElement("mDefaultAuras");
                    foreach (HPAuraReference mDefaultAurasObj in mDefaultAuras)
                    {
                        // Each item is written under its runtime type name, so a subclass item
                        // gets its own element name; entries must be non-null because GetType is
                        // called on each.
                        HPSerializable.SerializeObjectToXml(context, mDefaultAurasObj, mDefaultAurasObj.GetType().Name);
                    }
                    context.XmlWriter.WriteEndElement();
                }

                context.XmlWriter.WriteElementString("mDoesDamageToTarget", mDoesDamageToTarget.ToString());

                if (mEventMap != null && mEventMap.Count > 0)
                {
                    context.XmlWriter.WriteStartElement("mEventMap");
                    foreach (HPStringPair mEventMapObj in mEventMap)
                    {
                        HPSerializable.SerializeObjectToXml(context, mEventMapObj, mEventMapObj.GetType().Name);
                    }
                    context.XmlWriter.WriteEndElement();
                }

                context.XmlWriter.WriteElementString("mGravity", mGravity.ToString());

                context.XmlWriter.WriteElementString("mLaunchStageTime", mLaunchStageTime.ToString());

                context.XmlWriter.WriteElementString("mLockOnTarget", mLockOnTarget.ToString());

                context.XmlWriter.WriteElementString("mMaxFireAngle", mMaxFireAngle.ToString());

                context.XmlWriter.WriteElementString("mMaxFireSpeed", mMaxFireSpeed.ToString());

                context.XmlWriter.WriteElementString("mMaxFlightTime", mMaxFlightTime.ToString());

                context.XmlWriter.WriteElementString("mMaxSpinSpeed", mMaxSpinSpeed.ToString());

                context.XmlWriter.WriteElementString("mMinFireAngle", mMinFireAngle.ToString());

                context.XmlWriter.WriteElementString("mMinFireSpeed", mMinFireSpeed.ToString());

                context.XmlWriter.WriteElementString("mMinFlightTime", mMinFlightTime.ToString());

                context.XmlWriter.WriteElementString("mMinSpinSpeed", mMinSpinSpeed.ToString());

                context.XmlWriter.WriteElementString("mMobTargetNodeName", (mMobTargetNodeName == null)? "":mMobTargetNodeName);

                context.XmlWriter.WriteElementString("mModelAssetName", (mModelAssetName == null)? "":mModelAssetName);

                context.XmlWriter.WriteElementString("mPositionTargetZOffset", mPositionTargetZOffset.ToString());

                context.XmlWriter.WriteElementString("mPreImpactDetonationDistance", mPreImpactDetonationDistance.ToString());

                context.XmlWriter.WriteElementString("mPreImpactStreamerParticleCount", mPreImpactStreamerParticleCount.ToString());

                context.XmlWriter.WriteElementString("mPreImpactStreamerParticleName", (mPreImpactStreamerParticleName == null)? "":mPreImpactStreamerParticleName);

                context.XmlWriter.WriteElementString("mPreImpactStreamerParticleSeparationDistance", mPreImpactStreamerParticleSeparationDistance.ToString());

                context.XmlWriter.WriteElementString("mPreImpactVelocityScale", mPreImpactVelocityScale.ToString());

                context.XmlWriter.WriteElementString("mProjectileTypeName", (mProjectileTypeName == null)? "":mProjectileTypeName);

                context.XmlWriter.WriteElementString("mShowModel", mShowModel.ToString());

                context.XmlWriter.WriteElementString("mStreamerImpactParticleName", (mStreamerImpactParticleName == null)? "":mStreamerImpactParticleName);

                context.XmlWriter.WriteElementString("mTargetDetonationRange", mTargetDetonationRange.ToString());

                context.XmlWriter.WriteElementString("mTurnRatePerSecond", mTurnRatePerSecond.ToString());

                context.XmlWriter.WriteEndElement();

                return result;
            }

        #endregion // Serialization
    }
}
