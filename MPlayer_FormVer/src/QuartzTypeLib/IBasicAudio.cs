/*
 * Declares DirectShow's IBasicAudio automation interface with only its Volume property, embedded
 * locally and matched by GUID through TypeIdentifier.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    [TypeLibType((short)4160)]
    [Guid("56a868b3-0ad4-11ce-b03a-0020af0ba770")]
    [TypeIdentifier]
    [ComImport]
    public interface IBasicAudio
    {
        /// <summary>
        /// In DirectShow, volume is in hundredths of a decibel, from 0 for full volume down to
        /// -10000 for silence.
        /// </summary>
        [DispId(0x60020000)]
        int Volume {
            [DispId(0x60020000)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(0x60020000)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
    }
}
