/*
 * Collects Exif tags per image and writes them into an encoded JPEG as a hand-built APP1 segment.
 * AddTag keeps a copy of each value in a weak table keyed by the image, with one entry per tag
 * number, so adding the same tag again replaces the earlier one. InsertTags reads those entries,
 * splits them into IFD0, Exif and GPS groups, lays them out as a little-endian TIFF block and
 * splices the block in after the first two bytes of the JPEG. Tags must therefore be added to the
 * same image object before InsertTags runs on it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace MPlayer_FormVer.DataProcessing
{
    /// <summary>
    /// キャプチャ画像のExifタグ。AddTagで画像ごとに集め、JPEG保存時にAPP1セグメントとして書き込む
    /// (GDI+の実装によっては新規ビットマップのSetPropertyItemも保存時のExif出力もできないため)
    /// </summary>
    public static class Exif
    {
        /// <summary>
        /// タグ番号。0x0100未満はGPS IFD、0x8000以上はExif IFD、それ以外はIFD0に入る
        /// </summary>
        public enum ID
        {
            GPS_VER = 0x0000,
            LAT_NorS = 0x0001,
            LATITUDE = 0x0002,
            LNG_EorW = 0x0003,
            LONGITUDE = 0x0004,
            SPEED_UNIT = 0x000C,
            SPEED = 0x000D,
            DIR_UNIT = 0x0010,
            DIR = 0x0011,
            GPSTYPE = 0x0012,
            MANUFACTURER = 0x010F,
            SOFTWARE = 0x0131,
            EXIF_VER = 0x9000,
            RECORD_DATE = 0x9003,
        }

        // Exifの型
        private const short TYPE_BYTE = 1;
        private const short TYPE_ASCII = 2;
        private const short TYPE_LONG = 4;
        private const short TYPE_RATIONAL = 5;
        private const short TYPE_UNDEFINED = 7;
        private const int TAG_EXIF_IFD = 0x8769;
        private const int TAG_GPS_IFD = 0x8825;

        /// <summary>
        /// The table matches images by object identity and does not keep an image alive, so a
        /// bitmap's tags go away with the bitmap; the SortedDictionary keeps them ordered by tag
        /// number.
        /// </summary>
        private static readonly ConditionalWeakTable<Image, SortedDictionary<int, PropertyItem>> tags =
            new ConditionalWeakTable<Image, SortedDictionary<int, PropertyItem>>();

        /// <summary>
        /// タグを画像に追加する。itemは値の入れ物として使い回せる
        /// </summary>
        public static void AddTag(Bitmap bmp_, PropertyItem item_, ID id_, byte[] value_)
        {
            // The caller's item is filled in as well, but the stored entry is a new item over a
            // cloned array, so reusing item_ or changing value_ afterwards leaves added tags
            // untouched.
            item_.Id = (int)id_;
            item_.Type = GetType(id_);
            item_.Len = value_.Length;
            item_.Value = value_;
            tags.GetOrCreateValue(bmp_)[item_.Id] = CreateItem(item_.Id, item_.Type, (byte[])value_.Clone());
        }

        /// <summary>
        /// JPEGのSOIの直後に、画像に追加されたタグのAPP1(Exif)セグメントを挿入する
        /// </summary>
        public static byte[] InsertTags(byte[] jpeg_, Image image_)
        {
            SortedDictionary<int, PropertyItem> items;
            // An image with no tags gets its JPEG bytes back unchanged, with no APP1 segment.
            if (!tags.TryGetValue(image_, out items) || items.Count == 0)
                return jpeg_;
            List<PropertyItem> gps = items.Values.Where(d => d.Id < 0x0100).ToList();
            List<PropertyItem> exif = items.Values.Where(d => d.Id >= 0x8000).ToList();
            List<PropertyItem> ifd0 = items.Values.Where(d => 0x0100 <= d.Id && d.Id < 0x8000).ToList();

            // Pointer entries carry the offset of their IFD, known only after the sizes are.
            PropertyItem exifPointer = null, gpsPointer = null;
            if (exif.Count > 0)
                ifd0.Add(exifPointer = CreateItem(TAG_EXIF_IFD, TYPE_LONG, new byte[4]));
            if (gps.Count > 0)
                ifd0.Add(gpsPointer = CreateItem(TAG_GPS_IFD, TYPE_LONG, new byte[4]));
            // Offsets count from the TIFF header: IFD0 follows the 8-byte header, the Exif IFD
            // follows IFD0, and the GPS IFD follows that. With only GPS tags and one short IFD0
            // value, IFD0 has two entries of 2 + 24 + 4 = 30 bytes, so gpsOffset is 38.
            int exifOffset = 8 + GetIfdSize(ifd0);
            int gpsOffset = exifOffset + (exif.Count > 0 ? GetIfdSize(exif) : 0);
            if (exifPointer != null)
                exifPointer.Value = BitConverter.GetBytes(exifOffset);
            if (gpsPointer != null)
                gpsPointer.Value = BitConverter.GetBytes(gpsOffset);

            using (MemoryStream tiff = new MemoryStream())
            {
                // TIFF header, little endian, IFD0 at offset 8
                tiff.Write(new byte[] { 0x49, 0x49, 0x2A, 0x00, 0x08, 0x00, 0x00, 0x00 }, 0, 8);
                // WriteIfd puts each IFD at the current end of the stream, so the IFDs must be
                // written in the order the offsets above assume.
                WriteIfd(tiff, ifd0);
                if (exif.Count > 0)
                    WriteIfd(tiff, exif);
                if (gps.Count > 0)
                    WriteIfd(tiff, gps);

                byte[] header = Encoding.ASCII.GetBytes("Exif\0\0");
                // The segment length counts its own two bytes, the Exif header and the TIFF block,
                // but not the FF E1 marker; it is written big-endian in two bytes.
                int length = 2 + header.Length + (int)tiff.Length;
                using (MemoryStream result = new MemoryStream())
                {
                    // The first two bytes are taken to be the SOI marker, so the new segment sits
                    // right after it.
                    result.Write(jpeg_, 0, 2);
                    result.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
                    result.Write(header, 0, header.Length);
                    tiff.WriteTo(result);
                    result.Write(jpeg_, 2, jpeg_.Length - 2);
                    return result.ToArray();
                }
            }
        }

        /// <summary>
        /// The GPS version is BYTE, the Exif version is UNDEFINED, coordinates, speed and direction
        /// are RATIONAL, and every other tag, reference letters included, is ASCII.
        /// </summary>
        private static short GetType(ID id_)
        {
            switch (id_)
            {
                case ID.GPS_VER:
                    return TYPE_BYTE;
                case ID.EXIF_VER:
                    return TYPE_UNDEFINED;
                case ID.LATITUDE:
                case ID.LONGITUDE:
                case ID.SPEED:
                case ID.DIR:
                    return TYPE_RATIONAL;
                default:
                    return TYPE_ASCII;
            }
        }

        private static PropertyItem CreateItem(int id_, short type_, byte[] value_)
        {
            // PropertyItem has no public constructor, so an instance is created without running
            // one and its fields are set here.
            var item = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            item.Id = id_;
            item.Type = type_;
            item.Len = value_.Length;
            item.Value = value_;
            return item;
        }

        /// <summary>
        /// IFDの大きさ: 件数(2) + エントリ(12×n) + 次IFD(4) + 4バイトを超える値(偶数に揃える)
        /// </summary>
        private static int GetIfdSize(List<PropertyItem> items_)
        {
            // Values of up to four bytes sit inside their entry; longer values are padded to an
            // even length. A single tag with a 16-byte value gives 2 + 12 + 4 + 16 = 34.
            return 2 + 12 * items_.Count + 4 + items_.Where(d => d.Value.Length > 4).Sum(d => (d.Value.Length + 1) & ~1);
        }

        private static void WriteIfd(MemoryStream stream_, List<PropertyItem> items_)
        {
            // This sorts the caller's list in place, so entries are written in ascending tag
            // order.
            items_.Sort((a, b) => a.Id.CompareTo(b.Id));
            int start = (int)stream_.Length;
            // Out-of-line values start right after the entry table and the next-IFD link; because
            // the stream begins with the TIFF header, these positions are already header-relative
            // offsets.
            int dataOffset = start + 2 + 12 * items_.Count + 4;
            BinaryWriter writer = new BinaryWriter(stream_);
            List<byte> data = new List<byte>();
            writer.Write((ushort)items_.Count);
            foreach (PropertyItem item in items_)
            {
                // The count is in units of the type: three rationals (24 bytes) are written as
                // count 3, while an ASCII string is written as its byte count.
                int unit = (item.Type == TYPE_RATIONAL) ? 8 : (item.Type == TYPE_LONG) ? 4 : 1;
                writer.Write((ushort)item.Id);
                writer.Write((ushort)item.Type);
                writer.Write(item.Value.Length / unit);
                if (item.Value.Length <= 4)
                {
                    writer.Write(item.Value);
                    // Short values are left-aligned and zero-padded to fill the four-byte value
                    // field.
                    writer.Write(new byte[4 - item.Value.Length]);
                }
                else
                {
                    writer.Write(dataOffset + data.Count);
                    data.AddRange(item.Value);
                    // Padding keeps the next value on an even offset, matching what GetIfdSize
                    // counted.
                    if (data.Count % 2 == 1)
                        data.Add(0);
                }
            }
            writer.Write(0); // 次のIFDなし
            writer.Write(data.ToArray());
            writer.Flush();
        }
    }
}
