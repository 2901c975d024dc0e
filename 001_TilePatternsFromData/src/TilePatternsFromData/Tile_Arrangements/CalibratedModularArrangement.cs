/*
 * Builds a single calibrated modular tile from one default blit placed in six regions across four
 * bands of different heights. DefineDestinationBitmapSize and DefineDestinationMMSize give it the
 * same numbers: one brick plus grout across, and 17/6 brick height plus four grout thicknesses
 * down. GetPositionAndSize snaps a pixel position to a brick-plus-grout grid and staggers even
 * rows by StaggerOffset. It calls DefineDestinationBitmapSize first, so it rewrites the shared
 * destination sizes as a side effect.
 */
using TilePatternsFromData.ExpressionEvaluator;

/**
 * This class uses distance based assets. It allows for a repeating tile at a fixed distance ratio.
 * 
 * Somewhat hacked in from the TileArrangementStaggered.
 * 
 * Dimensions are in mm
 * 
 * */

namespace TilePatternsFromData.Tile_Arrangements
{
    public class CalibratedModularArrangement : TileArrangement   
	{
		public CalibratedModularArrangement(UserParameterSet tileArrangementParameterSet):
            base(tileArrangementParameterSet)
		{
		}
		
        protected override void DefineDestinationBitmapSize()
		{
			mUserParameters.m_nDestinationImagePixelsSizeX = mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness;	
			// The multiply comes before the divide, so with brick 60 and grout 2 this gives 1020 /
			// 6 = 170 + 8 = 178. Integer division truncates, so brick 50 gives 141 + 8.
			mUserParameters.m_nDestinationImagePixelsSizeY = mUserParameters.m_nWorldBrickSizeY * 17/6 + mUserParameters.m_nGroutThickness * 4;
        }
        protected override void DefineDestinationMMSize()
		{
			mUserParameters.m_nDestinationImageMMSizeX = mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness;	
			mUserParameters.m_nDestinationImageMMSizeY = mUserParameters.m_nWorldBrickSizeY * 17/6 + mUserParameters.m_nGroutThickness * 4;
        }
		
        /// <summary>
        /// With brick 60 and grout 2: halfX and halfY are 32, thirdOffsetY is 42, and nFullX and
        /// nFullY are 62. offsetY then steps 0, 32, 94, 136 across the bands.
        /// </summary>
        protected override bool SetupDestinationRegions()
        {
			int halfX, halfY;
			int offsetX = 0;
			int offsetY = 0;

			halfX = mUserParameters.m_nWorldBrickSizeX/2 + mUserParameters.m_nGroutThickness;
			halfY = mUserParameters.m_nWorldBrickSizeY/2 + mUserParameters.m_nGroutThickness;

			int thirdOffsetY = mUserParameters.m_nWorldBrickSizeY * 2 / 3 + mUserParameters.m_nGroutThickness;
			int nFullX = mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness;
			int nFullY = mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness;

			Blit chosenBlit = this.DefaultArrangementBlit;

			// rows.
			DestinationRegion row1a = new DestinationRegion(new ExpressionEvalRegion(offsetX, offsetY + mUserParameters.m_nStaggerOffset, halfX, halfY),"row1a");
			row1a.AddBlit(chosenBlit);
			DestinationRegions.Add(row1a);
			DestinationRegion row1b = new DestinationRegion(new ExpressionEvalRegion(offsetX, offsetY + halfX + mUserParameters.m_nStaggerOffset, halfX, halfY),"row1b");
			row1b.AddBlit(chosenBlit);      
			DestinationRegions.Add(row1b);

			// Each band's offset adds the height of the band above it.
			offsetY += halfY;
			DestinationRegion row2 = new DestinationRegion(new ExpressionEvalRegion(offsetY, 0, nFullX, nFullY), "row2");
			row2.AddBlit(chosenBlit);
			DestinationRegions.Add(row2);
			
			offsetY += nFullY;
			DestinationRegion row3a = new DestinationRegion(new ExpressionEvalRegion(offsetY, offsetX + mUserParameters.m_nStaggerOffset, halfX, thirdOffsetY), "row3a");
			row3a.AddBlit(chosenBlit);
			DestinationRegions.Add(row3a);

			DestinationRegion row3b = new DestinationRegion(new ExpressionEvalRegion(offsetY, offsetX + halfX + mUserParameters.m_nStaggerOffset, halfX, thirdOffsetY), "row3b");
			row3b.AddBlit(chosenBlit);
			DestinationRegions.Add(row3b);
			
			offsetY += thirdOffsetY;
			DestinationRegion row4 = new DestinationRegion(new ExpressionEvalRegion(offsetY, 0, nFullX, thirdOffsetY), "row4");
			row4.AddBlit(chosenBlit);
			DestinationRegions.Add(row4);
			return true;
        }

        // snap the distance to the size of grids
        public int SnapToGrid(int nAcross, int nGridSize, int nOffset)
        {
            int nFraction = (nAcross + nOffset) % nGridSize;
            // C# % keeps the dividend's sign, so a negative remainder is moved into 0..grid−1. For
            // example, 5 with offset −20 gives −15, then 47, and a result of −42.
            if (nFraction < 0)
            {
                nFraction += nGridSize;
            }

            return nAcross - nFraction;
        }
        // nDistanceAcrossX and nDistanceAcrossY are in pixels
        public override BrickBounds GetPositionAndSize(int nDistanceAcrossX, int nDistanceAcrossY, int nTextureTranslateX, int nTextureTranslateY)
        {
            // This recomputes the destination pixel size in mUserParameters before the grid is
            // used.
            DefineDestinationBitmapSize();
            int nBorderY = SnapToGrid(nDistanceAcrossY,
                mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness,
                nTextureTranslateY);

            // The float quotient is cast to int, which truncates toward zero.
            int nRow = (int)((float)(nDistanceAcrossY + nTextureTranslateY) / ((float)mUserParameters.m_nWorldBrickSizeY + (float)mUserParameters.m_nGroutThickness));
            int nOffsetX = 0;
            // Even rows take the stagger, which is subtracted from the X translate before
            // snapping.
            if (nRow % 2 == 0)
            {
                // Stagger me!
                nOffsetX = mUserParameters.m_nStaggerOffset;
            }
            
            int nBorderX = SnapToGrid(nDistanceAcrossX,
                mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness,
                nTextureTranslateX - nOffsetX);

            // The brick starts half the grout to the right of the cell edge and a full grout
            // thickness below it.
            return new BrickBounds()
            {
                nLocationX = nBorderX + GetGroutLeftSide(mUserParameters.m_nGroutThickness),
                nLocationY = nBorderY + mUserParameters.m_nGroutThickness,
                nSizeX = mUserParameters.m_nWorldBrickSizeX,
                nSizeY = mUserParameters.m_nWorldBrickSizeY
            };
        }

        /// <summary>
        /// Rounds half the grout down for odd values, so 5 gives 2 and 4 gives 2.
        /// </summary>
        private int GetGroutLeftSide(int nGroutThickness)
        {
            return (nGroutThickness - (nGroutThickness % 2)) / 2;
        }

    }
}
