// Stand-in for the editor host: its picture compression into the presentation.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace DalviTra
{
    public static class ImageCompressHelper
    {
        /// <summary>
        /// The open presentation's folder, where its pictures are kept.
        /// </summary>
        public static string PresentationFolder { get; set; } = Path.Combine(Path.GetTempPath(), "DalviTraPresentation");

        /// <summary>
        /// Re-encodes the picture as a JPEG in the presentation's folder and returns the new
        /// path; null when the file cannot be read or written.
        /// </summary>
        public static string CompressImageFileToPresentation(string imagePath)
        {
            try
            {
                var encoder = new JpegBitmapEncoder { QualityLevel = 80 };
                encoder.Frames.Add(BitmapFrame.Create(new Uri(Path.GetFullPath(imagePath)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
                Directory.CreateDirectory(PresentationFolder);
                string newPath = Path.Combine(PresentationFolder, Guid.NewGuid().ToString("N") + ".jpg");
                using (var stream = File.Create(newPath))
                {
                    encoder.Save(stream);
                }
                return newPath;
            }
            catch (Exception)
            {
                // An unreadable picture or an unwritable folder: nothing is imported.
                return null;
            }
        }
    }
}
