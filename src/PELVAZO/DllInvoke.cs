/*
 * Loads one native library per instance and turns its named exports into managed delegates, using
 * the Windows loader calls or the libdl ones depending on the platform detected once per process.
 * The handle in hLib is set by the constructor and cleared by Close, so Invoke works only between
 * the two calls, and Close may be called more than once.
 */
using System;
using System.Runtime.InteropServices;

namespace PELVAZO
{
    /// <summary>
    /// Loads a native library by path and binds its exports to delegates.
    /// </summary>
    public class DllInvoke
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary(string path);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(IntPtr lib, string name);
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(IntPtr lib);
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string path, int flags);
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr lib, string name);
        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr lib);
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();

        /// <summary>
        /// Evaluated once when the type loads, so every instance uses the same family of loader
        /// calls.
        /// </summary>
        private static readonly bool isUnix = Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX;
        private IntPtr hLib;

        public DllInvoke(string path)
        {
            // The program builds its paths with backslashes, which dlopen takes as part of a name.
            hLib = isUnix ? dlopen(path.Replace('\\', '/'), 2) : LoadLibrary(path);
            // Both loaders return a zero handle on failure; only on Unix is the loader's own error
            // text added to the message.
            if (hLib == IntPtr.Zero)
                throw new DllNotFoundException("Can not load " + path + (isUnix ? ": " + Marshal.PtrToStringAnsi(dlerror()) : ""));
        }

        public Delegate Invoke(string exportName, Type delegateType)
        {
            IntPtr api = isUnix ? dlsym(hLib, exportName) : GetProcAddress(hLib, exportName);
            if (api == IntPtr.Zero)
                throw new EntryPointNotFoundException(exportName);
            // The delegate type must match the export's real signature and calling convention,
            // since the marshaller cannot check it against the native code.
            return Marshal.GetDelegateForFunctionPointer(api, delegateType);
        }

        public void Close()
        {
            // Because hLib is reset to zero after freeing, a second Close does nothing.
            if (hLib == IntPtr.Zero) return;
            if (isUnix) dlclose(hLib); else FreeLibrary(hLib);
            hLib = IntPtr.Zero;
        }
    }
}
