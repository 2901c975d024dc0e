/*
 * Builds a square herringbone tile from the "normal" blit, unless the parameters name another
 * blit. The side defaults to 1200 and is rounded up to a multiple of twice the longer brick side.
 * SetupDestinationRegions makes two passes over a grid of whole bricks. Horizontal bricks go in
 * even columns, shifted along by one brick height per row. Vertical bricks, with their dimensions
 * swapped, go in odd columns. All positions wrap modulo the destination size.
 */
using System;
using System.Windows;

using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.Tile_Arrangements
{
    public class HerringBoneArrangement : TileArrangement
    {

        public HerringBoneArrangement(UserParameterSet tileArrangementParameterSet):
            base(tileArrangementParameterSet)
		{
		}
		
        protected override string DefaultBlit
        {
            get { return "normal"; }
        }

        private int GetGroutLeftSide(int nGroutThickness)
        {
            return (nGroutThickness - (nGroutThickness % 2)) / 2;
        }

        /// <summary>
        /// Defaults apply only when a size is still 0. For example, with bricks 100x40 the pattern
        /// multiple is 200, so 1250 becomes ceil(6.25) = 7 × 200 = 1400.
        /// </summary>
        protected override void DefineDestinationBitmapSize()
        {
            if (mUserParameters.m_nDestinationImagePixelsSizeX == 0)
            {
                mUserParameters.m_nDestinationImagePixelsSizeX = 1200;
            }

            if (mUserParameters.m_nDestinationImagePixelsSizeY == 0)
            {
                mUserParameters.m_nDestinationImagePixelsSizeY = 1200;
            }

            int nBrickSizeX = mUserParameters.m_nWorldBrickSizeX;
            int nBrickSizeY = mUserParameters.m_nWorldBrickSizeY;
            int nPatternMultiple = Math.Max(nBrickSizeX, nBrickSizeY) * 2;

            float fCeiling = mUserParameters.m_nDestinationImagePixelsSizeX / (float)nPatternMultiple;
            // Only the X size feeds the rounding, and both axes are set to the result, so the tile
            // is always square.
            mUserParameters.m_nDestinationImagePixelsSizeX = mUserParameters.m_nDestinationImagePixelsSizeY = (int)(Math.Ceiling(fCeiling) * nPatternMultiple);
        }

        protected override void DefineDestinationMMSize()
        {
            // Millimetre size simply mirrors the pixel size here.
            mUserParameters.m_nDestinationImageMMSizeX = mUserParameters.m_nDestinationImagePixelsSizeX;
            mUserParameters.m_nDestinationImageMMSizeY = mUserParameters.m_nDestinationImagePixelsSizeY;
        }

        protected override bool SetupDestinationRegions()
        {
            // Cached bitmaps are cleared before any regions are built.
            mUserParameters.ClearCachedBitmaps();      
            int nBrickSizeX = mUserParameters.m_nWorldBrickSizeX;
            int nBrickSizeY = mUserParameters.m_nWorldBrickSizeY;
            // Counts round up so that partial bricks at the edge are still placed. With 1200 and
            // bricks 100x40 this gives 12 columns and 30 rows.
            int nCountWholeBricksX = System.Convert.ToInt32(Math.Ceiling((double)mUserParameters.m_nDestinationImageMMSizeX / nBrickSizeX));
            int nCountWholeBricksY = System.Convert.ToInt32(Math.Ceiling((double)mUserParameters.m_nDestinationImageMMSizeY / nBrickSizeY));

            Blit defaultHerringboneBlit = this.DefaultArrangementBlit;

            int offsetX = 0;
            int offsetY = 0;
            // First pass, the 'horizontal' bricks
            for (int nBrickRow = 0; nBrickRow < nCountWholeBricksY; nBrickRow += 1)
            {
                for (int nBrickCol = 0; nBrickCol < nCountWholeBricksX; nBrickCol += 1)
                {
                    bool bBrickColIsOdd = System.Convert.ToBoolean(nBrickCol % 2);

                    // Only even columns are placed in this pass; odd columns are left for the
                    // vertical pass.
                    if (!bBrickColIsOdd)
                    {
                        // Because offsetX grows by the brick height each row, row r and column c
                        // start at c × width + r × height.
                        int nPosX = nBrickCol * nBrickSizeX + offsetX;
                        int nPosY = nBrickRow * nBrickSizeY;
                        DestinationRegion horizontalRegion1 = new DestinationRegion(new ExpressionEvalRegion(
                            nPosX % mUserParameters.m_nDestinationImageMMSizeX, 
                            nPosY % mUserParameters.m_nDestinationImageMMSizeY, 
                            nBrickSizeX, nBrickSizeY), "horizontal");
                        horizontalRegion1.AddBlit(defaultHerringboneBlit);
                        this.DestinationRegions.Add(horizontalRegion1);
                    }
                }
                offsetX += nBrickSizeY;
            }

            // The vertical pass starts one brick width across and one brick height down.
            offsetY = nBrickSizeY;
            offsetX = nBrickSizeX;

            // Second pass, the 'vertical' bricks.
            for (int nBrickRow = 0; nBrickRow < nCountWholeBricksY; nBrickRow += 1)
            {
                for (int nBrickCol = 0; nBrickCol < nCountWholeBricksX; nBrickCol += 1)
                {
                    bool bBrickColIsOdd = System.Convert.ToBoolean(nBrickCol % 2);

                        if (bBrickColIsOdd)
                        {
                            // Row and column take swapped roles here. For example, with bricks
                            // 100x40, row 0 and column 1 give nPosX 100 and nPosY 140.
                            int nPosX = nBrickRow * nBrickSizeY + offsetX;
                            int nPosY = nBrickCol * nBrickSizeX + offsetY;
                        // Regions with a negative nPosY are skipped.
                        if (nPosY >= 0)
                        {
                            // nPosY is passed first and the brick dimensions are swapped, so these
                            // regions are the vertical bricks.
                            DestinationRegion verticalRegion = new DestinationRegion(new ExpressionEvalRegion(
                                nPosY % mUserParameters.m_nDestinationImageMMSizeY,
                                nPosX % mUserParameters.m_nDestinationImageMMSizeX,
                                nBrickSizeY, nBrickSizeX), "vertical");
                            verticalRegion.AddBlit(defaultHerringboneBlit);
                            this.DestinationRegions.Add(verticalRegion);
                        }
                    }
                }
                offsetY += nBrickSizeY;
            }
            return true;
        }
    }
}
