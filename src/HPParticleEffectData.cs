/*
 * Holds a particle effect: a list of emitter records plus thirty-one effect-wide members, most of
 * them HPParticleValue objects created on first read, and moves them between memory, a binary
 * stream and XML. Serialize reads or writes every member in one fixed order inside a frame. The
 * frame's header word packs the class version and the frame size, and a class hash follows it.
 * SerializeMember reaches one member by name, or a member inside one by a dotted path.
 * SerializeMemberFromXml and SerializeToXml do the same work element by element in XML. After a
 * load, PostSerialize moves data stored under class versions 0 and 1 into the current layout, then
 * hands off to the base class.
 */
using System.ComponentModel;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Xml;

namespace DRARORO
{
    /// <summary>
    /// Every member appears by hand in four places: Serialize's fixed sequence, SerializeMember,
    /// SerializeMemberFromXml and SerializeToXml. A renamed or retyped member also matters to
    /// PostSerialize's upgrades, so a change to one member has to be made in each of these places.
    /// </summary>
    public class HPParticleEffectData : HPSerializable
        {
            /// <summary>
            /// Returns the same number as StaticClassHashCode. The frame header written and checked
            /// by Serialize takes its hash from the static property, so the two must stay equal for
            /// the instance and type-level identities to agree.
            /// </summary>
            [Browsable(false)]
            public override int ClassHashCode {
            	get {
            		return -216644712;
            	}
            }
            /// <summary>
            /// Serialize writes this value into the top byte of the final header after a save, but
            /// the load check compares against StaticClassVersion. If the two ever differ, a file
            /// saved by this class fails its own version check on reload.
            /// </summary>
            [Browsable(false)]
            public override uint ClassVersion {
            	get {
            		return 2;
            	}
            }
            /// <summary>
            /// The literal has no leading dot. Keep it equal to StaticFileExtension so instance and
            /// type-level lookups give the same extension.
            /// </summary>
            [Browsable(false)]
            public override string FileExtension {
            	get {
            		return "hpx";
            	}
            }
            
            /// <summary>
            /// Browsable(false) on this and the other identity properties keeps them out of a
            /// property grid, so only the editable members below are shown there.
            /// </summary>
            [Browsable(false)]
            public override string DisplayName {
            	get {
            		return "Particle Effect Data";
            	}
            }
            /// <summary>
            /// Type-level copy of the hash, usable without an instance. Serialize writes and
            /// compares this value, not the instance override.
            /// </summary>
            [Browsable(false)]
            public static int StaticClassHashCode {
                get {
                    return -216644712;
                }
            }
            /// <summary>
            /// Serialize shifts this value left by 24 into the top byte of the header, so only
            /// values up to 255 survive the shift. PostSerialize's upgrade checks (below 1, below
            /// 2) are written against the current value of 2, so raising it needs a matching
            /// upgrade step there.
            /// </summary>
            [Browsable(false)]
            public static uint StaticClassVersion {
                get {
                    return 2;
                }
            }
            /// <summary>
            /// Must match FileExtension above.
            /// </summary>
            [Browsable(false)]
            public static string StaticFileExtension {
                get {
                    return "hpx";
                }
            }
            
            /// <summary>
            /// Must match DisplayName above.
            /// </summary>
            [Browsable(false)]
            public static string StaticDisplayName {
                get {
                    return "Particle Effect Data";
                }
            }
            
            /// <summary>
            /// Created eagerly, unlike the HPParticleValue fields below, so a new object starts
            /// with an empty emitter list. The setter can still store null; Serialize puts an empty
            /// list back before it uses the field.
            /// </summary>
            private SerializableList<HPParticleEmitterData> _mEmitterData = new SerializableList<HPParticleEmitterData>();
            
