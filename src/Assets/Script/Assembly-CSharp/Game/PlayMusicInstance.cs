/*
 * A single shared audio player loads a clip by name and plays it through one AudioSource, while
 * keeping one list cell marked as the active one. Play resolves the name under the persistent data
 * folder. A file found there is loaded by the local coroutine; otherwise the network coroutine
 * fetches the clip, reports progress to the registered receiver, plays it and writes the bytes to
 * disk. A failed local load deletes the file and falls back to the network. Cells call
 * letUpCellToNormal after Play to take the active role, and IsPlayCell when rebinding to copy the
 * player's state onto themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Selbenex;

public class PlayMusicInstance : MonoBehaviour
{

    public AudioSource audioMgr;

    /// <summary>
    /// 0 until letUpCellToNormal records the first cell, then 1 and never reset, so mCacheCell and
    /// mCellID are set whenever it is 1.
    /// </summary>
    int isFirst;

    private static PlayMusicInstance instance = null;

    private string localPath;

    /// <summary>
    /// Name of the clip loaded into audioMgr, set only after a load succeeds; a later Play with
    /// this name resumes instead of reloading.
    /// </summary>
    private string curMusicName = string.Empty;

    /// <summary>
    /// Name asked for by the latest Play, read by the coroutines when they finish.
    /// </summary>
    private string mCurrentName = string.Empty;

    /// <summary>
    /// The running load coroutine; Play stops it so an older load cannot replace the clip of a
    /// newer request.
    /// </summary>
    private Coroutine mCoroutine;

     [HideInInspector]
    public bool isPlay;

    /// <summary>
    /// Gets download progress from 0 to 1; the cell registers itself here before calling Play.
    /// </summary>
    private MusicDownLoadProgress progress;

    private TaiJiaoMusicCell mCacheCell;

    private string mCellID;

    public static PlayMusicInstance Instance
    {
        get
        {
            return instance;


        }
    }
    void Awake()
    {
        instance = this;

    }

    public void setMusicProgressReciever(MusicDownLoadProgress p)
    {
        progress = p;
    }

    /// <summary>
    /// On the first call this only records the cell. Later calls act only when id differs: they
    /// stop the audio, show the previous cell as idle and record the new one. The same id keeps the
    /// current clip.
    /// </summary>
    public void letUpCellToNormal(TaiJiaoMusicCell cell, String id)
    {
        if (isFirst == 0)
        {
            mCacheCell = cell;
            mCellID = id;
            isFirst = 1;
        }
        else
        {
            if (!mCellID.Equals(id))
            {
                audioMgr.Stop();
                mCellID = id;
                mCacheCell.isPlaying = 0;
                if (mCacheCell != null)
                {
                    mCacheCell.mPlayBut.transform.GetComponent<Image>().sprite = cell.mNormal;
                    mCacheCell.mPlaySlider.value = 0;
                    mCacheCell.mPlayTime.text = "00:00";
                    mCacheCell.mPlayTime.color = new Color32(216, 226, 234, 255);

                }
                mCacheCell = cell;
                cell.mPlaySlider.value = 0;
            }
        }
    }

    /// <summary>
    /// Brings a reused cell in line with the player: the active id gets the play or pause sprite,
    /// the current time and the cached state, and any other id shows as idle. Does nothing before
    /// the first cell is recorded.
    /// </summary>
    public void IsPlayCell(TaiJiaoMusicCell cell, String id)
    {
        if (isFirst == 0)
        {
            return;
        }
        if (mCellID.Equals(id))
        {
            cell.mPlayBut.transform.GetComponent<Image>().sprite = isPlay ? cell.mPlay : cell.mNormal;
            // The cell's slider max is the track length in seconds, so the time in seconds fits it
            // directly.
            cell.mPlaySlider.value = audioMgr.time;
            if (File.Exists(localPath))
            {
                cell.mCacheSlider.value = 1;

            }
            else
            {
                cell.mCacheSlider.value = 0;
            }
            if (isPlay)
            {
                cell.isPlaying = 1;
                cell.mPlayTime.color = new Color32(145, 224, 204, 255);
            }
            else
            {
                cell.isPlaying = 0;
                cell.mPlayTime.color = new Color32(216, 226, 234, 255);
            }

        }
        else
        {
            cell.isPlaying = 0;
            cell.mPlayTime.text = "00:00";
            cell.mPlayBut.transform.GetComponent<Image>().sprite = cell.mNormal;
            cell.mPlaySlider.value = 0;
        }
    }

    public void Play(String musicName)
    {
        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
            mCoroutine = null;
        }
        mCurrentName = musicName;
        // For "a.mp3" the path stays inside the data folder and is kept; "../a.mp3" resolves
        // outside it, so localPath becomes null, File.Exists is false and the network branch runs.
        string path = Application.persistentDataPath + "/" + musicName;
        localPath = IsInsideFolder(Application.persistentDataPath, path) ? path : null;
        // The same name as the loaded clip only resumes the paused source.
        if (!musicName.Equals(curMusicName))
        {

            if (File.Exists(localPath))
            {
                mCoroutine = StartCoroutine(mDownLoadLocalMusic(localPath));
            }
            else
            {
                mCoroutine = StartCoroutine(mDownLoadNetworkMusic("http://service.example/upload/audio/" + musicName));
            }
        }
        else
        {
            Debug.LogError("一样");
            audioMgr.Play();
        }
    }

    IEnumerator mDownLoadNetworkMusic(string url)
    {
        WWW www = new WWW(url);
        // Reports progress once per frame until the transfer completes.
        while (www.progress < 1)
        {
            progress.OnProcess(www.progress);
            yield return new WaitForEndOfFrame();
        }
        yield return www;


        if (string.IsNullOrEmpty(www.error))
        {
            audioMgr.clip = www.GetAudioClip();
            audioMgr.Play();
            if (mCacheCell != null)
            {
                mCacheCell.mCacheSlider.value = 1;
                mCacheCell.mPlayBut.transform.GetComponent<Image>().sprite = mCacheCell.mPlay;
            }
            // curMusicName changes only on success, so a failed load never makes a later Play skip
            // reloading.
            curMusicName = mCurrentName;
            Debug.LogError("播放网络音乐   " + url);
            StoreFileToLocal(www.bytes);
        }
        else
        {
            // On error, any local copy is removed so the next Play fetches it again.
            if (File.Exists(localPath))
            {
                File.Delete(localPath);
            }
            ViewManager.inst.ShowToast("播放错误~");
            audioMgr.Stop();
            if (mCacheCell != null)
            {
                mCacheCell.mPlayBut.transform.GetComponent<Image>().sprite = mCacheCell.mNormal;
                Debug.LogError("播放错误   " + mCellID);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Both paths are normalised, and the root gets a trailing separator so that a sibling folder
    /// such as "dataX" does not match "data". Any exception from GetFullPath counts as outside.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        try
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Saves the downloaded bytes and marks the active cell as downloaded. Nothing is written when
    /// the name resolved outside the data folder.
    /// </summary>
    void StoreFileToLocal(byte[] bytes)
    {
        if (localPath == null)
        {
            return;
        }
        FileStream fs = new FileStream(localPath, FileMode.OpenOrCreate);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
        fs.Dispose();
        mCacheCell.mTotleSize.color = mCacheCell.lanse;
        mCacheCell.mDownImage.sprite = mCacheCell.mAlreadtDown;
    }

    IEnumerator mDownLoadLocalMusic(string url)
    {
        WWW www = new WWW("file://" + url);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            audioMgr.clip = www.GetAudioClip();
            audioMgr.volume = 1;
            audioMgr.Play();
            curMusicName = mCurrentName;
            Debug.LogError("播放本地音乐   " + url + " " + audioMgr.clip.isReadyToPlay + "  " + audioMgr.volume);
        }
        else
        {
            Debug.LogError(url);
            if (File.Exists(url))
            {
                Debug.LogError("本地播放错误就删掉本地的音乐   " + url);
                File.Delete(url);
            }
            StartCoroutine(mDownLoadNetworkMusic("http://service.example/upload/audio/" + mCurrentName));
        }
        www.Dispose();
    }

    /// <summary>
    /// Pauses rather than stops, so the playback time is kept and a later Play with the same name
    /// continues from there.
    /// </summary>
    public void Stop()
    {
        audioMgr.Pause();
    }
}
