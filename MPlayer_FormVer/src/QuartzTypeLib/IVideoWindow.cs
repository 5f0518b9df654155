using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    /// <summary>
    /// An embedded quartz type (TypeIdentifier). Only the members the player sets are declared;
    /// the gaps keep each one at its native vtable slot.
    /// </summary>
    [TypeLibType((short)4160)]
    [Guid("56a868b4-0ad4-11ce-b03a-0020af0ba770")]
    [TypeIdentifier]
    [ComImport]
    public interface IVideoWindow
    {
        void _VtblGap1_2();
        [DispId(0x60020002)]
        int WindowStyle {
            [DispId(0x60020002)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        void _VtblGap2_9();
        /// <summary>
        /// OATRUE (-1) shows the window, OAFALSE (0) hides it.
        /// </summary>
        [DispId(0x6002000c)]
        int Visible {
            [DispId(0x6002000c)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        void _VtblGap3_9();
        [DispId(0x60020016)]
        int Owner {
            [DispId(0x60020016)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        void _VtblGap4_1();
        [DispId(0x60020018)]
        int MessageDrain {
            [DispId(0x60020018)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        void _VtblGap5_5();
        [DispId(0x6002001e)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWindowForeground([In] int Focus);
        void _VtblGap6_1();
        /// <summary>
        /// The rectangle is given as left, top, width and height.
        /// </summary>
        [DispId(0x60020020)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWindowPosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
    }
}
