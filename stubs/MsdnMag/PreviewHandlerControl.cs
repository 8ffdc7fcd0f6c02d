// Stand-in for the MsdnMag preview handler framework's controls: what a handler puts in
// Explorer's preview pane.
using System.IO;
using System.Windows.Forms;

namespace MsdnMag
{
    public abstract class PreviewHandlerControl : Control
    {
    }

    public abstract class FileBasedPreviewHandlerControl : PreviewHandlerControl
    {
        public abstract void Load(FileInfo file);
    }
}
