/*
 * Declares the ImageAspect scaling modes and an image contract. Images load by name, URL, sized
 * file path or MemoryStream, and a sized stream can be read back from a path.
 */
using System.IO;

namespace UtilityLib.ViewModel
{
    public enum ImageAspect
    {
        FillXy,
        AspectFit,
        CenterCrop,
        CenterInside
    }
    public interface IImageViewModel
    {
        void SetImageById(string iImageName);
        void SetImageByurl(string IURL);
        void SetImageByPath(string iPath, int iWidth, int iheight);
        /// <summary>
        /// aThumb defaults to false when omitted.
        /// </summary>
        void SetImageByStream(MemoryStream aFoto, bool aThumb = false);
        MemoryStream GetStreamByPath(string iPath, int iWidth, int iheight);
        void SetImageMode(ImageAspect iAspect);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
