/*
 * Drives PSPaneScroll in a real shown window and waits on the rendered pages, logs and panels that
 * the Rendering helpers find. Each test sets a file on a pane that fills the window, then pumps
 * events until the log is complete or the wait panel goes. The checks cover page order and
 * content, EPS cropping, the error panel for a file with no page, the single-file rule, and
 * ImagePane's proportional stacking.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UIControls;
using Xunit;

namespace Tests
{
    public class PSPaneTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own window, shown in
        /// the constructor and disposed after the test.
        /// </summary>
        readonly Form window = new Form { Width = 400, Height = 600 };

        public PSPaneTests() { window.Show(); }

        public void Dispose() { window.Dispose(); }

        /// <summary>
        /// As the preview handler does: the view fills the window, and gets its file once it is in
        /// it.
        /// </summary>
        PSPaneScroll Preview(FileInfo file)
        {
            PSPaneScroll pane = new PSPaneScroll { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
            window.Controls.Add(pane);
            pane.PSFile = file;
            return pane;
        }

        static float Brightness(FileInfo page)
        {
            using (Bitmap b = new Bitmap(page.FullName)) { return b.GetPixel(b.Width / 2, b.Height / 2).GetBrightness(); }
        }

        [Fact]
        public void TwoPagePostscriptGivesBothPagesInOrderAndARerenderOnlyItsOwn()
        {
            // The first page only calls showpage and stays white, while the second fills the clip
            // path before showpage and is black.
            FileInfo input = Rendering.Input("twopages.ps",
                "%!PS-Adobe-3.0\n%%Pages: 2\n%%EndComments\nshowpage\nclippath fill showpage\n");
            PSPaneScroll pane = Preview(input);
            Rendering.Log("twopages");
            Rendering.AwaitEnd(pane);

            // Sorting by name gives page order, because the page number is padded to three digits.
            FileInfo[] pages = Rendering.Pages("twopages").GetFiles("*.jpg").OrderBy(f => f.Name).ToArray();
            Assert.Equal(new[] { "twopages-001.jpg", "twopages-002.jpg" }, pages.Select(f => f.Name));
            Assert.True(Brightness(pages[0]) > 0.9f, "the first page is the blank one");
            Assert.True(Brightness(pages[1]) < 0.1f, "the second page is the filled one");

            // The same file, now of one page, rendered again: no page of the earlier run is left.
            File.WriteAllText(input.FullName, "%!PS-Adobe-3.0\n%%Pages: 1\n%%EndComments\nshowpage\n");
            // The file is rewritten directly rather than through Rendering.Input, so the page
            // folder is not cleared, and only the pane's own render can remove twopages-002.jpg.
            Rendering.AwaitEnd(Preview(input));
            Assert.Equal(new[] { "twopages-001.jpg" }, Rendering.Pages("twopages").GetFiles("*.jpg").Select(f => f.Name));
        }

        [Fact]
        public void EpsIsCroppedAndPsIsNot()
        {
            // The bounding box is 100 by 50, so a cropped page has a width to height ratio of 2.0.
            const string body = "%%BoundingBox: 0 0 100 50\n%%EndComments\n0 0 100 50 rectfill showpage\n";
            PSPaneScroll eps = Preview(Rendering.Input("cropped.eps", "%!PS-Adobe-3.0 EPSF-3.0\n" + body));
            Assert.Contains("-dEPSCrop", Rendering.Log("cropped"));
            Rendering.AwaitEnd(eps);
            using (Bitmap page = new Bitmap(Path.Combine(Rendering.Pages("cropped").FullName, "cropped-001.jpg")))
            {
                // The last argument rounds both values to one decimal place before comparing, so
                // 1.96 still counts as 2.0.
                Assert.Equal(2.0, (double)page.Width / page.Height, 1);
            }

            PSPaneScroll ps = Preview(Rendering.Input("uncropped.ps", "%!PS-Adobe-3.0\n" + body));
            Assert.DoesNotContain("-dEPSCrop", Rendering.Log("uncropped"));
            Rendering.AwaitEnd(ps);
        }

        [Fact]
        public void FileWithNoPageShowsErrorPanelInPlaceOfWaitPanel()
        {
            // The file draws nothing and has no showpage, so Ghostscript produces no page, and
            // right after the file is set the wait panel must be there.
            PSPaneScroll pane = Preview(Rendering.Input("nopage.ps", "%!PS\n"));
            Assert.NotNull(Rendering.Find<WaitForRender>(pane));

            Assert.True(Rendering.PumpUntil(() => Rendering.Find<RenderingErrorInfo>(pane) != null));
            Assert.Null(Rendering.Find<WaitForRender>(pane));
        }

        [Fact]
        public void MissingFileQueuesNothingAndASecondFileThrows()
        {
            PSPaneScroll pane = Preview(new FileInfo(Path.Combine(Path.GetTempPath(), "missing.ps")));
            // A pane takes a file only once: the second assignment throws even though the first
            // file was missing.
            Assert.Throws<ArgumentException>(() => pane.PSFile = Rendering.Input("second.ps", "%!PS\n"));

            // Only two seconds are pumped here, and the error panel must not appear in that time,
            // because nothing was queued for rendering.
            Assert.False(Rendering.PumpUntil(() => Rendering.Find<RenderingErrorInfo>(pane) != null, 2));
            Assert.NotNull(Rendering.Find<WaitForRender>(pane));
            Assert.False(Rendering.Pages("missing").Exists);
            // Rendering.Input cleared second's page folder before writing the file, so its absence
            // shows that the second file was never rendered.
            Assert.False(Rendering.Pages("second").Exists);
        }

        [Fact]
        public void ImagePaneStacksImagesAtItsWidthInProportion()
        {
            ImagePane stack = new ImagePane { Width = 400 };
            stack.Add(new Bitmap(1000, 1500));
            stack.Add(new Bitmap(800, 400));

            // At a width of 400, 1000x1500 scales to a height of 600, and 800x400 scales to 200,
            // placed below it at y 600.
            Assert.Equal(new[] { new Rectangle(0, 0, 400, 600), new Rectangle(0, 600, 400, 200) },
                stack.Controls.Cast<Control>().Select(c => c.Bounds));
            Assert.Equal(800, stack.Height);

            stack.Width = 200;
            // At a width of 200, the heights become 300 and 100, so the stack is 400 high.
            Assert.Equal(400, stack.Height);
        }
    }
}
