using System;
using System.Collections.Generic;
using System.Windows;      // MessageBox
using System.Xml;
using System.IO;
using TilePatternsFromData.ExpressionEvaluator;


namespace TilePatternsFromData
{
    public class ExtractBlitProfiles
    {
        private string m_szBlitDataPath;                        // path to profiles
        private string m_szPrependTexturePath;

        // Constructor
        public ExtractBlitProfiles(string szBlitData, string szPrependPath)
        {
            this.m_szBlitDataPath = szBlitData;

            this.BlitProfiles = null;
            this.SourceMaps = new Dictionary<string, BlitSourceMap>();
            this.ImageMaps = new Dictionary<string, TilePatternsFromData.ImageMaps.BlitSourceImage>();
            this.TemplatedParameters = new Dictionary<string, TemplateParameter>();
            this.m_szPrependTexturePath = szPrependPath;
        }
        public Dictionary<string, BlitSourceMap> SourceMaps { get; set; }
        
        public Dictionary<string, TilePatternsFromData.ImageMaps.BlitSourceImage> ImageMaps { get; set; }

        public Dictionary<string, TemplateParameter> TemplatedParameters { get; set; }
        public void GiveProfilesToUserParameterSet(UserParameterSet userParameterSet)
        {
             userParameterSet.BlitProfiles = this.BlitProfiles;
            userParameterSet.ImageMaps = this.ImageMaps;
            userParameterSet.SourceMaps = this.SourceMaps;
            userParameterSet.TemplatedParameters = this.TemplatedParameters;
            userParameterSet.BlitProfiles.EvaluateExpressionIsDirty(userParameterSet);
        }

        public bool Extract()
        {
            if (!this.Load())
            {
                return false;
            }
            return true;
        }
        public BlitSourceMap GetPreviouslyExtractedSourceMapByName(string name)
        {
            if (this.SourceMaps.ContainsKey(name) == false)
            {
                return null;
            }
            return (this.SourceMaps[name]);
        }
        public TilePatternsFromData.ImageMaps.BlitSourceImage GetPreviouslyExtractedImageMapByPath(string name)
        {
            if (this.ImageMaps.ContainsKey(name)==false)
            {
                return null;    
            }
            
            return (this.ImageMaps[name]);
        }
        private TilePatternsFromData.ImageMaps.BlitSourceColour ExtractBlitSourceColor(XmlNode nodeBlitSourceColour)
        {
            int nWeighting = 1;
            string szSourceColourName = System.Guid.NewGuid().ToString();
            if (nodeBlitSourceColour.Attributes.GetNamedItem("name") != null) 
            { 
                szSourceColourName = nodeBlitSourceColour.Attributes["name"].Value; 
            }
            if (nodeBlitSourceColour.Attributes.GetNamedItem("weighting") != null) 
            { 
                int.TryParse(nodeBlitSourceColour.Attributes["weighting"].Value, out nWeighting); 
            }
            string szTextureImageSourceSizeX = nodeBlitSourceColour.Attributes["sourceimagesizex"].Value;
            string szTextureImageSourceSizeY = nodeBlitSourceColour.Attributes["sourceimagesizey"].Value;
            return new TilePatternsFromData.ImageMaps.BlitSourceColour(szSourceColourName, nodeBlitSourceColour.InnerText, szTextureImageSourceSizeX, szTextureImageSourceSizeY, nWeighting);
        }
        
