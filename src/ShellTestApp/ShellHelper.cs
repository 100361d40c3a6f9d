/*
 * Splits the low 32 bits of a pointer-sized value into its high and low 16-bit words.
 */
using System;

namespace ShellTestApp {
    internal static class ShellHelper {
        public static uint HiWord(IntPtr ptr) {
            // When the sign bit is set, the value is cast to uint before shifting so no sign bits
            // are copied in. For example, 0x80010002 gives 0x8001 high and 0x0002 low.
            if (((int)ptr & 0x80000000) == 0x80000000)
                return (uint)(int)ptr >> 16;
            else
                return (uint)((int)ptr >> 16) & 0xffff;
        }

        public static uint LoWord(IntPtr ptr) {
            return (uint)((int)ptr & 0xffff);
        }
    }
}
