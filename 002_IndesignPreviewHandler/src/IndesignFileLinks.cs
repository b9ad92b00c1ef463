/*
 * Holds one linked-file entry from a document's XMP manifest. LocalPath is the local path derived
 * from the item's lastURL. The IDs, link form and placement resolutions keep the metadata text
 * unchanged. A field stays null when the manifest item has no matching property.
 */
using System;
namespace IndesignPreviewHandler
{
    public class IndesignFileLinks
    {
        private String strLocalPath;
        private String strPlacedXResolution;
        private String strPlacedYResolution;
        private String strPlacedResolutionUnit;
        private String strInstanceID;
        private String strDocumentID;
        private String strLinkForm;

        public string LocalPath
        {
            get { return strLocalPath; }
            set { strLocalPath = value; }
        }
        public string placedXResolution
        {
            get { return strPlacedXResolution; }
            set { strPlacedXResolution = value; }
        }
        public string placedYResolution
        {
            get { return strPlacedYResolution; }
            set { strPlacedYResolution = value; }
        }
        public string placedResolutionUnit
        {
            get { return strPlacedResolutionUnit; }
            set { strPlacedResolutionUnit = value; }
        }
        public string  instanceID
        {
            get { return strInstanceID; }
            set { strInstanceID = value; }
        }
        public string documentID
        {
            get { return strDocumentID; }
            set { strDocumentID = value; }
        }
        public string linkForm
        {
            get { return strLinkForm; }
            set { strLinkForm = value; }
        }
    }
}
