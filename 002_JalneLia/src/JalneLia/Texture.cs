/*
 * Stores a texture's name, two size values and a repeat count as plain get/set data, with no
 * checks or derived values.
 */
namespace JalneLia
{
    class Texture
    {
        /// <summary>
        /// Both sizes start at -1 until a setter assigns them, while the name starts null and the
        /// repeat count zero.
        /// </summary>
        int _textureSize = -1;
        int _textureSizev = -1;
        string _texture;
        int _numRepeats;
        #region properties

        public Texture()
        {
        }

        public int TextureSize
        {
            get { return _textureSize; }
            set { _textureSize = value; }
        }
        public int TextureSizeV
        {
            get { return _textureSizev; }
            set { _textureSizev = value; }
        }

        public int NumRepeats
        {            
            get { return _numRepeats; }  
            set { _numRepeats=value; }
        }
        public string TextureName
        {
            get { return _texture; }
            set { _texture = value; }
        }

        #endregion
    }
}
