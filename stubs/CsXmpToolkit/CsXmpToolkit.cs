// Replacement for SE.Halligang.CsXmpToolkit, a wrapper of Adobe's native XMP toolkit that no
// package registry serves. It keeps only the members IndesignFileHandler calls: XmpFiles finds
// the file's XMP packet by scanning for its xpacket wrapper, and the parsing and iteration are
// handed on to the XmpCore package.
using System;
using System.IO;
using System.Text;
using XmpCoreIterator = global::XmpCore.Impl.XmpIterator;
using XmpCoreMeta = global::XmpCore.Impl.XmpMeta;
using XmpMetaFactory = global::XmpCore.XmpMetaFactory;
using IXmpPropertyInfo = global::XmpCore.IXmpPropertyInfo;
using IteratorOptions = global::XmpCore.Options.IteratorOptions;

namespace SE.Halligang.CsXmpToolkit
{
    public enum FileFormat
    {
        Unknown
    }

    [Flags]
    public enum OpenFlags
    {
        OpenOnlyXmp = 1,
        OpenUseSmartHandler = 2,
        OpenUsePacketScanning = 4
    }

    public enum CloseFlags
    {
        None
    }

    public enum IteratorMode
    {
        Properties,
        JustChildren,
        JustLeafNodes
    }

    /// <summary>
    /// The option bits of the node that XmpIterator.Next reports, as XmpCore gives them.
    /// </summary>
    [Flags]
    public enum PropertyFlags
    {
        None = 0
    }

    /// <summary>
    /// Holds the metadata that XmpFiles.GetXmp parsed.
    /// </summary>
    public class XmpCore : IDisposable
    {
        internal XmpCoreMeta Meta;

        public static bool Initialize()
        {
            return true;
        }

        public static void Terminate()
        {
        }

        public void Dispose()
        {
            Meta = null;
        }
    }

    public class XmpFiles : IDisposable
    {
        private byte[] packet;

        public static bool Initialize()
        {
            return true;
        }

        public static void Terminate()
        {
        }

        /// <summary>
        /// Reads the file and keeps its first XMP packet, from "&lt;?xpacket begin=" to the end of
        /// the "&lt;?xpacket end=" instruction; a missing file throws.
        /// </summary>
        public XmpFiles(string filePath, FileFormat format, OpenFlags openFlags)
        {
            byte[] data = File.ReadAllBytes(filePath);
            string text = Encoding.GetEncoding(28591).GetString(data);
            int begin = text.IndexOf("<?xpacket begin=", StringComparison.Ordinal);
            int end = begin < 0 ? -1 : text.IndexOf("<?xpacket end=", begin, StringComparison.Ordinal);
            int close = end < 0 ? -1 : text.IndexOf("?>", end, StringComparison.Ordinal);
            if (close >= 0)
            {
                packet = new byte[close + 2 - begin];
                Array.Copy(data, begin, packet, 0, packet.Length);
            }
        }

        /// <summary>
        /// False when the file holds no XMP packet.
        /// </summary>
        public bool GetXmp(XmpCore xmpCore)
        {
            if (packet == null)
                return false;
            xmpCore.Meta = (XmpCoreMeta)XmpMetaFactory.ParseFromBuffer(packet, null);
            return true;
        }

        public void CloseFile(CloseFlags closeFlags)
        {
            packet = null;
        }

        public void Dispose()
        {
            packet = null;
        }
    }

    /// <summary>
    /// Properties visits the named node and every node below it, JustChildren its children only,
    /// JustLeafNodes the leaves below it; each is reported with its full path.
    /// </summary>
    public class XmpIterator
    {
        private readonly XmpCoreIterator iterator;

        public XmpIterator(XmpCore xmpCore, string schemaNS, string propName, IteratorMode mode)
        {
            IteratorOptions options = new IteratorOptions();
            options.IsJustChildren = mode == IteratorMode.JustChildren;
            options.IsJustLeafNodes = mode == IteratorMode.JustLeafNodes;
            iterator = new XmpCoreIterator(xmpCore.Meta, schemaNS, propName, options);
        }

        public bool Next(out string schemaNS, out string propPath, out string propValue, out PropertyFlags options)
        {
            schemaNS = propPath = propValue = null;
            options = PropertyFlags.None;
            if (!iterator.HasNext())
                return false;
            IXmpPropertyInfo info = (IXmpPropertyInfo)iterator.Next();
            schemaNS = info.Namespace;
            propPath = info.Path;
            propValue = info.Value;
            options = (PropertyFlags)info.Options.GetOptions();
            return true;
        }
    }
}
