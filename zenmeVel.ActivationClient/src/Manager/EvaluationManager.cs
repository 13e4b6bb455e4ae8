/*
 * Runs a per-user trial check. The private constructor runs once through the lazy singleton. It
 * validates an encrypted start@last date record in the current user's registry against a hash
 * stored under a second key, then rewrites both. Callers then read Expired, FraudDetected and
 * DaysInUse.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using zenmeVel.Logging;

namespace zenmeVel.ActivationClient.Manager {
    public class EvaluationManager {
        /// <summary>
        /// Both limits are parsed once, during type initialization, from Base64-encoded ASCII
        /// digits.
        /// </summary>
        public static readonly int MaxUsingDays = Convert.ToInt32(Encoding.ASCII.GetString(Convert.FromBase64String("MTQ=")));
        public static readonly int MaxCopiedDataRecords = Convert.ToInt32(Encoding.ASCII.GetString(Convert.FromBase64String("MzA=")));
        protected bool fraudDetected;
        /// <summary>
        /// Starts at the limit, so a constructor that returns early keeps this value; Expired is
        /// still true then through fraudDetected.
        /// </summary>
        protected int daysInUse = MaxUsingDays;
        
        #region Singelton
        
        private EvaluationManager() {
            try {
                // CreateSubKey opens each key, or creates it if absent, under HKEY_CURRENT_USER:
                // the record key comes from Program.cache and the hash key from KeyRegPath.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(Program.cache);
                RegistryKey subKey = Registry.CurrentUser.CreateSubKey(Properties.Settings.Default.KeyRegPath +"\\Evaluation");
                string totalDaysData = key.GetValue("size", "").ToString();
                string totalDaysData_check = subKey.GetValue("content-header", "").ToString();
                
                // The MD5 of an empty string is not empty, so a first run with neither value
                // stored fails this test; the inner check lets that both-empty case through.
                if (totalDaysData_check != ComputeMD5(totalDaysData)) {
                    if (!(totalDaysData_check == "" && totalDaysData == ""))
                    {
                        fraudDetected = true;
                        RootLogger.Info(Properties.Resources.EvaluationError +" 1: " +totalDaysData +" | " +totalDaysData_check);
                        return;
                    }
                }

                DateTime iStartDate = DateTime.Today;
                DateTime iLastDate = DateTime.Today;

                if (totalDaysData != "") {
                    totalDaysData = Decrypt(totalDaysData);
                    string[] decData = totalDaysData.Split('@');
                    
                    // The decrypted text must split into exactly a start date and a last date.
                    if (decData.Length != 2) {
                        fraudDetected = true;
                        RootLogger.Info(Properties.Resources.EvaluationError +" 2: " +totalDaysData +" | " +totalDaysData_check);
                        return;
                    }

                    iStartDate = Convert.ToDateTime(decData[0]);
                    iLastDate = Convert.ToDateTime(decData[1]);
                    
                    // Rejects a future start, a last date before the start, and a current time
                    // earlier than the last recorded run, as a clock set back would give.
                    if (DateTime.Now < iStartDate || (iLastDate < iStartDate) || (DateTime.Now < iLastDate)) {
                        fraudDetected = true;
                        RootLogger.Info(Properties.Resources.EvaluationError +" 3 N: " +DateTime.Now +", S: " +iStartDate +", L: " +iLastDate);
                        return;
                    }
                }

                // Counts days inclusively: a start at midnight three days ago gives 3 whole days
                // plus one, so 4; a first run gives 1.
                daysInUse = DateTime.Now.Subtract(iStartDate).Days + 1;
                // Keeps the original start and stores the current time as the new last date, then
                // hashes the encrypted text for the next run's check.
                string orgData = Encrypt(iStartDate.ToString() + "@" + DateTime.Now.ToString());
                key.SetValue("size", orgData);
                subKey.SetValue("content-header", ComputeMD5(orgData));
                
            } catch (Exception ex) {
                // Any failure, such as bad Base64, a failed DPAPI unprotect or an unparsable date,
                // marks the evaluation as fraudulent instead of propagating.
                RootLogger.Info(Properties.Resources.EvaluationError, ex);
                fraudDetected = true;
            }
        }
        
        /// <summary>
        /// The explicit static constructor defers creation until the first GetEvaluationManager
        /// call, and the runtime's type initialization runs it only once.
        /// </summary>
        class SingeltonSupporter {
            static SingeltonSupporter() {}
            internal static readonly EvaluationManager instance = new EvaluationManager();
        }
        
        public static EvaluationManager GetEvaluationManager() {
            return SingeltonSupporter.instance;
        }
        #endregion
        
        public bool Expired {get{return DaysInUse > MaxUsingDays || DaysInUse < 1 || fraudDetected;}}
        public bool FraudDetected {get{return fraudDetected;}}
        public int DaysInUse {get{return daysInUse;}}
        
        private string Encrypt(string data) {
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            
            // DPAPI with CurrentUser scope means only the same Windows account can decrypt, and
            // Decrypt must pass identical entropy bytes.
            byte[] encData = ProtectedData.Protect(dataBytes, Encoding.UTF8.GetBytes("ENTROPY-PLACEHOLDER".ToUpper()), DataProtectionScope.CurrentUser);
            
            return Convert.ToBase64String(encData);
        }
        
        private string Decrypt(string data) {
            byte[] encData = Convert.FromBase64String(data);
            
            byte[] decData = ProtectedData.Unprotect(encData, Encoding.UTF8.GetBytes("ENTROPY-PLACEHOLDER".ToUpper()), DataProtectionScope.CurrentUser);
            
            return Encoding.UTF8.GetString(decData);
        }
        
        private string ComputeMD5(string value) {
            MD5 md5 = MD5.Create();
            
            byte[] data = Encoding.UTF8.GetBytes(value);
            
            byte[] hash = md5.ComputeHash(data);

            // The result is the Base64 text of the MD5 digest, the form stored under
            // content-header.
            return Convert.ToBase64String(hash);
        }
    }
}
