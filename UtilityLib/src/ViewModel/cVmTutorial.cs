/*
 * Drives a paged image tutorial. Pages are lists of cTutorialItem, images are numbered globally
 * across pages, and two delegates tell the view either to switch page or to add an image within
 * the current page. In animated mode navigation moves a whole page at a time, and each page then
 * reveals its remaining images one by one on a background timer. Otherwise Avanti and Indietro
 * step one image at a time. The end callback runs when moving forward from the last page or image.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using UtilityLib.General;

namespace UtilityLib.ViewModel
{
    public class cTutorialItem
    {
        public string Titolo;
        public string Sottotitolo;
        public string ImmagineOriginale;
        public string Immagine;
    }
    public class cVmTutorial
    {
        public int TotalImagesCount = 0;
        /// <summary>
        /// Global image index, counting across all pages in order.
        /// </summary>
        public int IdxCurrentImage = 0;
        public int IdxCurrentPage = 0;
        private Action _endTutorialCallback;
        private bool _animated;
        private goToPage _goToPage;
        private addDetailImage _addDetailImage;
        private IDispatchOnUIThread _dispacher;
        private List<List<cTutorialItem>> _lstImages;
        /// <summary>
        /// Each new animated sequence takes the next id; an older sequence stops changing images
        /// once this value moves on.
        /// </summary>
        private int _idSequenza = 0;

        public cVmTutorial(goToPage aGoToPage, addDetailImage aAddDetailImage, List<List<cTutorialItem>> aLstImages, Action aEndTutorialCallback, IDispatchOnUIThread aDispacher, bool aAnimated)
        {
            _dispacher = aDispacher;
            _animated = aAnimated;
            _goToPage = aGoToPage;
            _addDetailImage = aAddDetailImage;
            _lstImages = aLstImages;
            _endTutorialCallback = aEndTutorialCallback;
            foreach (List<cTutorialItem> page in _lstImages)
            {
                foreach (cTutorialItem detail in page)
                {
                    TotalImagesCount++;
                }
            }
        }

        public void Avanti(bool aFromSwipe = false)
        {
            // A swipe on the last page is ignored rather than ending the tutorial; a non-swipe
            // call ends it.
            if (aFromSwipe && IdxCurrentPage == _lstImages.Count - 1) return;
            if (_animated)
            {
                if (IdxCurrentPage == _lstImages.Count - 1)
                {
                    _endTutorialCallback();
                    return;
                }

                SetCurrentImage(findFirstImageOfPage(IdxCurrentPage + 1));
                return;
            }
            // Example: with pages of 2 and 3 images, TotalImagesCount is 5, and Avanti at image 4
            // ends the tutorial.
            if (IdxCurrentImage == TotalImagesCount - 1)
            {
                _endTutorialCallback();
                return;
            }

            SetCurrentImage(IdxCurrentImage + 1);
        }

        public void Indietro()
        {
            // Backward moves stop at page 0 in animated mode, and at image 0 otherwise.
            if (IdxCurrentPage == 0 && (_animated || IdxCurrentImage == 0)) return;

            if (_animated)
            {
                SetCurrentImage(findFirstImageOfPage(IdxCurrentPage - 1));
                return;
            }
            SetCurrentImage(IdxCurrentImage - 1);
        }

        public delegate void addDetailImage(int aIdxImage, bool aFirstImage);
        public delegate void goToPage(int aPage, int aPrevPage);
        public void SetCurrentPage(int aPageIndex)
        {
            int firstImageIdx = findFirstImageOfPage(aPageIndex);
            // Does nothing when the tutorial already shows that page's first image.
            if (IdxCurrentImage != firstImageIdx || aPageIndex != IdxCurrentPage)
            {
                SetCurrentImage(firstImageIdx);
            }
        }

        public void SetCurrentImage(int aImageIndex, bool aAnimation = true)
        {
            // Walks the pages to find the one holding aImageIndex and collects the later images of
            // that same page for the animation. Example: for pages of 2 and 3 images and index 2,
            // the page is 1, its first image is 2, and the list is [3, 4]. An index past the last
            // image leaves pageIdx equal to the page count.
            List<int> lLstImmaginiPagina = new List<int>();
            bool trovato = false;
            int pageIdx = 0;
            int imageIdx = 0;
            foreach (List<cTutorialItem> page in _lstImages)
            {
                foreach (cTutorialItem detail in page)
                {
                    if (aImageIndex == imageIdx)
                    {
                        trovato = true;
                    }
                    else if (trovato)
                    {
                        lLstImmaginiPagina.Add(imageIdx);
                    }
                    imageIdx++;
                }
                if (trovato) break;
                pageIdx++;
            }
            int firstImageIdx = findFirstImageOfPage(pageIdx);
            // Changing page resets to the page's first image and calls goToPage with the new and
            // the old page. Within the same page, addDetailImage gets the image and whether it is
            // the page's first.
            if (IdxCurrentPage != pageIdx)
            {

                //cambio pagina
                int oldIdxPage = IdxCurrentPage;
                IdxCurrentPage = pageIdx;
                IdxCurrentImage = firstImageIdx;
                _goToPage(IdxCurrentPage, oldIdxPage);
            }
            else
            {
                //cambio immagine nella pagina
                IdxCurrentImage = aImageIndex;
                _addDetailImage(IdxCurrentImage, firstImageIdx == IdxCurrentImage);
            }
            // Only the top-level call starts the sequence. Each follow-up image is shown 1.5 s
            // apart on the UI thread with aAnimation false, so the steps do not chain new
            // sequences; a later top-level call stops the sequence still running.
            if (aAnimation && _animated)
            {
                // Only the top-level call starts a sequence. Each follow-up image is shown 1.5 s
                // apart on the UI thread with aAnimation false, so the steps do not start new
                // sequences.
                int lIdSequenza = ++_idSequenza;
                Task.Factory.StartNew(() =>
                {
                    foreach (var lImageIdx in lLstImmaginiPagina)
                    {
                        Thread.Sleep(1500);

                        _dispacher.Invoke(() =>
                        {
                            if (lIdSequenza == _idSequenza)
                                SetCurrentImage(lImageIdx, false);

                        });
                    }
                });
            }
        }
        private int findFirstImageOfPage(int aIdxPage)
        {
            // Returns the global index of a page's first image. An empty or out-of-range page
            // falls through to 0.
            int pageIdx = 0;
            int imageIdx = 0;
            foreach (List<cTutorialItem> page in _lstImages)
            {
                foreach (cTutorialItem detail in page)
                {
                    if (pageIdx == aIdxPage)
                    {
                        return imageIdx;
                    }
                    imageIdx++;
                }
                pageIdx++;
            }
            return 0;
        }

    }
}
