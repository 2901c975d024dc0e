/*
 * Holds named BlitSources and picks one at random, in proportion to each source's Weighting, using
 * the UserParameterSet's random generator. The pick is stored in DeterminedBlitSource, and the
 * size, variable-expression and DoBlit members then pass their work to it. DetermineBlitSource
 * must run before SourceImageSizeX, SourceImageSizeY or DoBlit, since those use
 * DeterminedBlitSource without checking it for null.
 */
using System.Collections.Generic;
using TilePatternsFromData.ImageMaps;
using System.Drawing;

namespace TilePatternsFromData
{
    public class BlitSourceMap
    {
        public BlitSourceMap(string szName) 
        {
            Name = szName;
            BlitSources = new Dictionary<string,BlitSource>();
        }

        // Work out what image source to grab based on the source map weightings
        public bool DetermineBlitSource(UserParameterSet userParameter) 
        {
            DeterminedBlitSource = ChooseNextBlitSource(userParameter);
            // False when no source could be picked, for example when the map is empty or every
            // weighting is zero.
            return DeterminedBlitSource != null;
        }

        /// <summary>
        /// Summed again on each read, so changes to BlitSources or their weightings show up at
        /// once.
        /// </summary>
        public int TotalWeighting
        {
            get
            {
                int nTotalWeighting = 0;
                foreach (KeyValuePair<string, BlitSource> kvp in BlitSources)
                {
                    nTotalWeighting += kvp.Value.Weighting;
                }
                return nTotalWeighting;
            }
        }

        /// <summary>
        /// Draws n in [0, total) and walks the entries, subtracting each weighting until n falls
        /// inside one. With weights A=1 and B=3, n=2 fails A (2&lt;1), becomes 1, then picks B, so
        /// B wins 3 draws in 4. With a total of zero, Next(0, 0) gives 0, no entry passes
        /// 0&lt;weight, and null is returned.
        /// </summary>
        private BlitSource ChooseNextBlitSource(UserParameterSet userParameter)
        {
            BlitSource chosenBlit = null;
            int nTotalWeighting = TotalWeighting;
            int nTypenumber = userParameter.GetRandomIntegerWithinRange(0, nTotalWeighting);
            foreach (KeyValuePair<string, BlitSource> kvp in BlitSources)
            {
                if (nTypenumber < kvp.Value.Weighting)
                {
                    chosenBlit = kvp.Value;
                    break;
                }
                nTypenumber = nTypenumber - kvp.Value.Weighting;
            }

            return chosenBlit;
        }


        private BlitSource BlitSource { get; set; }
         
        // Name of this map of image sources
        public string Name { get; set; }

        public void AddBlitSourceVariableExpressions(UserParameterSet userParameterSet) 
        {
            // Does nothing until DetermineBlitSource has stored a pick.
            if(DeterminedBlitSource == null) 
            {
                return;
            }

            DeterminedBlitSource.AddVariableExpressions(userParameterSet);
        }

        public int SourceImageSizeX
        {
            get
            {
                return DeterminedBlitSource.SourceImageSizeX;
            }
        }

        public int SourceImageSizeY
        {
            get
            {
                return DeterminedBlitSource.SourceImageSizeY;
            }
        }
        public void DoBlit(Graphics graphics, Rectangle destRect, UserParameterSet userParameterSet)
        {
            DeterminedBlitSource.DoBlit(graphics, destRect, userParameterSet);
        }

        public BlitSource DeterminedBlitSource { get; set; }
        // The list of things we can draw
        public Dictionary<string, BlitSource> BlitSources { get; set; }

        public void EvaluateExpression(UserParameterSet userParameterSet)
        {
            // Evaluates every source, not only the one that was picked.
            foreach (KeyValuePair<string, BlitSource> kvp in BlitSources)
            {
                kvp.Value.EvaluateExpression(userParameterSet);
            }
        }


        public void EvaluateExpressionIsDirty(UserParameterSet userParameterSet )
        {
            foreach (KeyValuePair<string, BlitSource> kvp in BlitSources)
            {
                kvp.Value.EvaluateExpressionIsDirty(userParameterSet);
            }
        }



    }
}
