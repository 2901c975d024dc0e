/*
 * Holds the settings for one material as read from a material file. A material is either textured,
 * with its settings in a Texture that is created on first write, or coloured, with an RGB value
 * and/or a predefined colour name in a Colour that is created the same way. ZenberelMaterialBlock
 * exposes both through flat properties that create the inner object when needed and forward to it.
 * The colour setters throw once a texture exists, and the TextureName setter throws once a colour
 * exists. The shadow flag, bump path, reflection shader and transparency are plain fields that do
 * not depend on that choice.
 */
using System;
using System.Drawing;

namespace JalneLia
{    
    /// <summary>
    /// Pairs a predefined colour name with an RGB value; both are plain storage and either may stay
    /// unset (null name, default Color).
    /// </summary>
    class Colour
    {
        string _predefinedColour;
        Color _colour;

        #region properties
        public string PredefinedName
        {
            get { return _predefinedColour; }
            set { _predefinedColour = value; }
        }

        public Color RGB
        {
            get { return _colour; }
            set { _colour = value; }
        }
        #endregion
    }
    /// <summary>
    /// One material definition; texture and colour stay null until a property that needs them is
    /// first written.
    /// </summary>
    public class ZenberelMaterialBlock
    {
        bool bOmitFromShadow;
        string materialName;

        string _bumpTexturePath;
        string _reflectionShader;
                
        /// <summary>
        /// Per-channel transparency factors; the constructor sets each to 1.0f, and nothing here
        /// clamps them to a range.
        /// </summary>
        float _transparencyRed;
        float _transparencyGreen;
        float _transparencyBlue;

        Texture texture;
        Colour colour;

        /// <summary>
        /// Only the name is supplied; the reflection shader, texture and colour start null, and all
        /// three transparency channels start at 1.0f.
        /// </summary>
        public ZenberelMaterialBlock(string name)
        {
            _reflectionShader = null;
            materialName = name;
            texture = null;
            colour = null;
            _transparencyRed=1.0f;
            _transparencyGreen=1.0f;
            _transparencyBlue=1.0f;
        }

        #region properties
        //  properties
        public bool OmitFromShadow
        {
            get { return bOmitFromShadow; }
            set { bOmitFromShadow = value; }
        }
        public string Name  
        {
            get { return materialName; }
            set { materialName=value; }
        }
        public string BumpTexturePath
        {
            get { return _bumpTexturePath; }
            set { _bumpTexturePath = value; }
        }
        public string ReflectionShader
        {
            get { return _reflectionShader; }
            set { _reflectionShader = value; }
        }
        public float TransparencyRed
        {
            get { return _transparencyRed; }
            set { _transparencyRed = value; }
        }
        public float TransparencyGreen
        {
            get { return _transparencyGreen; }
            set { _transparencyGreen = value; }
        }
        public float TransparencyBlue
        {
            get { return _transparencyBlue; }
            set { _transparencyBlue = value; }
        }

        /// <summary>
        /// Reads as -1 while no texture exists; writing creates the texture if needed, so setting a
        /// repeat count on a coloured material adds a texture and any later colour write throws.
        /// </summary>
        public int NumRepeats
        {
            get { 
                if (texture != null) 
                    return texture.NumRepeats; 
                return -1; 
            }  
            set
            {
                if (texture == null)
                {
                    // new texture
                    texture = new Texture();
                    texture.NumRepeats = value;                    
                }
                else
                {
                    // already assigned
                    texture.NumRepeats = value;
                }                
            }
        }

        /// <summary>
        /// Same pattern as NumRepeats: -1 without a texture, and a write creates the texture
        /// whether or not a colour is already assigned.
        /// </summary>
        public int TextureSize
        {
            get
            {
                if (texture != null)
                    return texture.TextureSize;
                return -1;
            }
            set
            {
                if (texture == null)
                {
                    // new texture
                    texture = new Texture();
                    texture.TextureSize = value;                    
                }
                else
                {
                    // already assigned
                    texture.TextureSize = value;
                }                
            }
        }
        /// <summary>
        /// Mirrors TextureSize but stores TextureSizeV on the texture, with the same -1 default and
        /// create-on-write behaviour.
        /// </summary>
        public int TextureSizeV
        {
            get
            {
                if (texture != null)
                    return texture.TextureSizeV;
                return -1;
            }
            set
            {
                if (texture == null)
                {
                    // new texture
                    texture = new Texture();
                    texture.TextureSizeV = value;
                }
                else
                {
                    // already assigned
                    texture.TextureSizeV = value;
                }
            }
        }
            
        /// <summary>
        /// Unlike the size properties, reading without a texture throws InvalidOperationException
        /// instead of returning -1, and writing throws if a colour has already been assigned.
        /// </summary>
        public string TextureName
        {
            get 
            {
                if (texture != null)
                    return texture.TextureName;
                else
                    throw new System.InvalidOperationException("A colour does not have a texture name");
            }            
            set 
            {
                if (colour != null)
                    throw new System.InvalidOperationException("A colour does not have a texture name");


                if (texture == null)
                {
                    // new texture
                    texture = new Texture(); 
                }

                texture.TextureName = value;
            }
        }

        /// <summary>
        /// Reading throws until a colour exists; writing throws once a texture exists, otherwise it
        /// creates the Colour if needed and sets only its name, leaving RGB at its default.
        /// </summary>
        public string PredefinedColour
        {
            get 
            { 
                if (colour == null)
                    throw new System.InvalidOperationException("A colour must first be assigned before it can be retrieved");
                return colour.PredefinedName;                
            }
            set 
            { 
                if (texture != null)
                    throw new System.InvalidOperationException("A texture material cannot have a predefined colour assigned");

                if (colour == null)
                {
                    // new predefined colour
                    colour = new Colour();                   
                }

                colour.PredefinedName=value;                
            }

        }
        /// <summary>
        /// Shares the Colour object with PredefinedColour, so one material can carry both a
        /// predefined name and an RGB value; the same texture guard applies on write.
        /// </summary>
        public Color Colour
        {
            get 
            { 
                if (colour == null)
                    throw new System.InvalidOperationException("A colour must first be assigned before it can be retrieved");
                return colour.RGB;                 
            }
            set
            {
                if (texture != null)
                    throw new System.InvalidOperationException("A texture material cannot have a colour assigned");

                if (colour == null)
                {
                    // new colour
                    colour = new Colour();
                }

                colour.RGB=value;                
            }
        }
        #endregion
    }
}
