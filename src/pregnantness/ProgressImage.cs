/*
 * Sets an image's fill amount, which Unity clamps to 0 to 1.
 */
using Selbenex;
using UnityEngine.UI;
public class ProgressImage : SelbenexView
{
    public Image mProgressImage;
    public void setProgress(float progress)
    {
        mProgressImage.fillAmount = progress;
    }
}
