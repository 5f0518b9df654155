/*
 * Stand-in for DirectShow and its DirectShowLib .NET binding, neither of which exists on Linux.
 * It declares only what MPlayer_FormVer/src/DSP.cs uses, and FilterGraph simulates a filter
 * graph by asking ffprobe/ffmpeg about the file. There is no renderer: no picture is drawn into
 * any window and no sound is played.
 *
 * This file holds FilterGraph, the simulated Filter Graph Manager. RenderFile learns the duration,
 * frame size and frame rate with ffprobe; the playing position is a clock that runs at the set
 * rate while the graph is running and stops at the duration; GetCurrentImage asks ffmpeg for the
 * frame at the current position. No graph events are ever posted to the notify window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DirectShowLib
{
    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaPosition, IMediaEventEx,
        IVideoWindow, IBasicVideo, IBasicAudio
    {
        const int S_OK = 0;
        const int S_FALSE = 1;
        const int E_NOTIMPL = unchecked((int)0x80004001);
        const int E_NOINTERFACE = unchecked((int)0x80004002);
        const int E_POINTER = unchecked((int)0x80004003);
        const int E_FAIL = unchecked((int)0x80004005);
        const int E_UNEXPECTED = unchecked((int)0x8000FFFF);
        const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
        const int E_INVALIDARG = unchecked((int)0x80070057);
        const int VFW_E_NOT_FOUND = unchecked((int)0x80040216);
        const int VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217);
        const int VFW_E_UNKNOWN_FILE_TYPE = unchecked((int)0x80040240);

        /// <summary>Longest wait for one ffprobe or ffmpeg run, in milliseconds.</summary>
        const int ToolTimeoutMs = 30000;

        readonly object sync = new object();
        readonly List<IBaseFilter> filters = new List<IBaseFilter>();

        // What RenderFile learnt; rendered stays false until a RenderFile succeeds.
        bool rendered;
        string input;           // ffmpeg input URL ("file:" + full path)
        double duration;        // seconds
        bool hasVideo;
        bool hasAudio;
        int width;
        int height;
        double frameTime;       // seconds per frame, 0 when unknown
        double videoDuration;   // seconds, duration when the stream does not say

        // The clock: the position is basePosition plus the time the stopwatch has run times rate,
        // and the stopwatch runs only while the state is Running.
        FilterState state = FilterState.Stopped;
        double basePosition;
        double rate = 1.0;
        readonly Stopwatch clock = new Stopwatch();

        // The source rectangle the player crops to; with no renderer nothing else is drawn,
        // heard, moved or notified, so window, destination, volume and notify values are not kept.
        int sourceLeft, sourceTop, sourceWidth, sourceHeight;

        // Frame fetched by the first GetCurrentImage call (the size query) and handed out by the
        // second, so both calls agree on the size.
        byte[] cachedImage;

        #region IFilterGraph / IGraphBuilder

        int IFilterGraph.AddFilter(IBaseFilter pFilter, string pName)
        {
            if (pFilter == null) return E_POINTER;
            lock (sync)
                if (!filters.Contains(pFilter)) filters.Add(pFilter);
            return S_OK;
        }

        int IFilterGraph.RemoveFilter(IBaseFilter pFilter)
        {
            lock (sync)
                return filters.Remove(pFilter) ? S_OK : E_FAIL;
        }

        int IFilterGraph.EnumFilters(out IEnumFilters ppEnum)
        {
            lock (sync)
                ppEnum = new FilterEnumerator(filters.ToArray());
            return S_OK;
        }

        // No filter here has pins, so nothing can be connected.
        int IFilterGraph.ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt)
        {
            return VFW_E_CANNOT_CONNECT;
        }

        int IGraphBuilder.Connect(IPin ppinOut, IPin ppinIn)
        {
            return VFW_E_CANNOT_CONNECT;
        }

        int IFilterGraph.Disconnect(IPin ppin)
        {
            return ppin == null ? E_POINTER : S_OK;
        }

        int IGraphBuilder.Abort()
        {
            return S_OK;
        }

        /// <summary>
        /// Probes the file with ffprobe and returns the HRESULT: VFW_E_NOT_FOUND for a missing
        /// file, VFW_E_UNKNOWN_FILE_TYPE for one ffprobe cannot read or that has no audio or video
        /// stream, E_FAIL when ffprobe cannot be run. The graph is left stopped at position 0.
        /// </summary>
        int IGraphBuilder.RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            lock (sync)
            {
                state = FilterState.Stopped;
                basePosition = 0;
                clock.Reset();
                rendered = false;
                cachedImage = null;
            }

            if (string.IsNullOrEmpty(lpcwstrFile) || !File.Exists(lpcwstrFile))
                return VFW_E_NOT_FOUND;
            string url = "file:" + Path.GetFullPath(lpcwstrFile);

            byte[] output;
            int exitCode;
            try
            {
                output = RunTool("ffprobe",
                    "-v error -show_entries stream=codec_type,width,height,avg_frame_rate,r_frame_rate,duration:format=duration -of compact -i "
                    + Quote(url), out exitCode, out string errors);
            }
            catch (COMException e)
            {
                return e.ErrorCode;
            }
            if (exitCode != 0)
                return VFW_E_UNKNOWN_FILE_TYPE;

            // Lines look like "stream|codec_type=video|width=640|height=360|...|duration=4.0" and
            // "format|duration=4.018". The first video stream supplies size, rate and length.
            bool video = false, audio = false;
            int w = 0, h = 0;
            double fps = 0, vdur = 0, dur = 0;
            foreach (string line in Encoding.UTF8.GetString(output).Split('\n'))
            {
                var fields = new Dictionary<string, string>();
                string[] parts = line.Trim().Split('|');
                for (int i = 1; i < parts.Length; i++)
                {
                    int eq = parts[i].IndexOf('=');
                    if (eq > 0) fields[parts[i].Substring(0, eq)] = parts[i].Substring(eq + 1);
                }
                if (parts[0] == "format")
                    dur = ParseDouble(fields, "duration");
                else if (parts[0] == "stream" && fields.TryGetValue("codec_type", out string type))
                {
                    if (type == "audio") audio = true;
                    if (type != "video" || video) continue;
                    video = true;
                    int.TryParse(Get(fields, "width"), out w);
                    int.TryParse(Get(fields, "height"), out h);
                    fps = ParseRate(Get(fields, "avg_frame_rate"));
                    if (fps <= 0) fps = ParseRate(Get(fields, "r_frame_rate"));
                    vdur = ParseDouble(fields, "duration");
                }
            }
            if (!video && !audio)
                return VFW_E_UNKNOWN_FILE_TYPE;
            if (dur <= 0) dur = vdur;

            lock (sync)
            {
                input = url;
                duration = Math.Max(0, dur);
                hasVideo = video && w > 0 && h > 0;
                hasAudio = audio;
                width = hasVideo ? w : 0;
                height = hasVideo ? h : 0;
                frameTime = fps > 0 ? 1.0 / fps : 0;
                videoDuration = vdur > 0 ? Math.Min(vdur, duration) : duration;
                rendered = true;
            }
            return S_OK;
        }

        #endregion

        #region IMediaControl

        /// <summary>Fails with E_UNEXPECTED while nothing has been rendered.</summary>
        int IMediaControl.Run()
        {
            lock (sync)
            {
                if (!rendered) return E_UNEXPECTED;
                if (state != FilterState.Running)
                {
                    state = FilterState.Running;
                    clock.Restart();
                }
                return S_OK;
            }
        }

        /// <summary>Fails with E_UNEXPECTED while nothing has been rendered.</summary>
        int IMediaControl.Pause()
        {
            lock (sync)
            {
                if (!rendered) return E_UNEXPECTED;
                basePosition = Position();
                clock.Reset();
                state = FilterState.Paused;
                return S_OK;
            }
        }

        /// <summary>Stops and rewinds to 0.</summary>
        int IMediaControl.Stop()
        {
            lock (sync)
            {
                clock.Reset();
                basePosition = 0;
                state = FilterState.Stopped;
                return S_OK;
            }
        }

        /// <summary>State changes are immediate, so this never waits.</summary>
        int IMediaControl.GetState(int msTimeout, out FilterState pfs)
        {
            lock (sync)
                pfs = state;
            return S_OK;
        }

        #endregion

        #region IMediaPosition

        int IMediaPosition.get_Duration(out double pLength)
        {
            lock (sync)
                pLength = rendered ? duration : 0;
            return S_OK;
        }

        int IMediaPosition.get_CurrentPosition(out double pllTime)
        {
            lock (sync)
                pllTime = Position();
            return S_OK;
        }

        /// <summary>Seeks, clamped to 0 .. duration.</summary>
        int IMediaPosition.put_CurrentPosition(double llTime)
        {
            lock (sync)
            {
                basePosition = Clamp(llTime);
                if (clock.IsRunning) clock.Restart();
                return S_OK;
            }
        }

        /// <summary>Rates at or below 0 are refused with E_INVALIDARG.</summary>
        int IMediaPosition.put_Rate(double dRate)
        {
            if (!(dRate > 0)) return E_INVALIDARG;
            lock (sync)
            {
                basePosition = Position();
                if (clock.IsRunning) clock.Restart();
                rate = dRate;
                return S_OK;
            }
        }

        /// <summary>Current position in seconds; call with sync held.</summary>
        double Position()
        {
            double position = basePosition;
            if (state == FilterState.Running)
                position += clock.Elapsed.TotalSeconds * rate;
            return Clamp(position);
        }

        double Clamp(double position)
        {
            double end = rendered ? duration : 0;
            if (double.IsNaN(position) || position < 0) return 0;
            return Math.Min(position, end);
        }

        #endregion

        #region IMediaEventEx

        int IMediaEventEx.SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            return S_OK;
        }

        #endregion

        #region IVideoWindow

        int IVideoWindow.put_WindowStyle(WindowStyle WindowStyle)
        {
            return S_OK;
        }

        int IVideoWindow.put_WindowState(WindowState WindowState)
        {
            return S_OK;
        }

        int IVideoWindow.put_Visible(OABool Visible)
        {
            return S_OK;
        }

        int IVideoWindow.put_Owner(IntPtr Owner)
        {
            return S_OK;
        }

        int IVideoWindow.put_MessageDrain(IntPtr Drain)
        {
            return S_OK;
        }

        int IVideoWindow.SetWindowForeground(OABool Focus)
        {
            return S_OK;
        }

        int IVideoWindow.SetWindowPosition(int Left, int Top, int Width, int Height)
        {
            return S_OK;
        }

        #endregion

        #region IBasicVideo

        // Without a video stream the graph has no video renderer, and the Filter Graph Manager
        // answers IBasicVideo calls with E_NOINTERFACE.

        int IBasicVideo.get_AvgTimePerFrame(out double pAvgTimePerFrame)
        {
            lock (sync)
            {
                pAvgTimePerFrame = hasVideo ? frameTime : 0;
                return hasVideo ? S_OK : E_NOINTERFACE;
            }
        }

        int IBasicVideo.SetSourcePosition(int Left, int Top, int Width, int Height)
        {
            if (!hasVideo) return E_NOINTERFACE;
            sourceLeft = Left;
            sourceTop = Top;
            sourceWidth = Width;
            sourceHeight = Height;
            return S_OK;
        }

        int IBasicVideo.SetDestinationPosition(int Left, int Top, int Width, int Height)
        {
            if (!hasVideo) return E_NOINTERFACE;
            return S_OK;
        }

        int IBasicVideo.GetVideoSize(out int pWidth, out int pHeight)
        {
            lock (sync)
            {
                pWidth = width;
                pHeight = height;
                return hasVideo ? S_OK : E_NOINTERFACE;
            }
        }

        /// <summary>
        /// The image is a packed DIB: a 40-byte BITMAPINFOHEADER and bottom-up 24-bit BGR rows
        /// padded to 4 bytes, no palette. It comes from ffmpeg's BMP encoder with the 14-byte file
        /// header removed. A buffer smaller than the image gets E_OUTOFMEMORY and is left alone;
        /// E_FAIL when ffmpeg yields no frame.
        /// </summary>
        int IBasicVideo.GetCurrentImage(ref int pBufferSize, IntPtr pDIBImage)
        {
            if (!hasVideo) return E_NOINTERFACE;
            byte[] image = cachedImage;
            if (pDIBImage == IntPtr.Zero || image == null)
                image = cachedImage = GrabFrame();
            if (image == null) return E_FAIL;
            if (pDIBImage == IntPtr.Zero)
            {
                pBufferSize = image.Length;
                return S_OK;
            }
            if (pBufferSize < image.Length) return E_OUTOFMEMORY;
            Marshal.Copy(image, 0, pDIBImage, image.Length);
            pBufferSize = image.Length;
            cachedImage = null;
            return S_OK;
        }

        /// <summary>Packed DIB of the frame at the current position, or null.</summary>
        byte[] GrabFrame()
        {
            string url;
            double position;
            lock (sync)
            {
                url = input;
                // The last frame starts one frame before the end of the video stream; a seek past
                // its start yields nothing.
                position = Math.Min(Position(), Math.Max(0, videoDuration - 1.5 * frameTime));
            }
            // When a seek still finds no frame, a second try starts one second earlier.
            foreach (double at in new[] { position, Math.Max(0, position - 1.0) })
            {
                byte[] bmp = RunTool("ffmpeg",
                    "-v error -nostdin -noautorotate -ss " + at.ToString("0.######", CultureInfo.InvariantCulture)
                    + " -i " + Quote(url)
                    + " -frames:v 1 -an -sn -dn -f image2pipe -vcodec bmp -pix_fmt bgr24 -",
                    out int exitCode, out string errors);
                // Expect "BM", pixels at offset 54 and a 40-byte BITMAPINFOHEADER.
                if (exitCode == 0 && bmp.Length > 54 && bmp[0] == 'B' && bmp[1] == 'M'
                    && BitConverter.ToInt32(bmp, 10) == 54 && BitConverter.ToInt32(bmp, 14) == 40)
                {
                    var dib = new byte[bmp.Length - 14];
                    Array.Copy(bmp, 14, dib, 0, dib.Length);
                    return dib;
                }
                if (at == 0) break;
            }
            return null;
        }

        #endregion

        #region IBasicAudio

        /// <summary>
        /// Checks the volume (nothing is heard). E_INVALIDARG outside -10000..0; E_NOTIMPL without an audio stream,
        /// as the Filter Graph Manager answers when no audio renderer is in the graph.
        /// </summary>
        int IBasicAudio.put_Volume(int lVolume)
        {
            if (lVolume < -10000 || lVolume > 0) return E_INVALIDARG;
            if (!hasAudio) return E_NOTIMPL;
            return S_OK;
        }

        #endregion

        #region Helpers

        sealed class FilterEnumerator : IEnumFilters
        {
            readonly IBaseFilter[] items;
            int next;

            public FilterEnumerator(IBaseFilter[] items)
            {
                this.items = items;
            }

            public int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched)
            {
                if (ppFilter == null) return E_POINTER;
                int count = 0;
                while (count < cFilters && count < ppFilter.Length && next < items.Length)
                    ppFilter[count++] = items[next++];
                if (pcFetched != IntPtr.Zero) Marshal.WriteInt32(pcFetched, count);
                return count == cFilters ? S_OK : S_FALSE;
            }
        }

        /// <summary>
        /// Runs ffprobe or ffmpeg from the PATH and returns what it wrote to standard output. A
        /// tool that cannot be started throws a COMException with E_FAIL; one that runs past the
        /// time limit is killed and reported with exit code -1.
        /// </summary>
        static byte[] RunTool(string tool, string arguments, out int exitCode, out string errors)
        {
            var info = new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            Process process;
            try
            {
                process = Process.Start(info);
            }
            catch (Exception e)
            {
                throw new COMException(tool + " cannot be started: " + e.Message, E_FAIL);
            }
            using (process)
            {
                var errorText = new StringBuilder();
                process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errorText) errorText.AppendLine(e.Data); };
                process.BeginErrorReadLine();
                var output = new MemoryStream();
                var copy = process.StandardOutput.BaseStream.CopyToAsync(output);
                bool finished = process.WaitForExit(ToolTimeoutMs);
                if (!finished)
                {
                    try { process.Kill(); } catch (InvalidOperationException) { }
                }
                copy.Wait();
                process.WaitForExit();
                exitCode = finished ? process.ExitCode : -1;
                lock (errorText) errors = errorText.ToString();
                return output.ToArray();
            }
        }

        /// <summary>Quotes one argument by the Windows command-line rules that Process follows.</summary>
        static string Quote(string argument)
        {
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in argument)
            {
                if (c == '\\') { backslashes++; continue; }
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }

        static string Get(Dictionary<string, string> fields, string key)
        {
            return fields.TryGetValue(key, out string value) ? value : null;
        }

        /// <summary>0 for a missing or "N/A" value.</summary>
        static double ParseDouble(Dictionary<string, string> fields, string key)
        {
            return double.TryParse(Get(fields, key), NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
                && value > 0 ? value : 0;
        }

        /// <summary>Frames per second from "30000/1001"; 0 for "0/0" or nonsense.</summary>
        static double ParseRate(string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            string[] parts = text.Split('/');
            if (!double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double num)) return 0;
            double den = 1;
            if (parts.Length > 1 && !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out den)) return 0;
            return num > 0 && den > 0 ? num / den : 0;
        }

        #endregion
    }
}
