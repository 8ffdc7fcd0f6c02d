using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using UIControls.Utilities;
using Image = System.Drawing.Image;

namespace UIControls
{
    /// <summary>
    /// When a new PS file is set, it kicks off the process by which the file will be loaded and the images rotated accordingly. 
    /// The control that loads the images and rotates them will be a separate usercontrol that is nested inside this one.
    /// </summary>
    public partial class PSPane : UserControl
    {
        WaitForRender waitPane;
        bool imageLoaded = false;

        RenderingErrorInfo errorPane;

        FileInfo _psFile = null;
        DirectoryInfo TempFilesLocation;

        int DPIX;

        public PSPane()
        {
            InitializeComponent();
            renderedImages.SizeChanged += renderedImages_SizeChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // OnLoad and PrepForFirstImage both read and write imageLoaded and waitPane, so both
            // lock; if a page already arrived, no wait pane is added.
            lock (this)
            {
                if (!imageLoaded)
                {
                    renderedImages.Visible = false;
                    waitPane = new WaitForRender();
                    // The control takes the wait pane's height so the indicator is visible before
                    // any page exists.
                    this.Height = waitPane.Height;
                    this.Controls.Add(waitPane);
                    waitPane.Dock = DockStyle.Fill;
                    waitPane.Visible = true;
                    waitPane.BringToFront();
                }
            }
        }

        void renderedImages_SizeChanged(object sender, EventArgs e)
        {
            // PSPane follows the image stack's size so the outer scrolling pane can scroll over
            // every page.
            this.Width = renderedImages.Width;
            this.Height = renderedImages.Height;
        }


        /// <summary>
        /// Throws an exception if a ps file has already been set.
        /// Begins loading and rotating process if PS file has been set.
        /// </summary>
        public FileInfo PSFile
        {
            get
            {
                return _psFile;
                
            }
            set
            {
                lock (this)
                {
                    // Once a non-null file is set, any later set throws, including null; setting
                    // null first leaves the property settable.
                    if (_psFile != null) { throw new ArgumentException("PSFile can be set only once!"); }
                    _psFile = value;

                    // For a null or missing file no render is queued, so neither pages nor the
                    // error panel appear.
                    if (_psFile != null && _psFile.Exists)
                    {
                        // DPI is read here on the calling thread so the worker never has to touch
                        // the control.
                        Graphics g = this.CreateGraphics();
                        DPIX = (int)g.DpiX;
                        g.Dispose();

                        ThreadPool.QueueUserWorkItem((o) => { Render(); });
                    }
                }
            }
        }


        private void Render()
        {
            try
            {
                using (GSJpeggerAutoRotate r = new GSJpeggerAutoRotate(PSFile, DPIX))
                {
                    // The enumeration is lazy: each page arrives while Ghostscript is still running,
                    // so pages show up one by one.
                    foreach (FileInfo f in r)
                    {
                        // The stream stays open because Image.FromStream needs it for the image's
                        // lifetime; it is closed in OnHandleDestroyed.
                        FileStream imageStream = new FileStream(f.FullName, FileMode.Open, FileAccess.Read);
                        // OnHandleDestroyed closes the list under the same lock; once it has, the pane
                        // is gone, so this stream is closed and rendering stops.
                        lock (imageStreams)
                        {
                            if (streamsClosed) { imageStream.Close(); return; }
                            imageStreams.Add(imageStream);
                        }

                        Image img = Image.FromStream(imageStream);
                        // Only the first call swaps the wait pane for the images; later calls do
                        // nothing.
                        PrepForFirstImage();
                        renderedImages.Add(img);
                    }
                    // Recorded so OnHandleDestroyed can delete the folder.
                    TempFilesLocation = r.TempFileLocation;
                }
            }
            catch
            { }

            // Reached after success or any exception; the error panel appears only if not a single
            // page was added.
            if (renderedImages.Count == 0)
            {
                DisplayError();
            }
        }

        List<FileStream> imageStreams = new List<FileStream>();
        bool streamsClosed = false;

        private void PrepForFirstImage()
        {
            if (InvokeRequired) { Invoke((MethodInvoker)(() => { PrepForFirstImage(); })); return; }
            
            if (!imageLoaded)
            {
                lock (this)
                {
                    if (waitPane != null) { RemoveWaitPane(); }
                    imageLoaded = true;
                    renderedImages.Visible = true;
                }
            }

        }

        private void RemoveWaitPane()
        {
            this.Controls.Remove(waitPane);
            waitPane = null;
        }

        private void DisplayError()
        {
            if (InvokeRequired) { Invoke((MethodInvoker)(() => { DisplayError(); })); return; }


            RemoveWaitPane();
            errorPane = new RenderingErrorInfo();
            // The control takes the error panel's height so the whole panel is visible.
            this.Height = errorPane.Height;
            this.Controls.Add(errorPane);

            errorPane.Dock = DockStyle.Fill;
            errorPane.Visible = true;
            errorPane.BringToFront();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Streams opened in Render are closed here, once the window handle is gone; Render
            // closes any it opens after this.
            lock (imageStreams)
            {
                streamsClosed = true;
                foreach (FileStream f in imageStreams)
                { f.Close(); }
            }

            // Refresh is needed because DirectoryInfo caches Exists.
            if (TempFilesLocation != null) { TempFilesLocation.Refresh(); }
            // Deletes recursively; a failure, such as a file still in use, is ignored.
            if (TempFilesLocation != null && TempFilesLocation.Exists) { try { TempFilesLocation.Delete(true); } catch { } }

         }

    }
}
