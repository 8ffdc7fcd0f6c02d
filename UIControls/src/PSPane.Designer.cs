using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace UIControls
{
	public partial class PSPane
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.renderedImages = new UIControls.ImagePane();
            this.SuspendLayout();
            // 
            // renderedImages
            // 
            this.renderedImages.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.renderedImages.Dock = System.Windows.Forms.DockStyle.Top;
            this.renderedImages.Location = new System.Drawing.Point(0, 0);
            this.renderedImages.Name = "renderedImages";
            this.renderedImages.Size = new System.Drawing.Size(150, 150);
            this.renderedImages.TabIndex = 0;
            // 
            // PSPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.renderedImages);
            this.Name = "PSPane";
            this.ResumeLayout(false);

		}
		#endregion
        private ImagePane renderedImages;
    }
}
