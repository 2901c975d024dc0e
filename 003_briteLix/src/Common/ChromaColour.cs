using System;

namespace briteLix
{
    //**************** Chroma Colour ******************//
    [Serializable]
    // A named chroma key colour: the pixels of a chroma map in this colour belong to the layer of the same name.
    public class ChromaColour
    {
        public String name;
        public int Red, Green, Blue;

        public ChromaColour(int r, int g, int b)
        {
            Red = r;
            Green = g;
            Blue = b;
        }
    }
}
