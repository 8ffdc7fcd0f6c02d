/*
 * Stacks images top to bottom, each in a zoomed PictureBox as wide as the control, and sets the
 * control's height to the total. The layout is recomputed on every Add and on every size change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace UIControls
{
    public partial class ImagePane : UserControl
    {
        public ImagePane()
        {
            InitializeComponent();
        }

        List<PictureBox> ImageList = new List<PictureBox>();
        public void Add(Image img)
        {
            // Render threads call Add, so the call is marshalled to the UI thread before any
            // control is touched.
            if (InvokeRequired) { Invoke((MethodInvoker)(() => { Add(img); })); return; }

            PictureBox p = new PictureBox();
            p.Image = img;
            p.SizeMode = PictureBoxSizeMode.Zoom;

            ImageList.Add(p);
            this.Controls.Add(p);
            

            UpdateLayout();

        }

        public int Count 
        { 
            get 
            { 
                return ImageList.Count; 
            } 
        }

        private void UpdateLayout()
        {
            int currTop = 0;
            foreach (PictureBox p in ImageList)
            {
                p.Left = 0;
                p.Top = currTop;
                // Height follows the image's aspect ratio, e.g. an 800x600 image in a 300-wide
                // pane gives 0.75 and a height of 225.
                float aspectRatio = (float) p.Image.Height / p.Image.Width;

                p.Width = this.Width;
                p.Height = (int)(aspectRatio * p.Width);
                currTop += p.Height;
            }

            // Changing Height raises OnSizeChanged, which lays out again; with the width
            // unchanged, that second pass gives the same heights.
            this.Height = currTop;

            
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateLayout();

            
        }
    }
}
