/*
 * Builds an XMP packet describing two pages, two fonts, two colour swatches and two manifest
 * links, and writes it to a uniquely named temp file. Callers can replace the first page's image
 * and the first link's lastURL. WriteIndd embeds the packet at a fixed offset inside filler bytes,
 * and WriteIdml stores it as one entry of a zip. Each writer returns the file's path, and nothing
 * here deletes these files afterwards.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace Security.Tests
{
    /// <summary>
    /// Writes small test documents: an XMP packet between other bytes, as an .indd holds it, or the
    /// same packet as META-INF/metadata.xml inside an .idml zip.
    /// </summary>
    static class SampleDocument
    {
        /// <summary>
        /// The default lastURL of the first manifest item when the parameterless Xmp overload is
        /// used.
        /// </summary>
        public const string Link1 = "file:///links/photo.jpg";

        /// <summary>
        /// Both arguments are spliced into the markup as they are, without XML escaping, so a value
        /// containing &lt; or &amp; changes the packet's structure rather than just the element
        /// text.
        /// </summary>
        public static string Xmp(string pageImage, string lastURL)
        {
            // Page 2 always gets a freshly generated 4 by 2 JPEG, which matches its width and
            // height tags. Only page 1's image depends on the caller.
            return @"<?xpacket begin='' id='W5M0MpCehiHzreSzNTczkc9d'?>
<x:xmpmeta xmlns:x='adobe:ns:meta/'><rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>
<rdf:Description rdf:about='' xmlns:xmp='http://ns.adobe.com/xap/1.0/' xmlns:xmpGImg='http://ns.adobe.com/xap/1.0/g/img/'
 xmlns:xmpTPg='http://ns.adobe.com/xap/1.0/t/pg/' xmlns:stFnt='http://ns.adobe.com/xap/1.0/sType/Font#' xmlns:xmpG='http://ns.adobe.com/xap/1.0/g/'
 xmlns:xmpMM='http://ns.adobe.com/xap/1.0/mm/' xmlns:stMfs='http://ns.adobe.com/xap/1.0/sType/ManifestItem#' xmlns:stRef='http://ns.adobe.com/xap/1.0/sType/ResourceRef#'>
<xmp:CreateDate>2024-03-01T10:00:00+01:00</xmp:CreateDate>
<xmp:ModifyDate>2024-03-02T11:30:00+01:00</xmp:ModifyDate>
<xmp:MetadataDate>2024-03-02T11:31:00+01:00</xmp:MetadataDate>
<xmp:CreatorTool>Adobe InDesign 19.0 (Windows)</xmp:CreatorTool>
<xmp:PageInfo><rdf:Seq>
<rdf:li rdf:parseType='Resource'><xmpTPg:PageNumber>1</xmpTPg:PageNumber><xmpGImg:format>JPEG</xmpGImg:format><xmpGImg:width>4</xmpGImg:width><xmpGImg:height>2</xmpGImg:height><xmpGImg:image>" + pageImage + @"</xmpGImg:image></rdf:li>
<rdf:li rdf:parseType='Resource'><xmpTPg:PageNumber>2</xmpTPg:PageNumber><xmpGImg:format>JPEG</xmpGImg:format><xmpGImg:width>4</xmpGImg:width><xmpGImg:height>2</xmpGImg:height><xmpGImg:image>" + CommonTests.JpegBase64(4, 2) + @"</xmpGImg:image></rdf:li>
</rdf:Seq></xmp:PageInfo>
<xmpTPg:Fonts><rdf:Bag>
<rdf:li rdf:parseType='Resource'><stFnt:fontName>MinionPro-Regular</stFnt:fontName><stFnt:fontFamily>Minion Pro</stFnt:fontFamily><stFnt:fontFace>Regular</stFnt:fontFace><stFnt:fontType>Open Type</stFnt:fontType><stFnt:versionString>Version 2.030</stFnt:versionString><stFnt:composite>False</stFnt:composite><stFnt:fontFileName>MinionPro-Regular.otf</stFnt:fontFileName></rdf:li>
<rdf:li rdf:parseType='Resource'><stFnt:fontName>Arial-BoldMT</stFnt:fontName><stFnt:fontFamily>Arial</stFnt:fontFamily><stFnt:fontFace>Bold</stFnt:fontFace><stFnt:fontType>TrueType</stFnt:fontType><stFnt:versionString>Version 7.00</stFnt:versionString><stFnt:composite>False</stFnt:composite><stFnt:fontFileName>arialbd.ttf</stFnt:fontFileName></rdf:li>
</rdf:Bag></xmpTPg:Fonts>
<xmpTPg:Colorants><rdf:Seq>
<rdf:li rdf:parseType='Resource'><xmpG:swatchName>Sky</xmpG:swatchName><xmpG:mode>RGB</xmpG:mode><xmpG:type>PROCESS</xmpG:type><xmpG:red>20</xmpG:red><xmpG:green>40</xmpG:green><xmpG:blue>200</xmpG:blue></rdf:li>
<rdf:li rdf:parseType='Resource'><xmpG:swatchName>Ink</xmpG:swatchName><xmpG:mode>CMYK</xmpG:mode><xmpG:type>SPOT</xmpG:type><xmpG:cyan>10</xmpG:cyan><xmpG:magenta>20</xmpG:magenta><xmpG:yellow>30</xmpG:yellow><xmpG:black>40</xmpG:black></rdf:li>
</rdf:Seq></xmpTPg:Colorants>
<xmpMM:Manifest><rdf:Seq>
<rdf:li rdf:parseType='Resource'><stMfs:linkForm>ReferenceStream</stMfs:linkForm><stMfs:placedXResolution>72.00</stMfs:placedXResolution><stMfs:placedYResolution>72.00</stMfs:placedYResolution><stMfs:placedResolutionUnit>Inches</stMfs:placedResolutionUnit>
<stMfs:reference rdf:parseType='Resource'><stRef:instanceID>xmp.iid:1</stRef:instanceID><stRef:documentID>xmp.did:1</stRef:documentID><stRef:lastURL>" + lastURL + @"</stRef:lastURL></stMfs:reference></rdf:li>
<rdf:li rdf:parseType='Resource'><stMfs:linkForm>EmbedByReference</stMfs:linkForm><stMfs:placedXResolution>300.00</stMfs:placedXResolution><stMfs:placedYResolution>300.00</stMfs:placedYResolution><stMfs:placedResolutionUnit>Inches</stMfs:placedResolutionUnit>
<stMfs:reference rdf:parseType='Resource'><stRef:instanceID>xmp.iid:2</stRef:instanceID><stRef:documentID>xmp.did:2</stRef:documentID><stRef:lastURL>file:///links/logo.ai</stRef:lastURL></stMfs:reference></rdf:li>
</rdf:Seq></xmpMM:Manifest>
</rdf:Description></rdf:RDF></x:xmpmeta>
<?xpacket end='w'?>";
        }

        /// <summary>
        /// Gives page 1 the same generated 4 by 2 JPEG that page 2 gets, and gives the first link
        /// Link1.
        /// </summary>
        public static string Xmp()
        {
            return Xmp(CommonTests.JpegBase64(4, 2), Link1);
        }

        /// <summary>
        /// The packet between other bytes, the whole file exactly 1 MiB.
        /// </summary>
        public static string WriteIndd(string xmp)
        {
            // A GUID in the name keeps tests that run at the same time from overwriting each
            // other's files.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".indd");
            byte[] packet = Encoding.UTF8.GetBytes(xmp);
            // 1048576 is 1024 times 1024, which is the 1 MiB size the summary promises, whatever
            // the packet's length.
            byte[] file = new byte[1048576];
            // The fixed seed 1 produces the same filler on every run, so a failure can be
            // reproduced byte for byte.
            new Random(1).NextBytes(file);
            // The packet starts at byte 4096 and the bytes after it stay random. If the packet's
            // UTF-8 form is longer than 1048576 minus 4096, which is 1044480 bytes, Array.Copy
            // throws and no file is written.
            Array.Copy(packet, 0, file, 4096, packet.Length);
            File.WriteAllBytes(path, file);
            return path;
        }

        public static string WriteIdml(string xmp)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".idml");
            // Disposing the ZipOutputStream finishes the archive and closes the underlying
            // FileStream, so the zip is complete before its path is returned.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                // Entries are written in this order, so mimetype is always the first entry,
                // followed by designmap.xml and then the packet.
                foreach (var entry in new[] { Tuple.Create("mimetype", "application/vnd.adobe.indesign-idml-package"), Tuple.Create("designmap.xml", "<Document/>"), Tuple.Create("META-INF/metadata.xml", xmp) })
                {
                    // Each entry is created by name alone, so its compression method and timestamp
                    // come from ZipEntry's and the stream's defaults.
                    zip.PutNextEntry(new ZipEntry(entry.Item1));
                    byte[] data = Encoding.UTF8.GetBytes(entry.Item2);
                    zip.Write(data, 0, data.Length);
                }
            }
            return path;
        }
    }
}
