/*
 * Adapts an ImageButton to the image button view model. It loads drawables by resource name, maps
 * aspect modes to scale types and attaches click actions.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.App;
using Android.Views.Animations;
using UtilityLib.ViewModel;



namespace UtilityLib.Andro
{
    public class ImageButtonModelAndro : BaseModelAndro, IImageButtonViewModel
    {
        Activity _Context;

        public ImageButtonModelAndro(ImageButton iImgButton, Activity iContext, string iDefaultImage = null)
        {
            this.objView = iImgButton;
            this._Context = iContext;

            if (!String.IsNullOrEmpty(iDefaultImage))
            {
                this.SetImage(iDefaultImage);
            }
        }

        public void SetImage(string iImageName)
        {
            // The name is looked up exactly as given. There is no extension stripping or
            // lower-casing, unlike ImageModelAndro.SetImageById. An unknown name makes
            // GetIdentifier return 0.
            int imgID = _Context.Resources.GetIdentifier(iImageName, "drawable", _Context.PackageName);
            ((ImageView)this.objView).SetImageResource(imgID);
        }

        public void SetImageMode(ImageAspect aspect)
        {
            switch (aspect)
            {
                case ImageAspect.AspectFit:
                    ((ImageView)objView).SetScaleType(ImageView.ScaleType.FitCenter);
                    break;
                case ImageAspect.CenterCrop:
                    ((ImageView)objView).SetScaleType(ImageView.ScaleType.CenterCrop);
                    break;
                case ImageAspect.CenterInside:
                    ((ImageView)objView).SetScaleType(ImageView.ScaleType.CenterInside);
                    break;
                // Any aspect other than the three named ones stretches the image with FitXy.
                default:
                    ((ImageView)objView).SetScaleType(ImageView.ScaleType.FitXy);
                    break;
            }

        }

        /// <summary>
        /// Each call adds one more handler, so actions from earlier calls still run on every click.
        /// </summary>
        public void CustomClick(Action iAction)
        {
            ((ImageButton)objView).Click += delegate
            {
                iAction();
            };
        }
    }
}
