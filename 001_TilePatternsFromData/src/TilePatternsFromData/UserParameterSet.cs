using System;
using System.IO;
using System.Collections.Generic;
using NCalc;
using System.Xml.XPath;
using System.Drawing;
using System.Windows.Media;
using System.Drawing.Drawing2D;
using TilePatternsFromData.ImageMaps;
using TilePatternsFromData.Blits;

namespace TilePatternsFromData
{
    public class UserParameterSet 
    {

        public string m_szName;
        // Bit map size of image source images ( on import this is overridded by the size of the bit map of the source image
        public int m_nSourceImageSizeX;
        public int m_nSourceImageSizeY;
        // Output bit map size of Destination Image
        public int m_nDestinationImagePixelsSizeX;
        public int m_nDestinationImagePixelsSizeY;
        // millimeter size of destination image
        public int m_nDestinationImageMMSizeX;
        public int m_nDestinationImageMMSizeY;
        // size of a real world brick
        public int m_nWorldBrickSizeX;
        public int m_nWorldBrickSizeY;
        // Random seed used for gte spread algorithm of cut tiles
        private int m_nCutTileRandomSeed;
        public int m_nStaggerOffset;
        public int m_nGroutThickness;
        // Source locations for images used in the composition
        public System.Windows.Media.Color m_nGroutColour;
        public System.Windows.Media.Color m_nTileColour;


        public string m_szInputDiffuseTexture1;
        public string m_szInputDiffuseTexture2;
        public string m_szInputDiffuseTexture3;
        public string m_szInputDiffuseTexture4;
        public string m_szInputDiffuseTexture5;
        public string m_szInputDiffuseTexture6;
        public string m_szInputDiffuseTexture7;
        public string m_szInputDiffuseTexture8;
        public string m_szInputDiffuseTexture9;
        public string m_szInputDiffuseTexture10;
        public string m_szInputDiffuseTexture11;
        public string m_szInputDiffuseTexture12;
        public string m_szInputDiffuseTexture13;
        public string m_szInputDiffuseTexture14;
        public string m_szInputDiffuseTexture15;
        public string m_szInputDiffuseTexture16;
        public string m_szInputDiffuseTexture17;
        public string m_szInputDiffuseTexture18;
        public string m_szInputDiffuseTexture19;
        public string m_szInputDiffuseTexture20;
        public string m_szInputDiffuseTexture21;
        public string m_szInputDiffuseTexture22;
        public string m_szInputDiffuseTexture23;
        public string m_szInputDiffuseTexture24;
        public string m_szInputDiffuseTexture25;

        public float m_fBumpAmplitude;
        public string m_szInputBumpTexture1;
        public string m_szInputBumpTexture2;
        public string m_szInputBumpTexture3;
        public string m_szInputBumpTexture4;
        public string m_szInputBumpTexture5;
        public string m_szInputBumpTexture6;
        public string m_szInputBumpTexture7;
        public string m_szInputBumpTexture8;
        public string m_szInputBumpTexture9;
        public string m_szInputBumpTexture10;
        public string m_szInputBumpTexture11;
        public string m_szInputBumpTexture12;
        public string m_szInputBumpTexture13;
        public string m_szInputBumpTexture14;
        public string m_szInputBumpTexture15;
        public string m_szInputBumpTexture16;
        public string m_szInputBumpTexture17;
        public string m_szInputBumpTexture18;
        public string m_szInputBumpTexture19;
        public string m_szInputBumpTexture20;
        public string m_szInputBumpTexture21;
        public string m_szInputBumpTexture22;
        public string m_szInputBumpTexture23;
        public string m_szInputBumpTexture24;
        public string m_szInputBumpTexture25;

        public string m_szBlit1;
        public string m_szBlit2;

        public string m_szPrependTexturePathWith;

        public string m_szOutputPath1;
        public string m_szOutputPath2;

        public UserParameterSet() 
        {
            CachedSourceBitmaps = new Dictionary<string, Bitmap>();
            m_szBlit1 = "";
        }

        public void CreateRandomiser(int nSeed)
        {
            Randomiser = new Random(nSeed);
        }

        public Random Randomiser { get; set; }

        // District tag that is stuck 
        public string CurrentRegionTag { get; set; }

