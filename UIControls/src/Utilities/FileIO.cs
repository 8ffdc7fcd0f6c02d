using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace UIControls.Utilities
{
    /// <summary>
    /// Helper functions for doing simple lazy fileio
    /// </summary>
    public static class FileIO
    {
        /// <summary>
        /// get an iterator object back that will return file lines as its consumed, only holding one line in memory.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static FileIteratorStreamer GetLineIterator(this FileInfo file)
        {
            // No file is opened here; each enumeration opens its own reader.
            return new FileIteratorStreamer(file);
        }
        public class FileIteratorStreamer : IEnumerable<string>, IDisposable
        {
            private FileInfo _file;
            /// <summary>
            /// Iterate lines in a file.
            /// </summary>
            /// <param name="f"></param>
            public FileIteratorStreamer(FileInfo f)
            {
                _file = f;
            }
            public IEnumerator<string> GetEnumerator()
            {
                // The reader stays open until enumeration finishes or the enumerator is disposed,
                // so stopping early with TakeWhile still closes it.
                using (var rdr = _file.OpenText())
                {
                    string line = "";
                    while (line != null)
                    {
                        line = rdr.ReadLine();
                        if (line != null)
                        {
                            yield return line;
                        }
                    }
                    rdr.Close();
                }
            }
            /// <summary>
            /// Non-generic callers get the same streaming enumerator.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            public void Dispose()
            {
            }
        }
        /// <summary>
        /// Quick util to copy a file to a temp file.  returns the path to that temp file.  
        /// This file must be deleted manually after use.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static FileInfo CopyToTempFile(this FileInfo file)
        {
            // GetTempFileName creates an empty file; the copy goes to a different name with the
            // extension added, so that empty file is deleted once the copy is made.
            string tempName = System.IO.Path.GetTempFileName();
            FileInfo fi = new FileInfo(tempName + file.Extension);
            // Overwrite is set because the target name is built from a temp name and may already
            // exist.
            file.CopyTo(fi.FullName, true);
            File.Delete(tempName);
            fi.Refresh();
            return fi;
        }
        /// <summary>
        /// Overwrites this file with one line.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="line"></param>
        public static void WriteSingleLine(this FileInfo file, string line)
        {
            using (var wtr = file.CreateText())
            {
                wtr.WriteLine(line);
                wtr.Close();
            }
        }
        public static string GetFirstLine(this FileInfo file)
        {
            using (var rdr = file.OpenText())
            {
                // Returns null when the file is empty.
                string line = rdr.ReadLine();
                rdr.Close();
                return line;
            }
        }
        public static System.IO.TextWriter CreateAppendForce(this System.IO.FileInfo file)
        {
            // Creates missing parent directories so the append cannot fail on a missing path.
            if (!file.Directory.Exists)
            {
                file.Directory.Create();
            }
            // The caller owns the returned writer and must dispose it to flush and release the
            // file.
            return new System.IO.StreamWriter(file.Open(System.IO.FileMode.Append, System.IO.FileAccess.Write));
        }
        /// <summary>
        /// hacky quick and dirty replace line/lines in a file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="findText"></param>
        /// <param name="replaceText"></param>
        public static void ReplaceText(this FileInfo file, string findText, string replaceText)
        {
            var output = from l in file.GetLineIterator()
                         select l.Replace(findText, replaceText);
            // All lines must be read into memory before CreateText truncates the same file.
            var outputarray = output.ToArray();
            using (var wtr = file.CreateText())
            {
                foreach (var line in outputarray)
                {
                    wtr.WriteLine(line);
                }
                wtr.Close();
            }
        }
        /// <summary>
        /// Inserts a given line at the top of the file, or creates a file with the given line.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="newFirstLine"></param>
        public static void InsertAsFirstLine(this FileInfo file, string newFirstLine)
        {
            // The whole file is loaded first because the writer below truncates it; a missing file
            // has no lines, so the writer creates it.
            var output = File.Exists(file.FullName) ? file.GetLineIterator().ToArray() : new string[0];
            // Writes back as UTF-8, whatever encoding the file had.
            using (var wtr = new StreamWriter(file.FullName, false, Encoding.UTF8))
            {
                wtr.WriteLine(newFirstLine);
                foreach (string line in output)
                {
                    wtr.WriteLine(line);
                }
                wtr.Close();
            }
        }
    }
}
