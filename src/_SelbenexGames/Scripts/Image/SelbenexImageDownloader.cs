/*
 * Loads a texture into the Image or RawImage on the same GameObject, either from a local file path
 * or by image name from a remote upload server, with a disk cache under
 * persistentDataPath/imgCache/<size>. A static registry of LoadingNode entries lets requests share
 * work. The first request for a name loads it, and requests arriving while it is pending only add
 * their callback, so one load updates every waiting component. The remote path reads the cached
 * file first and falls back to a network download, which is written into the cache. If that fails
 * and errorImage is set, errorImage goes to the callbacks. Image targets get a new Sprite;
 * RawImage targets get the texture through a SelbenexImageCropper component.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Selbenex
{
    public class SelbenexImageDownloader : SelbenexMonobehaviour
    {
        /// <summary>
        /// Shared by all instances and keyed only by image name, not by url or size. Two pending
        /// requests for "a.png" at sizes 0 and 2 therefore both get whichever result the first one
        /// loads. An entry is removed once its load finishes.
        /// </summary>
        static Dictionary<string, LoadingNode> LoadingNodeList = new Dictionary<string, LoadingNode>();

        string loadImgName;
        Image mImg = null;


        Image img //图片组件
        {
            get
            {
                if (mImg == null)
                {
                    // Looked up lazily and cached, so the first use after the component is added
                    // does the GetComponent call.
                    mImg = GetComponent<Image>();
                }
                return mImg;
            }
        }

        RawImage mRawImg = null;
        RawImage RawImg
        {
            get
            {
                if (mRawImg == null)
                {
                    mRawImg = GetComponent<RawImage>();
                }
                return mRawImg;
            }
        }

        Component imgTarget
        {
            get
            {
                // When both components are present, Image wins; with neither, the result is null
                // and the setters below do nothing.
                if (img != null) return img;
                if (RawImg != null) return RawImg;
                return null;
            }
        }

        public Texture2D defaultImage { get; set; } // 默认图片
        Texture2D mErrorImage = null;
        /// <summary>
        /// Also the fallback for failed remote loads. When it is null, failed loads call no
        /// callbacks, and the target keeps its current picture.
        /// </summary>
        public Texture2D errorImage     //错误图片
        {
            get
            {
                return mErrorImage;
            }

            set
            {
                mErrorImage = value;
            }
        }
        string mFilePath = null;
        /// <summary>
        /// 缓存文件夹
        /// </summary>
        public string filePath
        {
            get
            {
                // Computed once per instance. The first access creates the imgCache directory
                // under persistentDataPath when it is missing.
                if (mFilePath == null)
                {
                    string cachePath = Application.persistentDataPath;
                    mFilePath = cachePath + "/imgCache/";
                    if (!Directory.Exists(mFilePath))
                    {
                        Directory.CreateDirectory(mFilePath);
                    }
                }
                return mFilePath;
            }
        }

        /// <summary>
        /// 分隔符
        /// </summary>
        public char Sperator
        {
            get
            {

                return '/';

            }
        }

        /// <summary>
        /// 加载本地图片
        /// </summary>
        /// <param name="path">图片路径</param>
        public void LoadLocalImage(string path)
        {
            StartCoroutine(_LoadLocalImage(path));
        }

        private IEnumerator _LoadLocalImage(string path)
        {

            // Expects an absolute local path, turned into a file URL; the texture handler builds a
            // readable texture from the file.
            UnityWebRequest uwr = new UnityWebRequest("file://" + path);
            DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
            uwr.downloadHandler = downloadTexture;
            yield return uwr.SendWebRequest();
            while (!uwr.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!uwr.isNetworkError && !uwr.isHttpError)
            {

                if (downloadTexture.texture == null)
                {
                    // errorImage may be null, and both setters return early on a null texture, so
                    // the target is left unchanged.
                    SetImage(imgTarget, errorImage);
                }
                else
                {
                    SetImage(imgTarget, downloadTexture.texture);
                }
            }
            else
            {
                SetImage(imgTarget, errorImage);  //网络加载失败
            }
        }


        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="imgName">图片url</param>
        /// <param name="size">0 小图 1 中图 2 大图</param>
        public void Download(string imgName, Texture2D defImg, int size = 0)
        {
            // A null defImg leaves any errorImage already set in place.
            if (defImg != null)
            {
                errorImage = defImg;
            }
            Download(imgName, size);
        }

        public void Download(string imgName, int size = 0)
        {
            // Returns without starting a load, so no callback runs for a null or empty name.
            if (string.IsNullOrEmpty(imgName))
            {
                return;
            }

            string imgUrl = "http://app.example/upload/" + imgName;

            // Picks the server folder. For "a.png", size 0 gives upload/mini/a.png and size 1
            // gives upload/midd/a.png. Size 2 or any other value keeps upload/a.png. size is also
            // reused as the cache subfolder name.
            switch (size)
            {
                case 0: //小图
                    imgUrl = "http://app.example/upload/mini/" + imgName;
                    break;
                case 1: //中图
                    imgUrl = "http://app.example/upload/midd/" + imgName;
                    break;
                case 2: //大图
                    break;
                default:
                    break;
            }
            SelbenexUtil.Log("url == " + imgUrl);
            Download(imgUrl, imgName, size);
        }

        public void Download(string url, string imgName, int size = 0)
        {
            // imgName is both the registry key and the cache file name; url is fetched only on a
            // cache miss. This instance's SetImage is the callback, so each requester updates its
            // own target.
            StartCoroutine(DownloadAsync(url, imgName, SetImage, size));
        }



        IEnumerator DownloadAsync(string url, string imgName, Callback<Texture> callback, int size)
        {


            // A load for this name is already pending: the callback is queued on its node and this
            // coroutine ends, leaving delivery to the first loader.
            if (LoadingNodeList.ContainsKey(imgName))
            {
                LoadingNodeList[imgName].callbacks.Add(callback);

                JsonData akeys = new JsonData();
                foreach (string key in LoadingNodeList.Keys)
                {
                    akeys.Add(key);
                }
                Debug.LogError(imgName + " 内存 已有加载中的处理 增加回调  keys   " + akeys.ToJson());
                yield break;
            }
            else
            {
                LoadingNode itemNode = new LoadingNode(imgName);
                itemNode.callbacks.Add(callback);
                LoadingNodeList.Add(imgName, itemNode);

                JsonData keys = new JsonData();
                foreach (string key in LoadingNodeList.Keys)
                {
                    keys.Add(key);
                }
                Debug.LogError("内存没有，去本地取======");


            }


            /// 1.***** 拿取本地缓存图片 *****
            yield return LoadImage(imgName, url, size);
        }
        IEnumerator LoadImage(string imgName, string url, int size)
        {

            // filePath ends in "/", so size 0 gives ".../imgCache/0".
            string dir = filePath + size;
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            string path = dir + "/" + imgName;

            // A name that resolves outside the size folder, such as one containing "../", is never
            // read or fetched. The node is completed with errorImage, if set, and removed from the
            // registry.
            if (!IsInsideFolder(dir, path))
            {
                LoadingNode outsideNode = LoadingNodeList[imgName];
                outsideNode.isLoaded = true;
                if (errorImage) //如果没有错误图片则不处理
                {
                    outsideNode.InvokeAllCallbacks(errorImage);
                }
                LoadingNodeList.Remove(imgName);
                yield break;
            }

            // A failed read, such as no cached file, takes the else branch below and goes to the
            // network.
            UnityWebRequest uwr = new UnityWebRequest("file://" + path);
            DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
            uwr.downloadHandler = downloadTexture;
            yield return uwr.SendWebRequest();
            while (!uwr.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!uwr.isNetworkError && !uwr.isHttpError)
            {
                /// 从本地拿取图片 
                if (downloadTexture.texture == null)
                {
                    LoadingNode node = LoadingNodeList[imgName];
                    node.isLoaded = true;
                    if (errorImage) //如果没有错误图片则不处理
                    {
                        node.InvokeAllCallbacks(errorImage);
                    }

                    LoadingNodeList.Remove(imgName);

                    JsonData keys = new JsonData();
                    foreach (string akey in LoadingNodeList.Keys)
                    {
                        keys.Add(akey);
                    }

                }
                else
                {
                    LoadingNode node = LoadingNodeList[imgName];
                    node.isLoaded = true;
                    node.InvokeAllCallbacks(downloadTexture.texture);
                    LoadingNodeList.Remove(imgName);
                    JsonData keys = new JsonData();
                    foreach (string akey in LoadingNodeList.Keys)
                    {
                        keys.Add(akey);
                    }
                }
            }
            else
            {
                /// 2.***** 在本地缓存中不存在此图片，进行网络请求下载并缓存到本地 *****
                yield return DownloadImageFromNetwork(url, imgName, size);
            }

        }


        private IEnumerator DownloadImageFromNetwork(string url, string imgName, int size)
        {
            UnityWebRequest uwr = new UnityWebRequest(url);
            DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
            uwr.downloadHandler = downloadTexture;
            yield return uwr.SendWebRequest();
            while (!uwr.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // Looked up once; the node is removed at the end of this method on every outcome.
            LoadingNode node = LoadingNodeList[imgName];
            if (!uwr.isNetworkError && !uwr.isHttpError)
            {
                /// 下载完图片保存到本地
                if (downloadTexture.texture == null)
                {
                    if (errorImage) //如果没有错误图片则不处理
                    {
                        node.InvokeAllCallbacks(errorImage);
                    }

                }
                else
                {


                    // The handler's data is the raw response body, so the cache holds the file as
                    // served, not a re-encoded texture.
                    byte[] bytes = downloadTexture.data;
                    FileStream fileStream = null;

                    string saveDir = filePath + size;
                    string savePath = saveDir + "/" + imgName;
                    // Same containment check as LoadImage. A name outside the folder is not
                    // written to disk, but the downloaded texture is still delivered.
                    if (IsInsideFolder(saveDir, savePath))
                    {
                        fileStream = new FileStream(savePath, FileMode.Create);
                        fileStream.Write(bytes, 0, bytes.Length);
                        fileStream.Close();
                    }

                    yield return new WaitForEndOfFrame();

                    node.InvokeAllCallbacks(downloadTexture.texture);

                }
            }
            else
            {
                if (errorImage) //如果没有错误图片则不处理
                {
                    node.InvokeAllCallbacks(errorImage);
                }
            }

            // The entry is removed only after the callbacks have run. A later request for the same
            // name then starts a fresh load, which reads the file cached above.
            LoadingNodeList.Remove(imgName);
            JsonData data = new JsonData();
            foreach (var imgd in LoadingNodeList.Keys)
            {
                data.Add(imgd);
            }
        }

        private static bool IsInsideFolder(string dir, string path)
        {
            // GetFullPath resolves ".." segments. The trailing separator keeps a sibling folder
            // such as "imgCache/0x" from matching the root "imgCache/0".
            string root = Path.GetFullPath(dir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// 给该脚本挂在的目标物体设置图片
        /// </summary>
        void SetImage(Texture texture)
        {
            // Skipped when there is no target or the target's own GameObject is inactive
            // (activeSelf, not activeInHierarchy); unused assets are unloaded either way.
            if (imgTarget && imgTarget.gameObject.activeSelf)
            {
                SetImage(imgTarget, texture as Texture2D);
            }

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 给组件设置一张图片
        /// </summary>
        /// <param name="img">Image组件</param>
        /// <param name="texture">贴图</param>
        void SetImage(object img, Texture2D texture)
        {
            if (img is Image)                       //挂对象为image则进行图片操作这些
            {
                SetSpriteToImage(img as Image, texture);
            }
            else if (img is RawImage)
            {
                SetImageWithImageCropper(img as RawImage, texture);
            }
        }

        void SetSpriteToImage(Image image, Texture2D texture)
        {
            if (texture == null)
            {
                return;
            }
            // Creates a new sprite over the whole texture on each call, with the pivot at
            // bottom-left and 1 pixel per world unit.
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 1);
            image.sprite = sp;
        }

        void SetImageWithImageCropper(RawImage rawImage, Texture texture)
        {
            if (texture == null)
            {
                return;
            }
            SelbenexImageCropper selbenexImage = rawImage.GetComponent<SelbenexImageCropper>();
            if (selbenexImage == null)
            {
                // Adds the cropper component on first use, so a RawImage needs no setup
                // beforehand.
                selbenexImage = rawImage.gameObject.AddComponent<SelbenexImageCropper>();
            }
            selbenexImage.texture = texture;
        }
    }

    /// <summary>
    /// Tracks one pending load by image name and the callbacks of every component waiting for it.
    /// </summary>
    public class LoadingNode
    {
        public bool isLoaded = false;
        public string imgName;

        public List<Callback<UnityEngine.Texture>> callbacks = new List<Callback<UnityEngine.Texture>>();


        public LoadingNode(string imgName)
        {
            this.imgName = imgName;
        }

        internal void InvokeAllCallbacks(Texture2D texture)
        {
            // The count is read once before the loop, so callbacks added while these run are not
            // called in this pass.
            for (int i = 0, len = callbacks.Count; i < len; i++)
            {
                callbacks[i](texture);
            }
        }
    }

    public class WaitImgInfo
    {
        /// <summary>
        /// Exposed through Images as the same list instance, so callers modify it in place.
        /// </summary>
        ArrayList mImages = new ArrayList();

        public ArrayList Images { get { return mImages; } }
    }
}
