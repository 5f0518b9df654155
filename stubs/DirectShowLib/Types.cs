/*
 * Stand-in for DirectShow and its DirectShowLib .NET binding, neither of which exists on Linux.
 * It declares only what MPlayer_FormVer/src/DSP.cs uses, and FilterGraph simulates a filter
 * graph by asking ffprobe/ffmpeg about the file. There is no renderer: no picture is drawn into
 * any window and no sound is played.
 *
 * This file holds the plain types: enums, structures, the device list, and the filter classes
 * that DSP.cs creates with "new X() as IBaseFilter".
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    /// <summary>State of a graph, in DirectShow's order (FILTER_STATE).</summary>
    public enum FilterState
    {
        Stopped = 0,
        Paused = 1,
        Running = 2
    }

    /// <summary>Direction of a pin (PIN_DIRECTION).</summary>
    public enum PinDirection
    {
        Input = 0,
        Output = 1
    }

    /// <summary>OLE Automation boolean; only the value DSP.cs passes is declared.</summary>
    public enum OABool
    {
        False = 0
    }

    /// <summary>Win32 window style bits used by DSP.cs.</summary>
    [Flags]
    public enum WindowStyle
    {
        ClipChildren = 0x02000000,
        Child = 0x40000000
    }

    /// <summary>ShowWindow commands used by DSP.cs.</summary>
    public enum WindowState
    {
        ShowMinNoActive = 7,
        ForceMinimize = 11
    }

    /// <summary>Name of a filter (FILTER_INFO); only the name is kept.</summary>
    public struct FilterInfo
    {
        public string achName;
    }

    /// <summary>Media type of a pin; only the major type is kept.</summary>
    public class AMMediaType
    {
        public Guid majorType;
    }

    /// <summary>Major media types.</summary>
    public static class MediaType
    {
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
    }

    public static class DsUtils
    {
        /// <summary>
        /// Frees the format block of a media type. A managed AMMediaType owns no unmanaged memory
        /// here, so there is nothing to free.
        /// </summary>
        public static void FreeAMMediaType(AMMediaType mediaType)
        {
        }
    }

    /// <summary>
    /// A registered DirectShow device (filter). No filters are registered on Linux, so
    /// GetDevicesOfCat always returns an empty array; DSP.cs then finds no splitter or decoder and
    /// lets FilterGraph render the file with IGraphBuilder.RenderFile.
    /// </summary>
    public class DsDevice
    {
        private DsDevice()
        {
        }

        public string Name { get; }

        public IMoniker Mon { get; }

        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            return new DsDevice[0];
        }
    }

    // Renderer classes. In DirectShowLib these are COM classes; no renderer exists here, so they
    // are plain classes that implement no interface and "new X() as IBaseFilter" yields null.
    // DSP.cs only reaches them after finding registered filters, which never happens here.

    public class VideoRendererDefault
    {
    }

    public class VideoRenderer
    {
    }

    public class VideoMixingRenderer
    {
    }

    public class VideoMixingRenderer9
    {
    }

    public class DSoundRender
    {
    }

    public class AudioRender
    {
    }
}
