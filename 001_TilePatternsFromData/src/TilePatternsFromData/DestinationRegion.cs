using System.Drawing;
using System.Collections.Generic;


namespace TilePatternsFromData
{
    public class DestinationRegion
    {
        private ExpressionEvalRegion mRegion;
        private List<Blit> mBlitRegions;
        private string m_szTag;

        public DestinationRegion()
        {
            this.Initialise();
        }
        public DestinationRegion(ExpressionEvalRegion regionParameters)
        {
            this.Initialise();
            this.mRegion = regionParameters;
        }
        public DestinationRegion(ExpressionEvalRegion regionParameters, string szTag)
        {
            this.Initialise();
            this.m_szTag = szTag;
            this.mRegion = regionParameters;
        }
        public string Tag
        {
            get
            {
                return (this.m_szTag);
            }
        }
        private void Initialise()
        {
            this.mBlitRegions = new List<Blit>();
            this.mRegion = null;
        }
        public void AddBlit(Blit blit)
        {
            if (blit == null)
            {
                return;
            }
            this.mBlitRegions.Add(blit);
        }
        public void ClearVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.ClearDestinationRegionParameters();
        }
        public void AddVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.AddDestinationRegionParameter("DestinationRegionWidth", this.mRegion.Width.ToString());
            userParameterSet.AddDestinationRegionParameter("DestinationRegionHeight", this.mRegion.Height.ToString());
        }

        public void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            userParameterSet.CurrentRegionTag = this.m_szTag;
            this.mRegion.EvaluateExpressionIsDirty(userParameterSet);
            
            foreach (Blit r in this.mBlitRegions)
            {
                r.EvaluateExpressionIsDirty(userParameterSet);
            }
        }
        public void EvaluateExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.CurrentRegionTag = this.m_szTag;
            foreach (Blit r in this.mBlitRegions)
            {
                r.EvaluateExpressions(userParameterSet);
            }
        }

        public void BlitOntoDestinationRegion(Graphics graphics, UserParameterSet userParameters, bool WrapDestinationRegionX, bool WrapDestinationRegionY)
        {
            userParameters.CurrentRegionTag = this.m_szTag;
            using (Bitmap region = userParameters.CreateTemporaryBitmap(this.mRegion.Width, this.mRegion.Height))
            {
                if (region == null) 
                {
                    return; 
                }
                using (Graphics regionGraphics = Graphics.FromImage(region))
                {
                    foreach (Blit blit in this.mBlitRegions)
                    {
                        blit.DoBlit(regionGraphics, userParameters, this.mRegion.Width, this.mRegion.Height);
                    }
                    int i = this.mRegion.Left;
                    int j = this.mRegion.Top;
                    int w = this.mRegion.Width;
                    int h = this.mRegion.Height;

                    if (i < 0)
                    {
                        i += w;
                    }
                    int pa = i;
                    int e = i + w;
                    int ba = j;
                    int f = j + h;
                    Rectangle floorSourceRect = new Rectangle(0, 0, region.Width, region.Height);
                    Rectangle floorDestinationRect = new Rectangle(i, j, w, h);

                    Rectangle overlappingSourceRect = new Rectangle(0, 0, region.Width, region.Height);
                    Rectangle overlappingDestinationRect = new Rectangle(i, j, w, h);
                    bool overlapping = false;

                    if (pa >= 0 && pa <= userParameters.m_nDestinationImagePixelsSizeX && e > userParameters.m_nDestinationImagePixelsSizeX) // Horizontal overlap
                    {
                        int nOverlap = e - userParameters.m_nDestinationImagePixelsSizeX;
                        floorSourceRect.Width = floorSourceRect.Width - nOverlap;
                        floorDestinationRect.Width -= nOverlap;
                        if (WrapDestinationRegionX == true)
                        {
                            overlapping = true;
                            overlappingSourceRect.X = this.mRegion.Width - nOverlap;
                            overlappingSourceRect.Width = nOverlap;
                            overlappingDestinationRect.X = 0;
                            overlappingDestinationRect.Width = nOverlap;
                        }
                    }
                    else if (pa < 0 && e > 0 && e < userParameters.m_nDestinationImagePixelsSizeX)
                    {
                        floorSourceRect.X = -pa; // clip off the left
                        floorSourceRect.Width = floorSourceRect.Width + pa;
                        floorDestinationRect.Width += pa;
                        floorDestinationRect.X = 0;

                    }
                    else if (pa < 0 && e < 0)
                    {
                        return;
                    }
                    else if (pa > userParameters.m_nDestinationImagePixelsSizeX && e > userParameters.m_nDestinationImagePixelsSizeX)
                    {
                        // Right of the image
                        pa = pa % userParameters.m_nDestinationImagePixelsSizeX;
                        if (WrapDestinationRegionX == true)
                        {
                            overlapping = true;
                            overlappingSourceRect.X = 0;
                            overlappingSourceRect.Width = this.mRegion.Width;
                            overlappingDestinationRect.X = pa;
                            overlappingDestinationRect.Width = this.mRegion.Width;
                        }

                    }

                    if (ba >= 0 && ba <= userParameters.m_nDestinationImagePixelsSizeY && f > userParameters.m_nDestinationImagePixelsSizeY) // Vertical overlap
                    {
                        int nOverlap = f - userParameters.m_nDestinationImagePixelsSizeY;
                        floorSourceRect.Height = floorSourceRect.Height - nOverlap;
                        floorDestinationRect.Height -= nOverlap;
                        if (WrapDestinationRegionY == true)
                        {
                            overlapping = true;
                            overlappingSourceRect.Y = this.mRegion.Height - nOverlap;
                            overlappingSourceRect.Height = nOverlap;
                            overlappingDestinationRect.Y = 0;
                            overlappingDestinationRect.Height = nOverlap;
                        }
                    }
                    else if (ba < 0 && f > 0 && f < userParameters.m_nDestinationImagePixelsSizeY)
                    {
                        floorSourceRect.Y = -ba; // clip off the top
                        floorSourceRect.Height = floorSourceRect.Height + ba;
                        floorDestinationRect.Height += ba;
                        floorDestinationRect.Y = 0;
                    }
                    else if (ba < 0 && f < 0)
                    {
                        return;
                    }
                    else if (ba > userParameters.m_nDestinationImagePixelsSizeY && ba > userParameters.m_nDestinationImagePixelsSizeY)
                    {
                        // lower than the image
                        ba = ba % userParameters.m_nDestinationImagePixelsSizeY;
                        if (WrapDestinationRegionY == true)
                        {
                            overlapping = true;
                            overlappingSourceRect.Y = 0;
                            overlappingSourceRect.Height = this.mRegion.Height;
                            overlappingDestinationRect.Y = ba;
                            overlappingDestinationRect.Height = this.mRegion.Height;
                        }

                    }

                    graphics.DrawImage(region, floorDestinationRect, floorSourceRect, GraphicsUnit.Pixel);
                    if (overlapping == true)
                    {
                        graphics.DrawImage(region, overlappingDestinationRect, overlappingSourceRect, GraphicsUnit.Pixel);
                    }
                }
            }
            return;
        }

    }
}