        private TilePatternsFromData.ImageMaps.BlitSourceBlit ExtractBlitSourceBlit(XmlNode nodeBlitSourceBlit)
        {
            string szRotation = "";
            XmlNode nodeBlitSourceBlitRotation=nodeBlitSourceBlit.Attributes.GetNamedItem("rotation");
            if (nodeBlitSourceBlitRotation != null)
            {
                szRotation = nodeBlitSourceBlitRotation.Value;
            }
            ExpressionEvalRegion sourceRegionDescription = null;
            XmlNode nodeSourceRegion = nodeBlitSourceBlit.SelectSingleNode("src_rect");
            if (nodeSourceRegion != null) 
            { 
                sourceRegionDescription = ExtractRegion(nodeSourceRegion); 
            }
            
            string szTargetName = "";
            if (nodeBlitSourceBlit.Attributes.GetNamedItem("targetname") != null)
            {
                szTargetName = nodeBlitSourceBlit.Attributes["targetname"].Value;
            }
            

            int nBlitSourceWeighting = 1;
            string szBlitSourceName = System.Guid.NewGuid().ToString();
            if (nodeBlitSourceBlit.Attributes.GetNamedItem("name") != null) 
            { 
                szBlitSourceName = nodeBlitSourceBlit.Attributes["name"].Value; 
            }
            if (nodeBlitSourceBlit.Attributes.GetNamedItem("weighting") != null) 
            { 
                int.TryParse(nodeBlitSourceBlit.Attributes["weighting"].Value, out nBlitSourceWeighting); 
            }
            string szBlitSourceImageSourceSizeX = nodeBlitSourceBlit.Attributes["sourceimagesizex"].Value;
            string szBlitSourceImageSourceSizeY = nodeBlitSourceBlit.Attributes["sourceimagesizey"].Value;
            return new TilePatternsFromData.ImageMaps.BlitSourceBlit(szBlitSourceName, szTargetName, szRotation, nBlitSourceWeighting, sourceRegionDescription, szBlitSourceImageSourceSizeX, szBlitSourceImageSourceSizeY);
        }
        
