using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Common;
using Microsoft.Win32;
using ObbeLia;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Points both licence service addresses at stand-ins on this machine before LicenseManager
    /// loads, and starts each test as a fresh start of the host with no licence file.
    /// </summary>
    public class LicenceServices : IDisposable
    {
        public readonly int[] Ports = { FreePort(), FreePort() };
        LicenseServer.LicenseServer[] servers;

        public LicenceServices()
        {
            // Both URLs end in /service/WebServices.asmx, the only path LicenseServer answers; any
            // other path gets 404.
            Environment.SetEnvironmentVariable("ADOVIEW_SERVICEURL", "http://127.0.0.1:" + Ports[0] + "/service/WebServices.asmx");
            Environment.SetEnvironmentVariable("ADOVIEW_SERVICEURL2", "http://127.0.0.1:" + Ports[1] + "/service/WebServices.asmx");
            Start();
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Start()
        {
            // Start builds new server objects each time, because an HttpListener cannot start
            // again after Close. That lets Stop and Start be paired, as
            // RegisterFailsQuietlyWhenNeitherAddressAnswers does.
            servers = Ports.Select(p => new LicenseServer.LicenseServer(p)).ToArray();
            foreach (var server in servers)
                server.Start();
        }

        public void Stop()
        {
            foreach (var server in servers)
                server.Stop();
        }

        public static string LicenceFile
        {
            // The middle segment holds a literal backslash, which acts as a folder separator only
            // on Windows.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AlroVia\\Preview"), "Indesign.Data"); }
        }

        public static void FreshTrial()
        {
            if (File.Exists(LicenceFile))
                File.Delete(LicenceFile);
            // Reflection clears the private static productLicense field, so the next
            // ProductLicense read cannot return a licence cached by an earlier test.
            // SetProductType follows because NoProductTypeIsRefused leaves the type INVALID.
            typeof(LicenseManager).GetField("productLicense", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            LicenseManager.SetProductType(ProductType.INDESIGN);
        }

        public void Dispose()
        {
            Stop();
        }
    }

    [CollectionDefinition("Licence")]
    public class LicenceCollection : ICollectionFixture<LicenceServices>
    {
    }

    public class EncryptionTests
    {
        [Fact]
        public void EncryptingRoundTripsWithEachAlgorithmAndRefusesBadInput()
        {
            // Every value of EncryptDecryptEnum is tried. The text holds non-ASCII letters to
            // check that they survive the round trip.
            foreach (EncryptionManager.EncryptDecryptEnum algorithm in Enum.GetValues(typeof(EncryptionManager.EncryptDecryptEnum)))
            {
                string secret = new EncryptionManager(algorithm).Encrypting("licence text 123 für Zürich");
                Assert.NotEqual("licence text 123 für Zürich", secret);
                Assert.Equal("licence text 123 für Zürich", new EncryptionManager(algorithm).Decrypting(secret));
            }
            // Invalid Base64 is expected to give an empty string from Decrypting, not an
            // exception.
            Assert.Equal("", new EncryptionManager().Decrypting("not base64!"));
        }

        [Fact]
        public void PasswordEncryptionRoundTripsAndAWrongPasswordDoesNot()
        {
            byte[] data = Encoding.UTF8.GetBytes("licence data");
            string password = EncryptionManager.EncodeUsingMD5(Encoding.ASCII.GetBytes("abc"));
            // The password is the uppercase hex MD5 of the bytes, checked here against the MD5
            // digest of "abc".
            Assert.Equal("90DAD17FCFF9DC007EECF3757E79146E", password);

            string secret = EncryptionManager.Encrypt(data, password);
            Assert.Equal(data, EncryptionManager.Decrypt(secret, password));
            // A wrong password passes the test either by throwing CryptographicException or by
            // decrypting to other bytes.
            try
            {
                Assert.NotEqual(data, EncryptionManager.Decrypt(secret, "wrong"));
            }
            catch (CryptographicException)
            {
            }
        }
    }

    public class SystemTests
    {
        [Fact]
        public void HardwareIdsComeFromThisMachine()
        {
            // The MAC must belong to an interface that is up. Colons are stripped because
            // PhysicalAddress.ToString writes none.
            string[] enabled = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up)
                .Select(n => n.GetPhysicalAddress().ToString()).ToArray();
            Assert.Contains(SystemManager.MACID.Replace(":", ""), enabled);
            Assert.NotEqual("", SystemManager.CPUID);
            // Only non-null is required here; these ids may be empty on a machine without the
            // hardware.
            foreach (string id in new[] { SystemManager.BIOSID, SystemManager.DISKID, SystemManager.BASEID, SystemManager.VIDEOID })
                Assert.NotNull(id);
        }

        [Fact]
        public void NetworkIsAvailableOnlyWhenAListedHostAnswers()
        {
            try
            {
                // ADOVIEW_PINGHOSTS is expected to replace the hosts ISNetworkAvailable tries.
                // Names under .invalid never resolve, and the finally clears the variable for
                // other tests.
                Environment.SetEnvironmentVariable("ADOVIEW_PINGHOSTS", "127.0.0.1");
                Assert.True(SystemManager.ISNetworkAvailable());
                Environment.SetEnvironmentVariable("ADOVIEW_PINGHOSTS", "no-such-host.invalid");
                Assert.False(SystemManager.ISNetworkAvailable());
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADOVIEW_PINGHOSTS", null);
            }
        }

        [Fact]
        public void RegistryValueIsAddedReadBackAndRemoved()
        {
            const string key = @"SOFTWARE\Alrovia\ADOVIEW";
            // The two-argument overload is expected to write under SOFTWARE\Alrovia\ADOVIEW, as
            // the read-back from that key shows.
            SystemManager.ADDRegistrySubKeyValue("Edition", "Trial");
            Assert.Equal("Trial", SystemManager.GetRegistrySubKeyValue(key, "Edition"));

            SystemManager.ADDRegistrySubKeyValue(key + @"\Test", "Value", "1");
            Assert.Equal("1", SystemManager.GetRegistrySubKeyValue(key + @"\Test", "Value"));
            // RemoveRegistrySubKey takes the parent key and the child's name; afterwards the value
            // reads as null.
            SystemManager.RemoveRegistrySubKey(key, "Test");
            Assert.Null(SystemManager.GetRegistrySubKeyValue(key + @"\Test", "Value"));
            // The whole Alrovia tree is removed so that later runs start without it.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Alrovia");
        }
    }

    [Collection("Licence")]
    public class LicenceTests
    {
        readonly LicenceServices services;

        public LicenceTests(LicenceServices services)
        {
            this.services = services;
            // xUnit builds a new instance for every test, so each one starts from a fresh trial
            // with no licence file.
            LicenceServices.FreshTrial();
        }

        [Fact]
        public void FreshTrialIsSavedAndReadBackWithSevenDaysLeft()
        {
            Assert.Equal(LicenseMode.TRIAL, LicenseManager.ProductLicense.mode);
            // A fresh trial starts with 7 days left and is written to LicenceFile, which
            // GetLicense then reads back.
            Assert.Equal(7, LicenseManager.TrialDaysLeft);
            Assert.True(File.Exists(LicenceServices.LicenceFile));
            Assert.Equal(LicenseMode.TRIAL, LicenseManager.GetLicense().mode);
        }

        [Fact]
        public void TrialInstalledTenDaysAgoHasRunOut()
        {
            string clsid = new Product(ProductType.INDESIGN).CLSID;
            // The trial's start date is expected under HKCU\SOFTWARE\Microsoft\Preview, in a value
            // named by the product CLSID, as ddMMyyyy text.
            using (RegistryKey preview = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Preview"))
                preview.SetValue(clsid, DateTime.Today.AddDays(-10).ToString("ddMMyyyy"));
            try
            {
                // 7 days less the 10 that have passed gives -3, a count Program treats as expired.
                Assert.Equal(-3, LicenseManager.TrialDaysLeft);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Preview");
            }
        }

        [Fact]
        public void NoProductTypeIsRefused()
        {
            LicenseManager.SetProductType(ProductType.INVALID);
            // Assert.Throws requires exactly System.Exception, not a subclass.
            Exception refused = Assert.Throws<Exception>(() => LicenseManager.ProductLicense);
            Assert.Equal("Invalid product Type", refused.Message);
        }

        [Fact]
        public void RegisterIsRefusedAndTheLicenceStaysATrial()
        {
            Assert.Equal(LicenseMode.TRIAL, LicenseManager.ProductLicense.mode);
            LicenseManager.SetLicenseKEY("11111-22222-33333-44444-55555");
            Assert.False(LicenseManager.RegisterProduct());
            Assert.Equal("Licence 1111122222333334444455555 is not valid for IPH WIN (product 53).", LicenseManager.errorString);
            Assert.Equal(LicenseMode.TRIAL, LicenseManager.ProductLicense.mode);
        }

        [Fact]
        public void UnregisterIsRefusedAndTheLicenceFileKept()
        {
            Assert.Equal(LicenseMode.TRIAL, LicenseManager.ProductLicense.mode);
            Assert.False(LicenseManager.UnRegisterProduct());
            // The processor in the refusal is the CYVATRA_CPUSerialNO the request carried, which
            // is expected to be SystemManager.CPUID.
            Assert.Equal("IPH WIN (product 53) is not registered to processor " + SystemManager.CPUID + ".", LicenseManager.errorString);
            Assert.True(File.Exists(LicenceServices.LicenceFile));
        }

        [Fact]
        public void RegisterFailsQuietlyWhenNeitherAddressAnswers()
        {
            Assert.Equal(LicenseMode.TRIAL, LicenseManager.ProductLicense.mode);
            services.Stop();
            try
            {
                Assert.False(LicenseManager.RegisterProduct());
            }
            finally
            {
                services.Start();
            }
        }

        [Fact]
        public void DaysLeftImagesLoadFromBesideTheApplication()
        {
            // The days-left images are expected to be filled as soon as a LicenseManager is
            // constructed.
            LicenseManager images = new LicenseManager();
            Assert.NotNull(images.ZERO_DAY_LEFT);
            Assert.NotNull(images.SEVEN_DAY_LEFT);
        }
    }
}
