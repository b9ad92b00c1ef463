/*
 * Holds one page preview read from a document's XMP metadata: its page number, image format text,
 * pixel width and height, and the decoded image. GetAllPreviews fills the instance fields. Path is
 * per instance, but Namespace is static, so every FullView shares a single value.
 */
using System;
using System.Windows.Media.Imaging;
namespace IndesignPreviewHandler
{
    public class FullView
    {
        private int iPageNumber;
        private String strFormat;
        private int iHeight;
        private BitmapImage iImageBuffer;
        /// <summary>
        /// Static, so a value set through any instance is seen through all of them.
        /// </summary>
        private static string iNamespace;
        private int iWidth;
        private string strPath;
        public int PageNumber
        {
            get { return iPageNumber; }
            set { iPageNumber = value; }
        }
        public string Format
        {
            get { return strFormat; }
            set { strFormat = value; }
        }
        public int Height
        {
            get { return iHeight; }
            set { iHeight = value; }
        }
        public BitmapImage ImageBuffer
        {
            get { return iImageBuffer; }
            set { iImageBuffer = value; }
        }
        public static string Namespace
        {
            get { return FullView.iNamespace; }
            set { FullView.iNamespace = value; }
        }
        public int Width
        {
            get { return iWidth; }
            set { iWidth = value; }
        }
        public string Path
        {
            get { return strPath; }
            set { strPath = value; }
        }
    }
}
