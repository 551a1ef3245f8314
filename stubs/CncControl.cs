// Stand-in for the CNC control program that hosts the panel on a real machine. That program is
// not rebuilt here: this file only records the skin events the panel sends and answers each
// output, input or memory bit from state it holds, all off until set.
using System.Collections.Generic;

namespace Cnc
{
    /// <summary>
    /// The kinds of bit a panel button's LED can show.
    /// </summary>
    public enum BitType { Output, Input, Memory }

    /// <summary>
    /// The control as the panel sees it: skin events in, bit states out.
    /// </summary>
    public static class CncControl
    {
        private static readonly HashSet<KeyValuePair<BitType, int>> bitsOn = new HashSet<KeyValuePair<BitType, int>>();

        /// <summary>
        /// Every skin event sent, in the order it was sent.
        /// </summary>
        public static List<int> SkinEvents { get; } = new List<int>();

        public static void SendSkinEvent(int skinEventNum)
        {
            SkinEvents.Add(skinEventNum);
        }

        public static bool GetBit(BitType type, int number)
        {
            return bitsOn.Contains(new KeyValuePair<BitType, int>(type, number));
        }

        public static void SetBit(BitType type, int number, bool on)
        {
            if (on)
                bitsOn.Add(new KeyValuePair<BitType, int>(type, number));
            else
                bitsOn.Remove(new KeyValuePair<BitType, int>(type, number));
        }
    }
}
