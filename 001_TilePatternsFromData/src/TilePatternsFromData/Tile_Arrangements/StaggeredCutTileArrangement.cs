/*
 * Fills a large staggered tile with "tilecutbrick", or a named override, with one region per
 * brick-plus-grout cell. Odd rows are shifted by StaggerOffset. The destination defaults to
 * 1200x1200. When RoundMainTileDimensions is true (the base constructor's default), it is enlarged
 * to a whole number of two-brick periods. GetPositionAndSize maps a pixel to its brick cell using
 * the same stagger parity as the regions. It calls DefineDestinationBitmapSize first, which can
 * change the stored size.
 */
using System;

using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.Tile_Arrangements
{
    public class StaggeredCutTileArrangement : TileArrangement
    {

        public StaggeredCutTileArrangement(UserParameterSet tileArrangementParameterSet):
            base(tileArrangementParameterSet)
		{
		}
		
        protected override string DefaultBlit
        {
            get { return "tilecutbrick"; }
        }
        private int GetGroutLeftSide(int nGroutThickness)
        {
            return (nGroutThickness - (nGroutThickness % 2)) / 2;
        }

        // snap the distance to the size of pieces
        public int SnapToGrid(int nAcross, int nGridSize, int nOffset)
        {
            int nFraction = (nAcross + nOffset) % nGridSize;
            // C# % keeps the dividend's sign, so a negative remainder is wrapped back into the
            // range 0 to grid−1.
            if (nFraction < 0)
            {
                nFraction += nGridSize;
            }

            return nAcross - nFraction;
        }
        // nDistanceAcrossX and nDistanceAcrossY are in pixels
        public override BrickBounds GetPositionAndSize(int nDistanceAcrossX, int nDistanceAcrossY, int nTextureTranslateX, int nTextureTranslateY)
        {
            DefineDestinationBitmapSize();
            int nBorderY = SnapToGrid(nDistanceAcrossY,
                mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness,
                nTextureTranslateY);

            // This row index decides the stagger. For example, with brick height 50 and grout 4, a
            // Y of 60 gives row 1, which is odd and so is shifted.
            int nRow = (int)((float)(nDistanceAcrossY + nTextureTranslateY) / ((float)mUserParameters.m_nWorldBrickSizeY + (float)mUserParameters.m_nGroutThickness));
            int nOffsetX = 0;
            if (nRow % 2 != 0)
            {
                // Stagger me!
                nOffsetX = mUserParameters.m_nStaggerOffset;
            }

            // The stagger is subtracted from the translate, so a shifted row's cells start
            // StaggerOffset further along.
            int nBorderX = SnapToGrid(nDistanceAcrossX,
                mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness,
                nTextureTranslateX - nOffsetX);

            // For example, a Y of 60 snaps to 54 and then gets grout 4 added, giving a location Y
            // of 58.
            return new BrickBounds()
            {
                nLocationX = nBorderX + GetGroutLeftSide(mUserParameters.m_nGroutThickness),
                nLocationY = nBorderY + mUserParameters.m_nGroutThickness,
                nSizeX = mUserParameters.m_nWorldBrickSizeX,
                nSizeY = mUserParameters.m_nWorldBrickSizeY
            };
        }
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

			int nImageX = mUserParameters.m_nDestinationImagePixelsSizeX;
			int nImageY = mUserParameters.m_nDestinationImagePixelsSizeY;

			// Each axis is rounded up to a multiple of two brick-plus-grout periods. With brick
			// 100x50 and grout 4, 1200 becomes 1248 (6 × 208) in X and 1296 (12 × 108) in Y.
			if (this.RoundMainTileDimensions)
			{
			    int nOverlapX = mUserParameters.m_nDestinationImagePixelsSizeX % ((mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness) * 2);
			    int nOverlapY = mUserParameters.m_nDestinationImagePixelsSizeY % ((mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness) * 2);
			
			    int nMarginImageX = ((mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness) * 2) - nOverlapX;
			    int nMarginImageY = ((mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness) * 2) - nOverlapY;

			    // An exact multiple is left unchanged. Without this check, a full extra period
			    // would be added.
			    if (nOverlapX > 0)
			    {
				    nImageX = nImageX + nMarginImageX;
			    }

			    if (nOverlapY > 0)
			    {
				    nImageY = nImageY + nMarginImageY;
			    }
            
			}

			mUserParameters.m_nDestinationImagePixelsSizeX = nImageX;
			mUserParameters.m_nDestinationImagePixelsSizeY = nImageY;
        }

        protected override void DefineDestinationMMSize()
        {
            mUserParameters.m_nDestinationImageMMSizeX = mUserParameters.m_nDestinationImagePixelsSizeX;
            mUserParameters.m_nDestinationImageMMSizeY = mUserParameters.m_nDestinationImagePixelsSizeY;
        }
        protected override bool SetupDestinationRegions()
        {
            // Cached bitmaps are cleared before the grid is built.
            mUserParameters.ClearCachedBitmaps();
            // Setup the image.. CUE THE FRIGGIN MUSIC!
            int nBrickSizeX = mUserParameters.m_nGroutThickness + mUserParameters.m_nWorldBrickSizeX;
            int nBrickSizeY = mUserParameters.m_nGroutThickness + mUserParameters.m_nWorldBrickSizeY;
            // These counts include a partial brick at the edge. With 1248 and 1296, and cells
            // 104x54, they give 12 columns and 24 rows.
            int nCountWholeBricksX = System.Convert.ToInt32(Math.Ceiling((double)mUserParameters.m_nDestinationImageMMSizeX / nBrickSizeX));
            int nCountWholeBricksY = System.Convert.ToInt32(Math.Ceiling((double)mUserParameters.m_nDestinationImageMMSizeY / nBrickSizeY));

            Blit chosenBlit = this.DefaultArrangementBlit;
            // Is this a staggered row? (shift it to the right a bit)
            // Strait rows! Straight rows!
            for (int nBrickRow = 0; nBrickRow < nCountWholeBricksY; nBrickRow += 1)
            {
                bool bBrickRowIsOdd = System.Convert.ToBoolean((nBrickRow % 2));

                for (int nBrickCol = 0; nBrickCol < nCountWholeBricksX; nBrickCol += 1)
                {
                    // Odd rows are shifted along by StaggerOffset, so their last cell can reach
                    // past the image width.
                    int nPosX = nBrickCol * nBrickSizeX + (bBrickRowIsOdd ? mUserParameters.m_nStaggerOffset : 0);

                    // Each region covers a whole cell including grout. The row offset is passed
                    // first and the column offset second.
                    DestinationRegion dr1 = new DestinationRegion(new ExpressionEvalRegion((nBrickRow * nBrickSizeY), nPosX, nBrickSizeX, nBrickSizeY));
                    dr1.AddBlit(chosenBlit);
                    this.DestinationRegions.Add(dr1);
                }
            }
            return true;
        }
    }
}
