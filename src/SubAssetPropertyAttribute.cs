using System;

namespace DRARORO
{
	/// <summary>
	/// Marks a property as holding a sub-asset (true) or not (false).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SubAssetPropertyAttribute : Attribute
	{
		private bool mIsSubAsset;

		public SubAssetPropertyAttribute(bool isSubAsset)
		{
			mIsSubAsset = isSubAsset;
		}
	}
}
