/*
 * Declares DirectShow's IMediaControl automation interface, embedded locally by GUID. It builds a
 * filter graph from a file and moves it between running, paused and stopped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    [TypeLibType((short)4160)]
    [Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770")]
    [TypeIdentifier]
    [ComImport]
    public interface IMediaControl
    {
        [DispId(0x60020000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Run();
        [DispId(0x60020001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();
        [DispId(0x60020002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Stop();
        /// <summary>
        /// GetState waits up to msTimeout milliseconds for a state change, then sets pfs to 0 for
        /// stopped, 1 for paused or 2 for running.
        /// </summary>
        [DispId(0x60020003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetState([In] int msTimeout, out int pfs);
        /// <summary>
        /// RenderFile builds a complete playback graph for the named file.
        /// </summary>
        [DispId(0x60020004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RenderFile([In][MarshalAs(UnmanagedType.BStr)] string strFilename);
    }
}
