using System;
using System.Collections;
using System.IO;
using System.Drawing;

namespace JalneLia
{
	public class MaterialLoader {

        public ArrayList materialBlockList;

		public MaterialLoader()
		{    
            materialBlockList = new ArrayList();
		}
      

		/////////////////////////////////////////////////////////////////////////
		public void Load(string matFileName )
		{    
            using(TextReader textReader = new StreamReader(matFileName))        
			{        
                bool bMoreTextures = true;
                while (bMoreTextures) {
                    try
                    {
                        string s2 = textReader.ReadLine();
                        s2 = s2.Trim();
                        
                        if (s2 == null || s2.Length==0 )  {
                            bMoreTextures = false;
                            return;
                        }

				        // name of block
                        ZenberelMaterialBlock block = new ZenberelMaterialBlock(s2.Trim());
                        bool bmore = true;
                        while (bmore)
                        {
                            string s = textReader.ReadLine();                            
                            string s1 = s.Trim();
                            string[] array = s1.Split(new char[] { '=' });

                            for (int i = 0; i < array.Length; i++)
                            {
                                array[i] = array[i].Trim();
                            }

                            if (array[0].CompareTo("PR_reflectance") == 0)
                            {
                                block.ReflectionShader = array[1];
                            }
                            else if (array[0].CompareTo("PR_transparency") == 0)
                            {
                                string[] aX3 = array[1].Split(new char[] { ',' });
                                float nR = System.Convert.ToSingle(aX3[0]);
                                float nG = System.Convert.ToSingle(aX3[1]);
                                float nB = System.Convert.ToSingle(aX3[2]);
                                block.TransparencyRed = nR;
                                block.TransparencyGreen = nG;
                                block.TransparencyBlue = nB;
                            }
                            else if (array[0].CompareTo("texture") == 0)
                            {
                                block.TextureName = array[1];                                                          
                            }                                                        
                            else if (array[0].CompareTo("BumpMapTexture") == 0)
                            {
                                block.BumpTexturePath = array[1];
                            }
                            else if (array[0].CompareTo("colour") == 0)
                            {
                                string[] aX2 = array[1].Split(new char[] { ',' });

                                int nR = System.Convert.ToInt32(aX2[0]);
                                int nG = System.Convert.ToInt32(aX2[1]);
                                int nB = System.Convert.ToInt32(aX2[2]);
                                
                                block.Colour = System.Drawing.Color.FromArgb(255,nR,nG,nB);
                            }
                            else if (array[0].CompareTo("size") == 0)
                            {
                                block.TextureSize = System.Convert.ToInt32(array[1]);
                            }
                            else if (array[0].CompareTo("sizev") == 0)
                            {
                                block.TextureSizeV = System.Convert.ToInt32(array[1]);
                            }                            
                            else if (array[0].CompareTo("repeats") == 0)
                            {
                                block.NumRepeats = System.Convert.ToInt32(array[1]);
                            }                            
                            else if (array[0].CompareTo("PR_colour") == 0)
                            {
                                block.PredefinedColour = array[1];                                                      
                            }
                            else if (array[0].CompareTo("OmitFromShadow") == 0)
                            {
                                block.OmitFromShadow = array[1].CompareTo("yes")==0;
                            }
                            else if (s1.CompareTo("*") == 0)
                            {
                                bmore = false;                                
                            }
                        }                                                
                        materialBlockList.Add(block);                                                
                    }
                    catch (Exception)
                    {
                        bMoreTextures = false;                    
                    }                                        
                }                
			}
		}
		private static void ReadText(TextReader textReader) 
		{
			Console.WriteLine("From {0} - {1}",textReader.GetType().Name, textReader.ReadToEnd()); 
			return; 
		}        
	}

}
