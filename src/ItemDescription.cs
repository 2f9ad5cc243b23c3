/*
 * Describes an item asset for the editor: its fields are edited in a property grid, written to and
 * read from a binary stream and XML, and used on each save to build icon images.
 * CustomSerializeBegin runs icon generation only when saving. CreateAndSaveIcon resolves the
 * template and output folders from the asset's path. It then calls CompositeImages for each
 * strength-level entry and finally for the item itself. CompositeImages loads the tower-type
 * template and blends feature and digit overlays onto it through GetOverlay and Composite, and
 * each result is saved as a TGA, whose relative path goes into mIconPath, and as 96 and 200 pixel
 * PNGs.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using FreeImageAPI;

namespace DRARORO
{
	/// <summary>
	/// Derives from HPSerializable and overrides its serialization hooks and identity properties,
	/// so the base class drives when each of the methods below runs.
	/// </summary>
	public class ItemDescription: HPSerializable
	{
		/// <summary>
		/// Builds an overlay file name from a folder, a prefix and a digit string, then loads that
		/// file. It returns FIBITMAP.Zero when the digit string is null or empty, or when it is "0"
		/// for a feature overlay. A feature overlay gets a "0" before the digit, so prefix "p" with
		/// "3" loads p03.tga. A number overlay gets no extra "0", so "num" with "7" loads num7.tga
		/// and "num" with "0" still loads num0.tga. The caller owns any bitmap returned and unloads
		/// it.
		/// </summary>
		private FIBITMAP GetOverlay( string iconFolder, string nameBase, string featureNumber, bool isNumberOverlay )
		{
			// if the base number is null, or 0, ignore it
			if( featureNumber != null && featureNumber.Length > 0 )
			{
				// if we're not zero OR we're a number overlay, try to load up the proper tga. if it's zero and NOT a number
				// overlay, ignore it
				if( featureNumber != "0" || isNumberOverlay )
				{
					// create the file name for the overlay, ie tp3.tga, p1.tga, c5.tga for example
					// use the prefix 0 for feature overlays
					string overlayFileName = Path.Combine( iconFolder, nameBase + ( isNumberOverlay ? "" : "0" ) + featureNumber + ".tga" );
					return FreeImage.LoadEx( overlayFileName );
				}
			}
			// Every skipped case ends here; callers compare against FIBITMAP.Zero or test IsNull
			// before blending or unloading.
			return FIBITMAP.Zero;
		}

		// old school blit, just apply overlay to dst using its alpha values for each pixel.
		private void Composite( FIBITMAP dst, FIBITMAP overlay )
		{
			// get both image dimensions for iterating through pixels.  we assume they are the same
			int dstWidth  = (int) FreeImage.GetWidth( dst  );
			int dstHeight = (int) FreeImage.GetHeight( dst );

			// iterate through the pixels
			for( uint dstY = 0; dstY < dstHeight; ++dstY )
			{
				for( uint dstX = 0; dstX < dstWidth; ++dstX )
				{
					RGBQUAD dstPixel;
					RGBQUAD overlayPixel;

					// get the pixels at this position
					FreeImage.GetPixelColor( dst    , dstX, dstY, out dstPixel     );
					// The overlay is read at dst's own coordinates and has no bounds of its own in
					// these loops, so it needs to be at least as large as dst in both directions.
					FreeImage.GetPixelColor( overlay, dstX, dstY, out overlayPixel );

					// get the bytes
					uint overlayPixelUintValue = overlayPixel.uintValue;
					// Only the overlay's top byte is used as alpha; dst's alpha plays no part.
					// Each channel mixes dst and overlay, weighted by 255 minus alpha and by
					// alpha, and the shift divides the sum by 256. Example: alpha 128, dst blue
					// 100 and overlay blue 200 give (127*100 + 128*200) >> 8 = 38300 >> 8 = 149.
					uint alpha     = ( 0xFF000000 &  overlayPixelUintValue ) >> 24;
					uint inverseA  = ( 0xFF       - alpha );
					uint blueByte  = ( inverseA * dstPixel.rgbBlue + alpha * overlayPixel.rgbBlue ) >> 8;
					uint greenByte = ( inverseA * dstPixel.rgbGreen + alpha * overlayPixel.rgbGreen ) >> 8;
					uint redByte   = ( inverseA * dstPixel.rgbRed + alpha * overlayPixel.rgbRed ) >> 8;

					// construct a new pixel
					uint newPixelValue = 0xFF000000 | ( redByte << 16 ) | ( greenByte << 8 ) | blueByte;
					// The packed value is laid out as alpha, red, green, blue from the high byte
					// down, matching RGBQUAD's uint layout. Each written pixel is fully opaque,
					// whatever alpha either input had.
					RGBQUAD newPixel = (RGBQUAD) newPixelValue;
					FreeImage.SetPixelColor( dst, dstX, dstY, ref newPixel );
				}
			}
		}

		// loads the tower's base image and composites the feature and strength level overlays onto it
		private FIBITMAP CompositeImages( string iconInputFolderFull, uint strengthLevel )
		{
			// start with our base images always
			string towerTypeFileName = Path.Combine( iconInputFolderFull, mTowerTypeName + ".tga" );
			// The template file is named after mTowerTypeName plus ".tga". A failed load is only
			// logged: the method goes on with the null bitmap and returns it, and
			// CreateAndSaveIcon then skips saving because of its IsNull check.
			FIBITMAP baseImage = FreeImage.LoadEx( towerTypeFileName );
			if( baseImage.IsNull )
			{
				DRARORO.Output.Add( HPSerializable.Output, DRARORO.Output.MessageType.Error, "Could not load the icon template " + towerTypeFileName + ".  No icon generated." );
			}

			// Holds one entry per feature slot, FIBITMAP.Zero placeholders included, so the blend
			// loop and the unload loop below can walk the same list by index.
			List<FIBITMAP> overlays = new List<FIBITMAP>();

			// first, gather all overlays.  the names of the files are hard coded in this function as p01.tga, t02.tga, ..., b04.tga, etc

			// add all overlays, this produces a null overlay for feature 0
			overlays.Add( GetOverlay( iconInputFolderFull, "p", mProjectileTypeFeature.Length > 0 ? mProjectileTypeFeature.Substring( 0, 1 ) : null, false ) );
			overlays.Add( GetOverlay( iconInputFolderFull, "t", mTargetPriorityFeature.Length > 0 ? mTargetPriorityFeature.Substring( 0, 1 ) : null, false ) );
			overlays.Add( GetOverlay( iconInputFolderFull, "c", mCoreAffectingFeature.Length > 0 ? mCoreAffectingFeature.Substring( 0, 1 ) : null, false ) );
			overlays.Add( GetOverlay( iconInputFolderFull, "v", mVersusBonusFeature.Length > 0 ? mVersusBonusFeature.Substring( 0, 1 ) : null, false ) );
			overlays.Add( GetOverlay( iconInputFolderFull, "b", mBuffBonusFeature.Length > 0 ? mBuffBonusFeature.Substring( 0, 1 ) : null, false ) );

			// composite all of the overlays which aren't null
			for( int i = 0; i < overlays.Count; ++i )
			{
				// Overlays are blended in list order, which is projectile, target priority, core
				// affecting, versus, then buff. Where their alpha overlaps, a later overlay paints
				// over an earlier one.
				if( overlays[i] != FIBITMAP.Zero )
				{
					Composite( baseImage, overlays[i] );
				}
			}

			// be done with the overlays
			for( int i = 0; i < overlays.Count; ++i )
			{
				// Unloading waits until every overlay has been blended, and each non-null overlay
				// is unloaded once here.
				if( overlays[i] != FIBITMAP.Zero )
				{
					FreeImage.Unload( overlays[i] );
				}
			}

			// now, do we need to add numbers?  a strength level of less than 10 is a single number
			// a value over 10 means our first number is the 10s digit
			uint firstDigit  = strengthLevel / 10;
			// firstDigit is the tens digit, and digitOnes holds the overlay named with it plus a
			// trailing 0. Because number overlays are never skipped for zero, both files are
			// always attempted. Level 12 loads num10.tga and num2.tga. Level 5 loads num00.tga and
			// num5.tga. Level 10 loads num10.tga and num0.tga. Level 123 loads num120.tga and
			// num3.tga.
			FIBITMAP digitOnes = GetOverlay( iconInputFolderFull, "num", firstDigit + "0", true );
			// The subtraction gives strengthLevel modulo 10, so digitTens holds the ones-digit
			// overlay, for example 2 for level 12.
			uint remainder = strengthLevel - firstDigit * 10;
			FIBITMAP digitTens = GetOverlay( iconInputFolderFull, "num", remainder.ToString(), true );

			// composite them in (which could be no-op)
			if( !digitOnes.IsNull )
			{
				// The tens overlay is drawn first and the ones overlay after it, so where they
				// overlap the ones digit is on top. A missing digit file is simply skipped.
				Composite( baseImage, digitOnes );
			}
			if( !digitTens.IsNull )
			{
				Composite( baseImage, digitTens );
			}

			// be done with the digit overlays
			FreeImage.Unload( digitOnes );
			FreeImage.Unload( digitTens );

			// Ownership of the composited bitmap passes to the caller, which unloads it once it
			// has been saved and rescaled.
			return baseImage;
		}

		/// <summary>
		/// Generates and saves icons for every strength-level entry and then for the item itself,
		/// each set named item&lt;id&gt;. It returns false and writes nothing when the tower type
		/// is unusable, when the asset is not under an Assets folder, or when the template folder
		/// is absent. Otherwise it returns true, even if individual saves fail, since those only
		/// log warnings.
		/// </summary>
		private bool CreateAndSaveIcon(HPSerializationContext context)
		{
			// A null or empty name, "all", or any name starting with "all_except" is rejected
			// here, before any folder work, with a warning and no icons.
			if (mTowerTypeName == null || mTowerTypeName == "" || mTowerTypeName == "all" || mTowerTypeName.StartsWith("all_except") || mTowerTypeName.Length < 1)
			{
				DRARORO.Output.Add(HPSerializable.Output, DRARORO.Output.MessageType.Warning, "No tower type name specified for this tower item " + context.FileName + ".  No icons generated.");
				return false;
			}

			string assetFolderFull = Path.GetDirectoryName( context.FileName ); // full path to the folder currently holding this item

			// we need to be under an Assets sub-folder
			int assetsPosition = assetFolderFull.IndexOf( "Assets", System.StringComparison.InvariantCultureIgnoreCase );
			if( assetsPosition < 0 )
			{
				DRARORO.Output.Add(HPSerializable.Output, DRARORO.Output.MessageType.Error, "The item " + context.FileName + " is not under an Assets folder.  No icons generated.");
				return false;
			}
			string contentFolderFull = Path.Combine( assetFolderFull.Substring( 0, assetsPosition ), "Content" );
			string rootFolder = assetFolderFull.Substring( 0, assetsPosition + "Assets".Length );

			// The separators are built into the string as backslashes, so templates are read from
			// Content\Steam\ItemIcons\IconTemplates written in Windows form.
			string iconInputFolderFull = Path.Combine(contentFolderFull, "Steam\\ItemIcons\\IconTemplates" );

			if( !Directory.Exists( iconInputFolderFull ) )
			{
				DRARORO.Output.Add(HPSerializable.Output, DRARORO.Output.MessageType.Error, "Could not find the icon input folder " + iconInputFolderFull + ".  No icons generated.");
				return false;
			}

			// create (if it doesn't exist) the relative (important) icons folder for inclusion in the ridgepieces.epk
			string iconOutputFolderRelative = Path.Combine( rootFolder, @"UI\Game\Images\ItemIcons" );
			// Both output folders are created before the loop, so every save inside it has an
			// existing destination. Here that is C:\Game\Assets\UI\Game\Images\ItemIcons in the
			// example above.
			FileHelpers.CreateDirectory( iconOutputFolderRelative, false );

			// where the other icon files are saved, no need to have these in the epk
			string iconOutputFolderFull = Path.Combine( contentFolderFull, "Steam\\ItemIcons" );
			// The PNG folder is the parent of the template folder, so generated PNGs and their
			// templates sit under the same Content\Steam\ItemIcons tree.
			FileHelpers.CreateDirectory( iconOutputFolderFull, false );

			// The loop runs Count + 1 times. Indices 0 to Count - 1 take strength level and id
			// from each ItemStrengthLevelDescription, and the extra final pass uses this item's
			// own mStrengthLevel and mId. With two entries, icons are built for entry 0, then
			// entry 1, then the item.
			for( int i = 0; i <= mItemStrengthLevelDescriptions.Count; ++i )
			{
				// do the main item last, ugly but works
				uint strengthLevel, id;
				if( i == mItemStrengthLevelDescriptions.Count )
				{
					strengthLevel = mStrengthLevel;
					id = mId;
				}
				else
				{
					strengthLevel = mItemStrengthLevelDescriptions[i].mStrengthLevel;
					id = mItemStrengthLevelDescriptions[i].mId;
				}

				// this is the output for all file names
				string fileBaseName = "item" + id;

				// A new composite is built on every pass, because the save steps below unload the
				// bitmap before the next pass.
				FIBITMAP baseImage = CompositeImages( iconInputFolderFull, strengthLevel );

				// where we want this item to reference our composited icon
				string iconTgaOutputFileFull     = Path.Combine( iconOutputFolderRelative, fileBaseName + ".tga" );
				// Only id varies the file names: id 42 gives item42.tga, item42_200.png and
				// item42_96.png. Two passes with the same id overwrite each other's files.
				string iconPng200OutputFileFull  = Path.Combine( iconOutputFolderFull, fileBaseName + "_200.png" );
				string iconPng96OutputFileFull   = Path.Combine( iconOutputFolderFull, fileBaseName + "_96.png" );

				// only save if the composited image was created
				if( !baseImage.IsNull )
				{
					// save the tga
					if( FreeImage.Save( FREE_IMAGE_FORMAT.FIF_TARGA, baseImage, iconTgaOutputFileFull, FREE_IMAGE_SAVE_FLAGS.DEFAULT ) )
					{
						// The stored path is relative to the Assets root. It is overwritten on
						// every successful TGA save, so after the loop it names the last TGA
						// saved, which is the item's own when that save succeeds.
						mIconPath = Path.Combine( "UI\\Game\\Images\\ItemIcons", fileBaseName + ".tga" );
					}
					else
					{
						DRARORO.Output.Add( HPSerializable.Output, DRARORO.Output.MessageType.Warning, "Failed to save file " + iconTgaOutputFileFull + ".  Make sure it is checked out from Perforce." );
					}

					//  now rescale to 96x96 and 200x200 png files.  These get saved to a different folder (Content) and don't need to be in the rdgpcs.epk.

					// create a 96x96 version
					FIBITMAP resizedBaseImage96 = FreeImage.Rescale( baseImage, 96, 96, FREE_IMAGE_FILTER.FILTER_BICUBIC );
					FIBITMAP resizedBaseImage200 = FreeImage.Rescale( baseImage, 200, 200, FREE_IMAGE_FILTER.FILTER_BICUBIC );
					
					// be done with the original composited icon
					FreeImage.Unload( baseImage );

					// A failed PNG save only logs a warning and the loop moves on. Both resized
					// bitmaps are still unloaded below whether their saves worked or not.
					if( !FreeImage.Save( FREE_IMAGE_FORMAT.FIF_PNG, resizedBaseImage96, iconPng96OutputFileFull, FREE_IMAGE_SAVE_FLAGS.DEFAULT ) )
					{
						DRARORO.Output.Add( HPSerializable.Output, DRARORO.Output.MessageType.Warning, "Failed to save file " + iconPng96OutputFileFull + ".  Make sure it is checked out from Perforce." );
					}

					if( !FreeImage.Save( FREE_IMAGE_FORMAT.FIF_PNG, resizedBaseImage200, iconPng200OutputFileFull, FREE_IMAGE_SAVE_FLAGS.DEFAULT ) )
					{
						DRARORO.Output.Add( HPSerializable.Output, DRARORO.Output.MessageType.Warning, "Failed to save file " + iconPng200OutputFileFull + ".  Make sure it is checked out from Perforce." );
					}

					FreeImage.Unload( resizedBaseImage200 );
					FreeImage.Unload( resizedBaseImage96 );
				}
			}

			return true;
		}

		/// <summary>
		/// Icon export runs only on save and finishes before CustomSerializeComplete is called.
		/// CreateAndSaveIcon's result is discarded, so a skipped or failed export never changes
		/// what this method returns.
		/// </summary>
		protected override bool CustomSerializeBegin(HPSerializationContext context, bool save)
		{
			// don't need to create an icon during loading, since they are imported on the
			// Content side, and don't need to be reimported on load.
			if (save)
			{
				DRARORO.Output.Add(HPSerializable.Output, DRARORO.Output.MessageType.Information, "Exporting ItemDescription Icon for \"" + context.FileName + "\"");
				CreateAndSaveIcon(context);
			}
			return CustomSerializeComplete(context, save);
		}

		#region Auto Generated Code

		/// <summary>
		/// Reads or writes the binary form with one code path: header, class hash, each member in a
		/// fixed order, the base class, then a size fix-up. Each step runs only while every earlier
		/// one succeeded, so the first failure skips all later steps. The member order is the
		/// stream layout. The five feature strings are not part of this sequence; they move only
		/// through SerializeMember and the XML methods.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool serializeResult = true;
			// The offset is taken before the header, so the stored size counts the header, hash,
			// members and base data together.
			long startOffsetPosition = stream.GetOffset();

			// class hash code and version.
			int tempClassHashCode = StaticClassHashCode;
			// On save this is a placeholder with size 0, and the real size is written back at the
			// end. On load the stored value replaces it. Example: version 7 with 300 bytes packs
			// as 0x0700012C.
			uint combo = StaticClassVersion << 24; // 8-bit (0-255) serialized version, 24-bit (0-16777215) object's serialized size
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref combo);
			}
			uint tempClassVersion = (uint) (combo >> 24); // 8-bit version 
			uint savedSize = (uint) (combo & 0x00FFFFFF); // 24-bit object size
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref tempClassHashCode);
			}

			// A load is refused when the stored version or hash differs from the static values.
			// The member steps are then skipped, because serializeResult is already false.
			if (!save)
			{
				if (tempClassVersion != StaticClassVersion || tempClassHashCode != StaticClassHashCode)
				{
					serializeResult = false;
				}
			}

			// allocate serializable data
			if (_mBoostAuras == null)
			{
				// Lists are created when null, so a load has a list to fill and a save never hands
				// a null list to the serializer.
				_mBoostAuras = new SerializableList<HPAuraReference>();
			}
			if (_mItemStrengthLevelDescriptions == null)
			{
				_mItemStrengthLevelDescriptions = new SerializableList<ItemStrengthLevelDescription>();
			}
			if (_mMobAuras == null)
			{
				_mMobAuras = new SerializableList<HPAuraReference>();
			}
			if (_mPowerCoreAuras == null)
			{
				_mPowerCoreAuras = new SerializableList<HPAuraReference>();
			}
			if (_mTowerAuras == null)
			{
				_mTowerAuras = new SerializableList<HPAuraReference>();
			}
			if (_mWeaponAuras == null)
			{
				_mWeaponAuras = new SerializableList<HPAuraReference>();
			}

			// serialize each member variable
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<DRARORO.TowerTargetType>(context, stream, save, ref _mAddTargetTypeFlags);
			}
			if (serializeResult)
			{
				// Aura lists go through SerializePointer, while the strength-level list goes
				// through plain Serialize. Which call each member uses is part of the stream
				// layout.
				serializeResult = HPSerializable.SerializePointer(context, stream, save, ref _mBoostAuras, false);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mDescriptionStringTableId);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mEffectTintName);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mIconPath);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<uint>(context, stream, save, ref _mId);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<DRARORO.ItemEffectStyle>(context, stream, save, ref _mItemEffectStyle);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<DRARORO.ItemSelectionWeightType>(context, stream, save, ref _mItemSelectionWeightType);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mItemStrengthLevelDescriptions);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mLongDescriptionStringTableId);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.SerializePointer(context, stream, save, ref _mMobAuras, false);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mNameLocalized);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.SerializePointer(context, stream, save, ref _mPowerCoreAuras, false);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<bool>(context, stream, save, ref _mPrivate);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<DRARORO.TowerTargetType>(context, stream, save, ref _mRemoveTargetTypeFlags);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<uint>(context, stream, save, ref _mStrengthLevel);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize<TowerTargetingMode>(context, stream, save, ref _mTargetingMode);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.SerializePointer(context, stream, save, ref _mTowerAuras, false);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.Serialize(context, stream, save, ref _mTowerTypeName);
			}
			if (serializeResult)
			{
				serializeResult = HPSerializable.SerializePointer(context, stream, save, ref _mWeaponAuras, false);
			}

			// serialize data in the base class.
			if (serializeResult)
			{
				// Base-class data follows this class's members and falls inside the size measured
				// for this object.
				serializeResult = base.Serialize(context, stream, save);
			}

			// calculate the size of the data based on the stream current location and start location.
			long endOffsetPosition = stream.GetOffset();
			long serializedSize = endOffsetPosition - startOffsetPosition;

			// write or validate the versioned byte and size properly depending on read/write mode
			if (save)
			{
				// The final header is written with the virtual ClassVersion, while loads compare
				// against StaticClassVersion; here both are 7. The size is ORed into the low 24
				// bits, which hold values up to 16777215.
				combo = (ClassVersion << 24) | (uint) (serializedSize);
				// The stream moves back to overwrite the placeholder in place, then returns to the
				// end, so whatever follows is written after this object.
				stream.SeekAbsolute(startOffsetPosition);
				HPSerializable.Serialize<uint>(context, stream, save, ref combo);
				stream.SeekAbsolute(endOffsetPosition);
			}
			if (!save && savedSize != serializedSize)
			{
				// possibility that an extended version of this object was saved.  This code
				// allows a previous version of the code to read new versions of the object.
				// the new data fields are discarded.
				stream.SeekAbsolute((startOffsetPosition + savedSize));
				// savedSize counts from startOffsetPosition, the same origin used on save, so the
				// seek lands exactly at the end of the stored object before failure is reported.
				serializeResult = false;
			}

			return serializeResult;
		}
		
		/// <summary>
		/// Serializes one member picked by its property name, using the same call Serialize uses
		/// for that member. Unlike Serialize, it also covers the five feature strings. Any name not
		/// listed, a misspelled one included, is passed to the base class instead of failing here.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			switch (memberName)
			{
				case "mAddTargetTypeFlags":
					return HPSerializable.Serialize<DRARORO.TowerTargetType>(context, stream, save, ref _mAddTargetTypeFlags);
				case "mBoostAuras":
					return HPSerializable.SerializePointer(context, stream, save, ref _mBoostAuras, false);
				case "mBuffBonusFeature":
					return HPSerializable.Serialize(context, stream, save, ref _mBuffBonusFeature);
				case "mCoreAffectingFeature":
					return HPSerializable.Serialize(context, stream, save, ref _mCoreAffectingFeature);
				case "mDescriptionStringTableId":
					return HPSerializable.Serialize(context, stream, save, ref _mDescriptionStringTableId);
				case "mEffectTintName":
					return HPSerializable.Serialize(context, stream, save, ref _mEffectTintName);
				case "mIconPath":
					return HPSerializable.Serialize(context, stream, save, ref _mIconPath);
				case "mId":
					return HPSerializable.Serialize<uint>(context, stream, save, ref _mId);
				case "mItemEffectStyle":
					return HPSerializable.Serialize<DRARORO.ItemEffectStyle>(context, stream, save, ref _mItemEffectStyle);
				case "mItemSelectionWeightType":
					return HPSerializable.Serialize<DRARORO.ItemSelectionWeightType>(context, stream, save, ref _mItemSelectionWeightType);
				case "mItemStrengthLevelDescriptions":
					return HPSerializable.Serialize(context, stream, save, ref _mItemStrengthLevelDescriptions);
				case "mLongDescriptionStringTableId":
					return HPSerializable.Serialize(context, stream, save, ref _mLongDescriptionStringTableId);
				case "mMobAuras":
					return HPSerializable.SerializePointer(context, stream, save, ref _mMobAuras, false);
				case "mNameLocalized":
					return HPSerializable.Serialize(context, stream, save, ref _mNameLocalized);
				case "mPowerCoreAuras":
					return HPSerializable.SerializePointer(context, stream, save, ref _mPowerCoreAuras, false);
				case "mPrivate":
					return HPSerializable.Serialize<bool>(context, stream, save, ref _mPrivate);
				case "mProjectileTypeFeature":
					return HPSerializable.Serialize(context, stream, save, ref _mProjectileTypeFeature);
				case "mRemoveTargetTypeFlags":
					return HPSerializable.Serialize<DRARORO.TowerTargetType>(context, stream, save, ref _mRemoveTargetTypeFlags);
				case "mStrengthLevel":
					return HPSerializable.Serialize<uint>(context, stream, save, ref _mStrengthLevel);
				case "mTargetingMode":
					return HPSerializable.Serialize<TowerTargetingMode>(context, stream, save, ref _mTargetingMode);
				case "mTargetPriorityFeature":
					return HPSerializable.Serialize(context, stream, save, ref _mTargetPriorityFeature);
				case "mTowerAuras":
					return HPSerializable.SerializePointer(context, stream, save, ref _mTowerAuras, false);
				case "mTowerTypeName":
					return HPSerializable.Serialize(context, stream, save, ref _mTowerTypeName);
				case "mVersusBonusFeature":
					return HPSerializable.Serialize(context, stream, save, ref _mVersusBonusFeature);
				case "mWeaponAuras":
					return HPSerializable.SerializePointer(context, stream, save, ref _mWeaponAuras, false);
				default:
					return base.SerializeMember(context, memberName, stream, save);
			}
		}
		
		/// <summary>
		/// Applies one XML child node to the member with the same name. Enum, uint and bool members
		/// are parsed from InnerXml with Enum.Parse, UInt32.Parse and Boolean.Parse, which throw on
		/// text they cannot parse. Strings take InnerText. Each list case replaces the list with a
		/// new one, so earlier contents are dropped.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			bool serializeResult;

			switch (node.Name)
			{
				// The base node groups the base class's members. Each child is passed on, and the
				// result is true only if every child succeeded. This is the only case that reaches
				// the return after the switch.
				case "base":
					serializeResult = true;
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						serializeResult &= base.SerializeMemberFromXml(context, memberNode);
					}
					break;
				case "mAddTargetTypeFlags":
					mAddTargetTypeFlags = (DRARORO.TowerTargetType)Enum.Parse(typeof(DRARORO.TowerTargetType), node.InnerXml);
					return true;
				case "mBoostAuras":
					// Each child node is read as a whole object and cast to the list's element
					// type. An object of another type makes the cast throw.
					mBoostAuras = new SerializableList<HPAuraReference>();
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						mBoostAuras.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, memberNode));
					}
					return true;
				case "mBuffBonusFeature":
					mBuffBonusFeature = node.InnerText;
					return true;
				case "mCoreAffectingFeature":
					mCoreAffectingFeature = node.InnerText;
					return true;
				case "mDescriptionStringTableId":
					mDescriptionStringTableId = node.InnerText;
					return true;
				case "mEffectTintName":
					mEffectTintName = node.InnerText;
					return true;
				case "mIconPath":
					mIconPath = node.InnerText;
					return true;
				case "mId":
					mId = UInt32.Parse(node.InnerXml);
					return true;
				case "mItemEffectStyle":
					mItemEffectStyle = (DRARORO.ItemEffectStyle)Enum.Parse(typeof(DRARORO.ItemEffectStyle), node.InnerXml);
					return true;
				case "mItemSelectionWeightType":
					mItemSelectionWeightType = (DRARORO.ItemSelectionWeightType)Enum.Parse(typeof(DRARORO.ItemSelectionWeightType), node.InnerXml);
					return true;
				case "mItemStrengthLevelDescriptions":
					mItemStrengthLevelDescriptions = new SerializableList<ItemStrengthLevelDescription>();
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						mItemStrengthLevelDescriptions.Add((ItemStrengthLevelDescription)HPSerializable.SerializeObjectFromXml(context, memberNode));
					}
					return true;
				case "mLongDescriptionStringTableId":
					mLongDescriptionStringTableId = node.InnerText;
					return true;
				case "mMobAuras":
					mMobAuras = new SerializableList<HPAuraReference>();
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						mMobAuras.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, memberNode));
					}
					return true;
				case "mNameLocalized":
					mNameLocalized = node.InnerText;
					return true;
				case "mPowerCoreAuras":
					mPowerCoreAuras = new SerializableList<HPAuraReference>();
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						mPowerCoreAuras.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, memberNode));
					}
					return true;
				case "mPrivate":
					mPrivate = Boolean.Parse(node.InnerXml);
					return true;
				case "mProjectileTypeFeature":
					mProjectileTypeFeature = node.InnerText;
					return true;
				case "mRemoveTargetTypeFlags":
					mRemoveTargetTypeFlags = (DRARORO.TowerTargetType)Enum.Parse(typeof(DRARORO.TowerTargetType), node.InnerXml);
					return true;
				case "mStrengthLevel":
					mStrengthLevel = UInt32.Parse(node.InnerXml);
					return true;
				case "mTargetingMode":
					mTargetingMode = (TowerTargetingMode)Enum.Parse(typeof(TowerTargetingMode), node.InnerXml);
					return true;
				case "mTargetPriorityFeature":
					mTargetPriorityFeature = node.InnerText;
					return true;
				case "mTowerAuras":
					mTowerAuras = new SerializableList<HPAuraReference>();
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						mTowerAuras.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, memberNode));
					}
					return true;
				case "mTowerTypeName":
					mTowerTypeName = node.InnerText;
					return true;
				case "mVersusBonusFeature":
					mVersusBonusFeature = node.InnerText;
					return true;
				case "mWeaponAuras":
					mWeaponAuras = new SerializableList<HPAuraReference>();
					foreach (XmlNode memberNode in node.ChildNodes)
					{
						mWeaponAuras.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, memberNode));
					}
					return true;
				default:
					return base.SerializeMemberFromXml(context, node);
			}

			return serializeResult;
		}
		
		/// <summary>
		/// Writes this object as an element named nodeName: the base class first, inside a base
		/// element, then each member as a child element in name order. Null strings are written as
		/// empty text, so they load back as "" rather than null. Lists are written only when
		/// non-empty, so a reload sees no element for an empty or null list.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool serializeResult = true;
			context.XmlWriter.WriteStartElement(nodeName);

			// Only an object with RefCount above 1 gets an Xref attribute.
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			// If the base class fails, the && keeps serializeResult false, but the members below
			// are still written.
			serializeResult = serializeResult && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mAddTargetTypeFlags", mAddTargetTypeFlags.ToString());
			if ((mBoostAuras != null) && (mBoostAuras.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mBoostAuras");
				foreach (HPAuraReference element in mBoostAuras)
				{
					// Each element is named after its runtime type, so a subclass instance is
					// written under its own type name.
					HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mBuffBonusFeature", mBuffBonusFeature != null ? mBuffBonusFeature : "" );
			context.XmlWriter.WriteElementString("mCoreAffectingFeature", mCoreAffectingFeature != null ? mCoreAffectingFeature : "" );
			context.XmlWriter.WriteElementString("mDescriptionStringTableId", mDescriptionStringTableId != null ? mDescriptionStringTableId : "" );
			context.XmlWriter.WriteElementString("mEffectTintName", mEffectTintName != null ? mEffectTintName : "" );
			context.XmlWriter.WriteElementString("mIconPath", mIconPath != null ? mIconPath : "" );
			context.XmlWriter.WriteElementString("mId", mId.ToString());
			context.XmlWriter.WriteElementString("mItemEffectStyle", mItemEffectStyle.ToString());
			context.XmlWriter.WriteElementString("mItemSelectionWeightType", mItemSelectionWeightType.ToString());
			if ((mItemStrengthLevelDescriptions != null) && (mItemStrengthLevelDescriptions.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mItemStrengthLevelDescriptions");
				foreach (ItemStrengthLevelDescription element in mItemStrengthLevelDescriptions)
				{
					HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mLongDescriptionStringTableId", mLongDescriptionStringTableId != null ? mLongDescriptionStringTableId : "" );
			if ((mMobAuras != null) && (mMobAuras.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mMobAuras");
				foreach (HPAuraReference element in mMobAuras)
				{
					HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mNameLocalized", mNameLocalized != null ? mNameLocalized : "" );
			if ((mPowerCoreAuras != null) && (mPowerCoreAuras.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mPowerCoreAuras");
				foreach (HPAuraReference element in mPowerCoreAuras)
				{
					HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mPrivate", mPrivate.ToString());
			context.XmlWriter.WriteElementString("mProjectileTypeFeature", mProjectileTypeFeature != null ? mProjectileTypeFeature : "" );
			context.XmlWriter.WriteElementString("mRemoveTargetTypeFlags", mRemoveTargetTypeFlags.ToString());
			context.XmlWriter.WriteElementString("mStrengthLevel", mStrengthLevel.ToString());
			context.XmlWriter.WriteElementString("mTargetingMode", mTargetingMode.ToString());
			context.XmlWriter.WriteElementString("mTargetPriorityFeature", mTargetPriorityFeature != null ? mTargetPriorityFeature : "" );
			if ((mTowerAuras != null) && (mTowerAuras.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mTowerAuras");
				foreach (HPAuraReference element in mTowerAuras)
				{
					HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mTowerTypeName", mTowerTypeName != null ? mTowerTypeName : "" );
			context.XmlWriter.WriteElementString("mVersusBonusFeature", mVersusBonusFeature != null ? mVersusBonusFeature : "" );
			if ((mWeaponAuras != null) && (mWeaponAuras.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mWeaponAuras");
				foreach (HPAuraReference element in mWeaponAuras)
				{
					HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}

			context.XmlWriter.WriteEndElement();
			return serializeResult;
		}
		
		/// <summary>
		/// The instance values equal the static ones below. Serialize writes ClassVersion on save
		/// but checks StaticClassVersion and StaticClassHashCode on load. Browsable(false) keeps
		/// these properties out of the property grid.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 0x4c500b8a;
			}
		}
		
		[Browsable(false)]
		public override UInt32 ClassVersion
		{
			get
			{
				return 7;
			}
		}
		
		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return "item";
			}
		}
		
		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Item Description";
			}
		}
		
		/// <summary>
		/// Serialize writes this value right after the header. On load it rejects any object whose
		/// stored hash differs.
		/// </summary>
		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return 0x4c500b8a;
			}
		}
		
		/// <summary>
		/// Loads reject any stored version that differs from this value. Data saved under another
		/// version is not read by Serialize.
		/// </summary>
		[Browsable(false)]
		public static UInt32 StaticClassVersion
		{
			get
			{
				return 7;
			}
		}
		
		[Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "item";
			}
		}
		
		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "Item Description";
			}
		}
		
		#endregion // End Auto Generated Code
		
		#region Public Serializable Member Variables
		
		[DisplayName("Add Target Type Flags")]
		[Description("Bit field of target types this item adds to tower.")]
		[PropertySortOrder(15)]
		[EditAsFlags]
		public DRARORO.TowerTargetType mAddTargetTypeFlags
		{
			get
			{
				return _mAddTargetTypeFlags;
			}
			set
			{
				_mAddTargetTypeFlags = value;
			}
		}
		private DRARORO.TowerTargetType _mAddTargetTypeFlags = default(DRARORO.TowerTargetType);

		[Description("Boost auras that affect occupant tower properties; active only if boost item is active.")]
		[PropertySortOrder(12)]
		[DisplayName("Boost Auras")]
		public SerializableList<HPAuraReference> mBoostAuras
		{
			get
			{
				return _mBoostAuras;
			}
			set
			{
				_mBoostAuras = value;
			}
		}
		/// <summary>
		/// Aura lists start empty rather than null. Serialize also recreates any list that has been
		/// set to null before it is used.
		/// </summary>
		private SerializableList<HPAuraReference> _mBoostAuras = new SerializableList<HPAuraReference>();
		
		
		[DropDownListFunction("AMP.FormMain", "GetBuffBonus")]
		[DisplayName("Buff Bonus")]
		[Description("Select the buff bonus feature this item has if any.  This is used for creating the icon to represent this item.")]
		[PropertySortOrder(23)]
		public string mBuffBonusFeature
		{
			get
			{
				return _mBuffBonusFeature;
			}
			set
			{
				_mBuffBonusFeature = value;
			}
		}
		/// <summary>
		/// The default begins with "0", so CompositeImages draws no b-prefixed overlay for it. Only
		/// the first character of the value picks the overlay.
		/// </summary>
		private string _mBuffBonusFeature = "0:off";
		
		[DisplayName("Core Affecting")]
		[PropertySortOrder(21)]
		[DropDownListFunction("AMP.FormMain", "GetCoreAffecting")]
		[Description("Select the core affecting feature this item has if any.  This is used for creating the icon to represent this item.")]
		public string mCoreAffectingFeature
		{
			get
			{
				return _mCoreAffectingFeature;
			}
			set
			{
				_mCoreAffectingFeature = value;
			}
		}
		/// <summary>
		/// CompositeImages maps this value to c0N.tga, where N is the value's first character; a
		/// first character of "0" draws nothing.
		/// </summary>
		private string _mCoreAffectingFeature = "0:off";

		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		[Description("String table id for this item's description.")]
		[PropertySortOrder(4)]
		[DisplayName("Description String Id")]
		public string mDescriptionStringTableId
		{
			get
			{
				return _mDescriptionStringTableId;
			}
			set
			{
				_mDescriptionStringTableId = value;
			}
		}
		private string _mDescriptionStringTableId = "";

		[DisplayName("Effect Tint Class")]
		[Description("The Effect tint class name (see settings.itemsystem)")]
		[PropertySortOrder(8)]
		public string mEffectTintName
		{
			get
			{
				return _mEffectTintName;
			}
			set
			{
				_mEffectTintName = value;
			}
		}
		private string _mEffectTintName = "";

		[Description("Path the auto generated icon file. Do not set this directly as it gets auto generated on save.")]
		[DisplayName("Generated Icon Path")]
		[PropertySortOrder(24)]
		[FileFilter("Auto Generated ()|")]
		[SubAssetProperty(false)]
		public string mIconPath
		{
			get
			{
				return _mIconPath;
			}
			set
			{
				_mIconPath = value;
			}
		}
		/// <summary>
		/// Null until a TGA is saved. CreateAndSaveIcon then sets it to a path relative to the
		/// Assets root, and SerializeToXml writes null as empty text.
		/// </summary>
		private string _mIconPath = null;
		
		[DisplayName("Unique Id")]
		[Description("Unique id that is used to identify this item.")]
		[PropertySortOrder(0)]
		public uint mId
		{
			get
			{
				return _mId;
			}
			set
			{
				_mId = value;
			}
		}
		/// <summary>
		/// The final pass of CreateAndSaveIcon uses this id, so the item's own icons are
		/// item&lt;mId&gt;.tga, item&lt;mId&gt;_96.png and item&lt;mId&gt;_200.png.
		/// </summary>
		private uint _mId = default(uint);
		
		[Description("The style, if any, of effects that this item triggers.")]
		[PropertySortOrder(1)]
		[DisplayName("Effect style")]
		public ItemEffectStyle mItemEffectStyle
		{
			get
			{
				return _mItemEffectStyle;
			}
			set
			{
				_mItemEffectStyle = value;
			}
		}
		private ItemEffectStyle _mItemEffectStyle = default(ItemEffectStyle);
		
		[Description("Weighting category when selecting item randomly.")]
		[PropertySortOrder(2)]
		[DisplayName("Item Selection Weight Type")]
		public ItemSelectionWeightType mItemSelectionWeightType
		{
			get
			{
				return _mItemSelectionWeightType;
			}
			set
			{
				_mItemSelectionWeightType = value;
			}
		}
		private ItemSelectionWeightType _mItemSelectionWeightType = default(ItemSelectionWeightType);
		
		[DisplayName("Enhanced strength level Descriptions")]
		[Description("List of item descriptions with higher strength levels that we can use to generate items with.")]
		[PropertySortOrder(18)]
		public SerializableList<ItemStrengthLevelDescription> mItemStrengthLevelDescriptions
		{
			get
			{
				return _mItemStrengthLevelDescriptions;
			}
			set
			{
				_mItemStrengthLevelDescriptions = value;
			}
		}
		/// <summary>
		/// CreateAndSaveIcon makes one icon set per entry, from that entry's mStrengthLevel and
		/// mId, before the item's own set.
		/// </summary>
		private SerializableList<ItemStrengthLevelDescription> _mItemStrengthLevelDescriptions = new SerializableList<ItemStrengthLevelDescription>();
		
		[DisplayName("Long Description String Id")]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		[PropertySortOrder(5)]
		[Description("String table id for this item's long description.")]
		public string mLongDescriptionStringTableId
		{
			get
			{
				return _mLongDescriptionStringTableId;
			}
			set
			{
				_mLongDescriptionStringTableId = value;
			}
		}
		private string _mLongDescriptionStringTableId = "";
		
		[DisplayName("Mob Auras")]
		[Description("Auras that will be applied to all mobs when this item is active.")]
		[PropertySortOrder(9)]
		public SerializableList<HPAuraReference> mMobAuras
		{
			get
			{
				return _mMobAuras;
			}
			set
			{
				_mMobAuras = value;
			}
		}
		private SerializableList<HPAuraReference> _mMobAuras = new SerializableList<HPAuraReference>();
		
		[DisplayName("Localized Name")]
		[Description("String table entry for the friendly name of this item.")]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		[PropertySortOrder(3)]
		public string mNameLocalized
		{
			get
			{
				return _mNameLocalized;
			}
			set
			{
				_mNameLocalized = value;
			}
		}
		private string _mNameLocalized = "";
		
		[DisplayName("Power Core Auras")]
		[Description("Auras that will be applied to all power cores when this item is active.")]
		[PropertySortOrder(10)]
		public SerializableList<HPAuraReference> mPowerCoreAuras
		{
			get
			{
				return _mPowerCoreAuras;
			}
			set
			{
				_mPowerCoreAuras = value;
			}
		}
		private SerializableList<HPAuraReference> _mPowerCoreAuras = new SerializableList<HPAuraReference>();
		
		[DisplayName("Private Item")]
		[PropertySortOrder(6)]
		[Description("This item is private and is not available as a drop through the item system.  It is strictly used internally.")]
		public bool mPrivate
		{
			get
			{
				return _mPrivate;
			}
			set
			{
				_mPrivate = value;
			}
		}
		private bool _mPrivate = default(bool);
		
		[DisplayName("Projectile Type")]
		[Description("Select the projectile feature this item has if any.  This is used for creating the icon to represent this item.")]
		[PropertySortOrder(19)]
		[DropDownListFunction("AMP.FormMain", "GetProjectileType")]
		public string mProjectileTypeFeature
		{
			get
			{
				return _mProjectileTypeFeature;
			}
			set
			{
				_mProjectileTypeFeature = value;
			}
		}
		/// <summary>
		/// CompositeImages maps this value to p0N.tga, where N is its first character, and the
		/// overlay is drawn first among the features.
		/// </summary>
		private string _mProjectileTypeFeature = "0:off";
		
		[Description("Bit field of target types this item removes from tower.")]
		[PropertySortOrder(16)]
		[EditAsFlags]
		[DisplayName("Remove Target Type Flags")]
		public DRARORO.TowerTargetType mRemoveTargetTypeFlags
		{
			get
			{
				return _mRemoveTargetTypeFlags;
			}
			set
			{
				_mRemoveTargetTypeFlags = value;
			}
		}
		private DRARORO.TowerTargetType _mRemoveTargetTypeFlags = default(DRARORO.TowerTargetType);
		
		[DisplayName("Strength Level")]
		[Description("How strong the item is. Values start at 1 and go up from there.")]
		[PropertySortOrder(17)]
		public uint mStrengthLevel
		{
			get
			{
				return _mStrengthLevel;
			}
			set
			{
				_mStrengthLevel = value;
			}
		}
		/// <summary>
		/// Starts at 1, and the icon digits come from this value. For example, 1 draws num00.tga
		/// and then num1.tga.
		/// </summary>
		private uint _mStrengthLevel = 1;
		
		[Description("Type of targeting mode to use for this controller.")]
		[DisplayName("Targeting Mode Type")]
		[PropertySortOrder(14)]
		public TowerTargetingMode mTargetingMode
		{
			get
			{
				return _mTargetingMode;
			}
			set
			{
				_mTargetingMode = value;
			}
		}
		private TowerTargetingMode _mTargetingMode = default(TowerTargetingMode);
		
		[PropertySortOrder(20)]
		[Description("Select the target priority this item has if any.  This is used for creating the icon to represent this item.")]
		[DropDownListFunction("AMP.FormMain", "GetTargetPriority")]
		[DisplayName("Target Priority")]
		public string mTargetPriorityFeature
		{
			get
			{
				return _mTargetPriorityFeature;
			}
			set
			{
				_mTargetPriorityFeature = value;
			}
		}
		/// <summary>
		/// CompositeImages maps this value to t0N.tga, where N is the value's first character.
		/// </summary>
		private string _mTargetPriorityFeature = "0:off";

		[DisplayName("Tower Auras")]
		[PropertySortOrder(11)]
		[Description("Tower auras that affect tower properties.")]
		public SerializableList<HPAuraReference> mTowerAuras
		{
			get
			{
				return _mTowerAuras;
			}
			set
			{
				_mTowerAuras = value;
			}
		}
		private SerializableList<HPAuraReference> _mTowerAuras = new SerializableList<HPAuraReference>();
		
		[Description("Select tower type that this item applies to.")]
		[DisplayName("TowerTypeName")]
		[DropDownListFunction("AMP.FormMain", "GetTowerTypeNames")]
		[PropertySortOrder(7)]
		public string mTowerTypeName
		{
			get
			{
				return _mTowerTypeName;
			}
			set
			{
				_mTowerTypeName = value;
			}
		}
		/// <summary>
		/// Empty by default, which makes CreateAndSaveIcon skip icon generation. Otherwise
		/// &lt;name&gt;.tga in the template folder is the base image for every icon of this item.
		/// </summary>
		private string _mTowerTypeName = "";

		[PropertySortOrder(22)]
		[DropDownListFunction("AMP.FormMain", "GetVersusBonus")]
		[Description("Select the versus bonus feature this item has if any.  This is used for creating the icon to represent this item.")]
		[DisplayName("Versus Bonus")]
		public string mVersusBonusFeature
		{
			get
			{
				return _mVersusBonusFeature;
			}
			set
			{
				_mVersusBonusFeature = value;
			}
		}
		/// <summary>
		/// CompositeImages maps this value to v0N.tga, where N is the first character. It is drawn
		/// after the core-affecting overlay and before the buff overlay.
		/// </summary>
		private string _mVersusBonusFeature = "0:off";

		[Description("Weapon auras that add to tower weapons.")]
		[DisplayName("Weapon Auras")]
		[PropertySortOrder(13)]
		public SerializableList<HPAuraReference> mWeaponAuras
		{
			get
			{
				return _mWeaponAuras;
			}
			set
			{
				_mWeaponAuras = value;
			}
		}
		private SerializableList<HPAuraReference> _mWeaponAuras = new SerializableList<HPAuraReference>();
		#endregion // End Public Serializable Member Variables
	}
}
