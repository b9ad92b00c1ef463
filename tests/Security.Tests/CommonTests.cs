/*
 * Checks the shared helpers in Common: the identity a Product gives for its type, the timestamp
 * pattern Constant.Format, ImageHelper's colour codes, thumbnail decoding and icons, and
 * MessageHelper's level gate. JpegBase64 makes real JPEG bytes as Base64, the form in which a page
 * image arrives. The assembly attribute runs all test classes one after another, because
 * MessageHelper.level and Console.Error are process-wide and the licence tests share a file and
 * registry keys.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// A real JPEG of the given size, as Base64, the way a document's metadata holds a page.
        /// </summary>
        internal static string JpegBase64(int width, int height)
        {
            // The bitmap is blank; only its size matters, and the decode test reads that size
            // back.
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        [Fact]
        public void ProductGivesIdentityOfItsTypeAndNothingForInvalid()
        {
            Product indesign = new Product(ProductType.INDESIGN);
            Assert.Equal("5526581e-06f9-44b5-97b8-02d978331b14", indesign.CLSID);
            Assert.Equal("IPH WIN", indesign.PRODUCTCODE);
            Assert.Equal(53, indesign.PRODUCTID);
            Assert.Equal("InDesign Preview Handler for Windows.", indesign.PRODUCTDESC);

            Product invalid = new Product(ProductType.INVALID);
            Assert.Equal("", invalid.CLSID);
            Assert.Equal("", invalid.PRODUCTCODE);
            Assert.Equal(0, invalid.PRODUCTID);
            Assert.Equal("", invalid.PRODUCTDESC);
        }

        [Fact]
        public void TimestampPatternKeepsTheTimeOfDay()
        {
            DateTime stamp = new DateTime(2024, 3, 1, 10, 20, 30);
            string text = stamp.ToString(Constant.Format, CultureInfo.InvariantCulture);
            // This fixes Constant.Format as day, month, year, then 24-hour time: 1 March 2024 at
            // 10:20:30 gives 01032024102030, and parsing that text gives back the same moment.
            Assert.Equal("01032024102030", text);
            Assert.Equal(stamp, DateTime.ParseExact(text, Constant.Format, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ColorCodeIsTwoHexDigitsClampedToAByte()
        {
            // 200 is C8 in hex; values outside 0 to 255 are clamped first, so -5 gives 00 and 300
            // gives FF.
            Assert.Equal("C8", ImageHelper.GetColorCode(200));
            Assert.Equal("00", ImageHelper.GetColorCode(-5));
            Assert.Equal("FF", ImageHelper.GetColorCode(300));
        }

        [Fact]
        public void ThumbnailDecodesToAFrozenImageAndBadInputThrows()
        {
            // GetBitmapImageSource turns the Base64 text into bytes and GetBitmapImage decodes
            // them. The result is expected to be frozen and to have the JPEG's 3 by 2 pixels.
            var image = ImageHelper.GetBitmapImage(ImageHelper.GetBitmapImageSource(JpegBase64(3, 2)));
            Assert.True(image.IsFrozen);
            Assert.Equal(3, image.PixelWidth);
            Assert.Equal(2, image.PixelHeight);

            // Text that is not Base64 already fails in the first step. The second string is valid
            // Base64 whose bytes are not an image, so it fails only at decoding.
            Assert.Throws<FormatException>(() => ImageHelper.GetBitmapImageSource("not base64!"));
            Assert.ThrowsAny<Exception>(() => ImageHelper.GetBitmapImage(ImageHelper.GetBitmapImageSource("aGVsbG8=")));
        }

        [Fact]
        public void IconsLoadFromBesideTheApplication()
        {
            ImageHelper icons = new ImageHelper();
            Assert.NotNull(icons.OPEN_TYPE_FONT);
            Assert.NotNull(icons.LICENSE_EXPIRED);
        }

        [Fact]
        public void MessageIsShownOnlyAboveLevelNone()
        {
            // Console.Error is swapped for a StringWriter to capture what ShowMessage writes. The
            // finally restores it and resets level to NONE, the level the first call relies on.
            TextWriter standardError = Console.Error;
            StringWriter shown = new StringWriter();
            Console.SetError(shown);
            try
            {
                MessageHelper.ShowMessage("hidden at NONE");
                MessageHelper.level = Level.ERROR;
                MessageHelper.ShowMessage("shown at ERROR");
            }
            finally
            {
                MessageHelper.level = Level.NONE;
                Console.SetError(standardError);
            }
            // Only the ERROR-level text arrives, ending in one newline.
            Assert.Equal("shown at ERROR" + Environment.NewLine, shown.ToString());
        }
    }
}
