/*
 * Stand-in for DirectShow and its DirectShowLib .NET binding, neither of which exists on Linux.
 * It declares only what MPlayer_FormVer/src/DSP.cs uses, and FilterGraph simulates a filter
 * graph by asking ffprobe/ffmpeg about the file. There is no renderer: no picture is drawn into
 * any window and no sound is played.
 *
 * This file holds the interfaces. They are plain managed interfaces (no COM), each with only the
 * members DSP.cs calls. Methods return an HRESULT as an int (0 is S_OK), like DirectShowLib's
 * PreserveSig methods.
 */
using System;

namespace DirectShowLib
{
    public interface IBaseFilter
    {
        int GetClassID(out Guid pClassID);

        int Stop();

        int EnumPins(out IEnumPins ppEnum);

        int QueryFilterInfo(out FilterInfo pInfo);
    }

    public interface IPin
    {
        int ConnectedTo(out IPin ppPin);

        int QueryDirection(out PinDirection pPinDir);

        int EnumMediaTypes(out IEnumMediaTypes ppEnum);
    }

    /// <summary>Next returns 0 when it filled all requested slots, 1 (S_FALSE) otherwise.</summary>
    public interface IEnumFilters
    {
        int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    public interface IEnumPins
    {
        int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    }

    public interface IEnumMediaTypes
    {
        int Next(int cMediaTypes, AMMediaType[] ppMediaTypes, IntPtr pcFetched);
    }

    public interface IFileSourceFilter
    {
        int Load(string pszFileName, AMMediaType pmt);
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter pFilter, string pName);

        int RemoveFilter(IBaseFilter pFilter);

        int EnumFilters(out IEnumFilters ppEnum);

        int ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt);

        int Disconnect(IPin ppin);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int Connect(IPin ppinOut, IPin ppinIn);

        /// <summary>Builds the graph that plays lpcwstrFile and returns the HRESULT.</summary>
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);

        int Abort();
    }

    public interface IMediaControl
    {
        int Run();

        int Pause();

        int Stop();

        int GetState(int msTimeout, out FilterState pfs);
    }

    /// <summary>Times are in seconds.</summary>
    public interface IMediaPosition
    {
        int get_Duration(out double pLength);

        int put_CurrentPosition(double llTime);

        int get_CurrentPosition(out double pllTime);

        int put_Rate(double dRate);
    }

    public interface IMediaEventEx
    {
        int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
    }

    public interface IVideoWindow
    {
        int put_WindowStyle(WindowStyle WindowStyle);

        int put_WindowState(WindowState WindowState);

        int put_Visible(OABool Visible);

        int put_Owner(IntPtr Owner);

        int put_MessageDrain(IntPtr Drain);

        int SetWindowForeground(OABool Focus);

        int SetWindowPosition(int Left, int Top, int Width, int Height);
    }

    public interface IBasicVideo
    {
        /// <summary>Seconds per frame.</summary>
        int get_AvgTimePerFrame(out double pAvgTimePerFrame);

        int SetSourcePosition(int Left, int Top, int Width, int Height);

        int SetDestinationPosition(int Left, int Top, int Width, int Height);

        int GetVideoSize(out int pWidth, out int pHeight);

        /// <summary>
        /// With pDIBImage null, sets pBufferSize to the size needed; otherwise writes a packed DIB
        /// (BITMAPINFOHEADER followed by the pixels) of the current frame.
        /// </summary>
        int GetCurrentImage(ref int pBufferSize, IntPtr pDIBImage);
    }

    public interface IBasicAudio
    {
        /// <summary>Hundredths of a decibel, -10000 (silent) to 0 (full).</summary>
        int put_Volume(int lVolume);
    }
}
