/*
 * Finds recording files, sizes them and loads them into a player. GetFileDictionary calls
 * GetFileList, which chooses the video or picture pattern and passes it with the folder pattern to
 * GetFiles. The resulting dictionary, keyed by file path, feeds GetInfoFiles and the play-list
 * methods. GetTotalBytes sums raw sizes, while GetRequiredBytes rounds each file up to whole
 * clusters of the destination volume.
 */
using MPlayer_FormVer.DataClass;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace MPlayer_FormVer
{
    public class FileTreat
    {
        /// <summary>
        /// GetRequiredBytes reads sectors per cluster and bytes per sector from this Win32 call; a
        /// false return means the volume could not be queried.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool GetDiskFreeSpace(
            string driveName_,
            out UInt32 sectorPerCluster_,
            out UInt32 bytesPerSector_,
            out UInt32 numberOfFreeCluster,
            out UInt32 totalNumberOfClusters);

        /// <summary>
        /// Sort comparison that puts file paths in last-write-time order, oldest first.
        /// </summary>
        public static int FileDateSort(string a, string b)
        {
            return new FileInfo(a).LastWriteTime.CompareTo(new FileInfo(b).LastWriteTime);
        }

        public static int EventDateSort(EventData a, EventData b)
        {
            return a.Date.CompareTo(b.Date);
        }

        /// <summary>
        /// Missing paths add nothing, so an empty or all-missing list gives 0.
        /// </summary>
        public ulong GetTotalBytes(List<string> targetFiles_)
        {
            UInt64 totalBytes = 0;
            foreach (var f in targetFiles_)
            {
                if (File.Exists(f))
                {
                    var fileInfo = new FileInfo(f);
                    totalBytes += (UInt64)fileInfo.Length;
                }
            }

            return totalBytes;
        }

        /// <summary>
        /// If the volume cannot be queried, UInt64.MaxValue is returned, which no free-space figure
        /// can cover.
        /// </summary>
        public ulong GetRequiredBytes(string destinationPath_, List<string> targetFiles_)
        {
            UInt64 totalRequired = 0;
            UInt32 sectorPerCluster, bytesPerSector, freeClusters, totalClusters;

            if (!GetDiskFreeSpace(destinationPath_, out sectorPerCluster, out bytesPerSector, out freeClusters, out totalClusters))
                return UInt64.MaxValue;

            uint bytesPerCluster = bytesPerSector * sectorPerCluster;
            foreach (var t in targetFiles_)
            {
                if (File.Exists(t))
                {
                    FileInfo fileInfo = new FileInfo(t);
                    // Example: 512-byte sectors and 8 sectors per cluster give 4096-byte clusters;
                    // a 5000-byte file needs Ceiling(1.22) = 2 clusters, 8192 bytes, and a 0-byte
                    // file needs 0.
                    ulong all = (ulong)(Math.Ceiling(fileInfo.Length / (double)bytesPerCluster)) * bytesPerCluster;
                    totalRequired += all;
                }
            }
            return totalRequired;
        }

        /// <summary>
        /// Keys by DCFInfo.FilePath; a duplicate path makes Add throw, and the empty catch then
        /// returns the entries added so far.
        /// </summary>
        public Dictionary<string, DCFInfo> GetFileDictionary(string baseFolder, LIST_TARGET listTarget)
        {
            Dictionary<string, DCFInfo> dcfFileNames = new Dictionary<string, DCFInfo>();
            try
            {
                foreach (var dcf in GetFileList(baseFolder, listTarget))
                {
                    dcfFileNames.Add(dcf.FilePath, dcf);
                }
            }
            catch { }
            return dcfFileNames;
        }

        public List<string> GetInfoFiles(Dictionary<string, DCFInfo> dinfo)
        {
            List<string> infoFiles = new List<string>();
            foreach (var data in from data in dinfo where File.Exists(data.Value.InfoFilePath) select data)
            {
                infoFiles.Add(data.Value.InfoFilePath);
            }
            return infoFiles;
        }

        /// <summary>
        /// Both screens are cleared, then the front and rear path lists go over in one call, each
        /// in dictionary order.
        /// </summary>
        public void AddPlayList_FR(ref WPlayer player_, ref Dictionary<string, DCFInfo> f_, ref Dictionary<string, DCFInfo> r_)
        {
            player_.ClearPlayList(WPlayer.SCREEN.FRONT);
            player_.ClearPlayList(WPlayer.SCREEN.REAR);
            player_.AddPlayList_FR(f_.Select(d => d.Value.FilePath).ToList(), r_.Select(d => d.Value.FilePath).ToList());
        }

        public void AddPlayList(ref WPlayer player_, ref Dictionary<string, DCFInfo> dcfFileNames, WPlayer.SCREEN scrn_, bool newPlayList = true)
        {
            // Replaces the screen's list rather than appending to it.
            player_.ClearPlayList(scrn_);
            foreach (var dcf in dcfFileNames)
            {
                player_.AddPlayList(scrn_, dcf.Value.FilePath, false);
            }
        }

        public string ReplacePath(string filePath_, string sourcDir_, string destiDir_)
        {
            var file = Path.GetFullPath(filePath_);
            var source = Path.GetFullPath(sourcDir_);
            var destination = Path.GetFullPath(destiDir_);

            // A trailing separator on both directories keeps "C:\a" from matching within
            // "C:\ab\x"; every occurrence of the source in the path is replaced.
            if (source.Last() != Path.DirectorySeparatorChar) source += Path.DirectorySeparatorChar;
            if (destination.Last() != Path.DirectorySeparatorChar) destination += Path.DirectorySeparatorChar;

            // Example: file C:\a\x.mp4, source C:\a and destination D:\b give D:\b\x.mp4; a file
            // outside the source comes back as its full path unchanged.
            return file.Replace(source, destination);
        }

        public enum LIST_TARGET
        {
            VIDEO = 0,
            PICTURE = 1
        }

        private List<DCFInfo> GetFileList(string inputPath_, LIST_TARGET listTarget)
        {
            List<DCFInfo> fileNames = new List<DCFInfo>();

            // A null or empty root yields an empty list, as does any exception in the scan, since
            // fileNames is only replaced when GetFiles returns.
            if (string.IsNullOrEmpty(inputPath_)) return fileNames;

            try
            {
                string file_regx = listTarget == LIST_TARGET.VIDEO ? ConstClass.REG_DR400_FILE_VIDEO : ConstClass.REG_DR400_FILE_PIC;
                fileNames = GetFiles(inputPath_, ConstClass.REG_DR400_FOLDER, file_regx);
            }
            catch (Exception) { }

            return fileNames;
        }

        private List<DCFInfo> GetFiles(string rootPath_, string folderPattern, string filePattern)
        {
            Regex regxFolder = new Regex(folderPattern, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Regex regxFile = new Regex(filePattern, RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);
            List<DCFInfo> fileList = new List<DCFInfo>();

            // A name counts only if the first match spans the whole name; a pattern found inside a
            // longer name is rejected. Only direct subfolders of the root, and files directly
            // inside them, are scanned.
            var folders = from f in Directory.GetDirectories(rootPath_) where regxFolder.Match(Path.GetFileName(f)).Length == Path.GetFileName(f).Length select f;
            foreach (var folder in folders)
            {
                var files = from f in Directory.GetFiles(folder) where regxFile.Match(Path.GetFileName(f)).Length == Path.GetFileName(f).Length select f;
                foreach (var file in files)
                {
                    fileList.Add(new DCFInfo(file));
                }
            }

            fileList.Sort(DataClass.DCFInfo.DcfDateSort);
            return fileList;
        }
    }
}
