/*
 * Holds one font entry from a document's XMP font list, with every field kept as the raw metadata
 * string. GetAllFont creates one instance per font item. A field stays null when the item has no
 * matching property.
 */
using System;
namespace IndesignPreviewHandler
{
   public class IndesignFileFont
    {
       private String fontname;
       private String fontfamily;
       private String fontface;
       private String fonttype;
       private String versionstring;
       private String compositevalue;
       private String fontfilename;

       /// <summary>
       /// GetAllFont keeps the first value whose property name contains "fontName" and ignores any
       /// later match.
       /// </summary>
       public String fontName
       {
           get { return fontname; }
           set { fontname = value; }
       }
       public String fontFamily
       {
           get { return fontfamily; }
           set { fontfamily = value; }
       }
       public String fontFace
       {
           get { return fontface; }
           set { fontface = value; }
       }
       public String fontType
       {
           get { return fonttype; }
           set { fonttype = value; }
       }
       public String versionString
       {
           get { return versionstring; }
           set { versionstring = value; }
       }
       public String composite
       {
           get { return compositevalue;}
           set { compositevalue = value; }
       }
       public String fontFileName
       {
           get { return fontfilename; }
           set { fontfilename = value; }
       }
    }
}
