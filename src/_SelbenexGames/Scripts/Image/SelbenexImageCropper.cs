/*
 * Crops a texture shown in a RawImage to the RectTransform's aspect ratio by setting uvRect
 * instead of stretching the image. The setter compares the texture's width/height ratio with the
 * rect's, then keeps either a full-width top band or a full-height centred band.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    public class SelbenexImageCropper : MonoBehaviour
    {
        RawImage mRawImage;
        RectTransform mRectTransform;

        void Awake()
        {
            mRawImage = GetComponent<RawImage>();
            mRectTransform = GetComponent<RectTransform>();
        }

        public Texture texture
        {
            get
            {
                return mRawImage.texture;
            }
            set
            {
                Texture tt = value;
                var imgWith = tt.width;
                float imgheight = tt.height;
                float imgradio = imgWith / imgheight;
                float targetWidth = mRectTransform.rect.width;
                float targetHeight = mRectTransform.rect.height;
                float targetRadio = targetWidth / targetHeight;

                mRawImage.texture = tt;
                // A zero-width rect gives a ratio of 0, so 2:3 is used instead.
                if (targetRadio == 0)
                {
                    targetRadio = 2f / 3f;
                }
                // Equal ratios leave uvRect as it was.
                if (imgradio == targetRadio)
                {

                }
                else if (imgradio < targetRadio)
                {

                    // When the texture is narrower than the target, full width is kept along with
                    // the top fraction h = image ratio / target ratio. A 100×200 texture in a
                    // 200×200 rect gives h = 0.5 and uvRect (0, 0.5, 1, 0.5), the top half.
                    float h = (imgWith / imgheight) * (1 / targetRadio);
                    mRawImage.uvRect = new Rect(0, 1 - h, 1, h);
                }
                else
                {

                    // When the texture is wider, a centred band of width w = target ratio / image
                    // ratio is kept; 400×100 in a square rect gives w = 0.25 starting at u =
                    // 0.375.
                    float w = (imgheight / imgWith) * targetRadio;
                    mRawImage.uvRect = new Rect((1 - w) / 2, 0, w, 1);
                }

            }
        }
    }
}
