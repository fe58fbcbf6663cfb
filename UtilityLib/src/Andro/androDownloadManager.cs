/*
 * Downloads an image over HTTP and decodes it into a Bitmap, either at full size or subsampled
 * toward a 70x70 target. The synchronous path returns null when no bytes come back. The
 * asynchronous path reports the bitmap and an error flag through the callback. Subsampling decodes
 * twice: first only the bounds, then the pixels with the sample size from CalculateInSampleSize.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net;
using Android.Graphics;
using Android.Provider;



namespace UtilityLib.Andro
{
    public class androDownloadManager
    {
        public delegate void downloadCallBack(Bitmap aImage, bool aError);

        public static Bitmap GetImageBitmapFromUrl(string aUrl, bool qualitySample)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(aUrl);

                // Empty data skips decoding, so the method returns null. A network failure in
                // DownloadData propagates to the caller.
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    if (qualitySample)
                    {
                        imageBitmap = DecodeSampledBitmapFromByte(imageBytes, 70, 70);
                    }
                    else
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            }

            return imageBitmap;
        }

        public static void GetImageBitmapFromUrlAsync(string aUrl, bool qualitySample, downloadCallBack aCompleted)
        {
            using (var webClient = new WebClient())
            {
                webClient.DownloadDataTaskAsync(aUrl);

                webClient.DownloadDataCompleted += delegate(object sender, DownloadDataCompletedEventArgs e)
                {
                    Bitmap imageBitmap = null;
                    try
                    {
                        if (e.Result != null && e.Result.Length > 0)
                        {
                            if (qualitySample)
                            {
                                imageBitmap = DecodeSampledBitmapFromByte(e.Result, 70, 70);
                            }
                            else
                            {
                                imageBitmap = BitmapFactory.DecodeByteArray(e.Result, 0, e.Result.Length);
                            }
                        }
                    }
                    catch { }                  

                    // The error flag is simply whether no bitmap came out, so empty data, a failed
                    // decode and a failed download all report true. Reading e.Result after a
                    // failed download throws, and that is caught above.
                    aCompleted(imageBitmap, (imageBitmap == null));
                };
            }
        }

        private static Bitmap DecodeSampledBitmapFromByte(byte[] res, int reqWidth, int reqHeight)
        {
            // With InJustDecodeBounds set, the first pass only fills OutWidth and OutHeight and
            // allocates no pixels.
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeByteArray(res, 0, res.Length, options);
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeByteArray(res, 0, res.Length, options);
        }

        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                // The ratio uses the shorter side. For a 400x300 image and a 70x70 target, width
                // is larger, so 300/70 = 4.28, truncated to 4, and the decode yields 100x75. An
                // image already within the target keeps 1.
                inSampleSize = width > height ? height / reqHeight : width / reqWidth;
            }
            return (int)inSampleSize;
        }
    }
}
