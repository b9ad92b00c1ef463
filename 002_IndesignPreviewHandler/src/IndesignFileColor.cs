/*
 * Holds one swatch entry from a document's XMP colorant list. GetAllColor turns the mode text into
 * ColorMode and parses each numeric component. A component that is absent or cannot be parsed
 * stays 0, so a CMYK swatch normally leaves red, green and blue at 0.
 */
namespace IndesignPreviewHandler
{
    /// <summary>
    /// GetAllColor sets RGB or CMYK when the text matches ignoring case, and OTHER for any other
    /// text, such as "LAB".
    /// </summary>
    public enum ColorMode
    {
        RGB,
        CMYK,
        OTHER
    }

    public class IndesignFileColor
    {
        private string m_swatchname;
        private ColorMode m_mode;
        private string m_type;
        /// <summary>
        /// The components are stored exactly as parsed from the metadata text, with no scaling and
        /// no range check.
        /// </summary>
        private float m_cyan;
        private float m_magenta;
        private float m_yellow;
        private float m_black;
        private float m_red;
        private float m_green;
        private float m_blue;

        public string swatchName
        {
            get { return m_swatchname; }
            set { m_swatchname = value; }
        }

        public ColorMode mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        public string type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public float cyan
        {
            get { return m_cyan; }
            set { m_cyan = value; }
        }

        public float magenta
        {
            get { return m_magenta; }
            set { m_magenta = value; }
        }

        public float yellow
        {
            get { return m_yellow; }
            set { m_yellow = value; }
        }
        public float black
        {
            get { return m_black; }
            set { m_black = value; }
        }
        public float red
        {
            get { return m_red; }
            set { m_red = value; }
        }
        public float green
        {
            get { return m_green; }
            set { m_green = value; }
        }
        public float blue
        {
            get { return m_blue; }
            set { m_blue = value; }
        }

    }
}
