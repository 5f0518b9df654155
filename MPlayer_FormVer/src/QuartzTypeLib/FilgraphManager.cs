using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QuartzTypeLib
{
    /// <summary>
    /// An embedded quartz type (TypeIdentifier) for the filter graph manager coclass. Its default
    /// interface is IMediaControl, so the GUID is IMediaControl's; the object itself comes from
    /// Activator.CreateInstance with the coclass CLSID.
    /// </summary>
    [Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770")]
    [CoClass(typeof(object))]
    [TypeIdentifier]
    [ComImport]
    public interface FilgraphManager : IMediaControl
    {
    }
}
