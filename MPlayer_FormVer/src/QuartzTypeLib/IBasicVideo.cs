/*
 * Declares part of DirectShow's IBasicVideo automation interface, embedded locally by GUID. It
 * reads the frame timing and native video size and sets the source and destination rectangles.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    [TypeLibType((short)4160)]
    [Guid("56a868b5-0ad4-11ce-b03a-0020af0ba770")]
    [TypeIdentifier]
    [ComImport]
    public interface IBasicVideo
    {
        /// <summary>
        /// The value is in seconds per frame, so 0.0333 corresponds to about 30 frames per second.
        /// </summary>
        [DispId(0x60020000)]
        double AvgTimePerFrame {
            [DispId(0x60020000)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// The source rectangle selects a region of the video in video pixels, and
        /// SetDestinationPosition places that region within the video window.
        /// </summary>
        [DispId(0x60020015)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSourcePosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
        [DispId(0x60020018)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDestinationPosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
        [DispId(0x6002001b)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVideoSize(out int pWidth, out int pHeight);
    }
}
