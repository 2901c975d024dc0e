/*
 * Parses a plain-text material file into ZenberelMaterialBlock objects collected in
 * materialBlockList. Each block starts with a name line, continues with key=value lines, and ends
 * with a line holding only '*'; a blank line or end of file where a name is expected ends the
 * load. Values go through the block's properties, so the texture-or-colour rules there decide
 * whether a line takes effect. An exception on a single line is swallowed so the rest of the block
 * still loads.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;

namespace JalneLia
{
	public class MaterialLoader {

        /// <summary>
        /// Receives each parsed block in file order; Load appends without clearing, so loading two
        /// files into one loader keeps both sets.
        /// </summary>
        public ArrayList materialBlockList;

		public MaterialLoader()
		{    
            materialBlockList = new ArrayList();
		}
      

		/////////////////////////////////////////////////////////////////////////
		public void Load(string matFileName )
		{    
            // The reader is disposed on every exit path, including the early return when no
            // further block name is found.
            using(TextReader textReader = new StreamReader(matFileName))        
			{        
                bool bMoreTextures = true;
                while (bMoreTextures) {
                    try
                    {
                        string blockName = textReader.ReadLine();
                        blockName = blockName?.Trim();
                        
                        // A blank or whitespace-only name line, or end of file (null from
                        // ReadLine), returns at once, so the flag set just before it is never
                        // tested again.
                        if (blockName == null || blockName.Length==0 )  {
                            bMoreTextures = false;
                            return;
                        }

				        // name of block
                        ZenberelMaterialBlock block = new ZenberelMaterialBlock(blockName.Trim());
                        bool bmore = true;
                        while (bmore)
                        {
                            // If the file ends before the '*' line, ReadLine returns null and Trim
                            // throws outside the inner try; the outer catch then stops loading and
                            // the unfinished block is not added.
                            string line = textReader.ReadLine();                            
                            string trimmedLine = line.Trim();
                            // Splits on every '=', so only the text before a second '=' reaches
                            // the value: 'texture=a=b' yields 'a'.
                            string[] keyValue = trimmedLine.Split(new char[] { '=' });

                            for (int i = 0; i < keyValue.Length; i++)
                            {
                                keyValue[i] = keyValue[i].Trim();
                            }

                            try
                            {
                                // Keys are matched case-sensitively and in full; an unrecognised
                                // key or a blank line matches nothing and is ignored.
                                if (keyValue[0].CompareTo("PR_reflectance") == 0)
                                {
                                    block.ReflectionShader = keyValue[1];
                                }
                                else if (keyValue[0].CompareTo("PR_transparency") == 0)
                                {
                                    // Expects three comma-separated numbers parsed with the
                                    // current culture; with fewer than three parts the index fails
                                    // before any channel is set, so the line has no effect.
                                    string[] transparency = keyValue[1].Split(new char[] { ',' });
                                    float nR = System.Convert.ToSingle(transparency[0]);
                                    float nG = System.Convert.ToSingle(transparency[1]);
                                    float nB = System.Convert.ToSingle(transparency[2]);
                                    block.TransparencyRed = nR;
                                    block.TransparencyGreen = nG;
                                    block.TransparencyBlue = nB;
                                }
                                else if (keyValue[0].CompareTo("texture") == 0)
                                {
                                    // Throws if an earlier colour line already assigned a colour,
                                    // in which case the texture name is dropped.
                                    block.TextureName = keyValue[1];                                                          
                                }                                                        
                                else if (keyValue[0].CompareTo("BumpMapTexture") == 0)
                                {
                                    block.BumpTexturePath = keyValue[1];
                                }
                                else if (keyValue[0].CompareTo("colour") == 0)
                                {
                                    // For 'colour = 255, 128, 0' the parts parse to 255, 128 and 0
                                    // (surrounding spaces are allowed) and give an opaque Color; a
                                    // component above 255 makes FromArgb throw and the line is
                                    // dropped.
                                    string[] rgb = keyValue[1].Split(new char[] { ',' });

                                    int nR = System.Convert.ToInt32(rgb[0]);
                                    int nG = System.Convert.ToInt32(rgb[1]);
                                    int nB = System.Convert.ToInt32(rgb[2]);
                                
                                    block.Colour = System.Drawing.Color.FromArgb(255,nR,nG,nB);
                                }
                                else if (keyValue[0].CompareTo("size") == 0)
                                {
                                    block.TextureSize = System.Convert.ToInt32(keyValue[1]);
                                }
                                else if (keyValue[0].CompareTo("sizev") == 0)
                                {
                                    block.TextureSizeV = System.Convert.ToInt32(keyValue[1]);
                                }                            
                                else if (keyValue[0].CompareTo("repeats") == 0)
                                {
                                    block.NumRepeats = System.Convert.ToInt32(keyValue[1]);
                                }                            
                                else if (keyValue[0].CompareTo("PR_colour") == 0)
                                {
                                    block.PredefinedColour = keyValue[1];                                                      
                                }
                                else if (keyValue[0].CompareTo("OmitFromShadow") == 0)
                                {
                                    // Only the exact value 'yes' sets the flag; any other value
                                    // clears it.
                                    block.OmitFromShadow = keyValue[1].CompareTo("yes")==0;
                                }
                                else if (trimmedLine.CompareTo("*") == 0)
                                {
                                    // The terminator is tested last against the whole trimmed
                                    // line; leaving the loop adds the block and moves on to the
                                    // next name.
                                    bmore = false;                                
                                }
                            }
                            catch (Exception)
                            {
                                // a malformed value or a key without '=' loses only its own line
                            }
                        }                                                
                        materialBlockList.Add(block);                                                
                    }
                    catch (Exception)
                    {
                        // Reached when reading or trimming a line fails, for example at end of
                        // file inside a block; loading stops, and blocks added earlier stay in the
                        // list.
                        bMoreTextures = false;                    
                    }                                        
                }                
			}
		}
		/// <summary>
		/// Writes the reader's type name and everything still unread to the console, consuming the
		/// rest of the stream.
		/// </summary>
		private static void ReadText(TextReader textReader) 
		{
			Console.WriteLine("From {0} - {1}",textReader.GetType().Name, textReader.ReadToEnd()); 
			return; 
		}        
	}

}
