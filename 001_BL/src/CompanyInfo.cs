/*
 * Reports this server's licence details and job count to a remote URL. CompanyInfo only holds the
 * values to report. ConsumptionChecker fills it from the License, the machine name and the MSS
 * assembly's informational version, then starts a timer that calls SendInformation at once and
 * then every 24 hours. Each call updates the job count, turns the holder into camelCase JSON,
 * AES-encrypts that JSON in Encrypt and posts the Base64 text to the URL. The one CompanyInfo
 * instance is reused by every timer callback, and those callbacks run on thread-pool threads.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Cylerio.CommonLibrary.Licensing;
using Cylerio.CommonLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using BL.Enums;
using Newtonsoft.Json.Linq;

namespace BL
{
    public class CompanyInfo
    {
        /// <summary>
        /// Only application has an initialiser; the other strings start as null and the job count
        /// as 0 until the checker assigns them.
        /// </summary>
        private string companyname, licensecode, expirationdate, version, servername,application = "mediaserver";
        private int numberofjobs;

        public CompanyInfo()
        {
        }

        public string Companyname
        {
            get { return companyname; }
            set { companyname = value; }
        }

        public string Licensecode
        {
            get { return licensecode; }
            set { licensecode = value; }
        }

        public string Application
        {
            get { return application; }
            set { application = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Servername
        {
            get { return servername; }
            set { servername = value; }
        }

        public int Numberofjobs
        {
            get { return numberofjobs; }
            set { numberofjobs = value; }
        }

        public string Expirationdate
        {
            get { return expirationdate; }
            set { expirationdate = value; }
        }
    }

    public class ConsumptionChecker
    {
        private readonly CompanyInfo _companyInfo;
        private readonly string _url;
        /// <summary>
        /// The timer is created last in the constructor, so an exception on any earlier step leaves
        /// this field unassigned and no reports are scheduled.
        /// </summary>
        private readonly System.Threading.Timer _stateTimer;

        public ConsumptionChecker(License license, string url)
        {
            try
            {
                _companyInfo = new CompanyInfo();
                // ReSharper disable once StringLiteralTypo
                _companyInfo.Application = "mediaserver";
                _companyInfo.Companyname = license.Client;
                _companyInfo.Licensecode = license.LicenseKey;
                _companyInfo.Expirationdate = license.ExpirationDate.ToString();
                _companyInfo.Servername = Environment.MachineName;

                // Loads the MSS assembly (the service) by name to read its informational version; if it cannot
                // be found, the catch below stops the timer from being created.
                var assembly = Assembly.Load("MSS");
                
                _companyInfo.Version = Common.GetAssemblyAttribute(assembly, AssemblyAttribute.InformationalVersion, "");
                _url = url;

                // Create a timer that signals the delegate to invoke 
                // immediately and then every 24 hours
                _stateTimer = new System.Threading.Timer(SendInformation, null, TimeSpan.FromSeconds(0), TimeSpan.FromHours(24));
            }
            catch (Exception ex)
            {
                // A failure such as the MSS assembly not loading is only traced; the object is
                // still constructed, but without a running timer.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        // This methode will be called from TimerCallback
        public void SendInformation(Object state)
        {
            // Any exception from counting jobs, encrypting or uploading is swallowed, so a failed
            // report is simply tried again on the next 24-hour tick.
            try
            {
                // When Job.GetAll(0) returns null, the previous count is kept, which is 0 before
                // the first successful read.
                var jobs = Job.GetAll(0);
                if (null != jobs)
                {
                    _companyInfo.Numberofjobs = jobs.Count;
                }

                var client = new System.Net.WebClient();
                client.Headers.Add("Content-Type", "application/json");
                // The header says JSON, but the body is the Base64 ciphertext from Encrypt; to
                // read the JSON, the receiver must decrypt it with the same key, IV, CBC mode and
                // zero padding.
                client.UploadString(_url, Encrypt());
                
            }
            catch (Exception)
            {
                //Report doesn't work..who cares
            }
        }

        public void Dispose()
        {
            _stateTimer.Dispose();
        }

        private string Encrypt()
        {
            string encrypted;

            // Serialises the public properties with camelCase names, so Numberofjobs becomes
            // numberofjobs and Companyname becomes companyname.
            string plainText = JsonConvert.SerializeObject(_companyInfo, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

            // Create a new instance of the Aes class.
            Aes myAes = new AesCryptoServiceProvider();

            string password = "ENCRYPTION_KEY_PLACEHOLDER";

            string iv = "IV_PLACEHOLDER";

            //pad to 32 bytes
            if (password.Length < 32)
            {
                // Right-padding with '0' makes a shorter string exactly 32 characters, so its
                // ASCII bytes form a 256-bit AES key; a 20-character value gains twelve '0's. The
                // IV below is padded the same way to AES's 16-byte block size.
                password = password.PadRight(32, '0');
            }

            if (iv.Length < 16)
            {
                iv = iv.PadRight(16, (Char)'0');
            }

            myAes.Key = System.Text.Encoding.ASCII.GetBytes(password);
            myAes.IV = System.Text.Encoding.ASCII.GetBytes(iv);
            myAes.Mode = CipherMode.CBC;
            // Zero padding fills the last block with 0x00 bytes, so the ciphertext is always a
            // whole number of 16-byte blocks.
            myAes.Padding=PaddingMode.Zeros;
            ICryptoTransform encryptor = myAes.CreateEncryptor();

            // Create a new MemoryStream object to contain the encrypted bytes.
            using (MemoryStream memoryStream = new MemoryStream())
            {

                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    // Disposing the writer flushes the UTF-8 text into the CryptoStream, and
                    // disposing that stream writes the final padded block. Only after both usings
                    // close is the MemoryStream complete, which is why ToArray is read outside
                    // them.
                    using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                    {
                        streamWriter.Write(plainText);
                    }
                }
                encrypted= Convert.ToBase64String(memoryStream.ToArray());
            }

            // Return the encrypted bytes from the memory stream.

            return encrypted;
        }

        /// <summary>
        /// Reverses Encrypt: Base64-decodes the input and decrypts it with the same padded key, IV,
        /// CBC mode and zero padding, then reads the result back as text.
        /// </summary>
        private string Decrypt(string input)
        {
            byte[] myaesdata = System.Convert.FromBase64String(input);

            string password = "ENCRYPTION_KEY_PLACEHOLDER";
    
            string iv = "IV_PLACEHOLDER";
    
                //pad to 32 bytes
    
                if (password.Length < 32)
    
                {

                    password = password.PadRight(32, '0');
    
                }

    
                if (iv.Length < 16)
    
                {

                    iv = iv.PadRight(16, (Char)'0');
    
                }
    
            using (AesManaged myAes = new AesManaged())
    
            {
    
                myAes.Mode = CipherMode.CBC;
    
                myAes.Padding = PaddingMode.Zeros;
    
                myAes.Key = System.Text.Encoding.ASCII.GetBytes(password);

                myAes.IV = System.Text.Encoding.ASCII.GetBytes(iv);

    
                ICryptoTransform transform = myAes.CreateDecryptor(myAes.Key, myAes.IV);
    
    
                using (MemoryStream ms = new MemoryStream(myaesdata))
    
                {

                    using (var cryptoStream = new CryptoStream(ms, transform, CryptoStreamMode.Read))
    
                    {
    
                        using (StreamReader reader = new StreamReader(cryptoStream))
    
                        {
    
                            var data2=reader.ReadToEnd();
                            return data2;
    
                        }
    
                    }

                }
    
            }
        }


    }
}
