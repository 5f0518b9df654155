using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    /// <summary>
    /// An embedded quartz type (TypeIdentifier). The gap stands for the six IMediaEvent methods
    /// that come first in the native vtable.
    /// </summary>
    [TypeLibType((short)4160)]
    [Guid("56a868c0-0ad4-11ce-b03a-0020af0ba770")]
    [TypeIdentifier]
    [ComImport]
    public interface IMediaEventEx
    {
        void _VtblGap1_6();
        /// <summary>
        /// Graph events are posted to hwnd as message lMsg; a zero hwnd stops them.
        /// </summary>
        [DispId(0x60030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNotifyWindow([In] int hwnd, [In] int lMsg, [In] int lInstanceData);
    }
}
