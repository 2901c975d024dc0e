using TilePatternsFromData.Blits;
using System.Drawing;

namespace TilePatternsFromData
{
    /// <summary>
    /// A blit profile draw that we can call a blit draw and run that blit's drawing
    /// operations. THis allows us to reuse parts of the pattern mechanism so that we can 
    /// use a lot of the pattern building from scratch rather than specifying this over and over
    /// in many blit operations
    /// </summary>
    public class BlitDrawUseBlit : BlitDraw
    {
        public BlitDrawUseBlit(string szBlitName, string szTopExpression, string szLeftExpression, string szWidthExpression, string szHeightExpression) : base(szBlitName, "")
        {
            Name = szBlitName;
            TopExpression = szTopExpression;
            LeftExpression = szLeftExpression;
            WidthExpression = szWidthExpression;
            HeightExpression = szHeightExpression;
        }

        public string RotateAtDestination{get;set;}
        public string TopExpression { get; set; }
        public string LeftExpression {get; set;}
        public string WidthExpression { get; set; }
        public string HeightExpression { get; set; }

        public override void EvaluateExpressions(UserParameterSet userParameterSet)
        {
            Blit blit = userParameterSet.GetBlitByName(Name);
            if(blit == null)
            {
                return;
            }
            blit.EvaluateExpressions(userParameterSet);
        }

        public override void DoBlit(Graphics parentGraphics, UserParameterSet userParameterSet, int nWidth, int nHeight)
        {
            using (Bitmap bitmap = userParameterSet.CreateTemporaryBitmap(nWidth, nHeight))
            {
                if(bitmap == null) 
                {
                    return;
                }

                Blit blit = userParameterSet.GetBlitByName(Name);
                if(blit == null) 
                {
                    return;
                }

                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    blit.DoBlit(graphics, userParameterSet, nWidth, nHeight);
                }
                parentGraphics.DrawImageUnscaled(bitmap, new Rectangle(0, 0, nWidth, nHeight));
            }
        }
    }
}
