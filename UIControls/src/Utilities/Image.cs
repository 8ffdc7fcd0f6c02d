/*
 * Static helpers over image files built on WPF imaging. They read the pixel size of the first
 * frame, test for landscape, and turn an image a quarter turn. Each rotation is re-encoded as a
 * JPEG at quality 100, either to a new "_R.jpg" file beside the source or back over the source
 * through a temp file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

using System.Drawing;

namespace UIControls.Utilities
{
    public class Image
    {
        public static int[] GetImageSize(FileInfo f)
        {
            using (FileStream fs = f.OpenRead())
            {
                BitmapDecoder dec = BitmapDecoder.Create(fs, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
                // Returns null when the file decodes to no frames.
                if (dec.Frames.Count == 0) { return null; }
                // Width is in 1/96-inch units, so scaling by the DPI gives pixels, e.g. 2400 px at
                // 300 dpi reads as 768, and 768/96*300 = 2400.
                double width = (dec.Frames[0].Width / 96.0 * dec.Frames[0].DpiX);
                double height = (dec.Frames[0].Height / 96.0 * dec.Frames[0].DpiY);
                fs.Close();
                return new int[] {(int) width, (int) height };
            }
        }

        public static FileInfo Rotate(FileInfo pic)
        {
            string name = pic.Name.Substring(0, pic.Name.Length - pic.Extension.Length);
            // "page-001.jpg" becomes "page-001_R.jpg" in the same folder; Create overwrites any
            // existing file.
            FileInfo f = new FileInfo(pic.Directory.FullName + "\\" + name + "_R.jpg");
            Rotate(pic, f);
            return f;
        }
        
        private static void Rotate(FileInfo sourcePic, FileInfo destPic)
        { Rotate(sourcePic, destPic, true); }
        
        private static void Rotate(FileInfo sourcePic, FileInfo destPic, bool rotateClockwise)
        {
            BitmapImage image = new BitmapImage();

            using (FileStream fs = sourcePic.OpenRead())
            {
                image.BeginInit();
                image.StreamSource = fs;
                // Rotate90 is a clockwise quarter turn and Rotate270 a counterclockwise one.
                if (rotateClockwise)
                { image.Rotation = Rotation.Rotate90; }
                else { image.Rotation = Rotation.Rotate270; }
                
                image.EndInit();

                FormatConvertedBitmap bitmap = new FormatConvertedBitmap();
                bitmap.BeginInit();
                bitmap.Source = image;
                bitmap.EndInit();

                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.QualityLevel = 100;
                encoder.Frames.Add(BitmapFrame.Create(bitmap));

                using (FileStream fileOut = destPic.Create())
                {
                    encoder.Save(fileOut);
                    fileOut.Close();
                }

				//Has to be after we save it
                fs.Close();
            }
        }

        public static void RotateInPlace(FileInfo pic)
        { RotateInPlace(pic, true); }

        public static void RotateInPlace(FileInfo image, bool rotate90)
        {
            // GetTempFileName creates an empty file; the rotation is written there first because
            // the source stream stays open while encoding, then copied over the original with
            // overwrite.
            FileInfo rotatedImage = new FileInfo(System.IO.Path.GetTempFileName());
            Rotate(image, rotatedImage, rotate90);

            rotatedImage.CopyTo(image.FullName, true);
            
            rotatedImage.Delete();
        }

        public static bool IsLandscape(FileInfo picCopy)
        {
            int[] size = GetImageSize(picCopy);
            // A square image counts as landscape, e.g. 800x800 returns true.
            return size[0] >= size[1];
        }
    }
}
