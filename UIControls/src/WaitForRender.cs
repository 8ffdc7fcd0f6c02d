/*
 * Shows a "Rendering..." label and marquee bar while pages are produced.
 */
using System.Windows.Forms;

namespace UIControls
{
	public partial class WaitForRender : UserControl
	{
		public WaitForRender()
		{
			InitializeComponent();
		}
	}
}
