using System;
using System.Collections.Generic;
using System.Drawing;

using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.Tile_Arrangements
{
    /// <summary>
    /// Defines the output image of the tool, through a grid.
    /// This is the basic building block of the tool.
    /// 
    /// An tile arrangment is an image which repeats a process.
    /// </summary>
    public abstract class TileArrangement 
    {
        /// <summary>
        /// Shared with the caller; the Define* methods write sizes back into it.
        /// </summary>
        protected UserParameterSet mUserParameters;
        protected List<DestinationRegion> mDestinationRegions;

        abstract protected bool SetupDestinationRegions();

		/// <summary>
		/// Determine the size of the work area to be used, based on the TileArrangement in combination with the BrickSize. Typically this may be some multiple of the Brick size, with regards to Grout size too.
		/// </summary>
        abstract protected void DefineDestinationBitmapSize();

		/// <summary>
		/// Determine the physically reproducible dimensions of the blit operations. This affects the scale of the *entire* final image. To instead affect an area of the final image, the texture density must be altered.
		/// </summary>
        abstract protected void DefineDestinationMMSize();

        /// <summary>
        /// A destination image that repeats the definition suppleid by the tileArrangementParameterSet.
        /// </summary>
        /// <param name="tileArrangementParameterSet"></param>
        public TileArrangement(UserParameterSet tileArrangementParameterSet)
        {
            mUserParameters = tileArrangementParameterSet;
            mDestinationRegions = new List<DestinationRegion>();
            // Wrapping is on by default and is passed to every region's blit.
            this.WrapDestinationRegionsX = true;
            this.WrapDestinationRegionsY = true;
            // On by default; StaggeredCutTileArrangement reads it when rounding its image size.
            this.RoundMainTileDimensions = true;
        }
		
        public bool WrapDestinationRegionsX { set; get; }
        public bool WrapDestinationRegionsY { set; get; }
        public bool RoundMainTileDimensions { set; get; }
        public String ErrorMessage { set; get; }

		/// <summary>
		/// Return the bitmap based on the arrangement, overridden by a prefered brick if it has been selected and its available.
		/// </summary>
		protected Blit DefaultArrangementBlit
		{
            get {
                // With no profiles there is no blit at all, and callers receive null.
                if(mUserParameters.BlitProfiles == null){
				    return null;
                }

                string chosenBlit = this.DefaultBlit;
                // A non-empty m_szBlit1 always overrides the arrangement's own default name.
                if(mUserParameters.m_szBlit1 != null && mUserParameters.m_szBlit1.Length > 0)
                {
					chosenBlit = mUserParameters.m_szBlit1;
                }

				return mUserParameters.BlitProfiles.GetBlitProfileByName(chosenBlit);
            }
		}
        /// <summary>
        /// Without an override this returns null, so the blit name must then come from m_szBlit1.
        /// </summary>
        protected virtual string DefaultBlit
        {
            get;
        }

        public List<DestinationRegion> DestinationRegions
        {
            set
            {
                mDestinationRegions = value;
            }
            get
            {
                return mDestinationRegions;
            }
        }

        public void SetupArrangementVariableExpressions(UserParameterSet userParameterSet)
        {
            // Cleared first so values from an earlier size don't linger. This must run after both
            // Define* methods so the values are current.
            userParameterSet.ClearArrangementParameters();
            userParameterSet.AddArrangementParameter("DestinationImagePixelsSizeX", mUserParameters.m_nDestinationImagePixelsSizeX.ToString());
            userParameterSet.AddArrangementParameter("DestinationImagePixelsSizeY", mUserParameters.m_nDestinationImagePixelsSizeY.ToString());
            userParameterSet.AddArrangementParameter("DestinationImageMMSizeX", mUserParameters.m_nDestinationImageMMSizeX.ToString());
            userParameterSet.AddArrangementParameter("DestinationImageMMSizeY", mUserParameters.m_nDestinationImageMMSizeY.ToString());
        }

        protected bool EvaluateDestinationRegionExpressions()
        {
            bool evaluated = true;
            // One failing region doesn't stop the rest. Each failure shows a message box, and
            // ErrorMessage ends up holding the last one.
            foreach (DestinationRegion dr in DestinationRegions)
            {
                // blow away stale expression variables.
                dr.ClearVariableExpressions(mUserParameters);
                // Seed this with the destination region size.
                dr.AddVariableExpressions(mUserParameters);
                try
                {
					if(dr.Tag != "")
					{
						dr.EvaluateExpressionIsDirty(mUserParameters);
					}
                    dr.EvaluateExpressions(mUserParameters);
                }
                catch (Exception exc)
                {
                    System.Windows.MessageBox.Show("EvaluateDestinationRegionExpressions: " + exc.Message);
                    this.ErrorMessage = exc.Message;
                    evaluated = false;
                }
            }
            return evaluated;
        } 

        protected bool BlitDestinationRegions(Graphics graphics)
        {
            foreach (DestinationRegion dr in DestinationRegions)
            {
                // Cleared before each region so one region's variables don't carry into the next.
                mUserParameters.ClearDestinationRegionParameters();
                dr.AddVariableExpressions(mUserParameters);

                dr.BlitOntoDestinationRegion(graphics, mUserParameters, this.WrapDestinationRegionsX, this.WrapDestinationRegionsY);
            }
            return true;
        }

        protected virtual Bitmap CreateDestinationBitmap()
        {
            // Uses the pixel size, so DefineDestinationBitmapSize must run first.
            return new Bitmap(mUserParameters.m_nDestinationImagePixelsSizeX, mUserParameters.m_nDestinationImagePixelsSizeY);
        }


        // Override this method, the distances are in pixels!!!
        public virtual BrickBounds GetPositionAndSize(int nDistanceAcrossX, int nDistanceAcrossY, int nTranslateX, int nTranslateY)
        {
            // The base returns bounds with default field values; arrangements that support lookup
            // override this.
            return new BrickBounds();
        }


        ///
        /// Generate a destination image.
        public bool Generate(string szOutputPath)
        {
            // Bitmap size comes before millimetre size, because several arrangements copy the
            // pixel size into the millimetre size.
            DefineDestinationBitmapSize();
            DefineDestinationMMSize();

            // Negative sizes fail before any resources are used, and nothing is released on this
            // path.
            if (mUserParameters.m_nDestinationImagePixelsSizeX < 0 || mUserParameters.m_nDestinationImagePixelsSizeY < 0)
            {
                return false;
            }

            // From here on, every failure path releases parameter resources before returning. On
            // success they are released after the bitmap is disposed.
            using (Bitmap destinationImage = new Bitmap(mUserParameters.m_nDestinationImagePixelsSizeX, mUserParameters.m_nDestinationImagePixelsSizeY))
            {
                // Construct variables to help with calculations.
                this.SetupArrangementVariableExpressions(mUserParameters);

                // Set up/build the destination regiions.
					if(!this.SetupDestinationRegions())
					{
						mUserParameters.DestroyResources();
						return false;
					}
                // Evaluate all of the expressions in the source regions, with respect to the current parameters.
				if(!this.EvaluateDestinationRegionExpressions())
				{
					mUserParameters.DestroyResources();
					return false;
				}
                using (Graphics destinationGraphics = Graphics.FromImage(destinationImage))
                {
					if(!this.BlitDestinationRegions(destinationGraphics))
					{
						mUserParameters.DestroyResources();
						return false;
					}
                }
                    try
                    {
						// A failed save is reported to the user and returns false instead of
						// throwing.
						destinationImage.Save(szOutputPath);
                    }
                    catch (Exception exc)
                    {
                        System.Windows.MessageBox.Show("2 Could not save " + szOutputPath + ", exception:" + exc.Message + " Stack:" + exc.StackTrace );
                        mUserParameters.DestroyResources();
                        return false;
                    }
            } // dispose of image management object.

			mUserParameters.DestroyResources();

			return true;
        }
    }
}
