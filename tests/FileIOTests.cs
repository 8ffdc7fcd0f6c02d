/*
 * Checks the text-file helper extensions on a file under a temporary folder that is emptied first.
 * Two appends must create the missing sub folder and keep both lines, an inserted first line must
 * come before them, and a replace must change every line. A temp copy must keep the extension and
 * first line, and writing a single line must overwrite its content.
 */
using System.IO;
using System.Linq;
using UIControls.Utilities;
using Xunit;

namespace Tests
{
    public class FileIOTests
    {
        [Fact]
        public void TextFileHelpers()
        {
            string dir = Path.Combine(Path.GetTempPath(), "PSPreviewTests", "fileio");
            // Deleting the folder makes every run begin without the file or its sub folder, so the
            // first append must create both.
            if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
            FileInfo file = new FileInfo(Path.Combine(dir, "sub", "lines.txt"));

            using (TextWriter w = file.CreateAppendForce()) { w.WriteLine("b one"); }
            using (TextWriter w = file.CreateAppendForce()) { w.WriteLine("b two"); }
            file.InsertAsFirstLine("a");
            file.ReplaceText("b", "c");
            Assert.Equal(new[] { "a", "c one", "c two" }, file.GetLineIterator().ToArray());

            FileInfo copy = file.CopyToTempFile();
            Assert.Equal(".txt", copy.Extension);
            Assert.Equal("a", copy.GetFirstLine());
            copy.WriteSingleLine("only");
            Assert.Equal(new[] { "only" }, copy.GetLineIterator().ToArray());
            copy.Delete();

            FileInfo created = new FileInfo(Path.Combine(dir, "sub", "created.txt"));
            // created.txt does not exist yet, so this checks that inserting into a missing file
            // gives a file of just that line.
            created.InsertAsFirstLine("new");
            Assert.Equal(new[] { "new" }, created.GetLineIterator().ToArray());
        }
    }
}
