/*
 * Holds the general facts shown for a document. The four XMP Basic values stay as the raw metadata
 * text. fileName and size are filled from the file system by SetFileNameAndSize, with size
 * formatted as text such as "1.5 MB". Any field stays null when its source is missing.
 */
using System;
namespace IndesignPreviewHandler
{
    public class IndesignFileInformation
    {
        private String createDate;
        private String metaDataDate;
        private String modifyDate;
        private String creatorTool;
        private String strFileName;
        private String fileSizeMB;

        public string CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        public string MetadataDate
        {
            get { return metaDataDate; }
            set { metaDataDate = value; }
        }
        public string ModifyDate
        {
            get { return modifyDate; }
            set { modifyDate = value; }
        }
        public string CreatorTool
        {
            get { return creatorTool; }
            set { creatorTool = value; }
        }
        public string fileName
        {
            get { return strFileName; }
            set { strFileName = value; }
        } 
        public string size
        {
            get { return fileSizeMB; }
            set { fileSizeMB = value; }
        }

    }
}
