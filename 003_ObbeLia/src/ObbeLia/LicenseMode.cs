/*
 * Keeps a per-machine license record for a product: it builds a trial license from hardware
 * identifiers and a registry-held start date, and writes it to a hidden file as an encrypted blob
 * plus a hash of its serialized bytes. Reading it back checks both that hash and the hardware
 * match. LicenseManager is the static entry point, and ProductLicense caches the loaded record in
 * a static field that the setters and SaveLicense share. Register and unregister calls go to a web
 * service and switch once to a second address when a call throws.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.IO;
using System.Security;
using System.Windows.Media.Imaging;
using Common;
using Microsoft.Win32;
namespace ObbeLia
{
 /// <summary>
 /// States a license can be in: AlroViaLicense starts in TRIAL, GetLicence sets INVALID when the
 /// stored hash does not match, and GetLicense turns a hardware mismatch into EXPIRED.
 /// </summary>
 public enum LicenseMode{
    LICENSED,
    TRIAL,
    EXPIRED,
    INVALID
}
    /// <summary>
    /// On-disk envelope for a license: lic holds the encrypted serialized AlroViaLicense, and key
    /// holds the hash of the plain serialized bytes, which serves both as the encryption key and as
    /// the integrity check on reading.
    /// </summary>
    [DataContract(Namespace = "http://licenses.example")]
     class LIC
    {
        [DataMember]
        private string lic;

        [DataMember]
        private string key;
        /// <summary>
        /// Private so instances come only from GetLIC or from DataContractSerializer, which does
        /// not call constructors.
        /// </summary>
        private LIC() { }


        internal static LIC GetLIC(AlroViaLicense license)
        {
            LIC l = new LIC();

            //get bytes
            MemoryStream ms= new MemoryStream();
            DataContractSerializer dcs=new DataContractSerializer(typeof(AlroViaLicense));
            dcs.WriteObject(ms,license);
          // GetBuffer returns the stream's whole internal array, which can be longer than the data
          // written, so only ms.Length bytes are copied.
          byte[] buffer=new byte[ms.Length];
            Array.Copy(ms.GetBuffer(),buffer,buffer.Length)            ;
            ms.Close();



           // The hash of the plain bytes is computed first because it is both the stored check
           // value and the key passed to Encrypt; GetLicence relies on the same pairing to
           // decrypt.
           l.key=EncryptionManager.EncodeUsingMD5(buffer);
            l.lic= EncryptionManager.Encrypt(buffer,l.key);


            return l;
        }

        /// <summary>
        /// Decrypts with the stored key and deserializes, and only then checks that the decrypted
        /// bytes still hash to that key; a mismatch keeps the deserialized data but marks it
        /// INVALID.
        /// </summary>
        internal AlroViaLicense GetLicence()
        {
            

            AlroViaLicense license=null;
            byte[] buffer = EncryptionManager.Decrypt(lic,key);

            MemoryStream ms=new MemoryStream(buffer);
            DataContractSerializer dcs=new DataContractSerializer(typeof(AlroViaLicense));
            license=(AlroViaLicense)dcs.ReadObject(ms);
            ms.Close();
           
      
            //Set License Validity
           
            if(!VALIDATELIC(buffer))
                license.mode = LicenseMode.INVALID;

            return license;
        }

        /// <summary>
        /// True only when the hash of the decrypted bytes equals the key read from the file.
        /// </summary>
        private bool VALIDATELIC(byte[] buffer)
        {

            string tempKey = EncryptionManager.EncodeUsingMD5(buffer);

          if (tempKey == this.key)
                return true;


            return false;

        }

    }


    /// <summary>
    /// Serializable license record holding product identity, first-installation date, user key,
    /// current mode and five hardware strings captured at creation, which ISValid compares against
    /// the running machine.
    /// </summary>
    [DataContract(Namespace = "http://licenses.example")]
     public class AlroViaLicense
    {
        [DataMember]
        private Product product;
        [DataMember]
        private DateTime firstInstallationDate;

        [DataMember]
        private string productCode;
        [DataMember]
        private string productDesc;

        [DataMember]
        private int productID;

        [DataMember]
        private string CPUID;
        [DataMember]
        private string BIOSID;
        [DataMember]
        private string BASEID;
        [DataMember]
        private string DISKID;
        [DataMember]
        private string MACID;


        [DataMember]
        public string CLSID;

        /// <summary>
        /// The backing fields for Key and mode are not data members themselves; the serializer
        /// stores these values through the properties that carry DataMember.
        /// </summary>
        private string key;
        [DataMember]
        public string Key { get { return key; } set { key = value; } }

        private LicenseMode modeTemp;

        [DataMember]
        public LicenseMode mode { get { return modeTemp; } set { modeTemp = value; } }

        /// <summary>
        /// Builds a fresh trial license for this machine. The hardware strings are read through
        /// SystemManager at this moment, which runs several WMI queries, and Key gets a placeholder
        /// that SetLicenseKEY later replaces.
        /// </summary>
        internal AlroViaLicense(ProductType productType)
        {
            product = new Product(productType);
            CLSID = product.CLSID;
            this.Key = "00000-00000-00000-00000-00000";
            // product must be assigned before this call, because GetInstallationDate looks up the
            // registry value named by product.CLSID.
            this.firstInstallationDate = GetInstallationDate();
            this.productCode = product.PRODUCTCODE;
            this.productDesc = product.PRODUCTDESC;
            this.productID = product.PRODUCTID;
            this.CPUID=SystemManager.CPUID;
            this.BIOSID = SystemManager.BIOSID;
            this.BASEID = SystemManager.BASEID;
            this.DISKID = SystemManager.DISKID;
            this.MACID = SystemManager.MACID;
            this.mode =LicenseMode.TRIAL;






        }

        /// <summary>
        /// Returns the trial start date stored in the registry under the product's CLSID, or the
        /// current moment when no usable string is stored; GetRegistrySubKeyValue looks in
        /// LocalMachine first and CurrentUser second.
        /// </summary>
        private DateTime GetInstallationDate()
        {
            
            

            string RegKey = @"SOFTWARE\Microsoft\Preview";

            //If the key is present return the date stored in it, otherwise today's date

            try
            {

                object keyValue=SystemManager.GetRegistrySubKeyValue(RegKey, product.CLSID);

                // if no key is present the trial starts today
                if (keyValue == null || (!(keyValue is string) || string.IsNullOrEmpty((string)keyValue)))
                {

                      return DateTime.Now;

                }

                else
                
                {
                  
                    //get Date from key

                    string strDate = (string)keyValue;

                     
                    // The stored string is read as two digits of day, two of month and four of
                    // year; a shorter string, non-digits or an impossible date throws and is
                    // handled by the catch below.
                    int dd=int.Parse(strDate.Substring(0,2) );
                    int mm=int.Parse(strDate.Substring(2,2) );
                    int yyyy=int.Parse(strDate.Substring(4,4) );

                    DateTime date1=new DateTime(yyyy,mm,dd);



                      return date1;

                }



            }



            catch (Exception e)
            {
                MessageHelper.ShowMessage(e.ToString());

                // A parse failure backdates the start by ten days, which with the seven-day
                // TrialPeriod makes TrialDaysLeft negative: at noon, Now minus 10 plus 7 days is
                // Today minus 2.5 days, giving -2.
                return DateTime.Now.AddDays(-10);
            }

        }
        /// <summary>
        /// Succeeds when at least one of the five stored hardware strings equals the current
        /// machine's value; || stops at the first match, so later WMI lookups are skipped. On no
        /// match it sets mode to INVALID, which GetLicense then overwrites with EXPIRED.
        /// </summary>
        internal bool ISValid()
        {
            //Key is Valid
            if (BASEID == SystemManager.BASEID ||
            CPUID == SystemManager.CPUID ||
            BIOSID == SystemManager.BIOSID ||
            DISKID == SystemManager.DISKID ||
            MACID == SystemManager.MACID)
            {
                return true;

            }
            //invalid key
            else
            {
                mode =LicenseMode.INVALID;
                return false;

            }
        }

        internal DateTime InstallationDate { get { return this.firstInstallationDate; } }
        internal string ProductCode { get { return this.productCode; } }

        internal int ProductID { get { return productID; } }


    }

    public class LicenseManager
    {
        #region Static Variables


     private const string file = "Indesign.Data";

     /// <summary>
     /// Trial length in days, used by TrialDaysLeft.
     /// </summary>
     static double TrialPeriod = 7;

     private static GarvaTia.GarvaTia LicenseWS;

     // The licence service and the address tried when it fails; settings can point them elsewhere.
     static string ServiceURL = Environment.GetEnvironmentVariable("ADOVIEW_SERVICEURL") ?? "http://licenses.example/service/WebServices.asmx";
     static string ServiceURL2 = Environment.GetEnvironmentVariable("ADOVIEW_SERVICEURL2") ?? "http://203.0.113.2/service/WebServices.asmx";
        #endregion

        #region Static Constructor

        /// <summary>
        /// Static field initializers, including both service addresses, run before this body, so
        /// LicenseWS starts on ServiceURL. The resolve handler is attached before CreateInstance so
        /// that, if normal loading of "ObbeLia.dll" fails, the handler can answer with this
        /// assembly; the created instance is discarded.
        /// </summary>
        static LicenseManager()
        {
          AppDomain.CurrentDomain.AssemblyResolve+=new ResolveEventHandler(CurrentDomain_AssemblyResolve);

          AppDomain.CurrentDomain.CreateInstance("ObbeLia.dll", "GarvaTia.GarvaTia");

         LicenseWS = new GarvaTia.GarvaTia(ServiceURL);
        }
        #endregion
        #region Static Methods

        /// <summary>
        /// Must be called before ProductLicense has to create a new license, since the ProductType
        /// getter throws while the type is still INVALID.
        /// </summary>
        public static void SetProductType(ProductType productType)
        {
            _productType = productType;


        }

 /// <summary>
 /// Cleared at the start of each service call and set to the first error description the service
 /// returns; callers read it after a false result.
 /// </summary>
 public static string errorString="";

        #endregion

        #region Private Methods

 /// <summary>
 /// Answers any failed assembly load whose name contains "ObbeLia" with the executing assembly's
 /// own file; for other names, or if loading throws, it returns null and the load fails as usual.
 /// </summary>
 private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
 {

       Assembly requiredAssembly = null;

        try
        {
            string rootName = "ObbeLia";

            if (args.Name.IndexOf(rootName) != -1)
            {
                requiredAssembly = Assembly.LoadFrom(Assembly.GetExecutingAssembly().Location);

            }
        }
     catch
     { 
     
     }

        return requiredAssembly;

 }
        #endregion

        #region Methods


        static ProductType _productType = ProductType.INVALID;

        static ProductType ProductType
        {

            get
            {
                if (_productType == ProductType.INVALID)
                    throw new Exception("Invalid product Type");


                return _productType;


            }


        }

        static AlroViaLicense productLicense;

        /// <summary>
        /// Lazily loads the license from the file; when there is none or reading failed, it creates
        /// a trial license and writes it. The field is assigned before SaveLicense runs, so
        /// SaveLicense's own read of ProductLicense returns this object instead of recursing.
        /// </summary>
        public static AlroViaLicense ProductLicense
        {
            get
            {
                if (productLicense == null)
                {
                    //Get From File
                    productLicense = GetLicense();
                    if (productLicense == null)
                    {
                        productLicense = new AlroViaLicense(ProductType);

                        //saves the new trial license to the license file
                        SaveLicense();



                    }
                 
                }


                    return productLicense;



            }


        }

        public static int TrialDaysLeft
        {
            get
            {
                // Counts whole days from today to the trial end; TimeSpan.Days drops the fraction
                // toward zero, so a license created at noon today gives 7.5 days and shows 7.
                return ((ProductLicense.InstallationDate.AddDays(TrialPeriod) - DateTime.Today).Days);


            }
        }

        /// <summary>
        /// Folder under the user's application data that holds the license file; SaveLicense marks
        /// both it and the file hidden and system.
        /// </summary>
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AlroVia\\Preview");


        /// <summary>
        /// Reads the file into a LIC envelope, decrypts and checks it, then marks a hardware
        /// mismatch as EXPIRED. Returns null when the file is missing or any step throws (after
        /// showing the exception); ProductLicense treats both as no license.
        /// </summary>
        public static AlroViaLicense GetLicense()
        {
            try
            {

                string filename = Path.Combine(filePath, file);

                if (!File.Exists(filename))
                    return null;


                AlroViaLicense license = null;
                LIC lic;
                using (FileStream fs = new FileStream(filename, FileMode.Open))
                {
                    DataContractSerializer dcs = new DataContractSerializer(typeof(LIC));
                    lic = (LIC)dcs.ReadObject(fs);
                }
                if(lic!=null)
                license = lic.GetLicence();


              


                if(license!=null &&!license.ISValid())
                    license.mode = LicenseMode.EXPIRED;


                return license;

            }
            catch(Exception ex)
            {
                MessageHelper.ShowMessage(ex.ToString());
                return null;

            }


        }

        /// <summary>
        /// Writes the cached license unless the file already holds a LICENSED record (returns true
        /// without writing) or a record in the same mode as the cached one (returns false without
        /// writing). For example, a stored TRIAL and a cached TRIAL skip the write, while a cached
        /// LICENSED replaces a stored TRIAL.
        /// </summary>
        public static bool SaveLicense()
        {

            try
            {

                AlroViaLicense mdl = GetLicense();

                if(mdl!=null && mdl.mode==LicenseMode.LICENSED)
                    return true;

                if (mdl != null && mdl.mode == ProductLicense.mode)
                    return false;


                Directory.CreateDirectory(filePath);



                string filename = Path.Combine(filePath, file);


                // Attributes are reset first because FileMode.Create fails on an existing hidden
                // file; they are set back to hidden and system after the write.
                if (File.Exists(filename))
                {

                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.SetAttributes(filename, FileAttributes.Normal);


                }




                FileStream fs = new FileStream(filename, FileMode.Create);


                DataContractSerializer dcs = new DataContractSerializer(typeof(LIC));

                dcs.WriteObject(fs, LIC.GetLIC(ProductLicense));
                fs.Close();



                File.SetAttributes(filePath, FileAttributes.Hidden | FileAttributes.System);
                File.SetAttributes(filename, FileAttributes.Hidden | FileAttributes.System);

                return true;
            }
            catch (Exception ex)
            {

                MessageHelper.ShowMessage(ex.ToString());

                return false;
            }
        }


        /// <summary>
        /// This setter and SetLicenseKEY work on the cached field, not the property, so
        /// ProductLicense must have been read first; neither writes the file, which takes a
        /// separate SaveLicense call.
        /// </summary>
        public static void SetLicenseMode(LicenseMode licenseMode)
        {

            productLicense.mode = licenseMode;
        }

        public static void SetLicenseKEY(string licensekey)
        {
            productLicense.Key = licensekey;

        }


        // Return True if License Registers Fine

        public static bool RegisterProduct()
        {
           

            // Sends the MAC address, the CPU identifier, the key and the product ID and code;
            // success means no error flag and status code zero.
            try
            {
                if (LicenseWS == null)

                    LicenseWS = new GarvaTia.GarvaTia(ServiceURL);
  

                GarvaTia.MRegisterRequest regReq = new GarvaTia.MRegisterRequest();


                regReq.MACAddress = SystemManager.MACID;
                regReq.CYVATRA_CPUSerialnNo = SystemManager.CPUID;
                // Dashes are stripped, so a key typed as AB-CD-EF is sent as ABCDEF.
                regReq.CYVATRA_LicenseNO = ProductLicense.Key.Replace("-", "");

           

                regReq.product = new GarvaTia.MProduct();
                regReq.product.ProductID = ProductLicense.ProductID.ToString();
                regReq.product.ProductName = ProductLicense.ProductCode;
                errorString = "";

                GarvaTia.MRegisterResponse regRes = LicenseWS.DoRegister(regReq);


                if (!regRes.isError && regRes.statuscode == 0)
                    return true;
                else
                {
                    errorString =  regRes.error.error[0].description;
                }

            }
    
            catch (Exception ex)
            {
                // Any exception in the try, including one raised while reading the response, moves
                // the client to ServiceURL2 and retries once. On the retry Url no longer equals
                // ServiceURL, so a second failure is shown and ends with false.
                if (LicenseWS.Url.Equals(ServiceURL))
                {
                    LicenseWS = new GarvaTia.GarvaTia(ServiceURL2);
                    return RegisterProduct();
                }


                MessageHelper.ShowMessage(ex.ToString());


            }

            return false;
        }

        public static bool UnRegisterProduct()
        {
            // Sends only the CPU identifier and the product. On success it deletes the license
            // file and clears the cache, so the next ProductLicense read builds a new trial whose
            // start date again comes from the registry.
            try
            {
                if (LicenseWS == null)
                    LicenseWS = new GarvaTia.GarvaTia(ServiceURL);
              
                GarvaTia.MUnRegisterRequest unregReq = new GarvaTia.MUnRegisterRequest();


           

                unregReq.CYVATRA_CPUSerialNO = SystemManager.CPUID;

                unregReq.product = new GarvaTia.MProduct();
                unregReq.product.ProductID = ProductLicense.ProductID.ToString();
                unregReq.product.ProductName = ProductLicense.ProductCode;
                errorString = "";
                GarvaTia.MUnRegisterResponse unregRes = LicenseWS.DoUnRegister(unregReq);


                if (!unregRes.isError && unregRes.statuscode == 0)
                {

                    RemoveLicenseFile();

                    return true;
                }
                else
                {
                    errorString =  unregRes.error.error[0].description;

                }
            
            }
      
            catch (Exception ex)
            {

                // Same single fallback to ServiceURL2 as RegisterProduct.
                if (LicenseWS.Url.Equals(ServiceURL))
                {
                    LicenseWS = new GarvaTia.GarvaTia(ServiceURL2);
                    return UnRegisterProduct();
                }

                MessageHelper.ShowMessage(ex.ToString());
            }

            return false;

        }


      /// <summary>
      /// Clears the hidden and system attributes before deleting; the cache is cleared only when a
      /// file existed.
      /// </summary>
      private  static void RemoveLicenseFile()
        {

            string filename = Path.Combine(filePath, file);


            if (File.Exists(filename))
            {

                File.SetAttributes(filePath, FileAttributes.Normal);
                File.SetAttributes(filename, FileAttributes.Normal);

                File.Delete(filename);

                productLicense = null;
            }

        }


        /// <summary>
        /// Instance fields, loaded whenever a LicenseManager object is constructed, with one image
        /// for each whole number of days left from zero to seven, matching TrialPeriod.
        /// </summary>
        public BitmapImage ONE_DAY_LEFT = ImageHelper.GetImageFile("Images/1.jpg");

        public BitmapImage TWO_DAY_LEFT = ImageHelper.GetImageFile("Images/2.jpg");
        public BitmapImage THREE_DAY_LEFT = ImageHelper.GetImageFile("Images/3.jpg");
        public BitmapImage FOUR_DAY_LEFT = ImageHelper.GetImageFile("Images/4.jpg");
        public BitmapImage FIVE_DAY_LEFT = ImageHelper.GetImageFile("Images/5.jpg");
        public BitmapImage SIX_DAY_LEFT = ImageHelper.GetImageFile("Images/6.jpg");
        public BitmapImage SEVEN_DAY_LEFT = ImageHelper.GetImageFile("Images/7.jpg");

        public BitmapImage ZERO_DAY_LEFT = ImageHelper.GetImageFile("Images/0.jpg");



        #endregion
    }
}
