// Stand-in for the two host programs that aren't here: regasm (/register, /unregister <dll>) and
// Explorer, whose preview pane shows a chosen <file> through the handler registered for its
// extension.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using MsdnMag;

namespace PreviewHost
{
    static class Program
    {
        const string PreviewHandlerExtension = @"\shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}";

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 2 && (args[0] == "/register" || args[0] == "/unregister"))
            {
                Register(Assembly.LoadFrom(args[1]), args[0] == "/register");
                return 0;
            }
            // One argument is taken as a file to preview; any other arguments print the usage and
            // give exit code 2.
            if (args.Length == 1) { return Preview(new FileInfo(args[0])); }
            Console.Error.WriteLine("usage: PreviewHost.exe /register <dll> | /unregister <dll> | <file>");
            return 2;
        }

        /// <summary>
        /// Regasm's part: each public COM-visible class gets its InprocServer32 entry, and the
        /// assembly's registration hooks are called with it.
        /// </summary>
        static void Register(Assembly assembly, bool register)
        {
            Type hook = register ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
            MethodInfo[] hooks = assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(hook, false)).ToArray();
            // Only classes that carry ComVisible(true) themselves are registered here, whereas
            // regasm also registers public classes without the attribute unless the assembly sets
            // ComVisible(false).
            foreach (Type t in assembly.GetExportedTypes().Where(t => t.IsClass
                && (Attribute.GetCustomAttribute(t, typeof(ComVisibleAttribute)) as ComVisibleAttribute)?.Value == true))
            {
                string key = @"CLSID\" + t.GUID.ToString("B") + @"\InprocServer32";
                if (register)
                {
                    // Only Class and CodeBase are written here, whereas regasm also writes the
                    // default value, ThreadingModel, Assembly and RuntimeVersion, and writes
                    // CodeBase only when given /codebase.
                    using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(key))
                    {
                        k.SetValue("Class", t.FullName);
                        k.SetValue("CodeBase", assembly.CodeBase);
                    }
                }
                else { Registry.ClassesRoot.DeleteSubKeyTree(key, false); }
                foreach (MethodInfo m in hooks) { m.Invoke(null, new object[] { t }); }
                Console.WriteLine((register ? "Registered " : "Unregistered ") + t.FullName);
            }
        }

        /// <summary>
        /// Explorer's part: the handler registered for the file's extension shows it in a window.
        /// </summary>
        static int Preview(FileInfo file)
        {
            string clsid;
            using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(file.Extension + PreviewHandlerExtension))
            { clsid = k?.GetValue(null) as string; }
            if (clsid == null)
            {
                Console.Error.WriteLine("No preview handler is registered for " + file.Extension);
                return 1;
            }
            FileBasedPreviewHandler handler;
            using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
            {
                Assembly assembly = Assembly.LoadFrom(new Uri((string)k.GetValue("CodeBase")).LocalPath);
                handler = (FileBasedPreviewHandler)assembly.CreateInstance((string)k.GetValue("Class"));
            }
            handler.Initialize(file.FullName, 0);

            Form window = new Form { Text = file.Name, Width = 600, Height = 800 };
            window.Shown += (s, e) => { handler.SetWindow(window.Handle, window.ClientRectangle); handler.DoPreview(); };
            window.Resize += (s, e) => handler.SetRect(window.ClientRectangle);
            window.FormClosed += (s, e) => handler.Unload();
            Application.Run(window);
            return 0;
        }
    }
}
