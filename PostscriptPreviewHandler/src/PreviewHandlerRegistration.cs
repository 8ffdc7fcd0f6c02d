/*
 * Hooks COM registration and unregistration, passing each type being registered or unregistered to
 * PreviewHandler's Register or Unregister.
 */
using System;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using MsdnMag;

namespace PostscriptPreviewHandler
{
    class PreviewHandlerRegistration
    {
        [ComRegisterFunction]
        internal static void Register(Type t)
        {
            PreviewHandler.Register(t);
        }

        [ComUnregisterFunction]
        internal static void Unregister(Type t)
        {
            PreviewHandler.Unregister(t);
        }
    }
}
