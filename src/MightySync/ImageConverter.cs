/*
 * Provides GDI+ helpers that check whether a file loads as a bitmap and scale bitmaps to a fixed
 * size. ConvertImage loads a source file, passes it to ResizeBitmap for 640x480 (VGA) or 320x240
 * (QVGA), and saves the result. ResizeBitmap disposes the bitmap it is given, so each caller hands
 * over ownership of its input and owns only the returned bitmap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace MightySync
{
    public class ImageConverter
    {
        /// <summary>
        /// Returns true only when the Bitmap constructor succeeds; any exception, whether a missing
        /// file or unreadable data, gives false, and a loaded bitmap is disposed at once.
        /// </summary>
        private static bool IsValidImage(string filename)
        {
            Bitmap bmp = null;

            try
            {
                bmp = new Bitmap(filename);
            }
            catch
            {
                return false;
            }

            bmp.Dispose();
            return true;

        }

        /// <summary>
        /// Stretches to exactly nWidth by nHeight without keeping the aspect ratio, so an 800x800
        /// image becomes 640x480. The input bitmap b is disposed here, so callers must not use it
        /// afterwards.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(b, 0, 0, nWidth, nHeight);
                b.Dispose();
            }
            return result;
        }

        public enum TargetFormat
        {
            VGA,
            QVGA
        }

        public enum SupportedFormats
        {
            JPEG,
            BMP,
            TGA,
            GIF
        }

        private static void ConvertImage(string sourceFile, string targetFile, TargetFormat format)
        {
            Bitmap source = null, target = null;

            try
            {
                switch (format)
                {
                    case TargetFormat.VGA:
                        source = new Bitmap(sourceFile);
                        // The source bitmap is disposed inside ResizeBitmap, which is why the
                        // finally block disposes only the target.
                        target = ResizeBitmap(source, 640, 480);
                        target.Save(targetFile);
                        break;
                    case TargetFormat.QVGA:
                        source = new Bitmap(sourceFile);
                        target = ResizeBitmap(source, 320, 240);
                        target.Save(targetFile);
                        break;
                }
            }
            finally
            {
                // If loading or resizing throws first, target is still null and nothing is
                // disposed here.
                if (target != null)
                    target.Dispose();
            }
        }
    }
}
