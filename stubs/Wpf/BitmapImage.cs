// Stand-in for WPF's System.Windows.Media.Imaging (PresentationCore), which Mono does not have.
// Only the members this project calls; the image is decoded with System.Drawing, so bytes that
// are not an image, or a missing file, throw as WPF would. Nothing is rendered.
using System.Drawing;
using System.IO;

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions
    {
        None,
        IgnoreImageCache
    }

    public enum BitmapCacheOption
    {
        Default,
        None
    }

    public class BitmapImage
    {
        public BitmapImage()
        {
        }

        /// <summary>
        /// A relative Uri resolves against the application's base directory.
        /// </summary>
        public BitmapImage(Uri uriSource)
        {
            string path = uriSource.IsAbsoluteUri ? uriSource.LocalPath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, uriSource.OriginalString);
            using (FileStream stream = File.OpenRead(path))
                Decode(stream);
        }

        public BitmapCreateOptions CreateOptions { get; set; }
        public BitmapCacheOption CacheOption { get; set; }
        public Stream StreamSource { get; set; }
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
        public bool IsFrozen { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Decode(StreamSource);
        }

        public void Freeze()
        {
            IsFrozen = true;
        }

        private void Decode(Stream stream)
        {
            using (Image image = Image.FromStream(stream))
            {
                PixelWidth = image.Width;
                PixelHeight = image.Height;
            }
        }
    }
}
