using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace ImageOverlay
{
	/// <summary>
	/// Summary description for UserControl1.
	/// </summary>
	public class UserControl1 : UserControl
	{
		#region Private Fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion
		#region Disposal

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Designer Generated Codes

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// UserControl1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Name = "UserControl1";
			this.Size = new System.Drawing.Size(366, 346);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.UserControl1_Paint);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Collections.ArrayList bitmapOverlays = new System.Collections.ArrayList();
		private int _numOfPriorities;

		public UserControl1() {
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

        public void ReplaceOverlay(String bitmapName, System.Drawing.Bitmap bitmap, bool bInvalidate) {
            for (int k = 0; k < bitmapOverlays.Count; k++) {
                CLayer bo = (CLayer)bitmapOverlays[k];
                if (bo._Name != null && bo._Name.CompareTo(bitmapName) == 0) {
                    bo.layerBitmap = bitmap;
                    break;
                }
            }
            if (bInvalidate) {
                this.Invalidate();
            }
        }

        public Bitmap GetCurrentBitmap() {
            /* This method gets the current overlay and returns a summarized bitmap */

            Bitmap bitmap = null;

            // Get the current bitmap
            foreach (CLayer ol in bitmapOverlays) {
                if (ol.layerBitmap != null) {
                    bitmap = ol.layerBitmap;
                    break;
                }
            }
            
            // If not bitmap is found, return null
            if (bitmap == null)
                return null;

            // Create a new bitmap with the same size of the overall graph
            Bitmap newBitmap = new Bitmap(bitmap.Width, bitmap.Height);
            
            // Create a graphic from the image and render the overall image
            System.Drawing.Graphics masterGraphics = System.Drawing.Graphics.FromImage(newBitmap);
            PaintScene(masterGraphics, bitmap.Width, bitmap.Height);
            masterGraphics.Dispose();

            // Return the new bitmap
            return newBitmap;
        }

		public void AddOverlay( string name, Bitmap bitmap, int priority )
		{
			if( priority > _numOfPriorities )
			{
				_numOfPriorities = priority;
			}

			bitmapOverlays.Add(new CLayer(bitmap, name, priority));
		}

		private void PaintScene( Graphics graphics, int width, int height )
		{
			if( bitmapOverlays.Count == 0 ) 
			{
				return;
			} 

			graphics.CompositingMode = CompositingMode.SourceCopy;

			//draw the base layer
			CLayer bo = (CLayer)bitmapOverlays[0];
			Bitmap bitmap = bo.layerBitmap;
			Bitmap sceneBitmap = new Bitmap(bitmap.Width, bitmap.Height);
			Graphics backgroundLayer = Graphics.FromImage(sceneBitmap); 
            backgroundLayer.SmoothingMode = SmoothingMode.AntiAlias;
			backgroundLayer.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);

			//draw the overlays 
			//...unless there is no overlay bitmap
			if( bitmapOverlays.Count == 0 ) 
			{
				graphics.DrawImage( sceneBitmap, 0, 0, this.ClientSize.Width, this.ClientSize.Height ); 
				return;
			}

			backgroundLayer.CompositingMode = CompositingMode.SourceOver;

			//draw the bitmaps according to priority starting at the lowest priority (highest drawn last)
			for( int priority = 0; priority < _numOfPriorities + 1 ; priority++ )
			{
				for( int i = 1; i < bitmapOverlays.Count; i++ )
				{
					bo = (CLayer)bitmapOverlays[i];
					if( bo._priority == priority )
					{
						bitmap = bo.layerBitmap;
						if( bitmap != null ) 
						{
						  backgroundLayer.DrawImage(bitmap,0,0, bitmap.Width, bitmap.Height );
						}
					}
				}
			}

			//finally, resize to the image to fit the client graphics
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.DrawImage( sceneBitmap, 0, 0, width, height);
			backgroundLayer.Dispose();
			sceneBitmap.Dispose();
		}

		private void UserControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			PaintScene( e.Graphics, this.ClientSize.Width, this.ClientSize.Height );
		}
	}

	internal class CLayer
	{
		public int _priority;
		public Bitmap layerBitmap;
		public string _Name;

		public CLayer(Bitmap bitmapToAdd, string name, int priority )
		{
			layerBitmap = bitmapToAdd;
			_Name = name;
			_priority = priority;
		} 
	}
}
