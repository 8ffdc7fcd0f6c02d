using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace UIControls.Utilities
{
    /// <summary>
    /// A adaptor for GSJpegger that can auto-correct for rotated output.  Some versions of GSJpegger output jpegs are on their sides.
    /// </summary>
    internal class GSJpeggerAutoRotate : IEnumerable<FileInfo>, IDisposable
    {
        /// <summary>
        /// The postscript input to process through GSJpegger
        /// </summary>
        public FileInfo PSFile { get; private set; }
        /// <summary>
        /// The resolution to process the postscript
        /// </summary>
        public int DPI { get; private set; }
        /// <summary>
        /// The temp file location where the original GSJpegger results are stored
        /// </summary>
        public DirectoryInfo TempFileLocation { get; private set; }
        /// <summary>
        /// Create a new object with the specified Postscript input file and processing resolution
        /// </summary>
        /// <param name="psFile"></param>
        /// <param name="DPI"></param>
        public GSJpeggerAutoRotate(FileInfo psFile, int DPI)
        {
            PSFile = psFile;
            this.DPI = DPI;
        }


        /// <summary>
        /// Only the first page decides whether and which way to turn; every later page gets the
        /// same treatment, so a mixed-orientation file is turned as a whole.
        /// </summary>
        IEnumerator<FileInfo> IEnumerable<FileInfo>.GetEnumerator()
        {
            bool first = true;
            bool rotate = false;
            bool rotateClockwise = false;
            // Pages are rotated and yielded while the GSJpegger is still open, so consumers should
            // use each file before it is disposed at the end of the loop.
            using (GSJpegger jpegger = new GSJpegger(PSFile, DPI))
            {
                // Only set once enumeration has started; before that it stays null.
                TempFileLocation = jpegger.TempDirectory;
                foreach (FileInfo file in jpegger)
                {
                    if (first)
                    {
                        first = false;
                        // Compares the orientation claimed by the PostScript header with the
                        // orientation of the first rendered page.
                        if (IsLandscape != Utilities.Image.IsLandscape(file))
                        {
                            //we need to rotate, so do it
                            rotate = true;
                            //gsjpegger tends to make 90 degree turns in the correct direction, but dvips
                            //needs to go the opposite way, so switch it up
                            rotateClockwise = !PSCreatorIs("dvips");
                        }
                    }

                    if (rotate)
                    {
                        //rotate the file in place, rotateClockwise is for the direction
                        Utilities.Image.RotateInPlace(file, rotateClockwise);
                    }
                    yield return file;
                }
            }
        }
        /// <summary>
        /// Forwards to the typed enumerator so both interfaces render and rotate the same way.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            using (IEnumerator<FileInfo> enumerator = ((IEnumerable<FileInfo>)this).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }
        /// <summary>
        /// The argument is never used; the test always looks for dvips in the first Creator line of
        /// the header.
        /// </summary>
        private bool PSCreatorIs(string p)
        {
            using (var iterator = PSFile.GetLineIterator())
            {
                var header = iterator.TakeWhile(ln => !ln.Contains("%%EndComments"));
                var found = header.Where(l => l.Contains("Creator"));
                // With no Creator line before %%EndComments, the creator is treated as not dvips.
                if (found.Count() > 0)
                {
                    return found.First().Contains("dvips");
                }
            }
            return false;
        }
        //some cached results
        private bool? _isLandscapeCache = null;
        /// <summary>
        /// Does the PS code claim to be Landscape orientation?
        /// </summary>
        private bool IsLandscape
        {
            get
            {
                // The header is scanned at most once per instance.
                if (_isLandscapeCache != null)
                {
                    return _isLandscapeCache.Value;
                }
                using (var iterator = PSFile.GetLineIterator())
                {
                    var header = iterator.TakeWhile(ln => !ln.Contains("%%EndComments"));
                    // Only header lines up to %%EndComments are read, so orientation comments
                    // later in the file are ignored.
                    var found = header.Where(l => l.Contains("Orientation") || l.Contains("BoundingBox"));
                    bool landscape = false;
                    bool containsOrientation = false;
                    foreach (string line in found)
                    {
                        if (line.Contains("Orientation") && line.Contains("Landscape"))
                        {
                            containsOrientation = true;
                        }
                        // When several BoundingBox lines appear, the last one with exactly four
                        // numbers wins.
                        if (line.Contains("BoundingBox"))
                        {
                            // Tokens with signs or decimals fail the digit test and are dropped,
                            // so a box like "0 0 612.5 792" gives three numbers and is skipped.
                            var numbers = line.Split(' ').Where(i => i.Length > 0 && isOnlyNumbers(i))
                                .Select(i => Convert.ToInt32(i));
                            var vals = numbers.ToArray();
                            if (vals.Length == 4)
                            {
                                // For "%%BoundingBox: 0 0 792 612", width is 792 and height 612,
                                // so the box counts as landscape.
                                int width = vals[2] - vals[0];
                                int height = vals[3] - vals[1];
                                landscape = width > height;
                            }
                        }
                    }
                    // Either an Orientation: Landscape comment or a wider-than-tall box makes the
                    // file landscape.
                    _isLandscapeCache = landscape || containsOrientation;
                    return _isLandscapeCache.Value;
                }
            }
        }
        private bool isOnlyNumbers(string i)
        {
            // An empty token would pass, but the caller filters those out first.
            var nan = i.Where(c => !char.IsDigit(c));
            return nan.Count() == 0;
        }
        public void Dispose()
        {
        }
    }
}
