// Stand-in for the Android platform (Android.Graphics): not the real SDK; see README.
using System;
using System.IO;

namespace Android.Graphics
{
    // A bitmap keeps the encoded bytes it came from and the size read from their header
    // (PNG, JPEG, GIF); pixels are never decoded.
    public partial class Bitmap : Java.Lang.Object
    {
        byte[] _data;

        internal Bitmap(byte[] data, int width, int height) { _data = data; Width = width; Height = height; }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsRecycled { get; private set; }

        public enum CompressFormat { Jpeg = 0 }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored, and the original encoded bytes are written
            // unchanged. A recycled bitmap writes nothing yet still returns true, whereas Android
            // re-encodes the pixels and throws for a recycled bitmap.
            if (_data != null) stream.Write(_data, 0, _data.Length);
            return true;
        }

        public void Recycle() { IsRecycled = true; _data = null; }

        // An empty bitmap (a drawable whose image file is missing).
        internal static Bitmap CreateEmpty(int width, int height) => new Bitmap(null, width, height);
    }

    public static partial class BitmapFactory
    {
        public partial class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public bool InPurgeable { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName)) return null;
            return Decode(File.ReadAllBytes(pathName), opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var lBytes = new byte[length];
            Array.Copy(data, offset, lBytes, 0, length);
            return Decode(lBytes, opts);
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            if (!ReadSize(data, out int lWidth, out int lHeight)) return null;
            // A sample size above 1 divides both sides as given, e.g. 3 turns 300x200 into 100x66;
            // Android rounds it down to a power of two (2, giving 150x100).
            int lSample = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
            lWidth /= lSample;
            lHeight /= lSample;
            if (opts != null)
            {
                opts.OutWidth = lWidth;
                opts.OutHeight = lHeight;
                if (opts.InJustDecodeBounds) return null;
            }
            return new Bitmap(data, lWidth, lHeight);
        }

        static bool ReadSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                width = d[6] | (d[7] << 8);
                height = d[8] | (d[9] << 8);
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) return false;
                    byte lMarker = d[i + 1];
                    int lLen = (d[i + 2] << 8) | d[i + 3];
                    if (lMarker >= 0xC0 && lMarker <= 0xCF && lMarker != 0xC4 && lMarker != 0xC8 && lMarker != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + lLen;
                }
            }
            return false;
        }
    }
}
