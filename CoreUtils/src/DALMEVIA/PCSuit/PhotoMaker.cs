using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Copies and thumbnails go into one temporary folder. The finalizer deletes a folder given to
    /// the constructor with everything in it; the shared photo folder of the default constructor
    /// stays, as other instances and callers still use its files.
    /// </summary>
    public class PhotoMaker
    {
        /// <summary>
        /// 默认创建地址
        /// </summary>
        private string defaultPhotoDir = null;
        private bool ownsPhotoDir = false;

        public PhotoMaker(string tempPhotoDir)
            : base()
        {
            defaultPhotoDir = tempPhotoDir;
            ownsPhotoDir = true;
        }

        public PhotoMaker()
            : base()
        {
            defaultPhotoDir = Config.GetExternalPhotoPath();
        }

        ~PhotoMaker()
        {
            // Exceptions are swallowed because an exception escaping a finalizer terminates the
            // process.
            try
            {
                if (ownsPhotoDir && Directory.Exists(defaultPhotoDir))
                {
                    Directory.Delete(defaultPhotoDir, true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 获取图片，图片存放到default把目录,原图不删除
        /// </summary>
        /// <param name="srcFile">原始图片</param>
        /// <returns></returns>
        public string GetPhoto(string srcFile)
        {
            if (File.Exists(srcFile))
            {
                try
                {
                    if (!Directory.Exists(defaultPhotoDir))
                    {
                        Directory.CreateDirectory(defaultPhotoDir);
                    }
                    // The copy keeps the source extension after the tick count; for example,
                    // photo.png becomes <ticks>.png. A source with no dot makes Substring(-1)
                    // throw, which the catch turns into null.
                    string destfile = Path.Combine(defaultPhotoDir, DateTime.Now.Ticks
                        + srcFile.Substring(srcFile.LastIndexOf(".")));

                    File.Copy(srcFile, destfile, true);

                    return destfile;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: create photo failed. src: " + srcFile + " error: " + e.Message);
                }
            }

            return null;
        }

        /// <summary>
        /// Scales the whole source. source.Width is read before the private overload's null check,
        /// so a null source throws here.
        /// </summary>
        public static Bitmap CompressImage(Image source, int width, int height, bool isDecodebyWidth) 
        {
            return CompressImage(source, width, height, 0, 0, source.Width, source.Height, isDecodebyWidth);
        }

        /// <summary>
        /// destX and destY are the right and bottom edges of the crop, not its size. An image
        /// already within newWidth × newHeight keeps its size; otherwise only the chosen dimension
        /// is fitted and the other follows the aspect ratio. For example, 1080×1920 into 96×96
        /// gives 54×96 by height, or 96×170 by width.
        /// </summary>
        private static Bitmap CompressImage(Image source, int newWidth, int newHeight, 
            int sourceX, int sourceY, int destX, int destY, bool isDecodebyWidth)
        {
            if (source == null)
            {
                return null;
            }
            int sourceWidth = destX - sourceX;
            int sourceHeight = destY - sourceY;
            int destWidth = sourceWidth;
            int destHeight = sourceHeight;
            if (sourceWidth > newWidth || sourceHeight > newHeight)
            {
                if (isDecodebyWidth)
                {
                    destWidth = newWidth;
                    destHeight = (int)(sourceHeight / ((float)sourceWidth / (float)newWidth));
                }
                else
                {
                    destHeight = newHeight;
                    destWidth = (int)(sourceWidth / ((float)sourceHeight / (float)newHeight));
                }
            }
            // The new Bitmap already holds a scaled copy of the whole source; the high-quality
            // DrawImage then overwrites it with the cropped region.
            Bitmap bm = new Bitmap(source, destWidth, destHeight);
            Graphics g = Graphics.FromImage(bm);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            g.DrawImage(source, new Rectangle(0, 0, destWidth, destHeight), new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight), GraphicsUnit.Pixel);
            g.Dispose();
            return bm;
        }

        /// <summary>
        /// Matching is case-insensitive; .jpeg, .bmp and any other extension fall back to Bmp.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat GetFormatFromFileName(string filename)
        {
            string ext = Path.GetExtension(filename).ToUpper();
            System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Bmp;
            switch (ext)
            {
                case ".JPG":
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".PNG":
                    format = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case ".GIF":
                    format = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                default:
                    break;
            }
            return format;
        }

        /// <summary>
        /// Always returns a new bitmap. Only 90 and 270 rotate; any other angle, 180 included,
        /// gives an unrotated copy.
        /// </summary>
        public static Bitmap RotateImage(Image source, int angle)
        {

            Bitmap bm = new Bitmap(source);

            if (angle == 90)
            {
                bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
            else if (angle == 270)
            {
                bm.RotateFlip(RotateFlipType.Rotate270FlipNone);
            }
            return bm;
        }

        /// <summary>
        /// 缩略图
        /// </summary>
        /// <param name="srcFile"></param>
        /// <returns></returns>
        public string MakePhoto(string srcFile)
        {
            if (File.Exists(srcFile))
            {
                using (Bitmap bitmap = new Bitmap(srcFile))
                {
                    try
                    {
                        if (!Directory.Exists(defaultPhotoDir))
                        {
                            Directory.CreateDirectory(defaultPhotoDir);
                        }

                        using (Image image = PhotoMaker.CompressImage(bitmap, 96, 96, false))
                        {
                            string destfile = Path.Combine(defaultPhotoDir, DateTime.Now.Ticks + ".jpg");
                            image.Save(destfile, System.Drawing.Imaging.ImageFormat.Jpeg);
                            string thumbUrl = "file:///" + destfile.Replace('\\', '/');
                            return thumbUrl;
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

        public string MakePhoto(string srcFile, int newWidth, int newHeight, int x1, int y1, int x2, int y2, bool isJsFormat)
        {
            if (File.Exists(srcFile))
            {
                using (Bitmap bitmap = new Bitmap(srcFile))
                {
                    try
                    {
                        if (!Directory.Exists(defaultPhotoDir))
                        {
                            Directory.CreateDirectory(defaultPhotoDir);
                        }

                        using (Image image = PhotoMaker.CompressImage(bitmap, newWidth, newHeight, x1, y1, x2, y2, false))
                        {
                            string destfile = Path.Combine(defaultPhotoDir, DateTime.Now.Ticks + ".jpg");
                            image.Save(destfile, System.Drawing.Imaging.ImageFormat.Jpeg);
                            if (isJsFormat)
                            {
                                string thumbUrl = "file:///" + destfile.Replace('\\', '/');

                                return thumbUrl;
                            }

                            return destfile;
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

        /// <summary>
        /// Defaults to the URL form.
        /// </summary>
        public string MakePhoto(string srcFile, int newWidth, int newHeight, int x1, int y1, int x2, int y2)
        {
            return MakePhoto(srcFile, newWidth, newHeight, x1, y1, x2, y2, true);
        }
    }
}