        private TilePatternsFromData.ImageMaps.BlitSourceImage ExtractBlitSourceImage(XmlNode nodeBlitSourceImage)
        {
            string szRotation = "";
            XmlNode nodeBlitSourceImageRotation = nodeBlitSourceImage.Attributes.GetNamedItem("rotation");
            if (nodeBlitSourceImageRotation != null) 
            { 
                szRotation = nodeBlitSourceImageRotation.Value; 
            }

            string szSourceMapName = "";
            XmlNode nodeName = nodeBlitSourceImage.Attributes.GetNamedItem("name");
            if (nodeName != null) 
            {
                szSourceMapName = nodeName.Value;
            }
            string szBlitSourceImageType = "";
            int nBlitSourceImageWeighting = 1;
            if (szSourceMapName.Length == 0)
            {
                szSourceMapName = System.Guid.NewGuid().ToString();
            }
            TilePatternsFromData.ImageMaps.BlitSourceImage blitSourceImage = this.GetPreviouslyExtractedImageMapByPath(szSourceMapName);

            if (blitSourceImage == null)
            {
                if (nodeBlitSourceImage.Attributes.GetNamedItem("type") != null) 
                { 
                    szBlitSourceImageType = nodeBlitSourceImage.Attributes["type"].Value; 
                }
                if (nodeBlitSourceImage.Attributes.GetNamedItem("weighting") != null)
                {
                    int.TryParse(nodeBlitSourceImage.Attributes["weighting"].Value, out nBlitSourceImageWeighting); 
                }
                ExpressionEvalRegion sourceRegionDescription = null;
                XmlNode nodeSourceRegion = nodeBlitSourceImage.SelectSingleNode("src_rect");
                if (nodeSourceRegion != null) 
                { 
                    sourceRegionDescription = this.ExtractRegion(nodeSourceRegion); 
                }
                string szTextureImagePath = "";
                {
                    string szExplicitPath = "no";
                    XmlNode nodeBlitSourceImagePath = nodeBlitSourceImage.SelectSingleNode("path");
                    XmlNode nodeExplicit = null;
                    if (nodeBlitSourceImagePath != null)
                    {
                        nodeExplicit = nodeBlitSourceImagePath.Attributes.GetNamedItem("explicit");
                    }
                    if (nodeExplicit != null)
                    {
                        szExplicitPath = nodeExplicit.Value;
                    }
                    if (nodeBlitSourceImagePath != null)
                    {
                        szTextureImagePath = nodeBlitSourceImagePath.InnerText;
                        if (szExplicitPath == "yes")
                        {
                            szTextureImagePath = Path.Combine(this.m_szPrependTexturePath, szTextureImagePath);
                        }
                    }
                }
                blitSourceImage = new TilePatternsFromData.ImageMaps.BlitSourceImage(szSourceMapName, szTextureImagePath, szBlitSourceImageType, szRotation, nBlitSourceImageWeighting, sourceRegionDescription);
                try
                {
                    this.ImageMaps.Add(szSourceMapName, blitSourceImage);
                }
                catch
                {
                    // Duplicate...
                    szSourceMapName = System.Guid.NewGuid().ToString();
                    this.ImageMaps.Add(szSourceMapName, blitSourceImage);
                }
            }
            return blitSourceImage;
        }
        private BlitSourceMap ExtractSourceMap(XmlNode parentNode)
        {
            BlitSourceMap sourceMap=null;
            XmlNode nodeSourceMap = parentNode.SelectSingleNode("sourcemap");
            if (nodeSourceMap!=null)
            {
                string szSourceMapName = System.Guid.NewGuid().ToString();
                XmlNode nodeSourceMapName = nodeSourceMap.Attributes.GetNamedItem("name");
                if (nodeSourceMapName != null) 
                { 
                    szSourceMapName = nodeSourceMapName.Value; 
                }
                if (szSourceMapName == "") 
                { 
                    szSourceMapName = System.Guid.NewGuid().ToString();
                }
                sourceMap = new BlitSourceMap(szSourceMapName);
                try
                {
                    this.SourceMaps.Add(szSourceMapName, sourceMap);
                }
                catch (System.Exception)
                {
                    szSourceMapName = System.Guid.NewGuid().ToString();
                    this.SourceMaps.Add(szSourceMapName, sourceMap);
                }


                foreach (XmlNode nodeBlitSourceColor in nodeSourceMap.SelectNodes("blitsourcecolour"))
                {
                    TilePatternsFromData.ImageMaps.BlitSourceColour blitSourceColour = this.ExtractBlitSourceColor(nodeBlitSourceColor);
                    string szSubSourceMapName = blitSourceColour.Name;

                    try
                    {
                        sourceMap.BlitSources.Add(szSubSourceMapName, blitSourceColour);
                    }
                    catch (System.Exception)
                    {
                        szSubSourceMapName = System.Guid.NewGuid().ToString();
                        sourceMap.BlitSources.Add(szSubSourceMapName, blitSourceColour);
                    }
                }
                foreach (XmlNode nodeBlitSourceBlit in nodeSourceMap.SelectNodes("blitsourceblit"))
                {
                    TilePatternsFromData.ImageMaps.BlitSourceBlit blitSourceBlit = this.ExtractBlitSourceBlit(nodeBlitSourceBlit);
                    string szSubSourceMapName = blitSourceBlit.Name;

                    try
                    {
                        sourceMap.BlitSources.Add(szSubSourceMapName, blitSourceBlit);
                    }
                    catch (System.Exception)
                    {
                        szSubSourceMapName = System.Guid.NewGuid().ToString();
                        sourceMap.BlitSources.Add(szSubSourceMapName, blitSourceBlit);
                    }
                }
                foreach (XmlNode nodeBlitSourceImage in nodeSourceMap.SelectNodes("blitsourceimage"))
                {
                    TilePatternsFromData.ImageMaps.BlitSourceImage blitSourceImage = this.ExtractBlitSourceImage(nodeBlitSourceImage);
                    string szSubSourceMapName = blitSourceImage.Name;

                    try
                    {
                        sourceMap.BlitSources.Add(blitSourceImage.Name, blitSourceImage);
                    }
                    catch (System.Exception)
                    {
                        szSubSourceMapName = System.Guid.NewGuid().ToString();
                        sourceMap.BlitSources.Add(szSubSourceMapName, blitSourceImage);
                    }
                }
            }
            return sourceMap;
        }
        private ExpressionEvalRegion ExtractRegion(XmlNode parentNode)
        {
            string top = "";
            string left = "";
            string width = "";
            string height = "";

            XmlNode nodeTop = parentNode.SelectSingleNode("top");
            if (nodeTop != null)
            {
                top = nodeTop.InnerText;
            }
            XmlNode nodeLeft = parentNode.SelectSingleNode("left");
            if (nodeLeft != null)
            {
                left = nodeLeft.InnerText;
            }
            XmlNode nodeWidth = parentNode.SelectSingleNode("width");
            if (nodeWidth != null)
            {
                width = nodeWidth.InnerText;
            }
            XmlNode nodeHeight = parentNode.SelectSingleNode("height");
            if (nodeHeight != null)
            {
                height = nodeHeight.InnerText;
            }
            return new ExpressionEvalRegion(top, left, width, height, false, false, "");
        }
        private void ExtractRect(XmlNode parentNode, out string szTop, out string szLeft, out string szWidth, out string szHeight)
        {
            szTop = szLeft = szWidth = szHeight = "0" ;
            XmlNode nodeTop = parentNode.SelectSingleNode("top");
            if (nodeTop != null)
            {
                szTop = nodeTop.InnerText;
            }
            XmlNode nodeLeft = parentNode.SelectSingleNode("left");
            if (nodeLeft != null)
            {
                szLeft = nodeLeft.InnerText;
            }
            XmlNode nodeWidth = parentNode.SelectSingleNode("width");
            if (nodeWidth != null)
            {
                szWidth = nodeWidth.InnerText;
            }
            XmlNode nodeHeight = parentNode.SelectSingleNode("height");
            if (nodeHeight != null)
            {
                szHeight = nodeHeight.InnerText;
            }
        }
        private BlitDrawUseBlit ExtractBlitDrawUseBlit(XmlNode parentNode)
        {
            string szName = "";
            string top, left, width, height;   
            XmlNode nodeAttributeName = parentNode.Attributes.GetNamedItem("name");
            if (nodeAttributeName != null)
            {
                szName = nodeAttributeName.Value;
            }
            else
            {
                szName = System.Guid.NewGuid().ToString();
            }
            this.ExtractRect(parentNode, out top, out left, out width, out height);
            return new BlitDrawUseBlit(szName, top, left, width, height);
        }
        
