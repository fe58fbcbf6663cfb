using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using System.IO;
using Android.Media;

namespace UtilityLib.Andro
{
    public static class BitmapExtensions
    {
        public static void RecycleBitmap(this ImageView imageView)
        {
            //try to recycle it if there is one
            if (imageView == null)
            {
                return;
            }

            // Only a bitmap drawable has a bitmap to recycle; the view lets go of it first, so it
            // never draws a recycled bitmap.
            var drawable = imageView.Drawable as BitmapDrawable;
            if (drawable != null)
            {
                imageView.SetImageDrawable(null);
                drawable.Bitmap.Recycle();
            }
        }
        /// <summary>
        /// Decodes the file at a reduced size chosen by an integer sample factor, so the result is
        /// roughly but not exactly the requested size.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk

            BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true, InJustDecodeBounds = true };
            // With InJustDecodeBounds set, this call reads only the dimensions and returns no
            // pixels.
            BitmapFactory.DecodeFile(fileName, options);
            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;

            // Next we calculate the ratio that we need to resize the image by
            // in order to fit the requested dimensions.
            int inSampleSize = 1;

            if (outHeight > height || outWidth > width)
            {
                // Uses the shorter side for the ratio. Example: 4000x3000 into 800x600 gives
                // 3000/600 = 5. Integer division can yield 0, which the decoder treats like 1.
                inSampleSize = outWidth > outHeight
                    ? outHeight / height
                    : outWidth / width;
            }

            // Now we will load the image and have BitmapFactory resize it for us.
            options.InSampleSize = inSampleSize;
            // Must be cleared, or the second decode would again return only bounds.
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeFile(fileName, options);
        }

        /// <summary>
        /// Lowers JPEG quality in steps of 10 from 100 down to no less than 50 until the output
        /// fits aMaxKByte kilobytes. Returns false if it still does not fit.
        /// </summary>
        public static bool CompressImageIntoStream(this Bitmap aImage, int aMaxKByte, System.IO.Stream aStream)
        {
            int nQuality = 100, limitQuality = 50;

            // Example: 200 KB becomes 204800 bytes.
            int maxKByte = aMaxKByte * 1024;

            MemoryStream ms = new MemoryStream();
            aImage.Compress(Bitmap.CompressFormat.Jpeg, nQuality, ms);
            while (ms.Length > maxKByte && nQuality > limitQuality)
            {
                // Starts a fresh stream so each attempt measures only its own output.
                ms = new MemoryStream();
                nQuality -= 10;
                aImage.Compress(Bitmap.CompressFormat.Jpeg, nQuality, ms);
            }
            // Rewinds the stream so CopyTo copies from the start.
            ms.Position = 0;
            ms.CopyTo(aStream);
            // This check reads aStream.Length, so the stream must support Length, and bytes
            // already in it count toward the limit.
            if (aStream.Length <= maxKByte)
                return true;
            else
                return false;
        }
    }
}
