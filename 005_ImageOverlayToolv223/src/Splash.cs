using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ChromaKeyTool
{
	/// <summary>
	/// Splash screen shown while the chroma setup loads: the background bitmap with a progress bar.
	/// It runs on its own thread; PerformStep and Close may be called from any thread and are
	/// carried out by the splash's own timer. The splash closes itself when the progress bar is full,
	/// and the step that fills it waits for the splash thread to end.
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(400, 20);
            this.progressBar1.TabIndex = 1;
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Splash
            // 
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Project Lucy";
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Timer timer1;

		private Thread _ownerThread;
		private int _pendingSteps;
		private int _stepsToComplete;
		private volatile bool _closeRequested;

		public Splash(Thread ownerThread, Bitmap background)
		{
			InitializeComponent();
			_ownerThread = ownerThread != null ? ownerThread : Thread.CurrentThread;
			this.pictureBox1.Image = background != null ? background : ChromaKeyTool.Properties.Resources.Splash;
		}

		public void StartTimer()
		{
			this.timer1.Start();
		}

		public void InitialiseProgressBar(int min, int max, int step, int value)
		{
			this.progressBar1.Minimum = min;
			this.progressBar1.Maximum = max;
			this.progressBar1.Step = step;
			this.progressBar1.Value = value;
			_stepsToComplete = (max - value + step - 1) / step;
		}

		public void PerformStep()
		{
			Interlocked.Increment(ref _pendingSteps);
			if (Interlocked.Decrement(ref _stepsToComplete) == 0)
			{
				_ownerThread.Join(5000);
			}
		}

		public new void Close()
		{
			_closeRequested = true;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			while (Interlocked.CompareExchange(ref _pendingSteps, 0, 0) > 0)
			{
				Interlocked.Decrement(ref _pendingSteps);
				this.progressBar1.PerformStep();
			}
			if (_closeRequested || this.progressBar1.Value >= this.progressBar1.Maximum)
			{
				this.timer1.Stop();
				base.Close();
			}
		}
	}
}
