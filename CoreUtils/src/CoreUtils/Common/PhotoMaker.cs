using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CoreUtils.Common;
namespace CoreUtils.Common
{
    /// <summary>
    /// Writes copies and thumbnails into one working folder; the finalizer deletes a folder given
    /// to the constructor recursively, so never point it at a directory holding other files. The
    /// shared photo folder of the default constructor stays.
    /// </summary>
    public class PhotoMaker
    {
        private string defaultPhotoDir;
        /// <summary>
        /// Set to true only by the string constructor, so the finalizer deletes only a folder that
        /// the caller supplied.
        /// </summary>
        private bool ownsPhotoDir;
        public PhotoMaker(string tempPhotoDir)
        {
            this.defaultPhotoDir = tempPhotoDir;
            this.ownsPhotoDir = true;
        }
        public PhotoMaker()
        {
            this.defaultPhotoDir = Config.GetExternalPhotoPath();
        }
        /// <summary>
        /// Runs at garbage collection, at no fixed time, so paths or URIs returned earlier stop
        /// working once it has run.
        /// </summary>
        ~PhotoMaker()
        {
            try
            {
                if (ownsPhotoDir && Directory.Exists(defaultPhotoDir))
                {
                    Directory.Delete(this.defaultPhotoDir, true);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Copies the file unchanged and keeps the text from its last '.' onward as the extension;
        /// a path with no '.' makes Substring throw, which the catch turns into null. Calls within
        /// one tick get the same name, and the overwrite flag lets the later copy replace the
        /// earlier one.
        /// </summary>
        public string GetPhoto(string srcFile)
        {
            if (File.Exists(srcFile))
            {
                try
                {
                    if (!Directory.Exists(this.defaultPhotoDir))
                    {
                        Directory.CreateDirectory(this.defaultPhotoDir);
                    }
                    string destFile = defaultPhotoDir + @"\" + DateTime.Now.Ticks + srcFile.Substring(srcFile.LastIndexOf("."));
                    File.Copy(srcFile, destFile, true);
                    return destFile;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: create photo failed. src: " + srcFile + " error: " + e.Message);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        public static Bitmap CompressImage(Image source, int width, int height, bool isDecodebyWidth)
        {
            return DrawImage(source, width, height, 0, 0, source.Width, source.Height, isDecodebyWidth);
        }
        /// <summary>
        /// srcWidth and srcHeight act as right and bottom edges, so the region is (srcWidth - srcX)
        /// by (srcHeight - srcY). If the region is larger than the target on either side, the
        /// output is exactly destWidth by destHeght, stretched without keeping the aspect ratio;
        /// otherwise it keeps the region's size and is never enlarged. Example: a 100x50 region
        /// with a 96x96 target gives 96x96, and an 80x50 region gives 80x50.
        /// </summary>
        private static Bitmap DrawImage(Image source, int destWidth, int destHeght, int srcX, int srcY, int srcWidth, int srcHeight, bool isDecodebyWidth)
        {
            if (source == null)
                return null;
            int widthBake = srcWidth - srcX;
            int heightBake = srcHeight - srcY;
            int maxWidth = widthBake;//最大容许缩小的尺寸
            int maxHeight = heightBake;//最大容许缩小的尺寸
            if (widthBake > destWidth || heightBake > destHeght)
            {
                maxWidth = destWidth;
                maxHeight = destHeght;
            }
            Bitmap ret = null;
            // A zero target size takes priority over the sizes worked out above and yields a 1x1
            // transparent bitmap.
            if (destWidth == 0 || destHeght == 0)
            {
                ret = new Bitmap(1, 1);
                Graphics g = Graphics.FromImage(ret);
                g.Clear(System.Drawing.Color.Transparent);
                g.Dispose();
            }
            else
            {
                // Starts from a scaled copy of the whole source, then draws the chosen region over
                // it with high-quality interpolation.
                ret = new Bitmap(source, maxWidth, maxHeight);
                Graphics graph = Graphics.FromImage(ret);
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                graph.DrawImage(source, new Rectangle(0, 0, maxWidth, maxHeight), new Rectangle(srcX, srcY, widthBake, heightBake), GraphicsUnit.Pixel);
                graph.Dispose();
            }
            return ret;
        }
        public static ImageFormat GetFormatFromFileName(string filename)
        {
            // Matching is case-insensitive through ToUpper; ".jpeg", an unknown extension or no
            // extension all fall to Bmp.
            string ext = System.IO.Path.GetExtension(filename).ToUpper();
            switch (ext)
            {
                case ".JPG":
                    return ImageFormat.Jpeg;
                case ".PNG":
                    return ImageFormat.Png;
                case ".BMP":
                    return ImageFormat.Bmp;
                case ".GIF":
                    return ImageFormat.Gif;
                default:
                    return ImageFormat.Bmp;
            }
        }
        /// <summary>
        /// Always returns a new bitmap that the caller must dispose; only 90 and 270 rotate, so 180
        /// or any other angle yields an unrotated copy.
        /// </summary>
        public static Bitmap RotateImage(Image source, int angle)
        {
            Bitmap ret = new Bitmap(source);
            if (angle == 90)
            {
                ret.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
            else if (angle == 270)
            {
                ret.RotateFlip(RotateFlipType.Rotate270FlipNone);
            }
            return ret;
        }
        /// <summary>
        /// 根据源文件生成充许展示在WEBBROWSER上的图片
        /// </summary>
        /// <param name="srcFile">源文件路径</param>
        /// <returns></returns>
        public string MakePhoto(string srcFile)
        {
            // Produces a thumbnail of at most 96x96 through CompressImage; an image larger than 96
            // on either side comes out exactly 96x96. A missing source file falls through to the
            // final null.
            try
            {
                if (File.Exists(srcFile))
                {
                    using (Bitmap srcBitmap = new Bitmap(srcFile))
                    {
                        if (!Directory.Exists(this.defaultPhotoDir))
                        {
                            Directory.CreateDirectory(this.defaultPhotoDir);
                        }
                        using (Image bitsource = CompressImage(srcBitmap, 96, 96, false))
                        {
                            string desPath = this.defaultPhotoDir + @"\" + DateTime.Now.Ticks + ".jpg";
                            bitsource.Save(desPath, ImageFormat.Jpeg);
                            string uri = @"file:///" + desPath.Replace('\\', '/');
                            return uri;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: create photo failed. src: " + srcFile + " error: " + e.Message);
                return null;
            }
            return null;
        }
        /// <summary>
        /// Crops the region from (x1, y1) to (x2, y2) and scales it by DrawImage's rules. Because
        /// the Bitmap is loaded outside the try, a file that is not a readable image throws to the
        /// caller instead of returning null.
        /// </summary>
        public string MakePhoto(string srcFile, int newWidth, int newHeight, int x1, int y1, int x2, int y2, bool isJsFormat)
        {
            if (File.Exists(srcFile))
            {
                using (Bitmap srcBitmap = new Bitmap(srcFile))
                {
                    try
                    {
                        if (!Directory.Exists(this.defaultPhotoDir))
                        {
                            Directory.CreateDirectory(this.defaultPhotoDir);
                        }
                        using (Image bitsource = DrawImage(srcBitmap, newWidth, newHeight, x1, y1, x2, y2, false))
                        {
                            string desPath = Path.Combine(this.defaultPhotoDir, (DateTime.Now.Ticks + ".jpg"));
                            bitsource.Save(desPath, ImageFormat.Jpeg);
                            if (isJsFormat)
                            {
                                string uri = @"file:///" + desPath.Replace('\\', '/');
                                return uri;
                            }
                            else
                            {
                                return desPath;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Error: create photo failed. src: " + srcFile + " error: " + e.Message);
                        return null;
                    }
                }
            }
            return null;
        }
        public string MakePhoto(string srcFile, int newWidth, int newHeight, int x1, int y1, int x2, int y2)
        {
            return MakePhoto(srcFile, newWidth, newHeight, x1, y1, x2, y2, true);
        }
    }
}
