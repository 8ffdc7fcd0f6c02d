// Stand-in for the MsdnMag preview handler framework's base class: the calls Explorer makes on a
// handler, and the registry entries through which Explorer finds it.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MsdnMag
{
    public abstract class PreviewHandler
    {
        // The shell extension under which Explorer looks up a file type's preview handler.
        const string PreviewHandlerExtension = "{8895b1c6-b41f-4c1c-a562-0d564250836f}";
        const string PreviewHandlersList = @"SOFTWARE\Microsoft\Windows\CurrentVersion\PreviewHandlers";

        IntPtr hostWindow;
        Rectangle bounds;
        PreviewHandlerControl control;

        protected abstract PreviewHandlerControl CreatePreviewHandlerControl();

        /// <summary>
        /// Loads what the handler was given into its control.
        /// </summary>
        internal abstract void Load(PreviewHandlerControl c);

        public void SetWindow(IntPtr hwnd, Rectangle rect)
        {
            hostWindow = hwnd;
            SetRect(rect);
        }

        public void SetRect(Rectangle rect)
        {
            bounds = rect;
            if (control != null) { control.Bounds = rect; }
        }

        /// <summary>
        /// Creates the control, puts it in the host window at the rectangle, then loads it.
        /// </summary>
        public void DoPreview()
        {
            control = CreatePreviewHandlerControl();
            control.Bounds = bounds;
            Control.FromHandle(hostWindow).Controls.Add(control);
            Load(control);
        }

        public void Unload()
        {
            if (control != null) { control.Dispose(); }
            control = null;
        }

        public static void Register(Type t)
        {
            PreviewHandlerAttribute attr = GetAttribute(t);
            string clsid = t.GUID.ToString("B");
            foreach (string extension in attr.Extensions.Split(';'))
            {
                using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(extension + @"\shellex\" + PreviewHandlerExtension))
                { k.SetValue(null, clsid); }
            }
            using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid))
            {
                k.SetValue("DisplayName", attr.Name);
                k.SetValue("AppID", attr.AppId);
            }
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(PreviewHandlersList))
            { k.SetValue(clsid, attr.Name); }
        }

        public static void Unregister(Type t)
        {
            string clsid = t.GUID.ToString("B");
            foreach (string extension in GetAttribute(t).Extensions.Split(';'))
            {
                Registry.ClassesRoot.DeleteSubKeyTree(extension + @"\shellex\" + PreviewHandlerExtension, false);
            }
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + clsid, false);
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(PreviewHandlersList, true))
            {
                if (k != null) { k.DeleteValue(clsid, false); }
            }
        }

        static PreviewHandlerAttribute GetAttribute(Type t)
        {
            return (PreviewHandlerAttribute)Attribute.GetCustomAttribute(t, typeof(PreviewHandlerAttribute));
        }
    }
}
