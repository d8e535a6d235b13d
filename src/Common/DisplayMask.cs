/*
 * Bit flags for display sections; combine with bitwise OR, and CLEAR (zero) sets none.
 */
using System;

namespace Common
{
	[Flags]
	public enum DisplayMask : uint
	{
		CLEAR = 0x0,
		GAMEINFO = 0x00000001,
		CONSOLE = 0x00000002,
		BUTTON = 0x00000004,
		USERINFO = 0x00000008,
        DOWNLOADLIST = 0x00000010,
        STATS = 0x00000020
    };
}
