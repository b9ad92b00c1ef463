/*
 * Reads an InDesign document's embedded XMP metadata and exposes it as lists of page previews,
 * fonts, swatches and linked files, plus general file information. LoadIndesignDocument is the
 * entry point. For an .idml package it first extracts the metadata entry to a temporary file. It
 * then opens the file with the XMP toolkit and runs four list readers and GetFileInfo on the same
 * XmpCore. Each reader catches its own errors, so a failure in one section leaves that section
 * empty without affecting the others. Results are stored in instance fields and read back through
 * lazily created properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SE.Halligang.CsXmpToolkit;
using System.Drawing.Imaging;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.InteropServices;
using Common;
using System.Windows;
namespace IndesignPreviewHandler
{
    public class IndesignFileHandler
    {
        /// <summary>
        /// Static so that it serialises loads across every handler instance. Each load calls the
        /// toolkit's static Initialize and Terminate, and the lock keeps one load's Terminate from
        /// running while another load is still reading.
        /// </summary>
        private static Object xmlDllLock = new Object();
        /// <summary>
        /// XMP schema namespaces: XMP Basic for page previews and dates, XMP Paged-Text for fonts
        /// and colorants, and XMP Media Management for the manifest of linked files.
        /// </summary>
        const string xapNS = "http://ns.adobe.com/xap/1.0/";
        const string xmpTPg = "http://ns.adobe.com/xap/1.0/t/pg/";
        const string xmpMM = "http://ns.adobe.com/xap/1.0/mm/";
         /// <summary>
         /// These stay null until a load reaches GetXmp successfully. The public properties
         /// substitute empty objects, so callers never see null.
         /// </summary>
         private List<FullView> previewList;
        private List<IndesignFileFont> fontList;
         private List<IndesignFileColor> colorList;
         private List<IndesignFileLinks> linksList;
         private IndesignFileInformation indesignFileInfo;

        #region Properties

        /// <summary>
        /// Created on first access, so reading before any load, or after a failed load, returns an
        /// empty list instead of null.
        /// </summary>
        public List<FullView> PreviewList
        {
            get
            {
                if (previewList == null)
                    previewList = new List<FullView>();
                return previewList;
            }
        }
            public List<IndesignFileFont> FontList
        {
            get
            {
                if (fontList == null)
                    fontList = new List<IndesignFileFont>();
                return fontList;
            }
        }

            public List<IndesignFileColor> ColorList
             {
                 get
                 {
                     if (colorList == null)
                         colorList = new List<IndesignFileColor>();
                     return colorList;
                 }
             }
            public List<IndesignFileLinks> LinksList
            {
                get
                {
                    if (linksList == null)
                        linksList = new List<IndesignFileLinks>();
                    return linksList;
                }
            }
          /// <summary>
          /// When no load has succeeded, returns an empty IndesignFileInformation whose fields are
          /// all null.
          /// </summary>
          public IndesignFileInformation IndesignFileInfo
           {
               get
               {
                   if (indesignFileInfo == null)
                       indesignFileInfo = new IndesignFileInformation();
                   return indesignFileInfo;
               }
           }
        #endregion
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// Swallows every exception. A failed load leaves the previous results, or the empty
        /// defaults, in place, and gives the caller no signal.
        /// </summary>
        public void LoadIndesignDocument(String filePath)
        {
            try
            {
                // Holding the lock across the whole read keeps each Initialize/Terminate pair from
                // interleaving with another thread's use of the toolkit.
                lock (xmlDllLock)
                {
                    ReadIndesignFileSettings(filePath);
                }
            }
            catch (Exception)
            {
            }
        }

        private ImageFormat GetImageFormat(string format)
        {
                if (format.Equals("JPEG", StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Jpeg;
                    return ImageFormat.Jpeg;
        }

        /// <summary>
        /// For .idml the path is swapped for the extracted metadata file, so later steps refer to
        /// that file; the name and size stay those of the document itself.
        /// </summary>
        private void ReadIndesignFileSettings(String filePath)
        {
            // Keeps the real document path, because filePath may be swapped for the extracted
            // metadata file. The name and size must still describe the document itself.
            string documentPath = filePath;
            //check is it zip type
            CheckforIndesignCompressedFile(ref filePath);
            // The && short-circuits, so XmpFiles is not initialised when XmpCore fails. In that
            // case nothing is read, and the finally block that calls Terminate is never entered.
            if (XmpCore.Initialize() && XmpFiles.Initialize())
            {
                try
                {
                // OpenOnlyXmp limits the read to the metadata packet. The smart handler parses the
                // known format, and packet scanning lets the toolkit search raw bytes for a packet
                // when no handler applies.
                using (XmpFiles xmp = new XmpFiles(filePath, FileFormat.Unknown, OpenFlags.OpenOnlyXmp | OpenFlags.OpenUseSmartHandler | OpenFlags.OpenUsePacketScanning))
                {
                    using (XmpCore xmpCore = new XmpCore())
                    {
                        try
                        {
                            // When no packet is found, every field keeps its earlier value,
                            // because the assignments below happen only inside this branch.
                            if (xmp.GetXmp(xmpCore))
                            {
                                //Get all preview into list
                                previewList = GetAllPreviews(xmpCore);
                                // All readers share the one XmpCore and only read from it, so
                                // their order does not change their results.
                                fontList = GetAllFont(xmpCore);
                                colorList = GetAllColor(xmpCore);
                                linksList = GetAllLinks(xmpCore);
                                //Get file information
                                indesignFileInfo = GetFileInfo(xmpCore);
                                SetFileNameAndSize(documentPath);
                            }
                        }
                        catch (Exception )
                        {
                        }
                    }
                    xmp.CloseFile(CloseFlags.None);

                    xmp.Dispose();
                }
                }
                finally
                {
                    // Runs even when the read throws, so each successful Initialize is paired with
                    // a Terminate. Because the lock is held, the next load starts from a
                    // terminated toolkit.
                    XmpFiles.Terminate();
                    XmpCore.Terminate();
                }
            }
        }

        #region To Get full view preview from indesign file

        /// <summary>
        /// Only .idml files are changed. On success, filePath is replaced by the extracted metadata
        /// file and the method returns true. Any other extension, a missing entry, or an error
        /// leaves filePath unchanged and returns false.
        /// </summary>
        private bool CheckforIndesignCompressedFile(ref string filePath)
        {
            FileInfo fileinfo = new FileInfo(filePath);
            try
            {
                if (fileinfo.Extension.Equals(".idml", StringComparison.OrdinalIgnoreCase))
                {
                    // The extracted file goes in an ADOVIEW folder under the user's Internet cache
                    // folder.
                    string local = Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache);
                    string directoryPath = System.IO.Path.Combine(local, "ADOVIEW");
                    if (!Directory.Exists("ADOVIEW"))
                        Directory.CreateDirectory(directoryPath);

                    // Every load writes the same file name, so an earlier extraction is deleted
                    // first. A later failure then cannot leave stale metadata to be read.
                    string destPath = System.IO.Path.Combine(directoryPath, "idmlXMPTemp.xml");
                    if (System.IO.File.Exists(destPath))
                        System.IO.File.Delete(destPath);

                    // If the archive has no META-INF/metadata.xml entry, UnzipXMPDATA returns
                    // false and no file is written.
                    if (UnzipXMPDATA(filePath, destPath))
                    {
                        filePath = destPath; return true;
                    }
                }
            }
            catch
            {

            }
            // Also reached when the extension does not match. In that case the original path goes
            // to XmpFiles unchanged.
            return false;
        }


        //unzip into temp file of XMP
        private bool UnzipXMPDATA(string filePath, string XMPfile)
        {
            bool bflag = false;
            try
            {
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(filePath)))
                {

                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (theEntry.Name.Equals("META-INF/metadata.xml", StringComparison.OrdinalIgnoreCase))
                        {
                            using (FileStream streamWriter = System.IO.File.Create(XMPfile))
                            {
                                bool stop = true;
                                int size = 8;
                                byte[] data = new byte[8];
                                // Copies in 8-byte chunks until Read returns 0, which marks the
                                // end of the current entry. For example, a 20-byte entry is
                                // written as 8, 8 and 4 bytes.
                                while (stop)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        stop = false;
                                    }
                                }
                            }
                            bflag = true;
                            // Stops after the first match, so any later entry with the same name
                            // is ignored.
                            break;

                        }
                    }
                }
            }
            catch (Exception)
            {
                bflag = false;
            }
            return bflag;
        }

        /// <summary>
        /// Builds one FullView for each child of xap:PageInfo, or of xap:Thumbnails when PageInfo
        /// has no children. Returns an empty list when neither has children, or when any value
        /// fails to convert.
        /// </summary>
        private List<FullView> GetAllPreviews(XmpCore xmpCore)
        {
            List<FullView> lstpreviewList = new List<FullView>();
            FullView preview = null;
            try
            {

                PropertyFlags options;
                String schemaNS;
                String propName;
                String propValue;
                XmpIterator iter = new XmpIterator(xmpCore, xapNS, "PageInfo", IteratorMode.JustChildren);
                // This first Next both tests whether the array has children and loads the first
                // child's name into propName. That is why the loop below is a do-while: it must
                // process this child before advancing.
                if (!iter.Next(out schemaNS, out propName, out propValue, out options))
                {
                    //for Adobe Document property name is Thumbnails
                    iter = new XmpIterator(xmpCore, xapNS, "Thumbnails", IteratorMode.JustChildren);
                    if (!iter.Next(out schemaNS, out propName, out propValue, out options))
                        return lstpreviewList;
                }
                do
                {
                    preview = null;
                    // Built from the child name before the inner loop reuses propName for the
                    // child's own properties. The outer Next then assigns propName again.
                    XmpIterator subiter = new XmpIterator(xmpCore, xapNS, propName, IteratorMode.Properties);
                    while (subiter.Next(out schemaNS, out propName, out propValue, out options))
                    {
                        if (preview == null)
                        {
                            // Page number defaults to 1 when the child has no PageNumber property.
                            preview = new FullView();
                            preview.PageNumber = 1;
                        }
                        // Matching is by substring, so any property name containing "image" is
                        // decoded through ImageHelper into a BitmapImage.
                        if (propName.Contains("image"))
                        {
                            byte[] img = ImageHelper.GetBitmapImageSource(propValue);
                            preview.ImageBuffer = ImageHelper.GetBitmapImage(img);
                        }
                        // Convert.ToInt32 throws on text that is not a number. The catch below
                        // then discards every preview, not only this one.
                        if (propName.Contains("PageNumber"))
                            preview.PageNumber = Convert.ToInt32(propValue);
                        if (propName.Contains("format"))
                            preview.Format = propValue;
                        if (propName.Contains("width"))
                            preview.Width = Convert.ToInt32(propValue);
                        if (propName.Contains("height"))
                            preview.Height = Convert.ToInt32(propValue);
                    }
                    // A child with no properties produces no FullView.
                    if (preview != null)
                        lstpreviewList.Add(preview);

                } while (iter.Next(out schemaNS, out propName, out propValue, out options));
            }           
             catch (Exception)
            {
                lstpreviewList.Clear();
            }

            return lstpreviewList;
        }

        #endregion

        #region To Get full Font from indesign file

            /// <summary>
            /// Creates one IndesignFileFont for each child of xmpTPg:Fonts, filling fields by
            /// substring match on the property name. Any exception empties the whole list.
            /// </summary>
            private List<IndesignFileFont> GetAllFont(XmpCore xmpCore)
            {
                List<IndesignFileFont> lstfontList = new List<IndesignFileFont>();
                try
                {
                    if (xmpCore != null)
                    {
                        PropertyFlags options;
                        String schemaNS;
                        String propName;
                        String propValue;
                        XmpIterator iter = new XmpIterator(xmpCore, xmpTPg, "Fonts", IteratorMode.JustChildren);

                        while (iter.Next(out schemaNS, out propName, out propValue, out options))
                        {


                            IndesignFileFont indesignFont = null;
                            XmpIterator subiter = new XmpIterator(xmpCore, xmpTPg, propName, IteratorMode.Properties);
                            while (subiter.Next(out schemaNS, out propName, out propValue, out options))
                            {
                                if (indesignFont == null)
                                    indesignFont = new IndesignFileFont();

                                // The null check keeps the first matching value. A later property
                                // whose name also contains "fontName" does not overwrite it.
                                if (propName.Contains("fontName") && indesignFont.fontName == null)
                                    indesignFont.fontName = propValue;
                                if (propName.Contains("fontFamily"))
                                    indesignFont.fontFamily = propValue;
                                if (propName.Contains("fontFace"))
                                    indesignFont.fontFace = propValue;
                                if (propName.Contains("fontType"))
                                    indesignFont.fontType = propValue;
                                if (propName.Contains("versionString"))
                                    indesignFont.versionString = propValue;
                                if (propName.Contains("composite"))
                                    indesignFont.composite = propValue;
                                if (propName.Contains("fontFileName"))
                                    indesignFont.fontFileName = propValue;
                            }
                            if (indesignFont != null)
                                lstfontList.Add(indesignFont);
                        }
                    }
                }
                catch (Exception)
                {
                    lstfontList.Clear();
                }
                return lstfontList;


            }
        #endregion

        #region To Get full Color from indesign file

        /// <summary>
        /// Creates one IndesignFileColor for each child of xmpTPg:Colorants. Mode text is mapped to
        /// ColorMode and the numeric components are parsed as floats. Any exception empties the
        /// whole list.
        /// </summary>
        private List<IndesignFileColor> GetAllColor(XmpCore xmpCore)
        {
            List<IndesignFileColor> lstcolorList = new List<IndesignFileColor>();
            try
            {
                if (xmpCore != null)
                {
                    PropertyFlags options;
                    String schemaNS;
                    String propName;
                    String propValue;
                    XmpIterator iter = new XmpIterator(xmpCore, xmpTPg, "Colorants", IteratorMode.JustChildren);
                    while (iter.Next(out schemaNS, out propName, out propValue, out options))
                    {
                        IndesignFileColor indesignColor = null;
                        XmpIterator subiter = new XmpIterator(xmpCore, xmpTPg, propName, IteratorMode.Properties);
                        while (subiter.Next(out schemaNS, out propName, out propValue, out options))
                        {
                            if (indesignColor == null)
                                indesignColor = new IndesignFileColor();

                            // Every test below is a case-sensitive substring match, so one
                            // property name can satisfy more than one test.
                            if (propName.Contains("swatchName"))
                                indesignColor.swatchName = propValue;
                            if (propName.Contains("mode"))
                            {
                                if (propValue.Equals("RGB", StringComparison.OrdinalIgnoreCase))
                                    indesignColor.mode = ColorMode.RGB;
                                else if (propValue.Equals("CMYK", StringComparison.OrdinalIgnoreCase))
                                    indesignColor.mode = ColorMode.CMYK;
                                else
                                    indesignColor.mode = ColorMode.OTHER;
                            }

                            if (propName.Contains("type"))
                                indesignColor.type = propValue;
                            // Reset for each property, so a failed parse never carries an earlier
                            // component's number forward.
                            float value = 0;
                            if (propName.Contains("cyan"))
                            {
                                // When parsing fails, TryParse sets value to 0, so text such as
                                // "abc" stores 0 rather than throwing. The text is parsed with the
                                // current culture.
                                float.TryParse(propValue, out value);
                                indesignColor.cyan = value;
                            }
                            if (propName.Contains("magenta"))
                            {
                                float.TryParse(propValue, out value);
                                indesignColor.magenta = value;
                            }
                            if (propName.Contains("yellow"))
                            {
                                float.TryParse(propValue, out value);
                                indesignColor.yellow = value;
                            }
                            if (propName.Contains("black"))
                            {
                                float.TryParse(propValue, out value);
                                indesignColor.black = value;
                            }
                            if (propName.Contains("red"))
                            {
                                float.TryParse(propValue, out value);
                                indesignColor.red = value;
                            }
                            if (propName.Contains("green"))
                            {
                                float.TryParse(propValue, out value);
                                indesignColor.green = value;
                            }
                            if (propName.Contains("blue"))
                            {
                                float.TryParse(propValue, out value);
                                indesignColor.blue = value;
                            }
                        }
                        if (indesignColor != null)
                            lstcolorList.Add(indesignColor);
                    }
                }
            }
            catch (Exception)
            {
                lstcolorList.Clear();
            }
            return lstcolorList;


        }
        #endregion

        #region To Get file information from indesign file

        /// <summary>
        /// Reads CreateDate, CreatorTool, MetadataDate and ModifyDate from XMP Basic and keeps each
        /// as raw text. Errors are swallowed, so a partly filled object is returned rather than an
        /// empty one.
        /// </summary>
        private IndesignFileInformation GetFileInfo(XmpCore xmpCore)
        {
            IndesignFileInformation indesignFileInfo = new IndesignFileInformation();
            try
            {
                if (xmpCore != null)
                {
                    PropertyFlags options;
                    String schemaNS;
                    String propName;
                    String propValue;
                    string[] propertyCollection = { "CreateDate", "CreatorTool", "MetadataDate", "ModifyDate" };
                    foreach (string prop in propertyCollection)
                    {
                        // JustLeafNodes visits only nodes that carry a value, so the date and tool
                        // text is read directly.
                        XmpIterator subiter = new XmpIterator(xmpCore, xapNS, prop, IteratorMode.JustLeafNodes);
                        while (subiter.Next(out schemaNS, out propName, out propValue, out options))
                        {
                            if (indesignFileInfo == null)
                                indesignFileInfo = new IndesignFileInformation();

                            if (propName.Contains("CreateDate"))
                                indesignFileInfo.CreateDate = propValue;
                            if (propName.Contains("CreatorTool"))
                                indesignFileInfo.CreatorTool = propValue;
                            if (propName.Contains("MetadataDate"))
                                indesignFileInfo.MetadataDate = propValue;
                            if (propName.Contains("ModifyDate"))
                                indesignFileInfo.ModifyDate = propValue;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return indesignFileInfo;


        }
        #endregion

        #region To Get Links from indesign file
        /// <summary>
        /// Creates one IndesignFileLinks for each item of xmpMM:Manifest. Any exception, including
        /// a bad URI, empties the whole list.
        /// </summary>
        private List<IndesignFileLinks> GetAllLinks(XmpCore xmpCore)
        {
            List<IndesignFileLinks> lstlinksList = new List<IndesignFileLinks>();
            try
            {
                if (xmpCore != null)
                {
                    PropertyFlags options;
                    String schemaNS;
                    String propName;
                    String propValue;
                    XmpIterator iter = new XmpIterator(xmpCore, xmpMM, "Manifest", IteratorMode.JustChildren);
                    while (iter.Next(out schemaNS, out propName, out propValue, out options))
                    {
                        IndesignFileLinks indesignLinks = null;
                        XmpIterator subiter = new XmpIterator(xmpCore, xmpMM, propName, IteratorMode.Properties);
                        while (subiter.Next(out schemaNS, out propName, out propValue, out options))
                        {
                            if (indesignLinks == null)
                                indesignLinks = new IndesignFileLinks();

                            if (propName.Contains("lastURL"))
                            {
                                Uri fileUri = new Uri(propValue);
                                indesignLinks.LocalPath = fileUri.LocalPath;
                               
                            }
                                
                            if (propName.Contains("instanceID"))
                                indesignLinks.instanceID = propValue;
                            if (propName.Contains("linkForm"))
                                indesignLinks.linkForm = propValue;


                            if (propName.Contains("documentID"))
                                indesignLinks.documentID = propValue;
                            if (propName.Contains("placedResolutionUnit"))
                                indesignLinks.placedResolutionUnit = propValue;

                            // Resolutions and their unit are kept as text and never parsed.
                            if (propName.Contains("placedXResolution"))
                                    indesignLinks.placedXResolution = propValue;

                            if (propName.Contains("placedYResolution"))
                                indesignLinks.placedYResolution = propValue;
                            

                        }
                        if (indesignLinks != null)
                            lstlinksList.Add(indesignLinks);
                    }
                }
            }
            catch (Exception)
            {
                lstlinksList.Clear();
            }
            return lstlinksList;


        }
        #endregion

        /// <summary>
        /// Writes into the indesignFileInfo field directly, so that field must already be assigned,
        /// as ReadIndesignFileSettings does before calling this. A zero-length file leaves the name
        /// and size unset.
        /// </summary>
        public void SetFileNameAndSize(string filePath)
        {
            FileInfo fileinfo = new FileInfo(filePath);
            if (fileinfo.Length > 0)
            {
                // Converts bytes to mebibytes and formats the float with the current culture. For
                // example, 1,572,864 bytes gives 1.5, stored as "1.5 MB".
                float val = (fileinfo.Length / 1048576.0f);
                indesignFileInfo.size = val.ToString() + " MB";
                indesignFileInfo.fileName = fileinfo.Name;
            }
        }
    }
}