            /// <summary>
            /// Starts null. The matching property getter, or Serialize, fills it with a new
            /// HPParticleValue when it is first needed, so other code should read it through the
            /// property rather than the field.
            /// </summary>
            private HPParticleValue _mAngle;
            private HPParticleValue _mColorIntensity;
            private HPParticleValue _mDrag;
            private HPParticleValue _mEmissionAngle;
            private HPParticleValue _mEmissionRange;
            private HPParticleValue _mEnergy;
            /// <summary>
            /// The value-typed members (this flag, the three times and the shape) start at their
            /// language defaults: false, 0 and the enum's zero value. They are never created
            /// lazily.
            /// </summary>
            private bool _mHidden;
            private HPParticleValue _mInitialSpeed;
            private HPParticleValue _mLife;
            /// <summary>
            /// Double, like the stop time, while the start time is a float. Each width is fixed in
            /// the binary frame by the generic argument used in Serialize.
            /// </summary>
            private double _mLifeTime;
            private HPParticleValue _mLightIntensity;
            private HPParticleValue _mMotionRand;
            /// <summary>
            /// Stays null until it is set or loaded. SerializeToXml writes null as an empty
            /// element, which reads back as an empty string rather than null.
            /// </summary>
            private string _mName;
            private HPParticleValue _mNumber;
            private HPParticleValue _mNumberTimeOfDay;
            private HPParticleValue _mRadiusX;
            private HPParticleValue _mRadiusY;
            private HPParticleValue _mRadiusZ;
            /// <summary>
            /// Has no null state, so Serialize does not pre-fill it. XML stores it as its enum
            /// name.
            /// </summary>
            private HPParticleEmitterShape _mShape;
            private HPParticleValue _mSize;
            private HPParticleValue _mSizeY;
            private HPParticleValue _mSpin;
            /// <summary>
            /// Single precision, unlike the double lifetime and stop time. Serialize writes it with
            /// Serialize&lt;float&gt;, so changing the field type changes the frame layout and the
            /// stored frame size.
            /// </summary>
            private float _mStartTime;
            private double _mStopTime;
            /// <summary>
            /// Starts null and is filled with a new HPColor, not an HPParticleValue, by its getter
            /// or by Serialize.
            /// </summary>
            private HPColor _mTintColor;
            private HPParticleValue _mTintStrength;
            private HPParticleValue _mVelocity;
            private HPParticleValue _mVisibility;
            private HPParticleValue _mWeight;
            private HPParticleValue _mWind;
            private HPParticleValue _mZoom;
            /// <summary>
            /// The PropertySortOrder values on the thirty-two properties run from 0 to 31 with no
            /// repeats. They give an editor order that differs from both the field order and
            /// Serialize's order.
            /// </summary>
            [PropertySortOrder(22)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mAngle {
                // Creates a default instance when the field is null, so this getter never returns
                // null. Because reading it can change state, the null tests in SerializeToXml
                // always pass for members built this way.
                get {
                    if((this._mAngle == null))
                    {
                        this._mAngle = new HPParticleValue();
                    }
                    return _mAngle;
                }
                // Accepts null. The next read through the getter, or the next Serialize call,
                // replaces null with a new default instance.
                set {
                    _mAngle = value;
                }
            }
            [PropertySortOrder(29)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mColorIntensity {
                // Same lazy creation as mAngle. A dotted path "mColorIntensity.<rest>" in
                // SerializeMember is forwarded through this getter, so the object exists before
                // the forwarded call.
                get {
                    if((this._mColorIntensity == null))
                    {
                        this._mColorIntensity = new HPParticleValue();
                    }
                    return _mColorIntensity;
                }
                set {
                    _mColorIntensity = value;
                }
            }
            [PropertySortOrder(15)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mDrag {
                get {
                    if((this._mDrag == null))
                    {
                        this._mDrag = new HPParticleValue();
                    }
                    return _mDrag;
                }
                set {
                    _mDrag = value;
                }
            }
            /// <summary>
            /// Getter, setter and serialization steps follow the mAngle pattern. The binary frame
            /// places this member between mDrag and mEmissionRange, by name order.
            /// </summary>
            [PropertySortOrder(20)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mEmissionAngle {
                get {
                    if((this._mEmissionAngle == null))
                    {
                        this._mEmissionAngle = new HPParticleValue();
                    }
                    return _mEmissionAngle;
                }
                set {
                    _mEmissionAngle = value;
                }
            }
            [PropertySortOrder(21)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mEmissionRange {
                get {
                    if((this._mEmissionRange == null))
                    {
                        this._mEmissionRange = new HPParticleValue();
                    }
                    return _mEmissionRange;
                }
                set {
                    _mEmissionRange = value;
                }
            }
            /// <summary>
            /// The only property with a non-empty display name. Its getter does no lazy creation,
            /// so it can return null after a null assignment until Serialize or
            /// SerializeMemberFromXml replaces the list.
            /// </summary>
            [PropertySortOrder(0)]
            [Description("")]
            [DisplayName("Emitters")]
            public SerializableList<HPParticleEmitterData> mEmitterData {
                get {
                    return _mEmitterData;
                }
                set {
                    _mEmitterData = value;
                }
            }
            [PropertySortOrder(11)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mEnergy {
                // In the binary frame this member follows the emitter list, because the frame
                // order is alphabetical by field name.
                get {
                    if((this._mEnergy == null))
                    {
                        this._mEnergy = new HPParticleValue();
                    }
                    return _mEnergy;
                }
                set {
                    _mEnergy = value;
                }
            }
            /// <summary>
            /// Plain value member. It is written as a bool in the binary frame and as its ToString
            /// text in XML, then read back with Boolean.Parse.
            /// </summary>
            [PropertySortOrder(27)]
            [Description("")]
            [DisplayName("")]
            public bool mHidden {
                get {
                    return _mHidden;
                }
                set {
                    _mHidden = value;
                }
            }
            /// <summary>
            /// When a version-0 effect is loaded, PostSerialize points this at the same object that
            /// mVelocity held and then clears mVelocity, so the old speed data ends up here.
            /// </summary>
            [PropertySortOrder(10)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mInitialSpeed {
                get {
                    if((this._mInitialSpeed == null))
                    {
                        this._mInitialSpeed = new HPParticleValue();
                    }
                    return _mInitialSpeed;
                }
                set {
                    _mInitialSpeed = value;
                }
            }
            [PropertySortOrder(5)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mLife {
                // Its name is a prefix of "mLifeTime". SerializeMember still tells the two apart,
                // because "mLifeTime" fails the exact test for "mLife" and does not start with
                // "mLife.".
                get {
                    if((this._mLife == null))
                    {
                        this._mLife = new HPParticleValue();
                    }
                    return _mLife;
                }
                set {
                    _mLife = value;
                }
            }
            /// <summary>
            /// In XML the text comes from ToString and is read back by Double.Parse; both use the
            /// current culture.
            /// </summary>
            [PropertySortOrder(1)]
            [Description("")]
            [DisplayName("")]
            public double mLifeTime {
                get {
                    return _mLifeTime;
                }
                set {
                    _mLifeTime = value;
                }
            }
            [PropertySortOrder(28)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mLightIntensity {
                // Follows the lazy pattern. It has a dotted form in SerializeMember with a prefix
                // length of 16.
                get {
                    if((this._mLightIntensity == null))
                    {
                        this._mLightIntensity = new HPParticleValue();
                    }
                    return _mLightIntensity;
                }
                set {
                    _mLightIntensity = value;
                }
            }
            [PropertySortOrder(16)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mMotionRand {
                get {
                    if((this._mMotionRand == null))
                    {
                        this._mMotionRand = new HPParticleValue();
                    }
                    return _mMotionRand;
                }
                set {
                    _mMotionRand = value;
                }
            }
            /// <summary>
            /// Has no dotted form and no lazy default. XML reads it with InnerText, so escaped
            /// characters come back unescaped.
            /// </summary>
            [PropertySortOrder(3)]
            [Description("")]
            [DisplayName("")]
            public string mName {
                get {
                    return _mName;
                }
                set {
                    _mName = value;
                }
            }
            [PropertySortOrder(6)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mNumber {
                // Its name is a prefix of mNumberTimeOfDay. SerializeMember tests the exact name
                // "mNumber" and the prefix "mNumber.", and neither matches the longer name or its
                // paths.
                get {
                    if((this._mNumber == null))
                    {
                        this._mNumber = new HPParticleValue();
                    }
                    return _mNumber;
                }
                set {
                    _mNumber = value;
                }
            }
            [PropertySortOrder(7)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mNumberTimeOfDay {
                get {
                    if((this._mNumberTimeOfDay == null))
                    {
                        this._mNumberTimeOfDay = new HPParticleValue();
                    }
                    return _mNumberTimeOfDay;
                }
                set {
                    _mNumberTimeOfDay = value;
                }
            }
            /// <summary>
            /// Legacy effect-wide radius. PostSerialize copies it into every emitter's
            /// mEmissionRadiusX when loading version 0, and sets it to null on any load below
            /// version 2; after that, the getter hands out a fresh default.
            /// </summary>
            [PropertySortOrder(23)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mRadiusX {
                get {
                    if((this._mRadiusX == null))
                    {
                        this._mRadiusX = new HPParticleValue();
                    }
                    return _mRadiusX;
                }
                set {
                    _mRadiusX = value;
                }
            }
            /// <summary>
            /// Treated in PostSerialize exactly like mRadiusX, feeding each emitter's
            /// mEmissionRadiusY.
            /// </summary>
            [PropertySortOrder(24)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mRadiusY {
                get {
                    if((this._mRadiusY == null))
                    {
                        this._mRadiusY = new HPParticleValue();
                    }
                    return _mRadiusY;
                }
                set {
                    _mRadiusY = value;
                }
            }
            /// <summary>
            /// Treated in PostSerialize exactly like mRadiusX, feeding each emitter's
            /// mEmissionRadiusZ.
            /// </summary>
            [PropertySortOrder(25)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mRadiusZ {
                get {
                    if((this._mRadiusZ == null))
                    {
                        this._mRadiusZ = new HPParticleValue();
                    }
                    return _mRadiusZ;
                }
                set {
                    _mRadiusZ = value;
                }
            }
            /// <summary>
            /// An enum member that is never created lazily. On a version-0 load, PostSerialize
            /// copies it onto every emitter. XML stores it by name and reads it back with
            /// Enum.Parse, which throws on text matching no member name or number.
            /// </summary>
            [PropertySortOrder(31)]
            [Description("")]
            [DisplayName("")]
            public HPParticleEmitterShape mShape {
                get {
                    return _mShape;
                }
                set {
                    _mShape = value;
                }
            }
            [PropertySortOrder(8)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mSize {
                // SerializeMember's "mSize." prefix does not match "mSizeY." paths, because the
                // sixth character differs, so each path reaches the right object.
                get {
                    if((this._mSize == null))
                    {
                        this._mSize = new HPParticleValue();
                    }
                    return _mSize;
                }
                set {
                    _mSize = value;
                }
            }
            [PropertySortOrder(9)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mSizeY {
                get {
                    if((this._mSizeY == null))
                    {
                        this._mSizeY = new HPParticleValue();
                    }
                    return _mSizeY;
                }
                set {
                    _mSizeY = value;
                }
            }
            [PropertySortOrder(13)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mSpin {
                get {
                    if((this._mSpin == null))
                    {
                        this._mSpin = new HPParticleValue();
                    }
                    return _mSpin;
                }
                set {
                    _mSpin = value;
                }
            }
            /// <summary>
            /// Written with Serialize&lt;float&gt; and Single.Parse. Keep the field type, the
            /// generic argument and the parse call in step.
            /// </summary>
            [PropertySortOrder(26)]
            [Description("")]
            [DisplayName("")]
            public float mStartTime {
                get {
                    return _mStartTime;
                }
                set {
                    _mStartTime = value;
                }
            }
            /// <summary>
            /// Written with Serialize&lt;double&gt;, directly after the float start time in the
            /// binary frame.
            /// </summary>
            [PropertySortOrder(2)]
            [Description("")]
            [DisplayName("")]
            public double mStopTime {
                get {
                    return _mStopTime;
                }
                set {
                    _mStopTime = value;
                }
            }
            /// <summary>
            /// Same lazy pattern, but with HPColor. Dotted paths under "mTintColor." go to the
            /// HPColor's own SerializeMember with the prefix removed.
            /// </summary>
            [PropertySortOrder(4)]
            [Description("")]
            [DisplayName("")]
            public HPColor mTintColor {
                get {
                    if((this._mTintColor == null))
                    {
                        this._mTintColor = new HPColor();
                    }
                    return _mTintColor;
                }
                set {
                    _mTintColor = value;
                }
            }
            [PropertySortOrder(19)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mTintStrength {
                get {
                    if((this._mTintStrength == null))
                    {
                        this._mTintStrength = new HPParticleValue();
                    }
                    return _mTintStrength;
                }
                set {
                    _mTintStrength = value;
                }
            }
            /// <summary>
            /// Legacy member. PostSerialize moves its object into mInitialSpeed on a version-0 load
            /// and sets it to null on any load below version 2. It still has a slot in the binary
            /// frame and in the XML.
            /// </summary>
            [PropertySortOrder(30)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mVelocity {
                get {
                    if((this._mVelocity == null))
                    {
                        this._mVelocity = new HPParticleValue();
                    }
                    return _mVelocity;
                }
                set {
                    _mVelocity = value;
                }
            }
            [PropertySortOrder(18)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mVisibility {
                get {
                    if((this._mVisibility == null))
                    {
                        this._mVisibility = new HPParticleValue();
                    }
                    return _mVisibility;
                }
                set {
                    _mVisibility = value;
                }
            }
            [PropertySortOrder(12)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mWeight {
                get {
                    if((this._mWeight == null))
                    {
                        this._mWeight = new HPParticleValue();
                    }
                    return _mWeight;
                }
                set {
                    _mWeight = value;
                }
            }
            [PropertySortOrder(14)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mWind {
                get {
                    if((this._mWind == null))
                    {
                        this._mWind = new HPParticleValue();
                    }
                    return _mWind;
                }
                set {
                    _mWind = value;
                }
            }
            /// <summary>
            /// The last member in the binary frame before the base class data, because the frame
            /// follows alphabetical field order rather than these sort orders.
            /// </summary>
            [PropertySortOrder(17)]
            [Description("")]
            [DisplayName("")]
            public HPParticleValue mZoom {
                get {
                    if((this._mZoom == null))
                    {
                        this._mZoom = new HPParticleValue();
                    }
                    return _mZoom;
                }
                set {
                    _mZoom = value;
                }
            }
            /// <summary>
            /// On save this writes, and on load it reads, one frame: a uint header word, the class
            /// hash, each member in a fixed order, then the base class data. Once result turns
            /// false, every later member step is skipped and false is returned. On load, a size
            /// mismatch also moves the stream to the end of the stored frame.
            /// </summary>
            protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
            {
                // Carries success through the chain of if-blocks. Each step runs only while every
                // earlier step has succeeded.
                bool result = true;
                // Taken before the header, so the frame size measured at the end includes the
                // header word and the hash.
                var memberStartOffset = stream.GetOffset();
                int tmpClassHashCode = StaticClassHashCode;
                // Header layout: class version in the top 8 bits, frame size in the low 24. On
                // save the size is not known yet, so a word with size 0 is written now and
                // overwritten at the end. For version 2 that word is 2 << 24 = 33554432.
                uint tmpClassVersionFrameSize = (StaticClassVersion << 24);
                if((result == true))
                {
                    // On load this call replaces the local word with the one stored in the stream;
                    // on save it writes the size-0 placeholder.
                    result = HPSerializable.Serialize<uint>(context, stream, save, ref tmpClassVersionFrameSize);
                }
                // Splits the header word. A stored word of 33554732 gives version 33554732 >> 24 =
                // 2 and frame size 33554732 & 16777215 = 300.
                var loadedClassVersion = (tmpClassVersionFrameSize >> 24);
                uint frameSize = (tmpClassVersionFrameSize & 16777215);
                if((result == true))
                {
                    // On save this writes StaticClassHashCode. On load it overwrites the local
                    // copy with the stored value so that value can be compared below.
                    result = HPSerializable.Serialize<int>(context, stream, save, ref tmpClassHashCode);
                }
                // Only a load can mismatch. A frame from another class or another version sets
                // result to false, which skips every member step. The size check at the end then
                // moves the stream to the end of the stored frame when the consumed size differs
                // from the stored one.
                if((save == false))
                {
                    if(((loadedClassVersion != StaticClassVersion) || (tmpClassHashCode != StaticClassHashCode)))
                    {
                        result = false;
                    }
                }
                // Every object member gets a default instance before the member calls, on save as
                // well as on load, so each ref below receives an object. mName is left as it is
                // because it is a string, and the value-typed members need nothing.
                if((this._mAngle == null))
                {
                    this._mAngle = new HPParticleValue();
                }
                if((this._mColorIntensity == null))
                {
                    this._mColorIntensity = new HPParticleValue();
                }
                if((this._mDrag == null))
                {
                    this._mDrag = new HPParticleValue();
                }
                if((this._mEmissionAngle == null))
                {
                    this._mEmissionAngle = new HPParticleValue();
                }
                if((this._mEmissionRange == null))
                {
                    this._mEmissionRange = new HPParticleValue();
                }
                // Also restores an empty emitter list when a caller has assigned null to
                // mEmitterData.
                if((this._mEmitterData == null))
                {
                    this._mEmitterData = new SerializableList<HPParticleEmitterData>();
                }
                if((this._mEnergy == null))
                {
                    this._mEnergy = new HPParticleValue();
                }
                if((this._mInitialSpeed == null))
                {
                    this._mInitialSpeed = new HPParticleValue();
                }
                if((this._mLife == null))
                {
                    this._mLife = new HPParticleValue();
                }
                if((this._mLightIntensity == null))
                {
                    this._mLightIntensity = new HPParticleValue();
                }
                if((this._mMotionRand == null))
                {
                    this._mMotionRand = new HPParticleValue();
                }
                if((this._mNumber == null))
                {
                    this._mNumber = new HPParticleValue();
                }
                if((this._mNumberTimeOfDay == null))
                {
                    this._mNumberTimeOfDay = new HPParticleValue();
                }
                if((this._mRadiusX == null))
                {
                    this._mRadiusX = new HPParticleValue();
                }
                if((this._mRadiusY == null))
                {
                    this._mRadiusY = new HPParticleValue();
                }
                if((this._mRadiusZ == null))
                {
                    this._mRadiusZ = new HPParticleValue();
                }
                if((this._mSize == null))
                {
                    this._mSize = new HPParticleValue();
                }
                if((this._mSizeY == null))
                {
                    this._mSizeY = new HPParticleValue();
                }
                if((this._mSpin == null))
                {
                    this._mSpin = new HPParticleValue();
                }
                // The one object member of type HPColor; every other member filled here is an
                // HPParticleValue or the emitter list.
                if((this._mTintColor == null))
                {
                    this._mTintColor = new HPColor();
                }
                if((this._mTintStrength == null))
                {
                    this._mTintStrength = new HPParticleValue();
                }
                if((this._mVelocity == null))
                {
                    this._mVelocity = new HPParticleValue();
                }
                if((this._mVisibility == null))
                {
                    this._mVisibility = new HPParticleValue();
                }
                if((this._mWeight == null))
                {
                    this._mWeight = new HPParticleValue();
                }
                if((this._mWind == null))
                {
                    this._mWind = new HPParticleValue();
                }
                if((this._mZoom == null))
                {
                    this._mZoom = new HPParticleValue();
                }
                // Members follow in alphabetical order of their field names. Save and load must
                // walk the same sequence, so inserting, removing or reordering a step changes the
                // layout, and frames written earlier no longer line up.
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mAngle);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mColorIntensity);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mDrag);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mEmissionAngle);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mEmissionRange);
                }
                if((result == true))
                {
                    // The whole emitter list goes through as one step. The generic argument names
                    // the element type, not the list type.
                    result = HPSerializable.Serialize<HPParticleEmitterData>(context, stream, save, ref this._mEmitterData);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mEnergy);
                }
                if((result == true))
                {
                    // Value-typed members travel in the same chain. The generic argument sets how
                    // they are written, so bool, double and float here must match the field types.
                    result = HPSerializable.Serialize<bool>(context, stream, save, ref this._mHidden);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mInitialSpeed);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mLife);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<double>(context, stream, save, ref this._mLifeTime);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mLightIntensity);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mMotionRand);
                }
                if((result == true))
                {
                    // The string overload, without a type argument, is used only for mName.
                    result = HPSerializable.Serialize(context, stream, save, ref this._mName);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mNumber);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mNumberTimeOfDay);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mRadiusX);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mRadiusY);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mRadiusZ);
                }
                if((result == true))
                {
                    // The enum goes through the same generic call as the other value types, so its
                    // underlying type shapes the frame.
                    result = HPSerializable.Serialize<HPParticleEmitterShape>(context, stream, save, ref this._mShape);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mSize);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mSizeY);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mSpin);
                }
                if((result == true))
                {
                    // The float start time comes before the double stop time. This pair is the
                    // only place where the frame mixes single and double precision.
                    result = HPSerializable.Serialize<float>(context, stream, save, ref this._mStartTime);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<double>(context, stream, save, ref this._mStopTime);
                }
                if((result == true))
                {
                    // The tint color is the only HPColor step, placed between the stop time and
                    // the tint strength by name order.
                    result = HPSerializable.Serialize<HPColor>(context, stream, save, ref this._mTintColor);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mTintStrength);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mVelocity);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mVisibility);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mWeight);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mWind);
                }
                if((result == true))
                {
                    result = HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mZoom);
                }
                // Base class data comes after this class's members inside the same frame, so the
                // frame size covers it as well.
                if((result == true))
                {
                    result = base.Serialize(context, stream, save);
                }
                // Measures the bytes taken by the header, hash, members and base data. A start of
                // 1000 and an end of 1300 give 300.
                var memberEndOffset = stream.GetOffset();
                long realFrameSize = (memberEndOffset - memberStartOffset);
                // On save, go back to the frame start, write the real header with ClassVersion in
                // the top byte and the measured size in the low 24 bits, then return to the end so
                // the next object follows this one. The size field has 24 bits, so a frame must
                // stay below 16777216 bytes to leave the version byte intact.
                if((save == true))
                {
                    tmpClassVersionFrameSize = ((ClassVersion << 24) | ((uint)(realFrameSize)));
                    stream.SeekAbsolute(memberStartOffset);
                    // The header word has the same width as the placeholder written at this offset
                    // earlier, so rewriting it disturbs none of the member data that follows.
                    HPSerializable.Serialize<uint>(context, stream, save, ref tmpClassVersionFrameSize);
                    stream.SeekAbsolute(memberEndOffset);
                }
                // On load, a stored size that differs from the bytes consumed means a failed or
                // mismatched read. Seeking to the start plus the stored size leaves the stream at
                // the end of the frame as written: start 1000 with stored size 300 lands at 1300,
                // even if reading stopped at 1008. The method then reports false.
                if(((save == false) 
                            && (frameSize != realFrameSize)))
                {
                    stream.SeekAbsolute((memberStartOffset + frameSize));
                    result = false;
                }
                return result;
            }
            /// <summary>
            /// Reads or writes one member chosen by name, or forwards a dotted path to that member
            /// object's own SerializeMember. Names not handled here fall through to the base class.
            /// The exact-name branches make the same calls Serialize makes for that member.
            /// </summary>
            public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
            {
                // Each exact name is tested before its dotted prefix. The two tests never both
                // match, because an exact name contains no dot.
                if((memberName == "mAngle"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mAngle);
                }
                // Substring drops the prefix and its dot: "mAngle." is 7 characters, so
                // "mAngle.<rest>" passes "<rest>" on. Each Substring argument must equal the
                // length of its prefix including the dot. Going through the property creates the
                // object first if it was null.
                if(memberName.StartsWith("mAngle."))
                {
                    return mAngle.SerializeMember(context, memberName.Substring(7), stream, save);
                }
                if((memberName == "mColorIntensity"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mColorIntensity);
                }
                if(memberName.StartsWith("mColorIntensity."))
                {
                    return mColorIntensity.SerializeMember(context, memberName.Substring(16), stream, save);
                }
                if((memberName == "mDrag"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mDrag);
                }
                if(memberName.StartsWith("mDrag."))
                {
                    return mDrag.SerializeMember(context, memberName.Substring(6), stream, save);
                }
                if((memberName == "mEmissionAngle"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mEmissionAngle);
                }
                if(memberName.StartsWith("mEmissionAngle."))
                {
                    return mEmissionAngle.SerializeMember(context, memberName.Substring(15), stream, save);
                }
                if((memberName == "mEmissionRange"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mEmissionRange);
                }
                if(memberName.StartsWith("mEmissionRange."))
                {
                    return mEmissionRange.SerializeMember(context, memberName.Substring(15), stream, save);
                }
                // Only the whole list can be addressed. There is no dotted form for single
                // emitters, so "mEmitterData.<rest>" falls through to the base class.
                if((memberName == "mEmitterData"))
                {
                    return HPSerializable.Serialize<HPParticleEmitterData>(context, stream, save, ref this._mEmitterData);
                }
                if((memberName == "mEnergy"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mEnergy);
                }
                if(memberName.StartsWith("mEnergy."))
                {
                    return mEnergy.SerializeMember(context, memberName.Substring(8), stream, save);
                }
                // Value members such as this one have no dotted form either; a path starting
                // "mHidden." reaches the base class.
                if((memberName == "mHidden"))
                {
                    return HPSerializable.Serialize<bool>(context, stream, save, ref this._mHidden);
                }
                if((memberName == "mInitialSpeed"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mInitialSpeed);
                }
                if(memberName.StartsWith("mInitialSpeed."))
                {
                    return mInitialSpeed.SerializeMember(context, memberName.Substring(14), stream, save);
                }
                if((memberName == "mLife"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mLife);
                }
                if(memberName.StartsWith("mLife."))
                {
                    return mLife.SerializeMember(context, memberName.Substring(6), stream, save);
                }
                // "mLife" and "mLife." were both tested earlier and both fail for this name, so
                // the lifetime reaches its own branch here.
                if((memberName == "mLifeTime"))
                {
                    return HPSerializable.Serialize<double>(context, stream, save, ref this._mLifeTime);
                }
                if((memberName == "mLightIntensity"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mLightIntensity);
                }
                if(memberName.StartsWith("mLightIntensity."))
                {
                    return mLightIntensity.SerializeMember(context, memberName.Substring(16), stream, save);
                }
                if((memberName == "mMotionRand"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mMotionRand);
                }
                if(memberName.StartsWith("mMotionRand."))
                {
                    return mMotionRand.SerializeMember(context, memberName.Substring(12), stream, save);
                }
                // The string overload with no type argument, matching the mName step in Serialize.
                if((memberName == "mName"))
                {
                    return HPSerializable.Serialize(context, stream, save, ref this._mName);
                }
                if((memberName == "mNumber"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mNumber);
                }
                if(memberName.StartsWith("mNumber."))
                {
                    return mNumber.SerializeMember(context, memberName.Substring(8), stream, save);
                }
                if((memberName == "mNumberTimeOfDay"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mNumberTimeOfDay);
                }
                // "mNumberTimeOfDay." is 17 characters, so Substring(17) leaves only the inner
                // path.
                if(memberName.StartsWith("mNumberTimeOfDay."))
                {
                    return mNumberTimeOfDay.SerializeMember(context, memberName.Substring(17), stream, save);
                }
                if((memberName == "mRadiusX"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mRadiusX);
                }
                if(memberName.StartsWith("mRadiusX."))
                {
                    return mRadiusX.SerializeMember(context, memberName.Substring(9), stream, save);
                }
                if((memberName == "mRadiusY"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mRadiusY);
                }
                if(memberName.StartsWith("mRadiusY."))
                {
                    return mRadiusY.SerializeMember(context, memberName.Substring(9), stream, save);
                }
                if((memberName == "mRadiusZ"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mRadiusZ);
                }
                if(memberName.StartsWith("mRadiusZ."))
                {
                    return mRadiusZ.SerializeMember(context, memberName.Substring(9), stream, save);
                }
                // Shape has no dotted form; only the whole enum value can be read or written by
                // name.
                if((memberName == "mShape"))
                {
                    return HPSerializable.Serialize<HPParticleEmitterShape>(context, stream, save, ref this._mShape);
                }
                if((memberName == "mSize"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mSize);
                }
                // This prefix test cannot catch "mSizeY.<rest>", because the character after
                // "mSize" is then 'Y', not a dot.
                if(memberName.StartsWith("mSize."))
                {
                    return mSize.SerializeMember(context, memberName.Substring(6), stream, save);
                }
                if((memberName == "mSizeY"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mSizeY);
                }
                if(memberName.StartsWith("mSizeY."))
                {
                    return mSizeY.SerializeMember(context, memberName.Substring(7), stream, save);
                }
                if((memberName == "mSpin"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mSpin);
                }
                if(memberName.StartsWith("mSpin."))
                {
                    return mSpin.SerializeMember(context, memberName.Substring(6), stream, save);
                }
                if((memberName == "mStartTime"))
                {
                    return HPSerializable.Serialize<float>(context, stream, save, ref this._mStartTime);
                }
                if((memberName == "mStopTime"))
                {
                    return HPSerializable.Serialize<double>(context, stream, save, ref this._mStopTime);
                }
                if((memberName == "mTintColor"))
                {
                    return HPSerializable.Serialize<HPColor>(context, stream, save, ref this._mTintColor);
                }
                // "mTintColor." is 11 characters; the remaining path goes to HPColor's
                // SerializeMember rather than an HPParticleValue's.
                if(memberName.StartsWith("mTintColor."))
                {
                    return mTintColor.SerializeMember(context, memberName.Substring(11), stream, save);
                }
                if((memberName == "mTintStrength"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mTintStrength);
                }
                if(memberName.StartsWith("mTintStrength."))
                {
                    return mTintStrength.SerializeMember(context, memberName.Substring(14), stream, save);
                }
                if((memberName == "mVelocity"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mVelocity);
                }
                if(memberName.StartsWith("mVelocity."))
                {
                    return mVelocity.SerializeMember(context, memberName.Substring(10), stream, save);
                }
                if((memberName == "mVisibility"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mVisibility);
                }
                if(memberName.StartsWith("mVisibility."))
                {
                    return mVisibility.SerializeMember(context, memberName.Substring(12), stream, save);
                }
                if((memberName == "mWeight"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mWeight);
                }
                if(memberName.StartsWith("mWeight."))
                {
                    return mWeight.SerializeMember(context, memberName.Substring(8), stream, save);
                }
                if((memberName == "mWind"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mWind);
                }
                if(memberName.StartsWith("mWind."))
                {
                    return mWind.SerializeMember(context, memberName.Substring(6), stream, save);
                }
                if((memberName == "mZoom"))
                {
                    return HPSerializable.Serialize<HPParticleValue>(context, stream, save, ref this._mZoom);
                }
                if(memberName.StartsWith("mZoom."))
                {
                    return mZoom.SerializeMember(context, memberName.Substring(6), stream, save);
                }
                // Covers any name this class does not own, including dotted paths on members that
                // have no dotted form.
                return base.SerializeMember(context, memberName, stream, save);
            }
            /// <summary>
            /// Applies one child element of this object's XML node, chosen by element name. It
            /// returns true for every name handled here and passes unknown names to the base class.
            /// A parse exception is not turned into false; it propagates to the caller.
            /// </summary>
            protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
            {
                switch(node.Name)
                {
                    // The "base" element holds the base class's own members. Each child goes to
                    // the base handler, and &= keeps going after a failure, so every child is
                    // applied while the returned value still records that something failed.
                    case "base":
                        bool result = true;
                        foreach(XmlNode subNode in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, subNode);
                        }
                        return result;
                    // Object members are rebuilt by SerializeObjectFromXml with a fixed type name
                    // and assigned through the property, replacing any existing instance.
                    case "mAngle":
                        this.mAngle = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mColorIntensity":
                        this.mColorIntensity = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mDrag":
                        this.mDrag = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mEmissionAngle":
                        this.mEmissionAngle = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mEmissionRange":
                        this.mEmissionRange = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    // A new list replaces the old one, so emitters already held are dropped rather
                    // than appended to. Each child element becomes one emitter, in document order.
                    // Null is passed instead of a fixed type name because SerializeToXml names
                    // each child after the item's runtime type.
                    case "mEmitterData":
                        this.mEmitterData = new SerializableList<HPParticleEmitterData>();
                        foreach(XmlNode subNode in node.ChildNodes)
                        {
                            this.mEmitterData.Add(((HPParticleEmitterData)(HPSerializable.SerializeObjectFromXml(context, subNode, null))));
                        }
                        return true;
                    case "mEnergy":
                        this.mEnergy = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mHidden":
                        // Boolean.Parse accepts "True" or "False" in any casing and throws on
                        // other text.
                        this.mHidden = System.Boolean.Parse(node.InnerXml);
                        return true;
                    case "mInitialSpeed":
                        this.mInitialSpeed = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mLife":
                        this.mLife = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mLifeTime":
                        // Double.Parse uses the current culture, the same culture that ToString
                        // used when writing.
                        this.mLifeTime = System.Double.Parse(node.InnerXml);
                        return true;
                    case "mLightIntensity":
                        this.mLightIntensity = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mMotionRand":
                        this.mMotionRand = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mName":
                        // InnerText rather than InnerXml, so escaped characters come back
                        // unescaped; an empty element gives an empty string, not null.
                        this.mName = node.InnerText;
                        return true;
                    case "mNumber":
                        this.mNumber = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mNumberTimeOfDay":
                        this.mNumberTimeOfDay = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mRadiusX":
                        this.mRadiusX = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mRadiusY":
                        this.mRadiusY = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mRadiusZ":
                        this.mRadiusZ = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mShape":
                        // Enum.Parse turns the written enum name back into a value and throws on
                        // text that matches no member.
                        this.mShape = ((HPParticleEmitterShape)(System.Enum.Parse(typeof(HPParticleEmitterShape), node.InnerXml)));
                        return true;
                    case "mSize":
                        this.mSize = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mSizeY":
                        this.mSizeY = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mSpin":
                        this.mSpin = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mStartTime":
                        // Single.Parse reads the float start time with the current culture,
                        // matching ToString on write.
                        this.mStartTime = System.Single.Parse(node.InnerXml);
                        return true;
                    case "mStopTime":
                        this.mStopTime = System.Double.Parse(node.InnerXml);
                        return true;
                    case "mTintColor":
                        // The tint color is rebuilt with the "HPColor" type name, unlike the
                        // HPParticleValue members.
                        this.mTintColor = ((HPColor)(HPSerializable.SerializeObjectFromXml(context, node, "HPColor")));
                        return true;
                    case "mTintStrength":
                        this.mTintStrength = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mVelocity":
                        this.mVelocity = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mVisibility":
                        this.mVisibility = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mWeight":
                        this.mWeight = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mWind":
                        this.mWind = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                    case "mZoom":
                        this.mZoom = ((HPParticleValue)(HPSerializable.SerializeObjectFromXml(context, node, "HPParticleValue")));
                        return true;
                }
                // Element names not listed above go to the base class, which decides whether they
                // are accepted.
                return base.SerializeMemberFromXml(context, node);
            }
            /// <summary>
            /// Writes this object as one element named nodeName: base data first in a "base" child,
            /// then the members in the same alphabetical order as the binary frame, then the
            /// closing tag. The returned flag reflects only the base call.
            /// </summary>
            protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
            {
                bool result = true;
                context.XmlWriter.WriteStartElement(nodeName);
                // An object referenced from more than one place gets an Xref attribute carrying
                // its Xref value. With a count of 1 or less, no attribute is written.
                if((this.RefCount > 1))
                {
                    context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
                }
                // result is still true at this point, so the base child is always written, and its
                // outcome becomes the return value.
                result = (result && base.SerializeToXml(context, "base"));
                // The getter creates a default instance when the field is null, so this test is
                // always true. Every HPParticleValue member is written, defaults included, and
                // reading it through the getter fills the field.
                if((this.mAngle != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mAngle, "mAngle");
                }
                if((this.mColorIntensity != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mColorIntensity, "mColorIntensity");
                }
                if((this.mDrag != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mDrag, "mDrag");
                }
                if((this.mEmissionAngle != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mEmissionAngle, "mEmissionAngle");
                }
                if((this.mEmissionRange != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mEmissionRange, "mEmissionRange");
                }
                // The list getter does no lazy creation, so this null test can skip. An empty list
                // writes no element at all, and reading such XML leaves whatever list the object
                // already held.
                if((this.mEmitterData != null))
                {
                    if((this.mEmitterData.Count > 0))
                    {
                        context.XmlWriter.WriteStartElement("mEmitterData");
                        foreach(var item in this.mEmitterData)
                        {
                            // Each child element takes the item's runtime type name instead of a
                            // fixed name, which is why the reader passes null as the type name.
                            HPSerializable.SerializeObjectToXml(context, item, item.GetType().Name);
                        }
                        context.XmlWriter.WriteEndElement();
                    }
                }
                if((this.mEnergy != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mEnergy, "mEnergy");
                }
                // Value members are written every time, as their ToString text.
                context.XmlWriter.WriteElementString("mHidden", this.mHidden.ToString());
                if((this.mInitialSpeed != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mInitialSpeed, "mInitialSpeed");
                }
                if((this.mLife != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mLife, "mLife");
                }
                // Written with the current culture's number format, matching Double.Parse on read.
                context.XmlWriter.WriteElementString("mLifeTime", this.mLifeTime.ToString());
                if((this.mLightIntensity != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mLightIntensity, "mLightIntensity");
                }
                if((this.mMotionRand != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mMotionRand, "mMotionRand");
                }
                // A null name is written as an empty element and reads back as an empty string.
                context.XmlWriter.WriteElementString("mName", ((this.mName == null) ? "" : this.mName));
                if((this.mNumber != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mNumber, "mNumber");
                }
                if((this.mNumberTimeOfDay != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mNumberTimeOfDay, "mNumberTimeOfDay");
                }
                if((this.mRadiusX != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mRadiusX, "mRadiusX");
                }
                if((this.mRadiusY != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mRadiusY, "mRadiusY");
                }
                if((this.mRadiusZ != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mRadiusZ, "mRadiusZ");
                }
                // Written as the enum member name, which Enum.Parse reads back.
                context.XmlWriter.WriteElementString("mShape", this.mShape.ToString());
                if((this.mSize != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mSize, "mSize");
                }
                if((this.mSizeY != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mSizeY, "mSizeY");
                }
                if((this.mSpin != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mSpin, "mSpin");
                }
                // Both times use the current culture's ToString, matching the Single.Parse and
                // Double.Parse calls on read.
                context.XmlWriter.WriteElementString("mStartTime", this.mStartTime.ToString());
                context.XmlWriter.WriteElementString("mStopTime", this.mStopTime.ToString());
                if((this.mTintColor != null))
                {
                    // The getter creates an HPColor if the field is null, so the tint color is
                    // always written.
                    HPSerializable.SerializeObjectToXml(context, mTintColor, "mTintColor");
                }
                if((this.mTintStrength != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mTintStrength, "mTintStrength");
                }
                if((this.mVelocity != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mVelocity, "mVelocity");
                }
                if((this.mVisibility != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mVisibility, "mVisibility");
                }
                if((this.mWeight != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mWeight, "mWeight");
                }
                if((this.mWind != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mWind, "mWind");
                }
                if((this.mZoom != null))
                {
                    HPSerializable.SerializeObjectToXml(context, mZoom, "mZoom");
                }
                // Closes the element opened at the top. Every path through the method reaches
                // here, so the XML stays balanced.
                context.XmlWriter.WriteEndElement();
                return result;
            }
            /// <summary>
            /// After a load (save is false), this upgrades data stored under older class versions.
            /// It then calls the base class for both save and load.
            /// </summary>
            protected override bool PostSerialize(HPSerializationContext context, bool save)
            {
                if((save == false))
                {
                    {
                        // Version 0 upgrade. The effect-wide velocity becomes the initial speed.
                        // Each emitter gets the effect-wide radii and shape, plus an initial
                        // speed, a speed variation and energy curves derived from its old velocity
                        // data.
                        if((this.LoadedClassVersion < 1))
                        {
                            // Reference assignment: mInitialSpeed and mVelocity name the same
                            // object until the version-1 step below clears mVelocity, and the
                            // object stays reachable through mInitialSpeed afterwards.
                            this.mInitialSpeed = this.mVelocity;
                            foreach(HPParticleEmitterData emitterData in this.mEmitterData)
                            {
                                // Every emitter receives the same three radius objects. The
                                // version-1 step below gives each emitter new instances of its
                                // own.
                                emitterData.mEmissionRadiusX = this.mRadiusX;
                                emitterData.mEmissionRadiusY = this.mRadiusY;
                                emitterData.mEmissionRadiusZ = this.mRadiusZ;
                                // A new single-point (0,0) list is made for each emitter. It is
                                // used for the energy variation and, when the velocity curve has
                                // fewer than two points, for energy over life too, so both then
                                // refer to the same list.
                                List<System.Drawing.PointF> zeroPointList = new List<System.Drawing.PointF>(1);
                                zeroPointList.Add(new System.Drawing.PointF(0, 0));
                                emitterData.mInitialSpeed = emitterData.mVelocity;
                                emitterData.mInitialSpeedVariation = emitterData.mVelocityVariation;
                                emitterData.mEnergyVariation.Points = zeroPointList;
                                // Converts the velocity curve into a slope curve. Each point
                                // except the last becomes (its X, rise over run to the next
                                // point), and the last becomes (its X, 0). Points (0,1), (0.5,2),
                                // (1,2) give (0,2), (0.5,0), (1,0).
                                if((emitterData.mVelocityOverLife.Points.Count > 1))
                                {
                                    List<System.Drawing.PointF> convertedPointList = new List<System.Drawing.PointF>();
                                    for(int i = 0; (i 
                                                < (emitterData.mVelocityOverLife.Points.Count - 1)); i++)
                                    {
                                        float delta = ((emitterData.mVelocityOverLife.Points[(i + 1)].Y - emitterData.mVelocityOverLife.Points[i].Y) 
                                                    / (emitterData.mVelocityOverLife.Points[(i + 1)].X - emitterData.mVelocityOverLife.Points[i].X));
                                        convertedPointList.Add(new System.Drawing.PointF(emitterData.mVelocityOverLife.Points[i].X, delta));
                                    }
                                    // Closes the curve at the last X with a slope of 0, so the
                                    // converted list has as many points as the original.
                                    convertedPointList.Add(new System.Drawing.PointF(emitterData.mVelocityOverLife.Points[(emitterData.mVelocityOverLife.Points.Count - 1)].X, 0));
                                    emitterData.mEnergyOverLife.Points = convertedPointList;
                                }
                                else
                                {
                                    // With zero or one velocity point there is no slope to take,
                                    // so energy over life becomes the single (0,0) point.
                                    emitterData.mEnergyOverLife.Points = zeroPointList;
                                }
                                // Each emitter takes the effect-wide shape, since version-0 data
                                // kept the shape on the effect.
                                emitterData.mShape = this.mShape;
                            }
                        }
                        // Version 0 and 1 upgrade: drop the velocity and effect-wide radius
                        // members now that their data lives in mInitialSpeed and the emitters. For
                        // a version-0 load this runs after the step above, which reads these
                        // fields, so the two blocks must stay in this order.
                        if((this.LoadedClassVersion < 2))
                        {
                            // Setting a field to null only detaches it. The next read through the
                            // getter hands out a fresh default, and Serialize or SerializeToXml
                            // will save that default.
                            this.mVelocity = null;
                            this.mRadiusX = null;
                            this.mRadiusY = null;
                            this.mRadiusZ = null;
                            foreach(HPParticleEmitterData emitterData in this.mEmitterData)
                            {
                                // The emitter's old velocity members are cleared after the
                                // version-0 step has derived its speed and energy curves from
                                // them.
                                emitterData.mVelocity = null;
                                emitterData.mVelocityVariation = null;
                                emitterData.mVelocityOverLife = null;
                                // Each emitter gets a new HPParticleValue built from its current
                                // radius object, so emitters that were handed the shared objects
                                // above end with distinct instances.
                                emitterData.mEmissionRadiusX = new HPParticleValue(emitterData.mEmissionRadiusX);
                                emitterData.mEmissionRadiusY = new HPParticleValue(emitterData.mEmissionRadiusY);
                                emitterData.mEmissionRadiusZ = new HPParticleValue(emitterData.mEmissionRadiusZ);
                            }
                        }
                    }
                }
                // Runs last, so the base class sees the members after any upgrade.
                return base.PostSerialize(context, save);
            }
        }
}
