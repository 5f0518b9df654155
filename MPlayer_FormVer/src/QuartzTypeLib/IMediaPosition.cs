using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    /// <summary>
    /// An embedded quartz type (TypeIdentifier). Times are seconds as doubles; the gap keeps the
    /// Rate setter at its native slot after the unused StopTime and PrerollTime accessors.
    /// </summary>
    [TypeLibType((short)4160)]
    [Guid("56a868b2-0ad4-11ce-b03a-0020af0ba770")]
    [TypeIdentifier]
    [ComImport]
    public interface IMediaPosition
    {
        [DispId(0x60020000)]
        double Duration {
            [DispId(0x60020000)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        [DispId(0x60020001)]
        double CurrentPosition {
            [DispId(0x60020001)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [DispId(0x60020001)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        void _VtblGap1_4();
        [DispId(0x60020007)]
        double Rate {
            [DispId(0x60020007)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
    }
}
