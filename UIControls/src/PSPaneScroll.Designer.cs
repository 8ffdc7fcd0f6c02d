using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace UIControls
{
	public partial class PSPaneScroll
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

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.psPane1 = new UIControls.PSPane();
            this.SuspendLayout();
            // 
            // psPane1
            // 
            this.psPane1.Dock = System.Windows.Forms.DockStyle.Top;
            this.psPane1.Location = new System.Drawing.Point(0, 0);
            this.psPane1.Name = "psPane1";
            this.psPane1.PSFile = null;
            this.psPane1.Size = new System.Drawing.Size(150, 150);
            this.psPane1.TabIndex = 0;
            // 
            // PSPaneScroll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.psPane1);
            this.Name = "PSPaneScroll";
            this.ResumeLayout(false);

		}
		#endregion

        PSPane psPane1;
	}
}
