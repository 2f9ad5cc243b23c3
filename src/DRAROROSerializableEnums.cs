/*
 * Holds the texture format, wrap mode and filter choices used by the editor's texture settings.
 */
namespace DRARORO
{
	/// <summary>
	/// Default is -1, outside the concrete range 0 to 29, so it stays distinct from every real
	/// format, including DefaultNoAlpha at 0.
	/// </summary>
	public enum TextureFormatEnum
	{
		Default = -1,  // Default format for app return type -- expected to be overriden below
		DefaultNoAlpha = 0,  // Default format with no alpha channel
		DefaultAlpha = 1, // Default format with alpha channel
		dxt1c = 2,
		dxt1a = 3,
		dxt3 = 4,
		dxt5 = 5,
		u1555 = 6,
		u4444 = 7,
		u565 = 8,
		u8888 = 9,
		u888 = 10,
		u555 = 11,
		p8c = 12,
		p8a = 13,
		p4c = 14,
		p4a = 15,
		a8 = 16,
		cxv8u8 = 17,
		v8u8 = 18,
		v16u16 = 19,
		A8L8 = 20,
		fp32x4 = 21,
		fp32 = 22,
		fp16x4 = 23,
		dxt5nm = 24,
		g16r16 = 25,
		g16r16f = 26,
		oglpvrtc2 = 27,
		oglpvrtc4 = 28,
		ogl4444 = 29
	}

	/// <summary>
	/// NotSet is 0 here and in TextureFilter, so an unassigned field reads as NotSet.
	/// </summary>
	public enum TextureWrapMode : byte
	{
		NotSet = 0,
		Wrap = 1,
		Mirror = 2,
		ClampToEdge = 3,
		Border = 4,
		Clamp = 5,
		MirrorOnceClampToEdge = 6,
		MirrorOnceBorder = 7,
		MirrorOnceClamp = 8
	}

	public enum TextureFilter : byte
	{
		NotSet = 0,
		Nearest = 1,
		Linear = 2,
		Nearest_Nearest = 3,
		Linear_Nearest = 4,
		Nearest_Linear = 5,
		Linear_Linear = 6
	}
}
