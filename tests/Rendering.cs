using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Inputs for a render, and a window pumped while the worker renders them.
    /// </summary>
    static class Rendering
    {
        /// <summary>
        /// Writes a file of the given name in a folder of its own, and clears the folder its pages
        /// land in.
        /// </summary>
        public static FileInfo Input(string fileName, string text)
        {
            DirectoryInfo pages = Pages(Path.GetFileNameWithoutExtension(fileName));
            if (pages.Exists) { pages.Delete(true); }
            string dir = Path.Combine(Path.GetTempPath(), "PSPreviewTests");
            Directory.CreateDirectory(dir);
            FileInfo file = new FileInfo(Path.Combine(dir, fileName));
            File.WriteAllText(file.FullName, text);
            return file;
        }

        public static DirectoryInfo Pages(string name)
        {
            return new DirectoryInfo(Path.Combine(Path.GetTempPath(), "GSRendering", name));
        }

        /// <summary>
        /// Pumps the window's events until the condition holds; false when it did not in time.
        /// </summary>
        public static bool PumpUntil(Func<bool> done, int seconds = 60)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(seconds)) { return false; }
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// The log Ghostscript's run leaves beside the pages, once it is complete.
        /// </summary>
        public static string Log(string name)
        {
            string path = Path.Combine(Pages(name).FullName, name + "-log.txt");
            string log = null;
            Assert.True(PumpUntil(() =>
            {
                try { log = File.ReadAllText(path); return log.Contains("Log:"); }
                catch (IOException) { return false; }
            }), "Ghostscript's log was not completed: " + path);
            return log;
        }

        /// <summary>
        /// Pumps until the pane's wait panel is gone: the first page is placed, or the error panel
        /// shown.
        /// </summary>
        public static void AwaitEnd(Control pane)
        {
            Assert.True(PumpUntil(() => Find<UIControls.WaitForRender>(pane) == null));
        }

        public static T Find<T>(Control root) where T : Control
        {
            return root.Controls.Cast<Control>()
                .Select(c => c as T ?? Find<T>(c)).FirstOrDefault(c => c != null);
        }
    }
}
