/*
 * Finds the Ghostscript console executable and caches its path in a static field. Each read of
 * LocationGS calls CacheGS first, so a path found by the lookup or given through the setter is
 * returned without searching again. The lookup reads the "GPL Ghostscript" key under
 * HKEY_LOCAL_MACHINE, and scans Program Files only when that key is absent.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace UIControls
{
    class ExternalToolLocations
    {
        private static string _gs;

        public static string LocationGS { get { CacheGS(); return _gs; } set { _gs = value; } }

        private static void CacheGS()
        {
            // A non-null value ends the search, including one given through the setter; assigning
            // null makes the next read search again.
            if (_gs != null) { return; }

            using (RegistryKey GpKey = Registry.LocalMachine.OpenSubKey(
                "SOFTWARE\\GPL Ghostscript"))
            {
                // With no registry key, each subfolder of %SystemDrive%\Program Files\gs is
                // checked for bin\gswin32c.exe and the first match is used; if none matches, an
                // ArgumentException is thrown.
                if (GpKey == null)
                {
                    DirectoryInfo dinf = new DirectoryInfo(
                        System.Environment.ExpandEnvironmentVariables(
                        "%SystemDrive%\\Program Files\\gs"));
                    if (dinf.Exists)
                    {
                        foreach (DirectoryInfo d in dinf.GetDirectories())
                        {
                            FileInfo fi = new FileInfo(d.FullName + "\\bin\\gswin32c.exe");
                            if (fi.Exists) { _gs = fi.FullName; return; }
                        }
                    }
                    throw new ArgumentException("Could not find ghost script registry key!");
                }
                

                // The first version subkey with a GS_DLL value wins; if no subkey has one, the
                // getter returns null and the next read searches again.
                foreach (String versionName in GpKey.GetSubKeyNames())
                {
                    using (RegistryKey gsKey = GpKey.OpenSubKey(versionName))
                    {
                        if (gsKey != null)
                        {
                            _gs = (string)gsKey.GetValue("GS_DLL");
                            if (_gs != null)
                            {
                                // The DLL file name is swapped for the console exe in the same
                                // folder, e.g. "C:\gs\gs9\bin\gsdll32.dll" becomes
                                // "C:\gs\gs9\bin\gswin32c.exe"; the +1 keeps the trailing
                                // backslash.
                                _gs = _gs.Substring(0, _gs.LastIndexOf("\\") + 1) + "gswin32c.exe";
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
