/*
 * Adds an image downloader in Awake, so DownloaderImage can be called only after Awake; it
 * downloads the given name in mode 2.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionMomContentImage : MonoBehaviour
{
    public RawImage image;
    private SelbenexImageDownloader mHeaderdownloader;

    void Awake()
    {
        mHeaderdownloader = image.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    public void DownloaderImage(string imageName)
    {
        mHeaderdownloader.Download(imageName, 2);
        Debug.LogError("http://images.example/upload/"+imageName);

    }
}
