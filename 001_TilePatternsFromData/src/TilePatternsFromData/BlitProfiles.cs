using System.Collections.Generic;


namespace TilePatternsFromData
{
    public class BlitProfiles
    {
        private string m_szBlitDataPath;            // param: path to profiles (not required after constructor)

        // Constructor
        public BlitProfiles(string szBlitData)
        {
            this.m_szBlitDataPath = szBlitData;
            this.Blits = new Dictionary<string, Blit>();
        }
        public Dictionary<string, Blit> Blits { get; set; }
        public Dictionary<string, TemplateParameter> TemplatedParameters { get; set; }
        public Dictionary<string, BlitSourceMap> BlitSourceMaps { get; set; }
        public Dictionary<string, TilePatternsFromData.ImageMaps.BlitSourceImage> ImageMaps { get; set; }
        public void EvaluateExpression(UserParameterSet userParameterSet)
        {
            if (this.ImageMaps == null)
            {
                return;
            }
            foreach (KeyValuePair<string, TilePatternsFromData.ImageMaps.BlitSourceImage> entry in this.ImageMaps)
            {
                entry.Value.EvaluateExpression(userParameterSet);
            }
        }
        public void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            foreach(KeyValuePair<string, Blit> entry in this.Blits)
            {
                entry.Value.EvaluateExpressionIsDirty(userParameterSet);
            }
        }
        public Blit GetBlitProfileByName(string name)
        {
            try
            {
                return this.Blits[name];
            }
            catch
            {
                return null;
            }
        }
        public BlitSourceMap GetSourceMapByName(string name)
        {
            return (BlitSourceMaps[name]);
        }
        public TilePatternsFromData.ImageMaps.BlitSourceImage GetImageMapByName(string name)
        {
            return (this.ImageMaps[name]);
        }
        public void AddBlit(Blit blit)
        {
            this.Blits.Add(blit.Name, blit);
        }

        public void AddSourceMap(BlitSourceMap sourceMap)
        {
            this.BlitSourceMaps.Add(sourceMap.Name,sourceMap);
        }
        public void AddImageMap(TilePatternsFromData.ImageMaps.BlitSourceImage imageMap)
        {
            this.ImageMaps.Add(imageMap.Name, imageMap);
        }
    }
}
