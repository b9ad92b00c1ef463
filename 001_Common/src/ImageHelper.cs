/*
 * Loads and converts images for the WPF interface. Each instance eagerly creates a BitmapImage for
 * every icon field from a relative path, mostly in pairs of normal and selected states for the
 * view and zoom buttons. Image data stored as text goes through GetBitmapImageSource and then
 * GetBitmapImage, and GetColorCode formats one colour channel as hex.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Media.Imaging;

namespace Common
{
    public class ImageHelper
    {

        /// <summary>
        /// Field initializers run on every construction, so each new ImageHelper creates all of
        /// these images again instead of sharing them.
        /// </summary>
        public BitmapImage OPEN_TYPE_FONT = GetImageFile(@"Images/Font_Open_Type.png");
        public BitmapImage TRUE_TYPE_FONT = GetImageFile("Images/Font_true_type.png");
        public BitmapImage SUCESS_ICON = GetImageFile("Images/Check_icon.png");
        public BitmapImage ERROR_ICON = GetImageFile("Images/Error_Icon.png");
        public BitmapImage LINKS_ICON = GetImageFile("Images/btn_Links.png");
        public BitmapImage LINKS_ICON_SELECTED = GetImageFile("Images/btn_Links_over.png");
        public BitmapImage FONTS_ICON = GetImageFile("Images/btn_Fonts.png");
        public BitmapImage FONTS_ICON_SELECTED = GetImageFile("Images/btn_Fonts_over.png");
        public BitmapImage COLORS_ICON = GetImageFile("Images/btn_Colors.png");
        public BitmapImage COLORS_ICON_SELECTED = GetImageFile("Images/btn_Colors_over.png");
        public BitmapImage THUMBS_VIEW_ICON = GetImageFile("Images/btn_Gallery.png");
        public BitmapImage THUMBS_VIEW_ICON_SELECTED = GetImageFile("Images/btn_Gallery_over.png");
        public BitmapImage FITTO_WIDTH_ICON = GetImageFile("Images/icon_fitoWidth.png");
        public BitmapImage FITTO_WIDTH_ICON_SELECTED = GetImageFile("Images/icon_fitoWidth_selected.png");
        public BitmapImage FITTO_HEIGHT_ICON = GetImageFile("Images/icon_fitoHeight.png");
        public BitmapImage FITTO_HEIGHT_ICON_SELECTED = GetImageFile("Images/icon_fitoHeight_Selected.png");
        public BitmapImage BOOKVIEW_ICON = GetImageFile("Images/icon-BookView.png");
        public BitmapImage BOOKVIEW_ICON_SELECTED = GetImageFile("Images/icon-BookView-selected.png");
        public BitmapImage HAND_ICON = GetImageFile("Images/icon_hand.png");
        public BitmapImage HAND_ICON_SELECTED = GetImageFile("Images/icon_handSelected.png");
        public BitmapImage LICENSE_EXPIRED = GetImageFile("Images/expired.png");


        /// <summary>
        /// Decodes Base64 text to raw bytes, and a string that is not valid Base64 throws
        /// FormatException.
        /// </summary>
        public static byte[] GetBitmapImageSource(string propValue)
        {
            return System.Convert.FromBase64String(propValue);
        }

        public static BitmapImage GetBitmapImage(byte[] buffer)
        {
            BitmapImage imagesrcs = new BitmapImage();
            // IgnoreImageCache makes WPF decode these bytes anew rather than reuse a cached image.
            imagesrcs.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            imagesrcs.BeginInit();
            imagesrcs.StreamSource = new System.IO.MemoryStream(buffer);
            // With no cache the image reads from the stream as needed, which is why the
            // MemoryStream is left open and not disposed here.
            imagesrcs.CacheOption = BitmapCacheOption.None;
            imagesrcs.EndInit();
            // Freezing makes the image read-only, so it can be used from threads other than the
            // one that created it.
            imagesrcs.Freeze();

            return imagesrcs;
        }


        public static BitmapImage GetImageFile(string Url)
        {
            // UriKind.Relative makes an absolute path such as one with a scheme throw
            // UriFormatException here.
            Uri uri = new Uri(Url, UriKind.Relative);
            return new BitmapImage(uri);

        }

        /// <summary>
        /// Clamps the value to 0–255 and returns two upper-case hex digits: 200 gives (200-8)/16 =
        /// 12 and remainder 8, so "C8", while -5 gives "00" and 300 gives "FF".
        /// </summary>
        public static string GetColorCode(int R)
        {
            int _Code = Math.Max(0, Math.Min(R, 255));
            String Hexa = "0123456789ABCDEF";
            return Hexa.Substring((_Code - _Code % 16) / 16, 1) + Hexa.Substring(_Code % 16, 1);
        }
    }
}
