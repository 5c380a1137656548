/*
 * Collects unrelated static utilities: enum parsing, recursive directory copying,
 * order-insensitive sequence comparison, Info.plist edits for an iOS build folder, and an MD5 hex
 * digest. The plist helpers parse Info.plist through PListManager, change only the key they handle
 * and write the whole table back.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.IO;
using Debug = UnityEngine.Debug;
namespace PELTARO
{
    public class Helper
    {
        [DllImport("__Internal")]
        private static extern string _GetiOS_IDFA();

        [DllImport("__Internal")]
        private static extern bool HasIosCameraPermission();

        /// <summary>
        /// Matching ignores case, so "gameconfig" yields ConfigureEnum.GameConfig; an unknown name
        /// makes Enum.Parse throw.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Dst gets a trailing separator so that names can be appended to it directly, which means
        /// it must be non-empty. Subfolders are copied by recursion and existing files are
        /// overwritten.
        /// </summary>
        public static void CopyDirectory(string Src, string Dst)
        {
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);
            String[] Files = Directory.GetFileSystemEntries(Src);
            foreach (string Element in Files)
            {
                if (Directory.Exists(Element))
                    CopyDirectory(Element, Dst + Path.GetFileName(Element));
                else
                    File.Copy(Element, Dst + Path.GetFileName(Element), true);
            }
        }

        /// <summary>
        /// Compares the two as multisets: items in list1 count up and items in list2 count down.
        /// [1,1,2] against [2,1,1] ends with every count at zero, so true; [1,1] against [1] leaves
        /// a count of 1, so false. An item found only in list2 returns false at once. Null items
        /// throw, because they are used as dictionary keys.
        /// </summary>
        public static bool ScrambledEquals<T>(IEnumerable<T> list1, IEnumerable<T> list2)
        {
            var cnt = new Dictionary<T, int>();
            foreach (T s in list1)
            {
                if (cnt.ContainsKey(s))
                {
                    cnt[s]++;
                }
                else
                {
                    cnt.Add(s, 1);
                }
            }
            foreach (T s in list2)
            {
                if (cnt.ContainsKey(s))
                {
                    cnt[s]--;
                }
                else
                {
                    return false;
                }
            }
            return cnt.Values.All(c => c == 0);
        }

        /// <summary>
        /// Adds an NSAppTransportSecurity dictionary with NSAllowsArbitraryLoads only when the key
        /// is missing. An existing entry is left as it is and the file is not rewritten, and
        /// nothing happens if the plist fails to parse.
        /// </summary>
        public static void EnableAdOniOS9(string pathToBuiltProject)
        {
            string plistFilePath = Path.Combine(pathToBuiltProject, "Info.plist");
            Hashtable plist = new Hashtable();
            if (PListManager.ParsePListFile(plistFilePath, out plist))
            {
                if (!plist.ContainsKey("NSAppTransportSecurity"))
                {
                    Hashtable nsat = new Hashtable();
                    nsat.Add("NSAllowsArbitraryLoads", true);
                    plist.Add("NSAppTransportSecurity", nsat);
                    PListManager.SavePlistToFile(plistFilePath, plist);
                }
            }
        }

        /// <summary>
        /// Adds or overwrites ITSAppUsesNonExemptEncryption and saves in both cases, provided the
        /// plist parses.
        /// </summary>
        public static void SetNonExemptEncryption(string pathToBuiltProject, bool encryption = false)
        {
            string plistFilePath = Path.Combine(pathToBuiltProject, "Info.plist");
            Hashtable plist = new Hashtable();
            if (PListManager.ParsePListFile(plistFilePath, out plist))
            {
                if (!plist.ContainsKey("ITSAppUsesNonExemptEncryption"))
                {
                    plist.Add("ITSAppUsesNonExemptEncryption", encryption);
                    PListManager.SavePlistToFile(plistFilePath, plist);
                }
                else
                {
                    plist["ITSAppUsesNonExemptEncryption"] = encryption;
                    PListManager.SavePlistToFile(plistFilePath, plist);
                }
            }
        }

        public static string GetiOS_IDFA()
        {
            return null;
        }

        public static bool HasCameraPermission()
        {
            return true;
        }

        public static string CalculateMD5Hash( string input )
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = MD5.Create();
            // ASCII encoding turns each non-ASCII character into a question mark, so such inputs
            // can share a hash.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
     
            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte, which makes 32 characters for the
                // 16-byte digest.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
