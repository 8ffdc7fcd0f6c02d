using System.Windows.Forms;

namespace UIControls
{
	public partial class RenderingErrorInfo : UserControl
	{
		/// <summary>
		/// Panel that PSPane shows in place of the pages when rendering gave no page.
		/// </summary>
		public RenderingErrorInfo()
		{
			InitializeComponent();
		}
	}
}
