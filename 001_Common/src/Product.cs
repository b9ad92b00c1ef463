/*
 * Maps a product type to its identifying values. Each getter switches on the stored type and
 * returns the matching constant from IndesignPreview, while INVALID or any other value falls
 * through to an empty string or 0. The type is set through the public constructor and is not
 * changed anywhere in the class.
 */
namespace Common
{
    public enum ProductType 
    {
        INDESIGN,
        INVALID
    }
    public class Product
    {
        /// <summary>
        /// A GUID string without braces, or an empty string for any type other than INDESIGN.
        /// </summary>
        public string CLSID
        {
            get
            {
                string _clsid = "";
                switch (productType)
                {
                    case ProductType.INDESIGN:
                        _clsid = IndesignPreview.IndesignPreviewCLSID;
                        break;
                    default:
                        break;
                }
                return _clsid;
            }
        }

        public string PRODUCTCODE
        {
            get
            {
                string _productCode = "";
                switch (productType)
                {
                    case ProductType.INDESIGN:
                        _productCode = IndesignPreview.IndesignPreviewProductCode;
                        break;
                    default:
                        break;
                }
                return _productCode;
            }
        }

        /// <summary>
        /// Returns 0 when no product matches, because INDESIGN is the only case that maps to a
        /// nonzero ID.
        /// </summary>
        public int PRODUCTID
        {
            get
            {
                int _productid = 0;
                switch (productType)
                {
                    case ProductType.INDESIGN:
                        _productid = IndesignPreview.IndesignPreviewProductID;
                        break;
                    default:
                        break;
                }
                return _productid;
            }
        }

        public string PRODUCTDESC
        {
            get
            {
                string _desc = "";
                switch (productType)
                {
                    case ProductType.INDESIGN:
                        _desc = IndesignPreview.IndesignPreviewProductDesc;
                        break;
                    default:
                        break;
                }
                return _desc;
            }
        }

        public Product(ProductType productType)
        {
            this.productType = productType;
        }

        /// <summary>
        /// Not callable from outside, so every Product created by other classes has its type given
        /// explicitly.
        /// </summary>
        private Product() { }
        private ProductType productType;
    }

    /// <summary>
    /// Internal class, so code outside the assembly reaches these values through Product's
    /// properties.
    /// </summary>
    class IndesignPreview
    {
        internal const string IndesignPreviewCLSID = "5526581e-06f9-44b5-97b8-02d978331b14";
        internal const string IndesignPreviewProductCode = "IPH WIN";
        internal const string IndesignPreviewProductDesc = "InDesign Preview Handler for Windows.";
        internal const int IndesignPreviewProductID = 53;
    }
}
