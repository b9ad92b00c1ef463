/*
 * Loads sample documents made by SampleDocument and checks what IndesignFileHandler reads from
 * their XMP: page previews, fonts, swatches, links and file information. Most tests share one
 * .indd loaded into the static Indd field. The IDML test expects the same data from a package. The
 * last two tests feed a missing file, a file without metadata, and metadata whose page image and
 * link path cannot be used, and expect empty lists instead of exceptions.
 */
using System.IO;
using System.Linq;
using IndesignPreviewHandler;
using Xunit;

namespace Security.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Each call builds a new handler, so tests that load their own file leave the shared Indd
        /// untouched.
        /// </summary>
        static IndesignFileHandler Load(string path)
        {
            IndesignFileHandler handler = new IndesignFileHandler();
            handler.LoadIndesignDocument(path);
            return handler;
        }

        /// <summary>
        /// Indd is loaded once, when the class is first used, and is only read by the tests.
        /// </summary>
        static readonly IndesignFileHandler Indd = Load(SampleDocument.WriteIndd(SampleDocument.Xmp()));

        [Fact]
        public void PagePreviewsCarryNumberFormatSizeAndImage()
        {
            // Pages are numbered from 1 and listed in order.
            Assert.Equal(new[] { 1, 2 }, Indd.PreviewList.Select(p => p.PageNumber));
            foreach (FullView page in Indd.PreviewList)
            {
                Assert.Equal("JPEG", page.Format);
                // The Width and Height reported for a page are expected to match the decoded
                // image's pixels, 4 by 2.
                Assert.Equal(4, page.Width);
                Assert.Equal(2, page.Height);
                Assert.Equal(4, page.ImageBuffer.PixelWidth);
                Assert.Equal(2, page.ImageBuffer.PixelHeight);
            }
        }

        [Fact]
        public void FontsCarryEveryField()
        {
            Assert.Equal(2, Indd.FontList.Count);
            IndesignFileFont font = Indd.FontList[0];
            Assert.Equal("MinionPro-Regular", font.fontName);
            Assert.Equal("Minion Pro", font.fontFamily);
            Assert.Equal("Regular", font.fontFace);
            Assert.Equal("Open Type", font.fontType);
            Assert.Equal("Version 2.030", font.versionString);
            // composite is kept as text, so the flag reads "False" and not a bool.
            Assert.Equal("False", font.composite);
            Assert.Equal("MinionPro-Regular.otf", font.fontFileName);
            Assert.Equal("Arial-BoldMT", Indd.FontList[1].fontName);
        }

        [Fact]
        public void SwatchesCarryModeTypeAndTheChannelsOfTheirMode()
        {
            IndesignFileColor rgb = Indd.ColorList.Single(c => c.swatchName == "Sky");
            Assert.Equal(ColorMode.RGB, rgb.mode);
            Assert.Equal("PROCESS", rgb.type);
            // Each swatch fills only the channels of its mode. Sky is RGB with 20, 40 and 200, so
            // its cyan stays 0; Ink is CMYK with four channels, so its red stays 0.
            Assert.Equal(new[] { 20f, 40f, 200f }, new[] { rgb.red, rgb.green, rgb.blue });
            Assert.Equal(0f, rgb.cyan);

            IndesignFileColor cmyk = Indd.ColorList.Single(c => c.swatchName == "Ink");
            Assert.Equal(ColorMode.CMYK, cmyk.mode);
            Assert.Equal("SPOT", cmyk.type);
            Assert.Equal(new[] { 10f, 20f, 30f, 40f }, new[] { cmyk.cyan, cmyk.magenta, cmyk.yellow, cmyk.black });
            Assert.Equal(0f, cmyk.red);
        }

        [Fact]
        public void LinksCarryLocalPathIdsFormAndResolution()
        {
            Assert.Equal(2, Indd.LinksList.Count);
            IndesignFileLinks link = Indd.LinksList[0];
            // LocalPath is an absolute path here; the last test shows that a relative one empties
            // the whole links list.
            Assert.Equal("/links/photo.jpg", link.LocalPath);
            Assert.Equal("xmp.iid:1", link.instanceID);
            Assert.Equal("xmp.did:1", link.documentID);
            Assert.Equal("ReferenceStream", link.linkForm);
            // Resolutions stay text with two decimals, as the metadata gives them, and are not
            // parsed into numbers.
            Assert.Equal("72.00", link.placedXResolution);
            Assert.Equal("72.00", link.placedYResolution);
            Assert.Equal("Inches", link.placedResolutionUnit);
            Assert.Equal("/links/logo.ai", Indd.LinksList[1].LocalPath);
        }

        [Fact]
        public void FileInformationCarriesDatesToolNameAndSize()
        {
            IndesignFileInformation info = Indd.IndesignFileInfo;
            // Dates stay ISO 8601 text with their offset and are not turned into DateTime.
            Assert.Equal("2024-03-01T10:00:00+01:00", info.CreateDate);
            Assert.Equal("2024-03-02T11:30:00+01:00", info.ModifyDate);
            Assert.Equal("2024-03-02T11:31:00+01:00", info.MetadataDate);
            Assert.Equal("Adobe InDesign 19.0 (Windows)", info.CreatorTool);
            Assert.EndsWith(".indd", info.fileName);
            // Size is the byte length divided by 1048576, followed by " MB". The sample .indd is
            // expected to come out at exactly 1, so 1048576 bytes prints as "1 MB".
            Assert.Equal("1 MB", info.size);
        }

        [Fact]
        public void IdmlPackageGivesTheSameFromItsMetadata()
        {
            string path = SampleDocument.WriteIdml(SampleDocument.Xmp());
            IndesignFileHandler idml = Load(path);
            Assert.Equal(new[] { 1, 2 }, idml.PreviewList.Select(p => p.PageNumber));
            Assert.Equal(new[] { "MinionPro-Regular", "Arial-BoldMT" }, idml.FontList.Select(f => f.fontName));
            Assert.Equal(new[] { "Sky", "Ink" }, idml.ColorList.Select(c => c.swatchName));
            Assert.Equal(new[] { "/links/photo.jpg", "/links/logo.ai" }, idml.LinksList.Select(l => l.LocalPath));
            Assert.Equal("Adobe InDesign 19.0 (Windows)", idml.IndesignFileInfo.CreatorTool);
            Assert.Equal(Path.GetFileName(path), idml.IndesignFileInfo.fileName);
            // The expected size text uses the same float division and concatenation, so it matches
            // whatever the current culture prints for fractions such as 0.5.
            Assert.Equal((new FileInfo(path).Length / 1048576.0f) + " MB", idml.IndesignFileInfo.size);
        }

        [Fact]
        public void MissingFileOrNoXmpGivesEmptyLists()
        {
            // GetTempFileName creates the file, so this path exists but holds no XMP packet; the
            // second path is expected not to exist.
            string noXmp = Path.GetTempFileName();
            File.WriteAllText(noXmp, "no metadata here");
            foreach (string path in new[] { noXmp, Path.Combine(Path.GetTempPath(), "missing.indd") })
            {
                IndesignFileHandler handler = Load(path);
                Assert.Empty(handler.PreviewList);
                Assert.Empty(handler.FontList);
                Assert.Empty(handler.ColorList);
                Assert.Empty(handler.LinksList);
                // IndesignFileInfo is still an object in both cases; only its fields are unset, so
                // CreatorTool is null.
                Assert.Null(handler.IndesignFileInfo.CreatorTool);
            }
        }

        [Fact]
        public void RelativeLinkOrPageThatIsNotAnImageEmptiesOnlyItsList()
        {
            // The page image is valid Base64 but no image, and the link path is relative. Each is
            // expected to empty only its own list, while fonts and swatches still give two entries
            // each.
            IndesignFileHandler handler = Load(SampleDocument.WriteIndd(SampleDocument.Xmp("aGVsbG8=", "links/photo.jpg")));
            Assert.Empty(handler.PreviewList);
            Assert.Empty(handler.LinksList);
            Assert.Equal(2, handler.FontList.Count);
            Assert.Equal(2, handler.ColorList.Count);
        }
    }
}
