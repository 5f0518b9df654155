/*
 * Declares a settings COM interface that is bound by its GUID and called through IUnknown. It
 * reads and writes named parameters as ANSI strings, and PreserveSig makes each method return its
 * HRESULT instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

[ComImport, Guid("388EEF20-40CC-4752-A0FF-66AA5C4AF8FA"), SuppressUnmanagedCodeSecurity,InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface ISettingsInterface
{
    /// <summary>
    /// The caller supplies the StringBuilder and its capacity in buffersize, and length passes a
    /// count in both directions.
    /// </summary>
    [PreserveSig]
    int GetParameter(
        [In, MarshalAs(UnmanagedType.LPStr)] string type,
        [In, MarshalAs(UnmanagedType.I4)] int buffersize,
        [In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder value,
        [In, Out, MarshalAs(UnmanagedType.I4)] ref int length);

    [PreserveSig]
    int SetParameter(
        [In, MarshalAs(UnmanagedType.LPStr)] string type,
        [In, MarshalAs(UnmanagedType.LPStr)] string value);

    [PreserveSig]
    int GetParameterSettings([In,Out,MarshalAs(UnmanagedType.LPStr)
    ] ref string szResult, [In] int nSize);

}
