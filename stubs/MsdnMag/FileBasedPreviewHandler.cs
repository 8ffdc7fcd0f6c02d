// Stand-in for the MsdnMag preview handler framework's handler of files: keeps the file Explorer
// hands over and loads it into the control.
using System.IO;

namespace MsdnMag
{
    public abstract class FileBasedPreviewHandler : PreviewHandler
    {
        string filePath;

        /// <summary>
        /// Explorer hands over the chosen file's path and the mode it may be opened in.
        /// </summary>
        public void Initialize(string path, uint mode)
        {
            filePath = path;
        }

        internal override void Load(PreviewHandlerControl c)
        {
            ((FileBasedPreviewHandlerControl)c).Load(new FileInfo(filePath));
        }
    }
}
