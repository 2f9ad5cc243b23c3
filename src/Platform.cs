/*
 * A flags enum with one bit per platform, where Default 0 sets no bit and All sets bits 0 to 30.
 */
using System;

namespace DRARORO
{
	[Flags]
	public enum Platform
	{
		Default = 0,
		Win32 = (1 << 0),
		Xbox360 = (1 << 1),
		PS3 = (1 << 2),
		iOS = (1 << 3),
		Android = (1 << 4),
		Mac = (1 << 5),
		Linux = (1 << 6),
		PS4 = (1 << 7),
		OpenGL = (1 << 8),
		XboxOne = 1 << 9,
		All = 0x7fffffff
	}
}
