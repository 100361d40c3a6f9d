/*
 * Checks that ShellHelper splits a pointer-sized value into its two 16-bit halves.
 */
using System;
using ShellTestApp;
using Xunit;

namespace Fenrivex.Tests
{
    public class ShellHelperTests
    {
        [Fact]
        public void HiWordAndLoWordSplitAParameterWithOrWithoutTheSignBit()
        {
            // 0x80010002 sets bit 31, so this IntPtr is negative, yet the halves must still be
            // 0x8001 and 0x0002.
            IntPtr signed = new IntPtr(unchecked((int)0x80010002));
            Assert.Equal(0x8001u, ShellHelper.HiWord(signed));
            Assert.Equal(0x0002u, ShellHelper.LoWord(signed));

            IntPtr unsigned = new IntPtr(0x00030004);
            Assert.Equal(0x0003u, ShellHelper.HiWord(unsigned));
            Assert.Equal(0x0004u, ShellHelper.LoWord(unsigned));
        }
    }
}
