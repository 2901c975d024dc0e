/*
 * Four integers giving a brick's location and size, laid out sequentially for interop marshalling.
 */
using System.Runtime.InteropServices;

namespace TilePatternsFromData
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct BrickBounds
    {
        public int nLocationX;
        public int nLocationY;
        public int nSizeX;
        public int nSizeY;
    };
}
