/*
 * Adapts an ImageView to the image view model. It fills the view from a drawable name, an
 * in-memory photo, a URL or a file path. A URL is downloaded on a background task, and the result
 * returns to the UI through the view model's Dispatcher, which BaseActivity.OnResume assigns. A
 * stream is decoded twice, first for its size and then with a sample factor. The path helpers
 * resize through BitmapExtensions.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Views.Animations;
using Android.Views;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class ImageModelAndro : BaseModelAndro, IImageViewModel
    {
        Activity _Context;
        /// <summary>
        /// Only its Dispatcher is used, by SetImageByurl.
        /// </summary>
        cBaseViewModel _ModelClass;

        public ImageModelAndro(ImageView iImg, Activity iContext, cBaseViewModel iModelClass, string iDefaultImage = null)
        {
            this.objView = iImg;
            this._Context = iContext;
            this._ModelClass = iModelClass;

            if (!String.IsNullOrEmpty(iDefaultImage))
            {
                this.SetImageById(iDefaultImage);
            }
        }

        #region IImageViewModel
        public void SetImageById(string iImageName)
        {
            //pulisco eventulai estensioni
            string lExtension = System.IO.Path.GetExtension(iImageName);
            // For example, "Logo.PNG" has ".PNG" removed and becomes "logo". Replace removes every
            // occurrence of the extension text, not only the trailing one. The result is
            // lower-cased before GetIdentifier looks it up.
            string imgPulita = (String.IsNullOrEmpty(lExtension) ? iImageName : iImageName.Replace(lExtension, string.Empty)).ToLower();
            int imgID = _Context.Resources.GetIdentifier(imgPulita, "drawable", _Context.PackageName);
            ((ImageView)this.objView).SetImageResource(imgID);
        }

        /// <summary>
        /// The first decode with InJustDecodeBounds reads only the size of the image.
        /// </summary>
        public void SetImageByStream(MemoryStream aFoto, bool aThumb = false)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeByteArray(aFoto.ToArray(), 0, (int)aFoto.Length, options);

            // A thumbnail is sampled down to about 70 px on its shorter side, as the downloaded
            // thumbnails are; a factor of 0 decodes like 1.
            int scaleFact = 1;
            if (aThumb)
                scaleFact = Math.Min(options.OutWidth, options.OutHeight) / 70;
            // Fresh options turn InJustDecodeBounds off, so the second decode returns pixels.
            options = new BitmapFactory.Options();
            options.InSampleSize = scaleFact;
            Bitmap bmpThumbnail = BitmapFactory.DecodeByteArray(aFoto.ToArray(), 0, (int)aFoto.Length, options);


            ((ImageView)this.objView).SetImageBitmap(bmpThumbnail);
        }

        public void SetImageByurl(string IURL)
        {
            // The download runs off the UI thread, and the view is touched only inside
            // Dispatcher.Invoke. The Dispatcher must already be set, which happens when a
            // BaseActivity resumes.
            Task.Factory.StartNew(() =>
            {

                var lImage = androDownloadManager.GetImageBitmapFromUrl(IURL, false);

                _ModelClass.Dispatcher.Invoke(() =>
                {
                    //aggiunta fade
                    // animation loading fade in
                    var animation = AnimationUtils.LoadAnimation(_Context, Resource.Animation.fadein);
                    ((ImageView)this.objView).StartAnimation(animation);

                    ((ImageView)this.objView).SetImageBitmap(lImage);
                });

            });
        }

        public void SetImageMode(ImageAspect iAspect)
        {
            switch (iAspect)
            {
                case ImageAspect.AspectFit:
                    ((ImageView)this.objView).SetScaleType(ImageView.ScaleType.FitCenter);
                    break;
                case ImageAspect.CenterCrop:
                    ((ImageView)this.objView).SetScaleType(ImageView.ScaleType.CenterCrop);
                    break;
                case ImageAspect.CenterInside:
                    ((ImageView)this.objView).SetScaleType(ImageView.ScaleType.CenterInside);
                    break;
                default:
                    ((ImageView)this.objView).SetScaleType(ImageView.ScaleType.FitXy);
                    break;
            }
        }

        #endregion

        public void SetImageByPath(string iPath, int iWidth, int iheight)
        {
            Java.IO.File file = new Java.IO.File(iPath);

            // The File object only passes its path on. Resizing to iWidth by iheight happens in
            // LoadAndResizeBitmap.
            Bitmap imageBitmap = BitmapExtensions.LoadAndResizeBitmap(file.Path, iWidth, iheight);
            ((ImageView)this.objView).SetImageBitmap(imageBitmap);
        }

        public MemoryStream GetStreamByPath(string iPath, int iWidth, int iheight)
        {
            Java.IO.File file = new Java.IO.File(iPath);

            Bitmap imageBitmap = BitmapExtensions.LoadAndResizeBitmap(file.Path, iWidth, iheight);

            MemoryStream ms = new MemoryStream();
            // The resized bitmap is compressed into a new stream, which is returned to the caller.
            BitmapExtensions.CompressImageIntoStream(imageBitmap, 250, ms);


            return ms;
        }
    }
}