        private TilePatternsFromData.Blits.BlitDrawRectangle ExtractBlitDrawRectangle(XmlNode blitRectangleNode)
        {
           string szName = this.ExtractStringAttribute(blitRectangleNode, "name");
            string szRegionTagMatch = this.ExtractOptionalStringAttribute(blitRectangleNode, "regiontagmatch");

            string top= null, left=null, width=null, height=null;
            string szRotation="none";
            string szBackgroundColour = "GroutColour";
            XmlNode nodeDestinationRegion = blitRectangleNode.SelectSingleNode("dest_rect");
            if (nodeDestinationRegion != null)
            {
                if (nodeDestinationRegion.Attributes.GetNamedItem("backgroundcolour") != null)
                {
                    szBackgroundColour = nodeDestinationRegion.Attributes["backgroundcolour"].Value;
                }
                else
                {
                    szBackgroundColour = "";
                }
                if (nodeDestinationRegion.Attributes.GetNamedItem("rotation") != null)
                {
                    szRotation = nodeDestinationRegion.Attributes["rotation"].Value;
                }
                ExtractRect(nodeDestinationRegion, out top, out left, out width, out height);
            }
            BlitSourceMap rectangleSourceMap = this.ExtractSourceMap(blitRectangleNode);
            ExpressionEvalRegion destinationBlitRegion = new ExpressionEvalRegion(top, left, width, height, false, true, szRegionTagMatch);
            return new TilePatternsFromData.Blits.BlitDrawRectangle(szName, szBackgroundColour, rectangleSourceMap, destinationBlitRegion, szRotation, szRegionTagMatch);
        }
        private string ExtractOptionalStringAttribute(XmlNode node, string szKey)
        {
            string returnValue = "";
            XmlNode nodeRegionTagMatch = node.Attributes.GetNamedItem(szKey);
            if (nodeRegionTagMatch == null)
            {
                returnValue = "";
            }
            else
            {
                returnValue = nodeRegionTagMatch.Value;
            }
            return returnValue;
        }
        private string ExtractStringAttribute(XmlNode node, string szKey)
        {
            string returnValue = "";
            XmlNode nodeName = node.Attributes.GetNamedItem(szKey);
            if (nodeName == null)
            {
                returnValue = System.Guid.NewGuid().ToString();
            }
            else
            {
                returnValue = nodeName.Value;
            }
            return returnValue;
        }
        private Blit ExtractBlit(XmlNode blitExtractNode)
        {
            List<TilePatternsFromData.Blits.BlitDraw> blitDraws=new List<TilePatternsFromData.Blits.BlitDraw>();

            

            foreach(XmlNode nodeRectangle in blitExtractNode.SelectNodes("rectangle"))
            {
                TilePatternsFromData.Blits.BlitDraw blitDraw=this.ExtractBlitDrawRectangle(nodeRectangle);
                if (blitDraw != null)
                {
                    blitDraws.Add(blitDraw);
                }
            }
            foreach (XmlNode nodeUseBlit in blitExtractNode.SelectNodes("use"))
            {
                TilePatternsFromData.Blits.BlitDraw blitDrawUseBlit = this.ExtractBlitDrawUseBlit(nodeUseBlit);
                if (blitDrawUseBlit != null)
                {
                    blitDraws.Add(blitDrawUseBlit);
                }
            }
            return new Blit(this.ExtractStringAttribute(blitExtractNode, "name")
                            , this.ExtractOptionalStringAttribute(blitExtractNode, "backgroundcolour")
                            , blitDraws
                            , this.ExtractOptionalStringAttribute(blitExtractNode, "cache_for_all_destination_regions")=="yes");
        }
        private void AddBlit(Blit blit)
        {
            this.BlitProfiles.AddBlit(blit);
        }
        private void AddTemplatedParameter(TemplateParameter templatedParameter)
        {
            this.TemplatedParameters.Add(templatedParameter.Name, templatedParameter);
        }
        public TemplateParameter ExtractTemplateParameter(XmlNode parentNode)
        {
            return new TemplateParameter(parentNode.Attributes["name"].Value,parentNode.InnerText);
        }
        public bool Load()
        {
            try
            {
                this.BlitProfiles = new BlitProfiles(this.m_szBlitDataPath);
                foreach (string xmlProfileFile in System.IO.Directory.EnumerateFiles(this.m_szBlitDataPath, "*.xml", SearchOption.AllDirectories))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlProfileFile);

                    // extract the blits
                    XmlNodeList blitNodes=doc.SelectNodes("blits/blit");
                    foreach(XmlNode blitNode in blitNodes)
                    {
                        try
                        {
                            Blit blit = this.ExtractBlit(blitNode);
                            this.AddBlit(blit);
                        }
                        catch (System.Exception)
                        {
                            MessageBox.Show("Error Loading Blit Profile: " + blitNode.ToString());

                        }
                    }
                    // Get Template Parameters

                    XmlNodeList templatedParametersList = doc.SelectNodes("blits/template_parameters/template_parameter");
                    foreach (XmlNode templatedParameterListNode in templatedParametersList)
                    {
                            TemplateParameter templatedParameter = this.ExtractTemplateParameter(templatedParameterListNode);
                            this.AddTemplatedParameter(templatedParameter);
                    }
                }
                return true;
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Error Loading Blit Profiles: " + e.Message);
                return false;
            }
        }
        public BlitProfiles BlitProfiles { get; set; }
    }
}
