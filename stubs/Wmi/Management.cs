// Stand-in for WMI (System.Management), whose Mono build throws NotImplementedException.
// It answers the classes SystemManager asks for with this machine's own facts, read from /proc
// and /sys; a property the machine does not have is null.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            switch (className)
            {
                case "Win32_Processor": return new ManagementObjectCollection(Processors());
                case "Win32_BIOS": return new ManagementObjectCollection(Dmi("Manufacturer", "bios_vendor", "SMBIOSBIOSVersion", "bios_version", "SerialNumber", "product_serial", "ReleaseDate", "bios_date"));
                case "Win32_BaseBoard": return new ManagementObjectCollection(Dmi("Manufacturer", "board_vendor", "Model", "board_name", "SerialNumber", "board_serial"));
                case "Win32_DiskDrive": return new ManagementObjectCollection(Disks());
                case "Win32_VideoController": return new ManagementObjectCollection(VideoControllers());
                case "Win32_NetworkAdapterConfiguration": return new ManagementObjectCollection(NetworkAdapters());
                // An unknown class name gives an empty collection in this stub, unlike WMI, which
                // throws a ManagementException when the instances of a class that does not exist
                // are enumerated.
                default: return new ManagementObjectCollection(Enumerable.Empty<ManagementObject>());
            }
        }

        private static IEnumerable<ManagementObject> Processors()
        {
            string[] cpuinfo = File.ReadAllLines("/proc/cpuinfo");
            Func<string, string> field = name => cpuinfo.Where(l => l.Split(':')[0].Trim() == name).Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault();
            string maxFreq = Read("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq");
            string mhz = field("cpu MHz");
            object clock = maxFreq != null ? (object)(uint.Parse(maxFreq) / 1000) : mhz != null ? (object)(uint)Math.Round(double.Parse(mhz, Globalization.CultureInfo.InvariantCulture)) : null;
            yield return new ManagementObject("Name", field("model name"), "Manufacturer", field("vendor_id") ?? field("CPU implementer"), "MaxClockSpeed", clock);
        }

        private static IEnumerable<ManagementObject> Dmi(params string[] propertiesAndFiles)
        {
            if (!Directory.Exists("/sys/class/dmi/id"))
                yield break;
            object[] properties = propertiesAndFiles.Select((s, i) => i % 2 == 0 ? s : (object)Read("/sys/class/dmi/id/" + s)).ToArray();
            yield return new ManagementObject(properties);
        }

        private static IEnumerable<ManagementObject> Disks()
        {
            return Directory.GetDirectories("/sys/block").OrderBy(d => d)
                .Where(d => Directory.Exists(Path.Combine(d, "device")))
                .Select(d => new ManagementObject("Model", Read(d + "/device/model"), "Manufacturer", Read(d + "/device/vendor")));
        }

        private static IEnumerable<ManagementObject> VideoControllers()
        {
            if (!Directory.Exists("/sys/class/drm"))
                return Enumerable.Empty<ManagementObject>();
            return Directory.GetDirectories("/sys/class/drm", "card?").OrderBy(d => d)
                .Select(d => (Read(d + "/device/uevent") ?? "").Split('\n').FirstOrDefault(l => l.StartsWith("DRIVER=")))
                .Where(driver => driver != null)
                .Select(driver => new ManagementObject("Name", driver.Substring("DRIVER=".Length)));
        }

        private static IEnumerable<ManagementObject> NetworkAdapters()
        {
            return Directory.GetDirectories("/sys/class/net").OrderBy(d => int.Parse(Read(d + "/ifindex")))
                .Select(d =>
                {
                    string mac = Read(d + "/address");
                    if (string.IsNullOrEmpty(mac) || mac.Trim('0', ':') == "")
                        mac = null;
                    return new ManagementObject("MACAddress", mac == null ? null : mac.ToUpperInvariant(), "IPEnabled", Read(d + "/operstate") == "up");
                });
        }

        private static string Read(string path)
        {
            try
            {
                string text = File.ReadAllText(path).Trim();
                return text.Length == 0 ? null : text;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
                properties[(string)namesAndValues[i]] = namesAndValues[i + 1];
        }

        public object this[string propertyName]
        {
            // A property name that was never set gives null in this stub, unlike WMI, whose
            // indexer throws a ManagementException for a property the class does not define.
            get
            {
                object value;
                properties.TryGetValue(propertyName, out value);
                return value;
            }
        }
    }
}
