using System.Collections.Generic;
using System.Drawing;
using TilePatternsFromData.Blits;
using TilePatternsFromData.ExpressionEvaluator;


namespace TilePatternsFromData
{
    public class Blit
    {
        public Blit(string szBlitName, string szBackgroundColour, List<BlitDraw> blitDrawings, bool bCacheBlit)
        {
            this.Name = szBlitName;
            this.BackgroundColour = new ExpressionEvalColour(szBackgroundColour, false);
            this.BlitDrawings = blitDrawings;
            this.CacheBlitForAllDestinationRegions = bCacheBlit;
            this.CachedBlit = null;
        }
        public bool CacheBlitForAllDestinationRegions { get; set; }
        public Bitmap CachedBlit { get; set; }
        public string Name { get; set; }
        private ExpressionEvalColour BackgroundColour { get; set; }
        public List<BlitDraw> BlitDrawings { get; set; }
        public List<BlitDrawUseBlit> UseBlits { get; set; }
        public BlitSourceMap SourceMaps { get; set; }
        private void ClearBlits()
        {
            if (this.UseBlits == null)
            {
                this.UseBlits = new List<BlitDrawUseBlit>();
            }
            else
            {
                this.UseBlits.Clear();
            }
        }
        public void EvaluateExpressions(UserParameterSet userParameterSet)
        {
            foreach(BlitDraw blitDraw in this.BlitDrawings)
            {
                if (blitDraw.RegionTagMatch.Length==0 || (blitDraw.RegionTagMatch.Length>0 && userParameterSet.CurrentRegionTag == blitDraw.RegionTagMatch))
                {
                    blitDraw.EvaluateExpressions(userParameterSet);
                }
            }
        }
        public void DestroyResources()
        {
            if (this.CachedBlit != null)
            {
                this.CachedBlit.Dispose();
                this.CachedBlit = null;
            }
        }
        public void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            this.DestroyResources();
            foreach (BlitDraw blitDraw in this.BlitDrawings)
            {
                if (blitDraw.RegionTagMatch.Length == 0 || (blitDraw.RegionTagMatch.Length > 0 && userParameterSet.CurrentRegionTag == blitDraw.RegionTagMatch))
                {
                    blitDraw.EvaluateExpressionIsDirty(userParameterSet);
                }
            }
        }
        public void DoBlit(Graphics parentGraphics, UserParameterSet userParameterSet, int nWidth, int nHeight)
        {
            if (this.CacheBlitForAllDestinationRegions)
            {
                if (this.CachedBlit == null)
                {
                    this.CachedBlit = new Bitmap(nWidth, nHeight);
                    using (Graphics g = Graphics.FromImage(this.CachedBlit))
                    {
                        foreach (BlitDraw blitDraw in this.BlitDrawings)
                        {
                            if (blitDraw.RegionTagMatch.Length == 0 || (blitDraw.RegionTagMatch.Length > 0 && userParameterSet.CurrentRegionTag == blitDraw.RegionTagMatch))
                            {
                                blitDraw.DoBlit(g, userParameterSet, nWidth, nHeight);
                            }
                        }
                    }
                }
                parentGraphics.DrawImage(this.CachedBlit, 0, 0);
            }
            else
            {
                foreach (BlitDraw blitDraw in this.BlitDrawings)
                {
                    if (blitDraw.RegionTagMatch.Length == 0 || (blitDraw.RegionTagMatch.Length > 0 && userParameterSet.CurrentRegionTag == blitDraw.RegionTagMatch))
                    {
                        blitDraw.DoBlit(parentGraphics, userParameterSet, nWidth, nHeight);
                    }
                }
            }
        }
    }
}
