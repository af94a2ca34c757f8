/*
 * Unpacks embedded, Deflate-compressed resources into a temp folder named by a fixed hash, then
 * resolves assemblies from that folder. Attach must run first: it sets tempBasePath, extracts and
 * SHA1-checks every listed resource under a machine-wide mutex, replaces any file that fails the
 * check, points the native DLL search path at the folder, loads the .dll entries, and then hooks
 * AssemblyResolve. The static constructor must already have filled the checksum table and the
 * preload lists. On each resolve, the code checks a cache of failed names, then the assemblies
 * already loaded, then the files on disk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Holds the names that failed to resolve from disk. Only the keys matter. The lock is
        /// needed because resolve events can arrive on several threads at once.
        /// </summary>
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Set only by Attach. ResolveAssembly reads it and relies on Attach having run first.
        /// </summary>
        static string tempBasePath;

#pragma warning disable CA2141
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool SetDllDirectory(string lpPathName);
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr LoadLibrary(string dllToLoad);
#pragma warning restore CA2141
        /// <summary>
        /// A null culture maps to "", so a neutral loaded assembly matches a request that has no
        /// culture.
        /// </summary>
        static string CultureToString(CultureInfo culture) => culture == null ? "" : culture.Name;

        /// <summary>
        /// Matches on simple name and culture only, ignoring version and public key token, and
        /// returns the first match found.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase)
                    && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        /// <summary>
        /// The file name is lowercased and gets the culture as a prefix. For example, a request for
        /// "Foo" with culture "fr" gives "fr.foo". Search order: root .dll, root .exe, then the
        /// same two in the "64" or "32" subfolder. A neutral Newtonsoft.Json request in a 64-bit
        /// process tries newtonsoft.json.dll in the root first.
        /// </summary>
        static Assembly ReadFromDiskCache(string tempBasePath, AssemblyName requestedAssemblyName)
        {
            var fileName = requestedAssemblyName.Name.ToLowerInvariant();

            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                fileName = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, fileName);
            }

            var bitness = IntPtr.Size == 8 ? "64" : "32";
            var assemblyPath = Path.Combine(tempBasePath, fileName + ".dll");

            if (File.Exists(assemblyPath))
                return Assembly.LoadFile(assemblyPath);

            assemblyPath = Path.ChangeExtension(assemblyPath, "exe");
            if (File.Exists(assemblyPath))
                return Assembly.LoadFile(assemblyPath);

            assemblyPath = Path.Combine(Path.Combine(tempBasePath, bitness), fileName + ".dll");

            if (File.Exists(assemblyPath))
                return Assembly.LoadFile(assemblyPath);

            assemblyPath = Path.ChangeExtension(assemblyPath, "exe");
            if (File.Exists(assemblyPath))
                return Assembly.LoadFile(assemblyPath);

            return null;
        }

        /// <summary>
        /// Order: the failure cache, then assemblies already loaded, then disk. The failure cache
        /// lets a repeated miss return at once without scanning the disk again.
        /// </summary>
        public static Assembly ResolveAssembly(string assemblyName)
        {
            lock (nullCache)
            {
                if (nullCache.ContainsKey(assemblyName))
                {
                    return null;
                }
            }

            var assemblyNameToResolve = new AssemblyName(assemblyName);
            var existingAssembly = ReadExistingAssembly(assemblyNameToResolve);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromDiskCache(tempBasePath, assemblyNameToResolve);

            if (assembly == null)
            {
                // Another thread may have failed on the same name meanwhile.
                lock (nullCache)
                    nullCache[assemblyName] = true;

                // This is an exact equality test, so it applies only when Retargetable is the sole
                // flag set. The name was cached as missing just before, so a repeat request
                // returns null before reaching this fallback.
                if (assemblyNameToResolve.Flags == AssemblyNameFlags.Retargetable)
                {
                    return Assembly.Load(assemblyNameToResolve);
                }
            }

            return assembly;
        }

        /// <summary>
        /// Every name in the preload lists needs an entry in the checksum table.
        /// InternalPreloadUnmanagedLibraries reads that table with the indexer, which throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        static AssemblyLoader()
        {
            checksums = new Dictionary<string,string> {
                        { "costura.axmsp.dll.zip", "D9C9892C6B0E7AE7940F5233DF639C0FC9DBAF24" }
                        ,{ "costura.bmi_pcpos.dll.zip", "DB30A44C98AE267C5433E1E0C9DBAB651A5133B8" }
                        ,{ "costura.ipublicsignpad.dll.zip", "B1264AD07533CB660F57E2310DDD177C5CF4E35A" }
                        ,{ "costura.ipublicsignpad.pdb.zip", "26E16C0E87FF59FA47540701698A44C8689377B7" }
                        ,{ "costura.newtonsoft.json.dll.zip", "A558E91D75BDCC3A993DFCDDCC2BAC41A6EF8384" }
                        ,{ "costura.pcpos.dll.zip", "F395399F894089A7F99D7AB4F4F9B00970B1E897" }
                        ,{ "costura.pec.pcpos.dll.zip", "5B0BDCF31F68391BEA54F58C5D09F4F1CB03F89F" }
                        ,{ "costura.posinterface.dll.zip", "6C895E20341A98407177B7A92AD4D0F08089485C" }
                        ,{ "costura.system.servicemodel.dll.zip", "0D8F1B2DB8F4E4DB5D2EB730A6D2C6A6D638FC6F" }
            
            
            };
            // Both bitness-specific lists stay empty, so only preloadList adds entries to what
            // Attach extracts.
            preload32List = new List<string>();

            preload64List = new List<string>();
            preloadList = new List<string>();
            preloadList.Add("costura.axmsp.dll.zip");

            preloadList.Add("costura.bmi_pcpos.dll.zip");

            preloadList.Add("costura.ipublicsignpad.dll.zip");

            preloadList.Add("costura.ipublicsignpad.pdb.zip");

            preloadList.Add("costura.newtonsoft.json.dll.zip");

            preloadList.Add("costura.pcpos.dll.zip");

            preloadList.Add("costura.pec.pcpos.dll.zip");

            preloadList.Add("costura.posinterface.dll.zip");

            preloadList.Add("costura.system.servicemodel.dll.zip");

        }

        private static void CreateDirectory(string tempBasePath)
        {
            if (!Directory.Exists(tempBasePath)) Directory.CreateDirectory(tempBasePath);
        }

        /// <summary>
        /// Turns a resource name into a relative path. "costura64.x.dll.zip" becomes "64\x.dll",
        /// because Substring(10) drops "costura64." (7+2+1 characters).
        /// "costura.newtonsoft.json.dll.zip" becomes "newtonsoft.json.dll", because Substring(8)
        /// drops "costura." and the last 4 characters remove ".zip".
        /// </summary>
        private static string ResourceNameToPath(string lib)
        {
            var bitness = IntPtr.Size == 8 ? "64" : "32";
            var dllPath = lib;

            if (lib.StartsWith("costura" + bitness + "."))
                dllPath = Path.Combine(bitness, lib.Substring(10));

            else if (lib.StartsWith("costura."))
                dllPath = lib.Substring(8);

            if (dllPath.EndsWith(".zip"))
                dllPath = dllPath.Substring(0, dllPath.Length - 4);

            return dllPath;
        }

        /// <summary>
        /// Produces uppercase hex with two characters per byte, so a SHA1 hash gives 40 characters
        /// in the same format as the table. FileShare.ReadWrite lets the file be read while another
        /// process has it open.
        /// </summary>
        private static string CalculateChecksum(string filename)
        {
            using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var bufferedStream = new BufferedStream(fileStream))
            using (var sha1 = new SHA1Managed())
            {
                var checksum = sha1.ComputeHash(bufferedStream);
                var sb = new StringBuilder(2 * checksum.Length);
                foreach (var b in checksum)
                {
                    sb.AppendFormat("{0:X2}", b);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns 0, writing only the bytes actually read
        /// in each pass.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// A ".zip" resource is fully decompressed into memory and rewound to position 0, so the
        /// caller reads from the start after the source streams are disposed. Any other name
        /// returns the resource stream unchanged.
        /// </summary>
        private static Stream LoadStream(string fullname)
        {
            var current = Assembly.GetExecutingAssembly();

            if (fullname.EndsWith(".zip"))
            {
                using (var stream = current.GetManifestResourceStream(fullname))
                using (var compression = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var decompressed = new MemoryStream();
                    CopyTo(compression, decompressed);

                    decompressed.Position = 0;
                    return decompressed;
                }
            }

            return current.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Works in two passes. All files are written and checked before any load, so a library
        /// whose dependencies come from the same list can find them on disk.
        /// </summary>
        private static void InternalPreloadUnmanagedLibraries(string tempBasePath, IEnumerable<string> libs, Dictionary<string,string> checksums)
        {
            foreach (var lib in libs)
            {
                var dllPath = ResourceNameToPath(lib);

                var targetPath = Path.Combine(tempBasePath, dllPath);

                if (File.Exists(targetPath))
                {
                    var checksum = CalculateChecksum(targetPath);
                    var expected = checksums[lib];

                    // Deleting a file that fails the check makes the next test rewrite it from the
                    // embedded resource.
                    if (checksum != expected)
                    {
                        File.Delete(targetPath);
                    }
                }

                if (!File.Exists(targetPath))
                {
                    using (var stream = LoadStream(lib))
                    using (var file = File.OpenWrite(targetPath))
                    {
                        CopyTo(stream, file);
                    }

                    // Flag 0x4 with a null destination asks Windows to delete the extracted file
                    // at the next reboot.
                    MoveFileEx(targetPath, null, 0x00000004);
                }
            }

            // Adds the folder to the native DLL search path, so dependencies of libraries loaded
            // below can be found there. Only .dll entries are loaded, so the .pdb entry is only
            // extracted.
            SetDllDirectory(tempBasePath);
            foreach (var lib in libs)
            {
                var dllPath = ResourceNameToPath(lib);

                if (dllPath.EndsWith(".dll"))
                {
                    var fullPath = Path.Combine(tempBasePath, dllPath);

                    LoadLibrary(fullPath);
                }
            }
        }

        /// <summary>
        /// A Global mutex named after the hash makes processes sharing the folder extract one at a
        /// time. The rule giving the World SID full control lets processes under other accounts
        /// open the mutex.
        /// </summary>
        private static void PreloadUnmanagedLibraries(string hash, string tempBasePath, IEnumerable<string> libs, Dictionary<string,string> checksums)
        {

            var mutexId = string.Format("Global\\Costura{0}", hash);

            using (var sharedMutex = new Mutex(false, mutexId))
            {
                var accessControl = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                var securitySettings = new MutexSecurity();
                securitySettings.AddAccessRule(accessControl);
                sharedMutex.SetAccessControl(securitySettings);

                var hasHandle = false;
                try
                {
                    try
                    {
                        // Waits up to 60000 ms for the mutex and throws TimeoutException if it is
                        // not acquired.
                        hasHandle = sharedMutex.WaitOne(60000, false);
                        if (hasHandle == false)
                            throw new TimeoutException("Timeout waiting for exclusive access");
                    }
                    catch (AbandonedMutexException)
                    {
                        // An abandoned mutex is still acquired by this wait, so it must still be
                        // released in finally.
                        hasHandle = true;
                    }
                    var bitness = IntPtr.Size == 8 ? "64" : "32";
                    // Directory.CreateDirectory also creates the missing parent folders, so this
                    // call creates tempBasePath as well.
                    CreateDirectory(Path.Combine(tempBasePath, bitness));
                    InternalPreloadUnmanagedLibraries(tempBasePath, libs, checksums);
                }
                finally
                {
                    if (hasHandle)
                        sharedMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Files are preloaded before the resolve handler is attached, so any resolve event that
        /// arrives later finds them on disk.
        /// </summary>
        public static void Attach()
        {
            var hash = "86B474FF15B2B8A114BAF17CA7A42D83";
            var temp = Path.Combine(Path.GetTempPath(), "Costura");

            tempBasePath = Path.Combine(temp, hash);

            // IntPtr.Size is 8 in a 64-bit process, which picks the 64-bit list.
            var bitnessPreload = IntPtr.Size == 8 ? preload64List : preload32List;

            var allPreload = new List<string>();
            allPreload.AddRange(bitnessPreload);
            allPreload.AddRange(preloadList);
            PreloadUnmanagedLibraries(hash, tempBasePath, allPreload, checksums);
            var currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += (sender, e) => ResolveAssembly(e.Name);
        }

        /// <summary>
        /// Declared after the static constructor but assigned inside it, which is allowed for
        /// readonly static fields.
        /// </summary>
        private static readonly List<string> preloadList;
        private static readonly List<string> preload32List;
        private static readonly List<string> preload64List;
        private static readonly Dictionary<string,string> checksums;
    }
}
