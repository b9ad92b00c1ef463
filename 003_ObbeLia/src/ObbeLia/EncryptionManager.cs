using Common;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace ObbeLia
{
    public class EncryptionManager
    {
        public enum EncryptDecryptEnum
        {
            DES,
            RC2,
            Rijndael
        }

        #region Constructor

        ///<summary>
        /// service provider
        ///</summary>
        private SymmetricAlgorithm mobjCryptoService;

        /// <summary>
        /// Encryption Constructor
        /// </summary>
        public EncryptionManager()
        {
            mobjCryptoService = new DESCryptoServiceProvider();
        }

        /// <summary>
        /// Select Algo DES-Rijndael-RC2
        /// </summary>
        public EncryptionManager(EncryptDecryptEnum NetSelected)
        {
            //Set the object 
            switch (NetSelected)
            {
                case EncryptDecryptEnum.DES:
                    {
                        mobjCryptoService = new DESCryptoServiceProvider();
                        break;
                    }
                case EncryptDecryptEnum.RC2:
                    {
                        mobjCryptoService = new RC2CryptoServiceProvider();
                        break;
                    }
                case EncryptDecryptEnum.Rijndael:
                    {
                        mobjCryptoService = new RijndaelManaged();
                        break;
                    }
            }
        }

        /// <summary>
        /// Constructor with the Service
        /// </summary>
        public EncryptionManager(SymmetricAlgorithm ServiceProvider)
        {
            //Set the object with the selected service provider
            mobjCryptoService = ServiceProvider;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Generate the Key
        /// </summary>
        private byte[] GetLegalKey(String Key)
        {
            String sTemp;
            int MinSize, MaxSize;
            // With no legal sizes reported, the key string is used as is.
            if (mobjCryptoService.LegalKeySizes.Length > 0)
            {
                //Key in Bytes
                //Size 8 * 8 = 64 bit
                MinSize = 0;
                MaxSize = mobjCryptoService.LegalKeySizes[0].MinSize;
                // Starting at the smallest legal size, grow in SkipSize steps until the key's bit
                // count fits. For Rijndael (128 min, 64 step), a 20-char key is 160 bits, so 128
                // becomes 192 and the key is padded with spaces to 24 bytes.
                while ((Key.Length * 8) > MaxSize)
                {
                    MinSize = MaxSize;
                    MaxSize += mobjCryptoService.LegalKeySizes[0].SkipSize;
                }
                //Keep the Length 
                sTemp = Key.PadRight(MaxSize / 8, ' ');
            }
            else
                sTemp = Key;
            //Convert the string into the byte  and into a Key 
            return ASCIIEncoding.ASCII.GetBytes(sTemp);
        }//GetLegalKey

        /// <summary>
        /// To Encrypt the Data 
        /// </summary>
        public String Encrypting(String Source)
        {
            try
            {
                string key = "changeme";
                //Get the bytes for the source data
                byte[] bIn = Encoding.UTF8.GetBytes(Source);

                //Create memorystream for the destination data
                MemoryStream mStream = new MemoryStream();

                byte[] bKey = GetLegalKey(key);
                //Set the private key
                mobjCryptoService.Key = bKey;
                // The IV reuses the key bytes, so Decrypting must set both the same way or the
                // output will not match.
                mobjCryptoService.IV = bKey;
                //Create the encryptor
                ICryptoTransform ict = mobjCryptoService.CreateEncryptor();
                //Create Crypto Stream -write data to the stream
                CryptoStream cStream = new CryptoStream(mStream, ict, CryptoStreamMode.Write);
                //Write encrypted 
                cStream.Write(bIn, 0, bIn.Length);
                // Writes the padded final block. Without it the last block is missing from the
                // stream.
                cStream.FlushFinalBlock();

                //Get the buffer 
                byte[] bOut = mStream.GetBuffer();
                //Length of the written data
                int i = (int)mStream.Length;
                // GetBuffer returns the whole capacity, so only the first Length bytes are
                // encoded.
                return Convert.ToBase64String(bOut, 0, i);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowMessage(ex.ToString());
                // On any failure the error is shown and an empty string returned. Callers see no
                // exception.
                return string.Empty;
            }
        }//Encrypting

        /// <summary>
        /// Decrypt the Data
        /// </summary>
        public String Decrypting(String Source)
        {
            try
            {
                string key = "changeme";
                //Get bytes of the encrypted data
                byte[] bIn = Convert.FromBase64String(Source);
                //Create memory stream to take encypted data
                MemoryStream mStream = new MemoryStream(bIn, 0, bIn.Length);
                //Get the legal key 
                byte[] bKey = GetLegalKey(key);
                //Get the private Key
                mobjCryptoService.Key = bKey;
                mobjCryptoService.IV = bKey;
                //Create Decrypter
                ICryptoTransform ict = mobjCryptoService.CreateDecryptor();
                //Write the data to the crypto stream
                CryptoStream cStream = new CryptoStream(mStream, ict, CryptoStreamMode.Read);
                //Read -Decrypt data from the crypto stream
                StreamReader sTream = new StreamReader(cStream);
                //Return the Decrypted data
                return sTream.ReadToEnd();
            }
            catch (Exception ex)
            {
                MessageHelper.ShowMessage(ex.ToString());
                return string.Empty;
            }
        }//Decrypting

        /// <summary>
        /// New Implementation
        /// </summary>
        public static string Encrypt(byte[] rawData, string key)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentException("No password given");

            // An 8-byte random salt is generated on each call, so the same data and key give
            // different output every time.
            Rfc2898DeriveBytes k1 = new Rfc2898DeriveBytes(key, 8);
            Rijndael cipher = Rijndael.Create();
            // The IV is drawn before the key from the same derived stream. Decrypt must draw them
            // in this order.
            cipher.IV = k1.GetBytes(cipher.BlockSize / 8);
            cipher.Key = k1.GetBytes(cipher.KeySize / 8);
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, cipher.CreateEncryptor(), CryptoStreamMode.Write))
            {
                // The salt goes straight into the memory stream ahead of any cipher bytes, so it
                // leads the output unencrypted.
                ms.Write(k1.Salt, 0, k1.Salt.Length);
                cs.Write(rawData, 0, rawData.Length);
                // Closing flushes the final padded block before ToArray reads the stream.
                cs.Close();
                byte[] encrypted = ms.ToArray();
                return Convert.ToBase64String(encrypted);
            }
        }

        public static byte[] Decrypt(string data, string key)
        {
            if (string.IsNullOrEmpty(data)) throw new ArgumentException("No data given");
            if (string.IsNullOrEmpty(key)) throw new ArgumentException("No password given");
            byte[] encryptedRawData = Convert.FromBase64String(data);
            // Input shorter than the 8-byte salt prefix cannot be valid.
            if (encryptedRawData.Length < 8)
            {
                throw new ArgumentException("Invalid input data");
            }
            byte[] salt = new byte[8];
            for (int i = 0; i < salt.Length; i++)
                salt[i] = encryptedRawData[i];
            Rfc2898DeriveBytes k1 = new Rfc2898DeriveBytes(key, salt);
            Rijndael cipher = Rijndael.Create();
            cipher.IV = k1.GetBytes(cipher.BlockSize / 8);
            cipher.Key = k1.GetBytes(cipher.KeySize / 8);
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, cipher.CreateDecryptor(), CryptoStreamMode.Write))
            {
                // Skip the salt prefix and decrypt only the remainder.
                cs.Write(encryptedRawData, 8, encryptedRawData.Length - 8);
                cs.Close();
                byte[] decryptedRawData = ms.ToArray();
                return decryptedRawData;
            }
        }

        public static String EncodeUsingMD5(Byte[] originalBytes)
        {
            //Encode the original bytes     
            byte[] encodedBytes;

            MD5 md5 = new MD5CryptoServiceProvider();
            encodedBytes = md5.ComputeHash(originalBytes);
            // Convert encodedBytes back to a 'readable' string and return it     
            var passwrod = BitConverter.ToString(encodedBytes);
            // The 16-byte hash becomes 32 uppercase hex characters once the dashes are removed.
            return passwrod.Replace("-", string.Empty);
        }
        #endregion//Methods
    }
}
