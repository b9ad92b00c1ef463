/*
 * Builds hardware identifier strings from WMI, checks network reachability by pinging a list of
 * hosts, and reads and writes registry values. Each identifier property runs one or more WMI
 * queries through the two Identifier helpers and concatenates their results. The registry helpers
 * try LocalMachine and, for adding and reading by path, CurrentUser too; they share the static
 * BaseKey, which each public method sets just before calling AddKey or GetKey. Most failures are
 * caught and shown through MessageHelper rather than thrown.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using Common;
using Microsoft.Win32;

namespace ObbeLia
{
    public class SystemManager 
    {
        /// <summary>
        /// Root hive for AddKey and GetKey; it holds whatever hive the last public registry method
        /// assigned.
        /// </summary>
        static RegistryKey BaseKey=null;
        /// <summary>
        /// Returns wmiProperty of the first instance whose wmiMustBeTrue property reads as "True",
        /// or an empty string when none qualifies; if reading wmiProperty throws, that instance is
        /// skipped and the search goes on.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty, string wmiMustBeTrue)
            {
                string result = "";
                System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
                System.Management.ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    if (mo[wmiMustBeTrue].ToString() == "True")
                    {
                        //Only get the first one
                        if (result == "")
                        {
                            try
                            {
                                result =  mo[wmiProperty].ToString();
                                break;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                return result;
            }
        /// <summary>
        /// Returns the first non-null value of wmiProperty across the instances of wmiClass, or an
        /// empty string; instances whose value is null or unreadable are skipped.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty)
            {
                string result = "";
                System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
                System.Management.ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    //Only get the first one
                    if (result == "")
                    {
                        try
                        {
                            object o = mo[wmiProperty];
                            if (o != null)
                            {
                                result = o.ToString();
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                return result;
            }
        /// <summary>
        /// Falls back from UniqueId to ProcessorId, then to Name or Manufacturer, appending
        /// MaxClockSpeed only in that last case. For example, no UniqueId or ProcessorId, a Name of
        /// X and a MaxClockSpeed of 3000 give X3000.
        /// </summary>
        public static string CPUID
        {
            get
            {
                //Uses first CPU identifier available in order of preference
                //Don't get all identifiers, as very time consuming
                string retVal = Identifier("Win32_Processor", "UniqueId");
                if (retVal == "") //If no UniqueID, use ProcessorID
                {
                    retVal = Identifier("Win32_Processor", "ProcessorId");
                    if (retVal == "") //If no ProcessorId, use Name
                    {
                        retVal = Identifier("Win32_Processor", "Name");
                        if (retVal == "") //If no Name, use Manufacturer
                        {
                            retVal =Identifier("Win32_Processor", "Manufacturer");
                        }
                        //Add clock speed for extra security
                        retVal += Identifier("Win32_Processor", "MaxClockSpeed");
                    }
                }
                return retVal;
            }
        }
        public static string BIOSID
        {
            get
            {
                // Six separate queries joined without separators; a property no instance has adds
                // an empty string.
                return Identifier("Win32_BIOS", "Manufacturer") + Identifier("Win32_BIOS", "SMBIOSBIOSVersion") + Identifier("Win32_BIOS", "IdentificationCode") + Identifier("Win32_BIOS", "SerialNumber") + Identifier("Win32_BIOS", "ReleaseDate") + Identifier("Win32_BIOS", "Version");
            }
        }
    
        public static string DISKID
        {
            get
            {                    
                // Each part comes from the first drive that has that property, so with several
                // drives the four parts need not all come from the same drive.
                return Identifier("Win32_DiskDrive", "Model")+ Identifier("Win32_DiskDrive", "Manufacturer") + Identifier("Win32_DiskDrive", "Signature") + Identifier("Win32_DiskDrive", "TotalHeads");
            }
        }
        public static string BASEID
        {
            get
            {             
                // Same pattern for the motherboard: model, manufacturer, name and serial number,
                // concatenated.
                return Identifier("Win32_BaseBoard", "Model") + Identifier("Win32_BaseBoard", "Manufacturer") + Identifier("Win32_BaseBoard", "Name") + Identifier("Win32_BaseBoard", "SerialNumber");
            }
        }
        public static string VIDEOID
        {
            get
            {      
                return Identifier("Win32_VideoController", "DriverVersion") + Identifier("Win32_VideoController", "Name");
            }
        }
        public static string MACID
        {
             get 
             {
                 // Uses the first network adapter configuration with IPEnabled true, so the result
                 // depends on which enabled adapter WMI lists first.
                 return Identifier("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
             }
        }
       
        /// <summary>
        /// Pings each host with a 100 ms timeout and reports true when at least one replies.
        /// Because count only grows, the value set after the last host is the final answer: with
        /// three hosts and one reply, count ends at 2, not 3, so the result is true.
        /// </summary>
        public static bool ISNetworkAvailable()
        {
            bool isAvailable = false;

             // Split always yields at least one entry, so the loop runs at least once; an empty
             // entry makes Send throw, and that host is shown and counted as a failure.
             string[] HostNames=(Environment.GetEnvironmentVariable("ADOVIEW_PINGHOSTS") ?? "203.0.113.10,www.google.com").Split(',');
            Ping pingSender = new Ping();

            int count=0;

            //Try pinging all our service DNS or IP's
            //only if all of its response fails we turn isAvailable to false , otherwise its true
            try
            {
            for (int i = 0; i < HostNames.Length;i++)
            {
            PingReply reply = null;
            try
            {
                reply = pingSender.Send(HostNames[i],100);
            }
            catch(Exception e)
            {
                MessageHelper.ShowMessage(e.ToString());
            }

            if(reply == null || reply.Status!=IPStatus.Success)
                {
                            count++;
                }

            if(count==HostNames.Length)
            {
            isAvailable=false;
            }
            else
            {
                isAvailable=true;
            }
           
            }

            }
            catch(Exception e)
            {
                isAvailable = false;
                MessageHelper.ShowMessage(e.ToString());
            }
          
            pingSender.Dispose();
           
            return isAvailable;

        }

        /// <summary>
        /// Works only in LocalMachine. It opens keyPath for writing and deletes the subkey
        /// strSubkey; a missing keyPath does nothing, and any other failure, such as a missing
        /// subkey or no write access, is shown.
        /// </summary>
        public static void RemoveRegistrySubKey(string keyPath, string strSubkey)
        {
            RegistryKey HKML_Software_RKey = null;
            try
            {
                
                BaseKey = Registry.LocalMachine;
                HKML_Software_RKey = BaseKey.OpenSubKey(keyPath, true);
                if (HKML_Software_RKey != null)
                {
                    HKML_Software_RKey.DeleteSubKey(strSubkey);
                    HKML_Software_RKey.Close();
                }


            }
            catch (Exception ex)
            {
                if (HKML_Software_RKey != null)
                {
                    
                    HKML_Software_RKey.Close();

                }
                MessageHelper.ShowMessage(ex.ToString());

            }
        }

        /// <summary>
        /// Writes to LocalMachine and then to CurrentUser, so the value can end up in both hives; a
        /// failure in one does not stop the other, and AddKey reports its own exceptions.
        /// </summary>
        public static void ADDRegistrySubKeyValue(string keyPath, string strSubkey,string value)
        {
          
            try
            {
                
                try
                {
                    BaseKey = Registry.LocalMachine;
                    AddKey(keyPath, strSubkey, value);
                    
                }
                catch
                {
                  
                }

                try
                {
                    BaseKey = Registry.CurrentUser;
                    AddKey(keyPath, strSubkey, value);
                 
                }
                catch
                {
                 
                }
               
            }
            catch 
            {
               

            }
        }
       /// <summary>
       /// If keyPath exists, the value is written only when no value of that name exists yet, so an
       /// existing value is never overwritten. Otherwise it creates only the last path segment
       /// under its parent and writes the value there.
       /// </summary>
       static void AddKey(string keyPath, string strSubkey, string value)
        {
              RegistryKey HKML_Software_RKey = null;          
            try
            {
         
                 HKML_Software_RKey = BaseKey.OpenSubKey(keyPath, true);

                if (HKML_Software_RKey != null)
                {
                    object keyValue = HKML_Software_RKey.GetValue(strSubkey);
                    if (keyValue == null)
                    {
                        HKML_Software_RKey.SetValue(strSubkey, value);
                    }
                
                    HKML_Software_RKey.Close();

                }
                else
              {
                    // SOFTWARE\Microsoft\Preview splits into parent SOFTWARE\Microsoft and new key
                    // Preview; if the parent is missing, nothing is created or written. A path
                    // with no backslash makes Substring throw, which the catch reports.
                    int index = keyPath.LastIndexOf(@"\");

                    string subKeyPath = keyPath.Substring(0, index);



                    RegistryKey baseKEY = BaseKey.OpenSubKey(subKeyPath, true);
                    if (baseKEY != null)
                    {

                        HKML_Software_RKey = baseKEY.CreateSubKey(keyPath.Substring(index + 1));

                        baseKEY.Close();
                    }

                    if (HKML_Software_RKey != null)
                    {
                        HKML_Software_RKey.SetValue(strSubkey, value);
                        HKML_Software_RKey.Close();
                    }
               
                }


            }
            catch (Exception ex)
            {
                if (HKML_Software_RKey != null)
                {

                    HKML_Software_RKey.Close();

                }

                MessageHelper.ShowMessage(ex.ToString());

            }
        }
        /// <summary>
        /// Always targets SOFTWARE\Alrovia\ADOVIEW in LocalMachine, creating each missing level,
        /// and unlike AddKey it overwrites an existing value. It makes no CurrentUser attempt, so
        /// without write access to LocalMachine the exception is shown and nothing is stored.
        /// </summary>
        public static void ADDRegistrySubKeyValue(string strSubkey, string value)
        {
            RegistryKey HKML_Software_RKey=null;
            RegistryKey Software_RKey;
            RegistryKey HKML_RKey;
            try
            {
                BaseKey = Registry.LocalMachine;
                 HKML_Software_RKey = BaseKey.OpenSubKey(@"SOFTWARE\Alrovia\ADOVIEW", true);

                if (HKML_Software_RKey == null)
                {

                    Software_RKey = BaseKey.OpenSubKey(@"SOFTWARE\Alrovia", true);

                    if (Software_RKey == null)
                    {
                        HKML_RKey = BaseKey.OpenSubKey("SOFTWARE", true);
                        Software_RKey = HKML_RKey.CreateSubKey("Alrovia");

                        HKML_RKey.Close();
                    
                    }

                         HKML_Software_RKey = Software_RKey.CreateSubKey("ADOVIEW");

                         Software_RKey.Close();
                    
                }
                
                    HKML_Software_RKey.SetValue(strSubkey, value);
                    HKML_Software_RKey.Close();
                
                

            }
            catch(Exception ex)
            {
                 if (HKML_Software_RKey != null)
                {
                    
                    HKML_Software_RKey.Close();

                }

                MessageHelper.ShowMessage(ex.ToString());

            }
        }
        /// <summary>
        /// Returns the LocalMachine value when found, otherwise the CurrentUser value, otherwise
        /// null; GetInstallationDate treats null as no stored date.
        /// </summary>
        public static object GetRegistrySubKeyValue(string keyPath, string strSubkey)
        {
            object subKeyValue=null;
            RegistryKey HKML_Software_RKey = null;

            try
            {
                try
                {
                    BaseKey = Registry.LocalMachine;
                    subKeyValue = GetKey(keyPath, strSubkey);

                    
                }
                catch
                {
                }

                if (subKeyValue == null)
                {
                    try
                    {
                        BaseKey = Registry.CurrentUser;
                        subKeyValue = GetKey(keyPath, strSubkey);
                        
                    }
                    catch
                    {
                    }
                
                }
              

            }
            catch (Exception ex)
            {
                if (HKML_Software_RKey != null)
                {

                    HKML_Software_RKey.Close();

                }
                MessageHelper.ShowMessage(ex.ToString());

            }
            return subKeyValue;
           
        }

        /// <summary>
        /// Reads strSubkey under keyPath in the hive BaseKey holds; returns null when the key or
        /// the value is missing, and exceptions are shown and also yield null.
        /// </summary>
        static object GetKey(string keyPath, string strSubkey)
        {
            object subKeyValue=null;
            RegistryKey HKML_Software_RKey=null;
            try
            {
               
                 HKML_Software_RKey = BaseKey.OpenSubKey(keyPath, true);

                 if (HKML_Software_RKey != null)
                 {
                     subKeyValue = HKML_Software_RKey.GetValue(strSubkey);
                     HKML_Software_RKey.Close();
                 }
               
                
            }
            catch(Exception ex)
            {
                if (HKML_Software_RKey != null)
                {

                    HKML_Software_RKey.Close();

                }

                MessageHelper.ShowMessage(ex.ToString());

            }
            return subKeyValue;

            

     }



    }
}
