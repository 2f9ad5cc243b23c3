/*
 * Holds the score and resource tuning values, a nested MountainClimber object and a choice of
 * score formula, and moves them between objects, a binary HPStream and XML. Serialize reads or
 * writes one chunk: a header word with version 4 in its top 8 bits and the chunk length in its low
 * 24, the class ID, twelve fields in alphabetical order, and then the base data. When saving, it
 * patches the length in at the end. SerializeMember moves a single field by name and forwards
 * dotted MountainClimber paths to that object. The XML methods write the base under "base" and
 * each field as its own element, then read them back by element name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace DRARORO
{
	public class ScoreSystemSettings : HPSerializable
	{
		/// <summary>
		/// These defaults hold for new objects and for any field that a failed load never reaches.
		/// _mLooseCoreValueConstant starts at 0f, and _mScoreSettingsOverride starts at the enum's
		/// zero value.
		/// </summary>
		private float _mBoostValueConstant = 1f;
		private uint _mBossBonusResourceAmount = 500u;
		private bool _mEnableBonusResources = true;
		private float _mHousingCoreValueConstant = 1f;
		private float _mInterestRate = 1f;
		private float _mLooseCoreValueConstant;
		/// <summary>
		/// Created on demand by Serialize and by the mMountainClimber getter, so it does not have
		/// to be set before saving.
		/// </summary>
		private MountainClimber _mMountainClimber;
		private uint _mResourceGrowthOffset = 10u;
		private float _mResourceGrowthSlope = 1f;
		private ScoreSettingsOverride _mScoreSettingsOverride;
		private float _mTickUpdateSpeed = 1f;
		private uint _mWaveStep = 4u;
		
		#region Constructors
		public ScoreSystemSettings()
		{
		}
		#endregion
		
		#region Serialization Methods

		/// <summary>
		/// One path serves both directions: each HPSerializable.Serialize call either writes a
		/// field or overwrites it from the stream, and no further calls are made once one fails.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool Success = true;

			// Backup offset for updating the class size as well as for sanity checks. Then serialize in our hopefully
			// unique class ID and our class size.
			long lClassOffset = stream.GetOffset();
			int iClassID = ScoreSystemSettings.StaticClassHashCode;
			// The version sits in the top 8 bits, so the word is 0x04000000 before the length is
			// known.
			UInt32 lClassSize = ScoreSystemSettings.StaticClassVersion << 24;

			if(Success)
			{
				// On save this writes a placeholder that is rewritten once the chunk's real length
				// has been measured.
				Success = HPSerializable.Serialize(context, stream, save, ref lClassSize);
			}

			UInt32 lClassVersion = lClassSize >> 24;
			// For a stored word 0x04000078, this gives version 4 and a length of 0x78, which is
			// 120 bytes from lClassOffset with the header included.
			UInt32 lSkipOffset = lClassSize & 0x00FFFFFF;

			if(Success)
			{
				Success = HPSerializable.Serialize(context, stream, save, ref iClassID);
			}

			if(!save)
			{
				// Any stored version other than 4, or a different class ID, fails the load. The
				// fields are then not read, and the length check at the end moves the stream past
				// the whole chunk.
				if(lClassVersion != ScoreSystemSettings.StaticClassVersion || iClassID != ScoreSystemSettings.StaticClassHashCode)
					Success = false;
			}

			// Instantiate member objects if they don't exist.
			if( this._mMountainClimber == null ) this._mMountainClimber = new DRARORO.MountainClimber();

			// properties
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mBoostValueConstant );
			// The twelve fields follow alphabetical order. Reordering, adding or removing one
			// shifts every later value in the stream, so data laid out the old way would no longer
			// line up.
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mBossBonusResourceAmount );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mEnableBonusResources );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mHousingCoreValueConstant );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mInterestRate );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mLooseCoreValueConstant );
			// The nested object is passed by ref like the scalars; the null check above guarantees
			// an object exists before saving.
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mMountainClimber );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mResourceGrowthOffset );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mResourceGrowthSlope );
			// The enum goes through the same generic call as the numeric fields.
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mScoreSettingsOverride );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mTickUpdateSpeed );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mWaveStep );

			// Fallback to parent class
			if(Success)
			{
				// The parent's data is written after all twelve fields, inside this chunk, so the
				// measured length covers it.
				Success = base.Serialize(context, stream, save);
			}

			// Make sure we skipped all the data that we need to for forwards/backwards compatibility
			Int64 lCurrentStreamOffset = stream.GetOffset();
			// This counts every byte this call wrote or read, from the start of the header.
			Int64 lCurrentClassSize = lCurrentStreamOffset - lClassOffset;

			// If we're saving, then we need to update the size of this chunk
			// It MUST be forced into 4 bytes so that we can easily come back here to write it!
			if(save)
			{
				// Example: 120 bytes at version 4 give (4 << 24) | 120 = 0x04000078 = 67108984.
				// The version comes from ClassVersion, and only 24 bits hold the length.
				lClassSize = (this.ClassVersion << 24) | (UInt32)lCurrentClassSize;
				// Overwrites the placeholder header in place, then returns to the chunk end so the
				// next object follows this one.
				stream.SeekAbsolute(lClassOffset);
				HPSerializable.Serialize(context, stream, save, ref lClassSize);
				stream.SeekAbsolute(lCurrentStreamOffset);
			}

			// If we're loading, skip to where the next class should exist.
			if(!save && (lSkipOffset != lCurrentClassSize))
			{
				// Moves to the chunk end given by the stored length, so even a rejected version
				// leaves the stream at the next object. The call still reports failure.
				stream.SeekAbsolute(lClassOffset + lSkipOffset);
				Success = false;
			}

			return Success;
		}
		#endregion
		
		#region HPSerializable interface

		/// <summary>
		/// The ID literal exceeds int.MaxValue, and unchecked keeps its bits as a negative int. The
		/// static values must match the instance overrides, because a load checks the static ones
		/// while a save writes ClassVersion.
		/// </summary>
		[Browsable(false)]
		static public int StaticClassHashCode { get { return unchecked((int)2607100681); } }
		[Browsable(false)]
		static public uint StaticClassVersion { get { return 4; } }
		/// <summary>
		/// The extension and display name are exposed statically for use without an instance, and
		/// through the overrides below.
		/// </summary>
		[Browsable(false)]
		static public string StaticFileExtension { get { return "scoresettings"; } }
		[Browsable(false)]
		static public string StaticDisplayName { get { return "Score System Settings"; } }

		[Browsable(false)]
		public override int ClassHashCode { get { return unchecked((int)2607100681); } }
		[Browsable(false)]
		public override uint ClassVersion { get { return 4; } }
		[Browsable(false)]
		public override string FileExtension { get { return "scoresettings"; } }
		[Browsable(false)]
		public override string DisplayName { get { return "Score System Settings"; } }
		#endregion
		
		/// <summary>
		/// Moves one field chosen by name; for example, "mWaveStep" reads or writes just that uint.
		/// An exact "mMountainClimber" moves the whole object, while "mMountainClimber.X" passes
		/// "X" to that object's own SerializeMember, going through the getter so the object exists.
		/// Any other name falls to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if(memberName == "mBoostValueConstant")
				return HPSerializable.Serialize(context, stream, save, ref this._mBoostValueConstant);
			if(memberName == "mBossBonusResourceAmount")
				return HPSerializable.Serialize(context, stream, save, ref this._mBossBonusResourceAmount);
			if(memberName == "mEnableBonusResources")
				return HPSerializable.Serialize(context, stream, save, ref this._mEnableBonusResources);
			if(memberName == "mHousingCoreValueConstant")
				return HPSerializable.Serialize(context, stream, save, ref this._mHousingCoreValueConstant);
			if(memberName == "mInterestRate")
				return HPSerializable.Serialize(context, stream, save, ref this._mInterestRate);
			if(memberName == "mLooseCoreValueConstant")
				return HPSerializable.Serialize(context, stream, save, ref this._mLooseCoreValueConstant);
			if(memberName == "mMountainClimber")
				return HPSerializable.Serialize(context, stream, save, ref this._mMountainClimber);
			if(memberName.StartsWith("mMountainClimber."))
				return this.mMountainClimber.SerializeMember(context, memberName.Substring("mMountainClimber.".Length), stream, save);
			if(memberName == "mResourceGrowthOffset")
				return HPSerializable.Serialize(context, stream, save, ref this._mResourceGrowthOffset);
			if(memberName == "mResourceGrowthSlope")
				return HPSerializable.Serialize(context, stream, save, ref this._mResourceGrowthSlope);
			if(memberName == "mScoreSettingsOverride")
				return HPSerializable.Serialize(context, stream, save, ref this._mScoreSettingsOverride);
			if(memberName == "mTickUpdateSpeed")
				return HPSerializable.Serialize(context, stream, save, ref this._mTickUpdateSpeed);
			if(memberName == "mWaveStep")
				return HPSerializable.Serialize(context, stream, save, ref this._mWaveStep);

			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// Writes the element nodeName, an Xref attribute when RefCount exceeds 1, the parent's
		/// data as a "base" child, and then one child per field. Only the base call affects the
		/// returned result.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool Success = true;

			// Write out the node for this class.
			context.XmlWriter.WriteStartElement(nodeName);

			// Write Xref information...
			if(RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			// Base class Xml
			Success = Success && base.SerializeToXml(context, "base");

			// Member Xml
			context.XmlWriter.WriteElementString("mBoostValueConstant", this.mBoostValueConstant.ToString());
			context.XmlWriter.WriteElementString("mBossBonusResourceAmount", this.mBossBonusResourceAmount.ToString());
			// bool.ToString writes "True" or "False", and bool.Parse below accepts both.
			context.XmlWriter.WriteElementString("mEnableBonusResources", this.mEnableBonusResources.ToString());
			context.XmlWriter.WriteElementString("mHousingCoreValueConstant", this.mHousingCoreValueConstant.ToString());
			context.XmlWriter.WriteElementString("mInterestRate", this.mInterestRate.ToString());
			context.XmlWriter.WriteElementString("mLooseCoreValueConstant", this.mLooseCoreValueConstant.ToString());
			// This branch is always taken, since the getter creates the object. The object is
			// written as a nested element rather than as text.
			if(this.mMountainClimber != null) HPSerializable.SerializeObjectToXml(context, this.mMountainClimber, "mMountainClimber");
			context.XmlWriter.WriteElementString("mResourceGrowthOffset", this.mResourceGrowthOffset.ToString());
			context.XmlWriter.WriteElementString("mResourceGrowthSlope", this.mResourceGrowthSlope.ToString());
			// Writes the enum member name, which Enum.Parse reads back in SerializeMemberFromXml.
			context.XmlWriter.WriteElementString("mScoreSettingsOverride", this.mScoreSettingsOverride.ToString());
			context.XmlWriter.WriteElementString("mTickUpdateSpeed", this.mTickUpdateSpeed.ToString());
			context.XmlWriter.WriteElementString("mWaveStep", this.mWaveStep.ToString());

			// Write close Node, which popds out of this class.
			context.XmlWriter.WriteEndElement();

			return Success;
		}

		/// <summary>
		/// Called once per child node of this object's element. Each field case parses the node's
		/// text and returns true at once. Only the "base" case uses Success, which turns false if
		/// any child fails, though the remaining children are still read. Unrecognized names go to
		/// the parent.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			bool Success;

			switch(node.Name)
			{
				case "base":
					Success = true;
					foreach(System.Xml.XmlNode child in node.ChildNodes)
					{
						Success &= base.SerializeMemberFromXml(context, child);
					}
					break;
				case "mBoostValueConstant": { this.mBoostValueConstant = float.Parse(node.InnerXml); return true; } // scalar
				// uint.Parse throws on negative or non-numeric text instead of returning false,
				// and the same applies to the other Parse calls here.
				case "mBossBonusResourceAmount": { this.mBossBonusResourceAmount = uint.Parse(node.InnerXml); return true; } // scalar
				case "mEnableBonusResources": { this.mEnableBonusResources = bool.Parse(node.InnerXml); return true; } // scalar
				case "mHousingCoreValueConstant": { this.mHousingCoreValueConstant = float.Parse(node.InnerXml); return true; } // scalar
				case "mInterestRate": { this.mInterestRate = float.Parse(node.InnerXml); return true; } // scalar
				case "mLooseCoreValueConstant": { this.mLooseCoreValueConstant = float.Parse(node.InnerXml); return true; } // scalar
				// Replaces the nested object with what SerializeObjectFromXml returns for this
				// node, given the type name "MountainClimber".
				case "mMountainClimber": { this.mMountainClimber = (DRARORO.MountainClimber)HPSerializable.SerializeObjectFromXml(context, node, "MountainClimber"); return true; } // class!
				case "mResourceGrowthOffset": { this.mResourceGrowthOffset = uint.Parse(node.InnerXml); return true; } // scalar
				case "mResourceGrowthSlope": { this.mResourceGrowthSlope = float.Parse(node.InnerXml); return true; } // scalar
				// Expects a member name such as ToString wrote; Enum.Parse also accepts a numeric
				// string.
				case "mScoreSettingsOverride": { this.mScoreSettingsOverride = (DRARORO.ScoreSettingsOverride)Enum.Parse(typeof(DRARORO.ScoreSettingsOverride), node.InnerXml); return true; } // enum!
				case "mTickUpdateSpeed": { this.mTickUpdateSpeed = float.Parse(node.InnerXml); return true; } // scalar
				case "mWaveStep": { this.mWaveStep = uint.Parse(node.InnerXml); return true; } // scalar
				default: { return base.SerializeMemberFromXml(context, node); }
			}
			return Success;
		}

		// Property-like methods
		#region -> mBoostValueConstant
		
		[DisplayName("Boost Value Constant")]
		[Description("Boost damage score multiplier.")]
		[PropertySortOrder(9)]
		public float mBoostValueConstant
		{
			get { return this._mBoostValueConstant; }
			set { this._mBoostValueConstant = value; }
		}
		#endregion
		#region -> mBossBonusResourceAmount
		
		[DisplayName("Boss Bonus Resource Amount")]
		[Description("Amount of bonus resources a boss should give upon death.")]
		[PropertySortOrder(1)]
		public uint mBossBonusResourceAmount
		{
			get { return this._mBossBonusResourceAmount; }
			set { this._mBossBonusResourceAmount = value; }
		}
		#endregion
		#region -> mEnableBonusResources
		
		[DisplayName("Enable Bonus Resource Awards")]
		[Description("If true, then bonus resources defined in the script will be awarded.")]
		[PropertySortOrder(5)]
		public bool mEnableBonusResources
		{
			get { return this._mEnableBonusResources; }
			set { this._mEnableBonusResources = value; }
		}
		#endregion
		#region -> mHousingCoreValueConstant
		
		[DisplayName("Housing Core Value Constant")]
		[Description("Score multiplier on the number of cores in the house.")]
		[PropertySortOrder(7)]
		public float mHousingCoreValueConstant
		{
			get { return this._mHousingCoreValueConstant; }
			set { this._mHousingCoreValueConstant = value; }
		}
		#endregion
		#region -> mInterestRate
		
		[DisplayName("Interest Rate")]
		[Description("The interest to apply on the total resources per tick.")]
		[PropertySortOrder(6)]
		public float mInterestRate
		{
			get { return this._mInterestRate; }
			set { this._mInterestRate = value; }
		}
		#endregion
		#region -> mLooseCoreValueConstant
		
		[DisplayName("Loose Core Value Constant")]
		[Description("Score multiplier on the number of cores that are loose in the level.")]
		[PropertySortOrder(8)]
		public float mLooseCoreValueConstant
		{
			get { return this._mLooseCoreValueConstant; }
			set { this._mLooseCoreValueConstant = value; }
		}
		#endregion
		#region -> mMountainClimber
		
		[DisplayName("Alternate score formula: Mountain Climber")]
		[Description("Alternate scoring formula based on mob death.")]
		[PropertySortOrder(11)]
		public DRARORO.MountainClimber mMountainClimber
		{
			get 
			{
				// Recreates the object when it has been set to null, so SerializeMember and the
				// XML writer always get an instance.
				if(this._mMountainClimber == null)
				{
					this._mMountainClimber = new DRARORO.MountainClimber();
				}
				return this._mMountainClimber; 
			}
			set { this._mMountainClimber = value; }
		}
		#endregion
		#region -> mResourceGrowthOffset
		
		[DisplayName("Resource Growth Offset")]
		[Description("Resource offset to be added per tick.")]
		[PropertySortOrder(2)]
		public uint mResourceGrowthOffset
		{
			get { return this._mResourceGrowthOffset; }
			set { this._mResourceGrowthOffset = value; }
		}
		#endregion
		#region -> mResourceGrowthSlope
		
		[DisplayName("Resource Growth Slope")]
		[Description("Multiplier on the rate at which the resource increases.")]
		[PropertySortOrder(3)]
		public float mResourceGrowthSlope
		{
			get { return this._mResourceGrowthSlope; }
			set { this._mResourceGrowthSlope = value; }
		}
		#endregion
		#region -> mScoreSettingsOverride
		
		[DisplayName("Score Settings Override")]
		[Description("Which score settings/ formula to use.")]
		[PropertySortOrder(10)]
		public DRARORO.ScoreSettingsOverride mScoreSettingsOverride
		{
			get { return this._mScoreSettingsOverride; }
			set { this._mScoreSettingsOverride = value; }
		}
		#endregion
		#region -> mTickUpdateSpeed
		
		/// <summary>
		/// This field has the lowest PropertySortOrder value, 0. The other fields take 1 to 11,
		/// with mMountainClimber at 11.
		/// </summary>
		[DisplayName("Tick Update Speed")]
		[Description("How often the score and resources should be updated (in seconds).")]
		[PropertySortOrder(0)]
		public float mTickUpdateSpeed
		{
			get { return this._mTickUpdateSpeed; }
			set { this._mTickUpdateSpeed = value; }
		}
		#endregion
		#region -> mWaveStep
		
		/// <summary>
		/// Stored and parsed as a uint with a default of 4, so negative values cannot be loaded
		/// from XML.
		/// </summary>
		[DisplayName("Wave Step")]
		[Description("Number of waves to maintain a constant resource gain.")]
		[PropertySortOrder(4)]
		public uint mWaveStep
		{
			get { return this._mWaveStep; }
			set { this._mWaveStep = value; }
		}
		#endregion
	}
}
