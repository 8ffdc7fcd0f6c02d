/*
 * Checks the PostScript preview handler the way Explorer and regasm use it. The first test calls
 * the handler in Explorer's order on a shown window, then expects the pane with the file, its
 * pages and log, and its removal on Unload. The second calls the assembly's COM register hooks,
 * reads the shell and PreviewHandlers registry entries, and always unregisters afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using PostscriptPreviewHandler;
using UIControls;
using Xunit;

namespace Tests
{
    public class PreviewHandlerTests
    {
        /// <summary>
        /// The shell extension key under which the file type names the CLSID of its preview
        /// handler.
        /// </summary>
        const string Shellex = @"\shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}";
        /// <summary>
        /// Registry.GetValue needs the full key name, including the root hive.
        /// </summary>
        const string PreviewHandlers = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\PreviewHandlers";

        [Fact]
        public void PreviewPutsThePaneWithTheFileInTheHostWindow()
        {
            FileInfo ps = Rendering.Input("handler.ps", "%!PS\nshowpage\n");
            using (Form window = new Form { Width = 400, Height = 600 })
            {
                window.Show();
                // Explorer's order: the file, the window and its rectangle, then the preview.
                PSPreviewHandler handler = new PSPreviewHandler();
                handler.Initialize(ps.FullName, 0);
                handler.SetWindow(window.Handle, window.ClientRectangle);
                handler.DoPreview();

                PSPaneScroll pane = Rendering.Find<PSPaneScroll>(window);
                Assert.Equal(ps.FullName, pane.PSFile.FullName);
                // DoPreview sets the handler's control to the rectangle passed to SetWindow, so
                // the pane's parent must have the window's client rectangle.
                Assert.Equal(window.ClientRectangle, pane.Parent.Bounds);
                Assert.Contains(ps.FullName, Rendering.Log("handler"));
                Assert.True(File.Exists(Path.Combine(Rendering.Pages("handler").FullName, "handler-001.jpg")));
                Rendering.AwaitEnd(pane);

                handler.Unload();
                // Unload disposes the handler's control, which takes the pane out of the window
                // with it.
                Assert.Null(Rendering.Find<PSPaneScroll>(window));
            }
        }

        [Fact]
        public void RegistrationHooksPutPsAndEpsOnTheHandlerAndUnregisteringTakesThemAway()
        {
            Type handler = typeof(PSPreviewHandler);
            string clsid = handler.GUID.ToString("B");

            // The hooks write under HKEY_CLASSES_ROOT and HKEY_LOCAL_MACHINE, so this test needs
            // rights to write there.
            CallHooks<ComRegisterFunctionAttribute>(handler);
            try
            {
                foreach (string extension in new[] { ".ps", ".eps" })
                {
                    Assert.Equal(clsid, Registry.GetValue(@"HKEY_CLASSES_ROOT\" + extension + Shellex, null, null));
                }
                Assert.Equal("Postscript/Encapsulated Postscript Preview Handler", Registry.GetValue(PreviewHandlers, clsid, null));
            }
            finally
            {
                // Unregistering runs in finally, so a failed assertion still leaves no registry
                // entries behind.
                CallHooks<ComUnregisterFunctionAttribute>(handler);
            }
            foreach (string extension in new[] { ".ps", ".eps" })
            {
                Assert.Null(Registry.GetValue(@"HKEY_CLASSES_ROOT\" + extension + Shellex, null, null));
            }
            Assert.Null(Registry.GetValue(PreviewHandlers, clsid, null));
        }

        /// <summary>
        /// As regasm does: each hook of the handler's assembly marked with the attribute is called
        /// with the COM class.
        /// </summary>
        static void CallHooks<T>(Type handler) where T : Attribute
        {
            // Hooks are looked up on every type of the assembly, public or not, but only among
            // static methods, since Invoke is called with a null target.
            foreach (MethodInfo hook in handler.Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(T), false)))
            {
                hook.Invoke(null, new object[] { handler });
            }
        }
    }
}
