using System;

namespace DRARORO
{
	///	Use this attribute on a property to specify if updating the value requires extra processing
	[AttributeUsage( AttributeTargets.Property )]
	public sealed class PropertyUpdateTypeAttribute : Attribute
	{
		PropertyUpdateType mUpdateType;

		public PropertyUpdateTypeAttribute( PropertyUpdateType updateType)
		{
			mUpdateType = updateType;
		}

		public PropertyUpdateType GetUpdateType()
		{
			return mUpdateType;
		}
	}
}
