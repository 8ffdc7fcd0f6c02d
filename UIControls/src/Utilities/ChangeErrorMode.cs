using System;
using System.Runtime.InteropServices;

namespace UIControls.Utilities
{
    /// <summary>
    /// Sets the process error mode for as long as it lives and puts the old mode back on Dispose.
    /// Only Windows has SetErrorMode; elsewhere the mode is left alone.
    /// </summary>
    internal class ChangeErrorMode : IDisposable
    {
        [Flags]
        public enum ErrorModes : uint
        {
            FailCriticalErrors = 0x0001,
            NoGpFaultErrorBox = 0x0002
        }

        [DllImport("kernel32.dll")]
        private static extern ErrorModes SetErrorMode(ErrorModes mode);

        private readonly bool changed = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private readonly ErrorModes oldMode;

        public ChangeErrorMode(ErrorModes mode)
        {
            if (changed) { oldMode = SetErrorMode(mode); }
        }

        public void Dispose()
        {
            if (changed) { SetErrorMode(oldMode); }
        }
    }
}
