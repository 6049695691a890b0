using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenex
{
    /// <summary>
    /// 加载节点
    /// </summary>
    public class LoadNode
    {
        /// <summary>
        /// 计时器
        /// </summary>
        public SelbenexTimer timer;
        /// <summary>
        /// 协程
        /// </summary>
        public Coroutine coroutine;
        /// <summary>
        /// 加载监听对象
        /// </summary>
        public ISelbenexAssetBundleLoaderListener listener;
    }

    public class SelbenexAssetBundleManager : MonoBehaviour
    {
        /// <summary>
        /// 热更新 - 服务器资源 地址+端口 
        /// </summary>
        private const string HOTUPDATE_SERVER = "http://192.168.1.115:8080/hotupdate/";

        private static SelbenexAssetBundleManager mInst;

        /// <summary>
        /// 加载超时时间
        /// </summary>
        private const float MAX_LOAD_TIME = 30f;
        /// <summary>
        /// 远程资源文件中的依赖清单
        /// </summary>
        private AssetBundleManifest mRemoteManifest;
        /// <summary>
        /// 本地资源文件中的依赖清单
        /// </summary>
        private AssetBundleManifest mLocalManifest;
        /// <summary>
        /// 加载队列
        /// </summary>
        private Dictionary<string, LoadNode> mLoadQueue = new Dictionary<string, LoadNode>();
        /// <summary>
        /// 加载缓存队列
        /// </summary>
        private Dictionary<string, AssetBundle> mCachedAssetBundles = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// 正在加载中的资源
        /// </summary>
        private HashSet<string> mLoadingAssetBundles = new HashSet<string>();

        private bool mIsInitialized;

        /// <summary>
        /// 资源管理初始时,加载总资源索引
        /// </summary>
        /// <param name="OnInitialized"></param>
        /// <param name="OnInitializeFailed"></param>
        public void Initialize(UnityAction OnInitialized = null, UnityAction OnInitializeFailed = null)
        {
            StartCoroutine(_LoadManifest(OnInitialized, OnInitializeFailed));
        }

        /// <summary>
        /// 其他系统加载资源
        /// </summary>
        /// <param name="name"></param>
        /// <param name="listener"></param>
        public void LoadAssetBundle(string name, ISelbenexAssetBundleLoaderListener listener)
        {
            if (mCachedAssetBundles.ContainsKey(name))
            {
                listener.OnSuccess(mCachedAssetBundles[name]);
                return;
            }
            if (mLoadQueue.ContainsKey(name))
            {
                Debug.LogError("重复的加载协程");
                return;
            }
            Coroutine coroutine = StartCoroutine(LoadAssetBundleWithDependencies(name));
            mLoadQueue.Add(name, CreateLoadNode(listener, coroutine));
        }

        public AssetBundleStatus GetAssetBundleStatus(string name)
        {
            if (mCachedAssetBundles.ContainsKey(name))
                return AssetBundleStatus.Usable;
            FileInfo file = new FileInfo(this.StorePath + "/" + name);
            if (!file.Exists)
                return AssetBundleStatus.NeedDownload;
            if (!this.CheckHash(name))
                return AssetBundleStatus.NeedUpdate;
            string[] dependencies = this.mRemoteManifest.GetAllDependencies(name);
            for (int i = 0, length = dependencies.Length; i < length; ++i)
            {
                file = new FileInfo(this.StorePath + "/" + dependencies[i]);
                if (!file.Exists)
                    return AssetBundleStatus.NeedUpdate;
                if (!this.CheckHash(dependencies[i]))
                    return AssetBundleStatus.NeedUpdate;
            }
            return AssetBundleStatus.Usable;
        }

        private bool CheckLocalFile(string name)
        {
            FileInfo file = new FileInfo(this.StorePath + "/" + name);
            if (!file.Exists)
                return false;
            return this.CheckHash(name);
        }

        /// <summary>
        /// 检查本地资源是否和远程提供的资源索引一致
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool CheckHash(string name)
        {
            if (this.mLocalManifest == null)
                return false;
            if (this.mRemoteManifest == null)
            {
                Debug.Log("远程manifest未请求成功,无法检测hash值");
                return false;
            }
            Hash128 remoteHash = this.mRemoteManifest.GetAssetBundleHash(name);
            Hash128 localHash = this.mLocalManifest.GetAssetBundleHash(name);
            bool isConsistent = remoteHash.Equals(localHash);
            if(!isConsistent)
                UnityEngine.Debug.LogWarning("file:"+name+"   remoteHash:"+remoteHash + "  localHash:"+localHash);
            return isConsistent;
        }

        public void CancelLoad(string name)
        {
            LoadNode node = null;
            mLoadQueue.TryGetValue(name, out node);
            NotifyError(node, "取消");
            if (node != null)
                StopCoroutine(node.coroutine);
            mLoadQueue.Remove(name);
        }

        private LoadNode CreateLoadNode(ISelbenexAssetBundleLoaderListener listener, Coroutine coroutine)
        {
            LoadNode loadNode = new LoadNode();
            loadNode.timer = SelbenexTimer.Create();
            loadNode.listener = listener;
            loadNode.coroutine = coroutine;
            return loadNode;
        }



        /// <summary>
        /// 获取本地和远程 的 manifest (资源依赖清单)
        /// </summary>
        /// <returns></returns>
        private IEnumerator _LoadManifest(UnityAction OnInitialized, UnityAction OnInitializeFailed)
        {
            if (!mIsInitialized)
            {
                // 优先获取本地清单文件,判断资源是否更新
                string path = StorePath + "/" + ManifestAsset;
                WWW localwww = new WWW("file://" + path);
                yield return localwww;
                if (!string.IsNullOrEmpty(localwww.error))
                {
                    Debug.LogWarning("本地没有Manifest:" + localwww.url + "  error=" + localwww.error);
                }
                else
                {   //从本地 获取 assetbundle清单
                    mLocalManifest = localwww.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    localwww.assetBundle.Unload(false);
                    Debug.Log("获取本地manifest成功");
                }
                localwww.Dispose();

                WWW www = new WWW(HotUpdateUrl + "/" + ManifestAsset);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("请求远程manifest发生错误:" + www.error + "  www.url:" + www.url);
                    if (OnInitializeFailed != null) OnInitializeFailed();
                }
                else
                {
                    StoreFileToLocal(ManifestAsset, www.bytes);
                    mRemoteManifest = www.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    www.assetBundle.Unload(false);
                    Debug.Log("请求远程manifest成功:"+mRemoteManifest);

                    WWW wwwManifest = new WWW(this.HotUpdateUrl + "/" + ManifestAsset+".manifest");
                    yield return wwwManifest;
                    if (!string.IsNullOrEmpty(wwwManifest.error))
                    {
                        Debug.LogError("加载远程AssetBundleManifest失败:" + wwwManifest.url + "  错误消息:" + wwwManifest.error);
                        if (OnInitializeFailed != null) OnInitializeFailed();
                    }
                    else
                    {
                        StoreFileToLocal(ManifestAsset + ".manifest", wwwManifest.bytes);
                        if (OnInitialized != null)
                            OnInitialized();
                    }
                    wwwManifest.Dispose();
                }
                www.Dispose();
                mIsInitialized = true;
            }
            else
            {
                if (OnInitialized != null)
                    OnInitialized();
            }
        }

        /// <summary>
        /// 带依赖资源 加载 yield return 协程 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private IEnumerator LoadAssetBundleWithDependencies(string name)
        {
            yield return new WaitForEndOfFrame();
            LoadNode node = null;
            mLoadQueue.TryGetValue(name, out node);

            float timer = 0;
            while (!mIsInitialized)
            {
                NotifyProcess(node, 0f);
                timer += SelbenexUtil.deltaTime;
                if (timer >= 5f)
                    break;
                yield return new WaitForEndOfFrame();
            }


            if (mRemoteManifest != null)
            {
                // 查找依赖 先加载依赖项
                string[] dependencies = mRemoteManifest.GetAllDependencies(name);
                float processValue = 1f / (dependencies.Length + 1);
                NotifyProcess(node, 0f);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    Debug.Log("--------- 开始加载依赖:" + dependencies[i]);
                    NotifyProcess(node, processValue * (i + 1));

                    yield return InternalLoadAssetBundle(dependencies[i]);
                }

                NotifyProcess(node, processValue * dependencies.Length);
                yield return InternalLoadAssetBundle(name);
                AssetBundle assetBundle;
                if (mCachedAssetBundles.TryGetValue(name, out assetBundle))
                    NotifySuccess(node, assetBundle);
                else
                    NotifyError(node, "加载失败:" + name);
            }
            else
            {
                Debug.LogError("mRemoteManifest is NULL");
            }
            mLoadQueue.Remove(name);
        }

        private void NotifyError(LoadNode node, string msg)
        {
            if (node != null)
                node.listener.OnError(msg);
            else
                Debug.LogError("NotifyError 失败, node is null");
        }

        private void NotifyProcess(LoadNode node, float value)
        {
            if (node != null)
                node.listener.OnProcess(value);
            else
                Debug.LogError("NotifyProcess 失败, node is null");
        }

        private void NotifySuccess(LoadNode node, AssetBundle assetBundle)
        {
            if (node != null)
                node.listener.OnSuccess(assetBundle);
            else
                Debug.LogError("NotifySuccess 失败, node is null");
        }

        private IEnumerator InternalLoadAssetBundle(string name)
        {
            while (mLoadingAssetBundles.Contains(name))
                yield return null;
            if (!mCachedAssetBundles.ContainsKey(name))
            {
                mLoadingAssetBundles.Add(name);
                if (CheckLocalFile(name))
                {
                    Debug.Log("加载本地AssetBundle资源:" + name);
                    yield return InternalLoadLocalAssetBundle(name);
                }
                else
                {
                    Debug.Log("加载远程AssetBundle资源:" + name);
                    yield return InternalLoadRemoteAssetBundle(name);
                }
            }
            else
            {
                Debug.Log("*** 已加载过的assetBundle:" + name);
                yield return null;
            }
        }

        /// <summary>
        /// 加载本地资源包
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private IEnumerator InternalLoadLocalAssetBundle(string name)
        {
            string path = StorePath + "/" + name;
            path = path.Replace("\\", "/");
            string prefix = "file://";
            //解压缩方式 uint crc参数设置为0   
            WWW www = WWW.LoadFromCacheOrDownload(prefix+path, mRemoteManifest.GetAssetBundleHash(name), 0);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("加载本地AssetBundle失败:" + www.url + "  错误消息:" + www.error);
            }
            else
            {
                mCachedAssetBundles.Add(name, www.assetBundle);
            }
            www.Dispose();
            mLoadingAssetBundles.Remove(name);
        }

        /// <summary>
        /// 加载远程资源包 从服务器加载再 存储到本地
        /// 远程 --> 本地 ---> 内存
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private IEnumerator InternalLoadRemoteAssetBundle(string name)
        {
            WWW www = new WWW(HotUpdateUrl + "/" + name);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("加载远程AssetBundle失败:" + www.url + "  错误消息:" + www.error);
            }
            else
            {
                StoreFileToLocal(name, www.bytes);
            }
            www.Dispose();

            WWW wwwManifest = new WWW(HotUpdateUrl + "/" + name + ".manifest");
            yield return wwwManifest;
            if (!string.IsNullOrEmpty(wwwManifest.error))
            {
                Debug.LogError("加载远程AssetBundleManifest失败:" + wwwManifest.url + "  错误消息:" + wwwManifest.error);
            }
            else
            {
                StoreFileToLocal(name + ".manifest", wwwManifest.bytes);
            }
            wwwManifest.Dispose();
            yield return InternalLoadLocalAssetBundle(name);
        }

        private void StoreFileToLocal(string name, byte[] bytes)
        {
            Debug.Log("persistentDataPath:" + Application.persistentDataPath);
            string path = StorePath + "/" + name;
            Debug.Log("StoreFileToLocal path=" + path);

            string[] files = path.Split('/');
            string targetPath = string.Empty;
            for (int i = 0; i < files.Length - 1; i++)
            {
                targetPath += files[i] + "/";
            }
            Debug.Log("targetPath=" + targetPath);

            DirectoryInfo directory = new DirectoryInfo(targetPath);
            if (directory.Exists == false)
            {
                directory.Create();
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            fs.Dispose();
        }

        public static SelbenexAssetBundleManager inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = ApplicationManager.inst.gameObject.AddComponent<SelbenexAssetBundleManager>();
                }
                return mInst;
            }
        }

        /// <summary>
        /// 目标平台
        /// </summary>
        string platform
        {
            get
            {
#if UNITY_ANDROID
                return "android";
#elif UNITY_IOS
			return "IOS";
#else
                return "android";
#endif
            }
        }

        /// <summary>
        /// 资源总清单
        /// </summary>
        string ManifestAsset
        {
            get
            {
                return platform;
            }
        }

        /// <summary>
        /// 接口url
        /// </summary>
        string HotUpdateUrl
        {
            get
            {
                return HOTUPDATE_SERVER + platform;
            }
        }

        /// <summary>
        /// 本地资源保存路径
        /// </summary>
        string StorePath
        {
            get
            {
                return Application.persistentDataPath + "/" + platform;
            }
        }
    }

}