        public bool ParameterSetIsEquivalent(UserParameterSet userParameter)
        {
            if (userParameter == null)
            {
                return false;
            }

            if (userParameter.m_nStaggerOffset != m_nStaggerOffset)
            {
                return false;
            }

            if (userParameter.m_nGroutThickness != m_nGroutThickness)
            {
                return false;
            }

            if (!userParameter.m_nGroutColour.Equals(m_nGroutColour))
            {
                return false;
            }

            if (!userParameter.m_nTileColour.Equals(m_nTileColour))
            {
                return false;
            }

            if (userParameter.m_nWorldBrickSizeX != m_nWorldBrickSizeX)
            {
                return false;
            }
            if (userParameter.m_nWorldBrickSizeY != m_nWorldBrickSizeY)
            {
                return false;
            }

            if (userParameter.m_nSourceImageSizeX != m_nSourceImageSizeX)
            {
                return false;
            }

            if (userParameter.m_nSourceImageSizeY != m_nSourceImageSizeY)
            {
                return false;
            }
            
            if (userParameter.m_nDestinationImagePixelsSizeX != m_nDestinationImagePixelsSizeX)
            {
                return false;
            }

            if (userParameter.m_nDestinationImagePixelsSizeY != m_nDestinationImagePixelsSizeY)
            {
                return false;
            }

             if (userParameter.m_nDestinationImageMMSizeX != m_nDestinationImageMMSizeX)
            {
                return false;
            }

            if (userParameter.m_nDestinationImageMMSizeY != m_nDestinationImageMMSizeY)
            {
                return false;
            }

            if (userParameter.m_nCutTileRandomSeed != m_nCutTileRandomSeed)
            {
                return false;
            }


            if (userParameter.m_nStaggerOffset != m_nStaggerOffset)
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture1, m_szInputDiffuseTexture1) )
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture2, m_szInputDiffuseTexture2))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture3, m_szInputDiffuseTexture3))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture4, m_szInputDiffuseTexture4))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture5, m_szInputDiffuseTexture5))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture6, m_szInputDiffuseTexture6))
            {
                return false;
            }
            
            if (!string.Equals(userParameter.m_szInputDiffuseTexture7, m_szInputDiffuseTexture7))
            {
                return false;
            }


            if (!string.Equals(userParameter.m_szInputDiffuseTexture8, m_szInputDiffuseTexture8))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture9, m_szInputDiffuseTexture9))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szInputDiffuseTexture10, m_szInputDiffuseTexture10))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szBlit1, m_szBlit1))
            {
                return false;
            }

            if (!string.Equals(userParameter.m_szPrependTexturePathWith, m_szPrependTexturePathWith))
            {
                return false;
            }

            return true;
        }

        public void ClearCachedBitmaps()
        {
            foreach (KeyValuePair<string, Bitmap> kvp in CachedSourceBitmaps)
            {
                kvp.Value.Dispose();
            }
            CachedSourceBitmaps.Clear();
        }

        public void AddCachedBitmap(string path, Bitmap bitmap)
        {
            CachedSourceBitmaps.Add(path, bitmap);
        }

        public Bitmap CreateTemporaryBitmap(int nWidth, int nHeight)
        {
            return new Bitmap(nWidth, nHeight);
        }

        public Bitmap CreateBitmap(string path)
        {
            try 
            {
                return CachedSourceBitmaps[ path ];
            }
            catch 
            {
                // This filename may have been derived from the project, so it has the project path all nice and 
                // shiny, but everything is relative to the resource path so we'll chop it up add it on as it is possible
                // the looked for file does not exist at that location
                string szPath = System.IO.Path.Combine(m_szPrependTexturePathWith, path);
                if(File.Exists(szPath))
                {
                    try 
                    {
                        Bitmap bitmap = new Bitmap(szPath);
                        CachedSourceBitmaps.Add(path, bitmap);
                        return bitmap;
                    }
                    catch(Exception)
                    {
                        return null;
                    }
                }
                else 
                {
                    return null;
                }
            }

            



        }

        // Cached bitmaps:
        public Dictionary<string, Bitmap> CachedSourceBitmaps { get; set; }

        // An dictionary of templates so that we can only need to specify something once, where it
        // will include other fields
        public Dictionary<string, TemplateParameter> TemplatedParameters {get; set;}

        // A set of blit box parameters such as height, width and so on which will be sent
        // to the blit drawers etc
        public Dictionary<string, string> BlitParameters {get;set;}

        // A set of parameters for the source so we can move about our source image, not used atm
        public Dictionary<string,string> BlitSourceParameters {get;set;}

        /// <summary>
        /// A set of dimensions so that- given a source bitmap of the class that can be used
        /// in this context- we sough the first one we can use that fits into the dimensions 
        /// that are required for the region ( in RegionsToPaint )
        /// </summary>
        public Dictionary<string, string> DestinationRegionParameters { get; set; }

        /// <summary>
        /// These are the arrangement parameters, which are parameters we bring into the mix specifically in 
        /// arrangement
        /// </summary>
        public Dictionary<string, string> ArrangementParameters { get; set; }

        /// <summary>
        /// A container for all blit profiles. Holds the list of profiles for processing so they can
        /// all get their expressions evaluated at once etc
        /// </summary>
        public BlitProfiles BlitProfiles { get; set; }

        /// <summary>
        /// Lists of blits so we can refer to a map of a blit rom some other pob draw rectangle
        /// </summary>
         public Dictionary<string, BlitSourceImage> ImageMaps { get; set; }

         public Dictionary<string,BlitSourceMap> SourceMaps { get; set; }
        
        /// <summary>
        /// Returns a blit profile dedicated by name from the BlitProfiles dictionary.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Blit GetBlitByName(string name)
        {
            return BlitProfiles.GetBlitProfileByName(name);
        }
        /// <summary>
        /// Addes all the templated argumets calculated from the other arguments
        /// </summary>
        /// <param name="e"></param>
        private void AddTemplatedParameters(Expression e)
        {
            if(TemplatedParameters == null) 
            {
                return;
            }

            foreach(KeyValuePair<string,TemplateParameter> kvp in TemplatedParameters )
            {
                Expression expr = new Expression(kvp.Value.Expression);
                AddNormalUserParameters(expr);
                e.Parameters[kvp.Key] = expr.Evaluate();
            }
        }
        /// <summary>
        /// Gets a bit more complicated, we just add our blit parameters to
        /// the expression, which is a little harder as the Blit parameters is a dictionary
        /// </summary>

        private void SetBlitParameters(Expression e)
        {
            if(BlitParameters == null)
            {
                return;
            }
            foreach(KeyValuePair<string,string> kvp in BlitParameters)
            {
                e.Parameters[kvp.Key] = kvp.Value;
            }
        }

        private void SetBlitSourceParameters(Expression e)
        {
            if (BlitSourceParameters == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> kvp in BlitSourceParameters)
            {
                e.Parameters[kvp.Key] = kvp.Value;
            }
        }

        private void SetDestinationRegionParameters(Expression e)
        {
            if (DestinationRegionParameters == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> kvp in DestinationRegionParameters)
            {
                e.Parameters[kvp.Key] = kvp.Value;
            }
        }      

        /// <summary>
        /// Just a scalar list of all userparameters. This is not in a file it is a list of string/arguments that 
        /// is posted with the request
        /// </summary>
        /// <param name="e"></param>
        private void AddNormalUserParameters(Expression e)
        {
            e.Parameters["Name"] = m_szName;
            e.Parameters["InputTexture1"] = m_szInputDiffuseTexture1;
            e.Parameters["InputTexture2"] = m_szInputDiffuseTexture2;
            e.Parameters["InputTexture3"] = m_szInputDiffuseTexture3;
            e.Parameters["InputTexture4"] = m_szInputDiffuseTexture4;
            e.Parameters["InputTexture5"] = m_szInputDiffuseTexture5;
            e.Parameters["InputTexture6"] = m_szInputDiffuseTexture6;
            e.Parameters["InputTexture7"] = m_szInputDiffuseTexture7;
            e.Parameters["InputTexture8"] = m_szInputDiffuseTexture8;
            e.Parameters["InputTexture9"] = m_szInputDiffuseTexture9;
            e.Parameters["InputTexture10"] = m_szInputDiffuseTexture10;
            e.Parameters["InputTexture11"] = m_szInputDiffuseTexture11;
            e.Parameters["InputTexture12"] = m_szInputDiffuseTexture12;
            e.Parameters["InputTexture13"] = m_szInputDiffuseTexture13;
            e.Parameters["InputTexture14"] = m_szInputDiffuseTexture14;
            e.Parameters["InputTexture15"] = m_szInputDiffuseTexture15;
            e.Parameters["InputTexture16"] = m_szInputDiffuseTexture16;
            e.Parameters["InputTexture17"] = m_szInputDiffuseTexture17;
            e.Parameters["InputTexture18"] = m_szInputDiffuseTexture18;
            e.Parameters["InputTexture19"] = m_szInputDiffuseTexture19;
            e.Parameters["InputTexture20"] = m_szInputDiffuseTexture20;
            e.Parameters["InputTexture21"] = m_szInputDiffuseTexture21;
            e.Parameters["InputTexture22"] = m_szInputDiffuseTexture22;
            e.Parameters["InputTexture23"] = m_szInputDiffuseTexture23;
            e.Parameters["InputTexture24"] = m_szInputDiffuseTexture24;
            e.Parameters["InputTexture25"] = m_szInputDiffuseTexture25;
            
            e.Parameters["InputBumpTexture1"] = m_szInputBumpTexture1;
            e.Parameters["InputBumpTexture2"] = m_szInputBumpTexture2;
            e.Parameters["InputBumpTexture3"] = m_szInputBumpTexture3;
            e.Parameters["InputBumpTexture4"] = m_szInputBumpTexture4;
            e.Parameters["InputBumpTexture5"] = m_szInputBumpTexture5;
            e.Parameters["InputBumpTexture6"] = m_szInputBumpTexture6;
            e.Parameters["InputBumpTexture7"] = m_szInputBumpTexture7;
            e.Parameters["InputBumpTexture8"] = m_szInputBumpTexture8;
            e.Parameters["InputBumpTexture9"] = m_szInputBumpTexture9;
            e.Parameters["InputBumpTexture10"] = m_szInputBumpTexture10;
            e.Parameters["InputBumpTexture11"] = m_szInputBumpTexture11;
            e.Parameters["InputBumpTexture12"] = m_szInputBumpTexture12;
            e.Parameters["InputBumpTexture13"] = m_szInputBumpTexture13;
            e.Parameters["InputBumpTexture14"] = m_szInputBumpTexture14;
            e.Parameters["InputBumpTexture15"] = m_szInputBumpTexture15;
            e.Parameters["InputBumpTexture16"] = m_szInputBumpTexture16;
            e.Parameters["InputBumpTexture17"] = m_szInputBumpTexture17;
            e.Parameters["InputBumpTexture18"] = m_szInputBumpTexture18;
            e.Parameters["InputBumpTexture19"] = m_szInputBumpTexture19;
            e.Parameters["InputBumpTexture20"] = m_szInputBumpTexture20;
            e.Parameters["InputBumpTexture21"] = m_szInputBumpTexture21;
            e.Parameters["InputBumpTexture22"] = m_szInputBumpTexture22;
            e.Parameters["InputBumpTexture23"] = m_szInputBumpTexture23;
            e.Parameters["InputBumpTexture24"] = m_szInputBumpTexture24;
            e.Parameters["InputBumpTexture25"] = m_szInputBumpTexture25;
            
            e.Parameters["DestinationImagePixelsSizeX"] = m_nDestinationImagePixelsSizeX;
            e.Parameters["DestinationImagePixelsSizeY"] = m_nDestinationImagePixelsSizeY;

            e.Parameters["DestinationImageMMSizeX"] = m_nDestinationImageMMSizeX;
            e.Parameters["DestinationImageMMSizeY"] = m_nDestinationImageMMSizeY;

            e.Parameters["WorldBrickSizeX"] = m_nWorldBrickSizeX;
            e.Parameters["WorldBrickSizeY"] = m_nWorldBrickSizeY;
            
            e.Parameters["CutTileRandomSeed"] = m_nCutTileRandomSeed;
            
            e.Parameters["StaggerOffset"] = m_nStaggerOffset;
            e.Parameters["GroutThickness"] = m_nGroutThickness;
            
            e.Parameters["GroutColour"] = m_nGroutColour.ToString();
            e.Parameters["TileColour"] = m_nTileColour.ToString();

            SetBlitParameters(e);
            SetBlitSourceParameters(e);
            SetDestinationRegionParameters(e);

           
        }       

        /// <summary>
        /// Sets us our expression where all the arguments are extab added to it, so that wwe
        /// can put functions or values as the expression and get a nice value back.
        /// </summary>
        /// <param name="e"></param>
        public void SetUpArguments( Expression e)
        {
            AddNormalUserParameters(e);
            AddTemplatedParameters(e);          
        }

        public object EvaluateExpression(string szExpression)
        {
            if (szExpression == null)
            {
                return null;
            }
            Expression expr = new Expression(szExpression);
            SetUpArguments( expr);
            return expr.Evaluate();
        }

        public object EvaluateDoubleExpression(string szExpression)
        {
            Expression expr = new Expression(szExpression);
            SetUpArguments(expr);
            return expr.Evaluate();
        }

        public int EvaluateIntegerExpression(string szExpression)
        {
            Expression expr = new Expression(szExpression);
            SetUpArguments(expr);
            object result = expr.Evaluate();
            if (result == null)
            {
                return 0;
            }
            string text = expr.Evaluate() as string;
            if (text == null)
            {
                if (result is double)
                {
                    return (int)Math.Round((double)result);
                }
                else if (result is int)
                {
                    return (int)result;
                }
                else if (result is long || result is decimal || result is float)
                {
                    return (int)Math.Round(Convert.ToDouble(result));
                }
            }

            int number = 0;
            int.TryParse(text, out number);
            return number;
        }

        public string EvaluateStringExpression(string szExpression)
        {
            Expression expr = new Expression(szExpression);
            SetUpArguments(expr);
            return expr.Evaluate() as string;
        }
        /// <summary>
        /// Works out expressions in this user parameter set. Used for Blit Profiles
        /// to be precomputed before their children blits in turn run their expressions
        /// </summary>
        /// <param name="userParameterSet"></param>
        public void EvaluateExpressions(UserParameterSet userParameterSet)
        {
            BlitProfiles.EvaluateExpression(userParameterSet);
        }

        public void ClearBlitSourceParameters()
        {
            if (BlitSourceParameters == null)
            {
                BlitSourceParameters = new Dictionary<string, string>();
            }
            else
            {
                BlitSourceParameters.Clear();
            }
        }

        public void ClearBlitParameters()
        {
            if (BlitParameters == null)
            {
                BlitParameters = new Dictionary<string, string>();
            }
            else
            {
                BlitParameters.Clear();
            }
        }

        public void AddBlitParameter(string szName, string szValue)
        {
            if (BlitParameters == null)
            {
                return;
            }
            BlitParameters.Add(szName, szValue);
        }


        public void AddBlitSourceParameter(string szName, string szValue)
        {
            if (BlitSourceParameters == null)
            {
                return;
            }
            BlitSourceParameters.Add(szName, szValue);
        }


        public void ClearArrangementParameters()
        {
            if (ArrangementParameters == null)
            {
                ArrangementParameters = new Dictionary<string, string>();
            }
            else
            {
                ArrangementParameters.Clear();
            }
        }

        public void AddArrangementParameter(string szName, string szValue)
        {
            if (ArrangementParameters == null)
            {
                return;
            }
            ArrangementParameters.Add(szName, szValue);
        }


        public void ClearDestinationRegionParameters()
        {
            if (DestinationRegionParameters == null)
            {
                DestinationRegionParameters = new Dictionary<string, string>();
            }
            else
            {
                DestinationRegionParameters.Clear();
            }
        }

        public void AddDestinationRegionParameter(string szName, string szValue)
        {
            if (DestinationRegionParameters == null)
            {
                return;
            }
            DestinationRegionParameters.Add(szName, szValue);
        }
        /// <summary>
        /// Our get/set method for the random seed so we can have random cut tiles etc
        /// </summary>
        public int RandomSeed
        {
            get
            {
                return m_nCutTileRandomSeed;
            }
            set
            {
                m_nCutTileRandomSeed = value;
                // Changing the random seed re-creastes the randomiser
                Randomiser = new Random(m_nCutTileRandomSeed);
            }
        }

        /// <summary>
        /// Returns a randomic number but from within a given number of ranges so that we can have
        /// some control of where we might want it to be
        /// </summary>
        /// <param name="nMin"></param>
        /// <param name="nMax"></param>
        /// <returns></returns>

        public int GetRandomIntegerWithinRange(int nMin, int nMax)
        {
            return Randomiser.Next(nMin, nMax);
        }

        /// <summary>
        /// Cleans up anything that is reliant on resources where the object has a set lifecycle
        /// </summary>
        public void DestroyResources()
        {
            foreach (KeyValuePair<string, Bitmap> kvp in CachedSourceBitmaps)
            {
                kvp.Value.Dispose();
            }
            CachedSourceBitmaps = null;
        }

        /// <summary>
        /// Try to find image in image maps list. If no image map of that name is found return null.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public BlitSourceImage GetImageMapByName(string name) 
        {
            if(!ImageMaps.ContainsKey(name))
            {
                return null;
            }
            return ImageMaps[name];
        }

        
    }
}
