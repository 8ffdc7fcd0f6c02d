using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace UIControls
{
    /// <summary>
    /// When a new PS file is set, it kicks off the process by which the file will be loaded and the images rotated accordingly. 
    /// The control that loads the images and rotates them will be a separate usercontrol that is nested inside this one.
    /// </summary>
    public partial class PSPaneScroll : UserControl
    {
        public PSPaneScroll()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards to the nested PSPane, so the same set-once rule applies here and a second
        /// non-null file throws ArgumentException.
        /// </summary>
        public FileInfo PSFile { get { return psPane1.PSFile; } set { psPane1.PSFile = value; } }

        //so the scroll doesn't jump around by itself
        protected override Point ScrollToControl(Control activeControl)
        {
            return this.AutoScrollPosition;
        }
    }
}
