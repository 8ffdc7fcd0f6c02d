/*
 * Runs Ghostscript on a PS or EPS file to render each page as a JPEG in a temp folder for that
 * file, and yields the page files lazily while the process is still running. Enumerating starts
 * the process, and a separate thread copies Ghostscript's standard output into a log file in the
 * same folder. A page is yielded only once the next numbered page exists or the process has
 * exited, so a file that Ghostscript may still be writing is not handed out. Dispose releases
 * nothing, and the folder and its files stay on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace UIControls.Utilities
{
    internal class GSJpegger :IEnumerable<FileInfo>, IDisposable
    {
        string epsOutputName;
        string talkName;
        public FileInfo PSFile { get; private set; }
        public int DPI { get; private set; }
        public DirectoryInfo TempDirectory { get; private set; }

        #region New and GetImages
        public GSJpegger(FileInfo psFile, int DPI)
        {
            PSFile = psFile;
            this.DPI = DPI;
            

            // The name without its extension, e.g. "My Talk.ps" gives "My Talk", then "My-Talk"
            // for the page prefix and for the GSRendering subfolder.
            talkName = PSFile.Name.Substring(0, PSFile.Name.Length - PSFile.Extension.Length);
            epsOutputName = talkName.Replace(' ', '-');
            TempDirectory = new DirectoryInfo(Path.GetTempPath() + "\\GSRendering\\" + epsOutputName);
        }

        public IEnumerator<FileInfo> GetEnumerator()
        {
            if (!TempDirectory.Exists)
            {
                TempDirectory.Create();
            }
            // Pages left by an earlier run, of this file or one sharing the folder, would be taken
            // for new ones.
            foreach (FileInfo oldPage in TempDirectory.GetFiles(epsOutputName + "-*.jpg")) { oldPage.Delete(); }

            // The log keeps the spaces in its name and ends in -log.txt, so it never matches the
            // page pattern deleted above.
            FileInfo logInfo = new FileInfo(TempDirectory.FullName + "\\" + talkName + "-log.txt");
            

            // Pages render at twice the screen DPI, e.g. 96 gives -r192x192.
            int resolution = DPI * 2;
            //The next line tells the ghost script console where to look to spit out its answer

            
            ProcessStartInfo sinfo = new ProcessStartInfo();
            sinfo.FileName = ExternalToolLocations.LocationGS;
            //The -sDEVICE=jpeg tells GS to break the eps into a bunch of jpegs 
            // -dEPSCrop crops the eps to nothing when the eps is created
            // -sOutputFile tells gs the name of the file when it is broken up into multiple pictures
            //-dGraphicsAlphaBits tells gs how smooth the lines are
            //-dBATCH says exit after files are written
            //NOPAUSE seems like it does nothing
            sinfo.Arguments = "-sDEVICE=jpeg -dJPEGQ=100 -r" + resolution.ToString() + "x" + resolution.ToString() +" -sOutputFile=\""
                + epsOutputName + "-%03d.jpg\" -dBATCH -dNOPAUSE ";
            // EPS crop is added only for a ".eps" extension, in any letter case.
            if (IsEPSFile()) { sinfo.Arguments += "-dEPSCrop "; }
            // The input path is quoted and comes after all the options.
            sinfo.Arguments += "\"" + PSFile.FullName + "\"";
            //No screen
            sinfo.CreateNoWindow = true;
            // The redirected output has to be drained for Ghostscript to keep running, and the log
            // thread does that; redirection requires UseShellExecute to be false.
            sinfo.RedirectStandardOutput = true;
            sinfo.UseShellExecute = false;
            // The relative -sOutputFile resolves against this folder, so pages land there as
            // My-Talk-001.jpg, My-Talk-002.jpg and so on.
            sinfo.WorkingDirectory = TempDirectory.FullName;


            DateTime starttime = DateTime.Now;

            Process gsproc = null;
            lock (this)
            {
                using (new ChangeErrorMode(ChangeErrorMode.ErrorModes.FailCriticalErrors | ChangeErrorMode.ErrorModes.NoGpFaultErrorBox))
                {
                    gsproc = Process.Start(sinfo);
                    // Setting the priority can throw, for example if the process has already
                    // exited, so the failure is ignored.
                    try { gsproc.PriorityClass = ProcessPriorityClass.Idle; }
                    catch { }
                }
            }

                // Logging runs on its own thread because ReadLine blocks until Ghostscript writes
                // or exits.
                Thread sniffErrorsThread = new Thread(() => { WatchForErrorIO(logInfo, sinfo, gsproc); });
                sniffErrorsThread.Start();

                int i = 1;
                bool possibleStart = true;
                FileInfo last = null;
                FileInfo now = null;
                // Polls without sleeping. possibleStart forces one more pass after each newly
                // found page, even after exit. Trace with three pages and Ghostscript already
                // done: 001 found, kept; 002 found, 001 yielded; 003 found, 002 yielded; 004
                // missing, the loop ends and 003 is yielded below.
                while (!gsproc.WaitForExit(0) || possibleStart)
                {
                    possibleStart = false;
                    now = new FileInfo(TempDirectory.FullName + "\\" + epsOutputName + "-" + i.ToString("000") + ".jpg");
                    if (now.Exists)
                    {
                        if (last == null)
                        {
                            last = now;
                            i++;
                            possibleStart = true;
                            continue;
                        }
                        else
                        {
                            if (last.FullName == now.FullName) { continue; }
                            yield return last;
                            last = now;
                            i++;
                            possibleStart = true;
                        }
                    }
                }
                // The last page is yielded only after the process has exited, when it is complete.
                if (last != null) { yield return last; }
            
        }

        

        private bool IsEPSFile()
        { return string.Equals(PSFile.Extension, ".eps", StringComparison.OrdinalIgnoreCase); }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator walks the generic one, so both start their own Ghostscript
        /// run.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (FileInfo f in this)
            {
                yield return f;
            }
        }
        #endregion

        #region Watch For Errors
        /// <summary>
        /// Writes a header, then each trimmed output line until the stream ends, which happens when
        /// Ghostscript closes its output.
        /// </summary>
        private static void WatchForErrorIO(FileInfo logInfo, ProcessStartInfo sinfo, Process gsproc)
        {
            using(TextWriter tw = logInfo.CreateText())
            {
                tw.WriteLine("Converting PDF to jpeg");
                tw.WriteLine("ghost script path: " + sinfo.FileName);
                tw.WriteLine("Arguments: " + sinfo.Arguments);
                tw.WriteLine("Log:");
                
                string line;
                while ((line = gsproc.StandardOutput.ReadLine()) != null)
                {
                    line = line.Trim();
                    tw.WriteLine(line);
                }
                tw.Close();
                
            }
            gsproc.WaitForExit();
        }
        #endregion

        /// <summary>
        /// Nothing is held here; the page folder is left for the caller to remove.
        /// </summary>
        public void Dispose()
        {
        }
        }
}
