/*
 * One thumbnail tile: setImage keeps a local path and loads it through the downloader added in
 * Awake. Delete broadcasts that path as DeleteImage and detaches the tile.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ThroughUploadImage : MonoBehaviour
{
	public Image mImage;
	public Button mDeleteBut;

	private string mImageName;
	private SelbenexImageDownloader downloader;
	void Awake()
	{
		downloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
		mDeleteBut.onClick.AddListener(OnClickDeleteBut);
	}

	public void setImage(string imageName)
	{
		mImageName = imageName;
		downloader.LoadLocalImage(imageName);
	}
	void OnClickDeleteBut()
	{
		Messenger.Broadcast<string>("DeleteImage", mImageName);
		SelbenexUtil.DetachFromParent(this.gameObject);
	}
}
