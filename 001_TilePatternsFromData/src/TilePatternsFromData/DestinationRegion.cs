using System.Drawing;
using System.Collections.Generic;


namespace TilePatternsFromData
{
    public class DestinationRegion
    {
        private ExpressionEvalRegion mRegion;
        private List<Blit> mBlits;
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
            this.mBlits = new List<Blit>();
            this.mRegion = null;
        }
        public void AddBlit(Blit blit)
        {
            if (blit == null)
            {
                return;
            }
            this.mBlits.Add(blit);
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
            
            foreach (Blit blit in this.mBlits)
            {
                blit.EvaluateExpressionIsDirty(userParameterSet);
            }
        }
        public void EvaluateExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.CurrentRegionTag = this.m_szTag;
            foreach (Blit blit in this.mBlits)
            {
                blit.EvaluateExpressions(userParameterSet);
            }
        }

        public void BlitOntoDestinationRegion(Graphics graphics, UserParameterSet userParameters, bool bWrapDestinationRegionX, bool bWrapDestinationRegionY)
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
                    foreach (Blit blit in this.mBlits)
                    {
                        blit.DoBlit(regionGraphics, userParameters, this.mRegion.Width, this.mRegion.Height);
                    }
                    int nLeft = this.mRegion.Left;
                    int nTop = this.mRegion.Top;
                    int nWidth = this.mRegion.Width;
                    int nHeight = this.mRegion.Height;

                    if (nLeft < 0)
                    {
                        nLeft += nWidth;
                    }
                    int nRegionLeft = nLeft;
                    int nRegionRight = nLeft + nWidth;
                    int nRegionTop = nTop;
                    int nRegionBottom = nTop + nHeight;
                    Rectangle floorSourceRect = new Rectangle(0, 0, region.Width, region.Height);
                    Rectangle floorDestinationRect = new Rectangle(nLeft, nTop, nWidth, nHeight);

                    Rectangle overlappingSourceRect = new Rectangle(0, 0, region.Width, region.Height);
                    Rectangle overlappingDestinationRect = new Rectangle(nLeft, nTop, nWidth, nHeight);
                    bool overlapping = false, overlappingX = false, overlappingY = false;

                    if (nRegionLeft >= 0 && nRegionLeft <= userParameters.m_nDestinationImagePixelsSizeX && nRegionRight > userParameters.m_nDestinationImagePixelsSizeX) // Horizontal overlap
                    {
                        int nOverlap = nRegionRight - userParameters.m_nDestinationImagePixelsSizeX;
                        floorSourceRect.Width = floorSourceRect.Width - nOverlap;
                        floorDestinationRect.Width -= nOverlap;
                        if (bWrapDestinationRegionX == true)
                        {
                            overlapping = overlappingX = true;
                            overlappingSourceRect.X = this.mRegion.Width - nOverlap;
                            overlappingSourceRect.Width = nOverlap;
                            overlappingDestinationRect.X = 0;
                            overlappingDestinationRect.Width = nOverlap;
                        }
                    }
                    else if (nRegionLeft < 0 && nRegionRight > 0 && nRegionRight < userParameters.m_nDestinationImagePixelsSizeX)
                    {
                        floorSourceRect.X = -nRegionLeft; // clip off the left
                        floorSourceRect.Width = floorSourceRect.Width + nRegionLeft;
                        floorDestinationRect.Width += nRegionLeft;
                        floorDestinationRect.X = 0;

                    }
                    else if (nRegionLeft < 0 && nRegionRight < 0)
                    {
                        return;
                    }
                    else if (nRegionLeft > userParameters.m_nDestinationImagePixelsSizeX && nRegionRight > userParameters.m_nDestinationImagePixelsSizeX)
                    {
                        // Right of the image
                        nRegionLeft = nRegionLeft % userParameters.m_nDestinationImagePixelsSizeX;
                        if (bWrapDestinationRegionX == true)
                        {
                            overlapping = overlappingX = true;
                            overlappingSourceRect.X = 0;
                            overlappingSourceRect.Width = this.mRegion.Width;
                            overlappingDestinationRect.X = nRegionLeft;
                            overlappingDestinationRect.Width = this.mRegion.Width;
                        }

                    }

                    if (nRegionTop >= 0 && nRegionTop <= userParameters.m_nDestinationImagePixelsSizeY && nRegionBottom > userParameters.m_nDestinationImagePixelsSizeY) // Vertical overlap
                    {
                        int nOverlap = nRegionBottom - userParameters.m_nDestinationImagePixelsSizeY;
                        floorSourceRect.Height = floorSourceRect.Height - nOverlap;
                        floorDestinationRect.Height -= nOverlap;
                        if (bWrapDestinationRegionY == true)
                        {
                            overlapping = overlappingY = true;
                            overlappingSourceRect.Y = this.mRegion.Height - nOverlap;
                            overlappingSourceRect.Height = nOverlap;
                            overlappingDestinationRect.Y = 0;
                            overlappingDestinationRect.Height = nOverlap;
                        }
                    }
                    else if (nRegionTop < 0 && nRegionBottom > 0 && nRegionBottom < userParameters.m_nDestinationImagePixelsSizeY)
                    {
                        floorSourceRect.Y = -nRegionTop; // clip off the top
                        floorSourceRect.Height = floorSourceRect.Height + nRegionTop;
                        floorDestinationRect.Height += nRegionTop;
                        floorDestinationRect.Y = 0;
                    }
                    else if (nRegionTop < 0 && nRegionBottom < 0)
                    {
                        return;
                    }
                    else if (nRegionTop > userParameters.m_nDestinationImagePixelsSizeY && nRegionTop > userParameters.m_nDestinationImagePixelsSizeY)
                    {
                        // lower than the image
                        nRegionTop = nRegionTop % userParameters.m_nDestinationImagePixelsSizeY;
                        if (bWrapDestinationRegionY == true)
                        {
                            overlapping = overlappingY = true;
                            overlappingSourceRect.Y = 0;
                            overlappingSourceRect.Height = this.mRegion.Height;
                            overlappingDestinationRect.Y = nRegionTop;
                            overlappingDestinationRect.Height = this.mRegion.Height;
                        }

                    }

                    graphics.DrawImage(region, floorDestinationRect, floorSourceRect, GraphicsUnit.Pixel);
                    if (overlapping == true)
                    {
                        graphics.DrawImage(region, overlappingDestinationRect, overlappingSourceRect, GraphicsUnit.Pixel);
                    }
                    if (overlappingX && overlappingY)
                    {
                        // the overlapping rectangle is then the corner: draw the pieces wrapped across one edge only
                        graphics.DrawImage(region, new Rectangle(overlappingDestinationRect.X, floorDestinationRect.Y, overlappingDestinationRect.Width, floorDestinationRect.Height), new Rectangle(overlappingSourceRect.X, floorSourceRect.Y, overlappingSourceRect.Width, floorSourceRect.Height), GraphicsUnit.Pixel);
                        graphics.DrawImage(region, new Rectangle(floorDestinationRect.X, overlappingDestinationRect.Y, floorDestinationRect.Width, overlappingDestinationRect.Height), new Rectangle(floorSourceRect.X, overlappingSourceRect.Y, floorSourceRect.Width, overlappingSourceRect.Height), GraphicsUnit.Pixel);
                    }
                }
            }
            return;
        }

    }
}
