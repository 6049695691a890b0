/*
 * Loads prefabs from Resources once and caches them. Instantiate reuses pooled instances when it
 * can and records each new instance's path in mPathOf. Recycle uses that path to pick the right
 * stack, and pools an object only if its root has a SelbenexMonobehaviour with NeedCachedToPool;
 * otherwise it destroys it. Also holds UI attach helpers, log wrappers, and checks for ID card
 * numbers, phone numbers and emails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 通用工具: 预制体加载与对象池, UI挂载, 日志, 身份证/手机号/邮箱校验
    /// </summary>
    public static class SelbenexUtil
    {
        //预制体缓存(资源路径 -> 预制体)
        private static Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();
        //对象池(资源路径 -> 回收的实例), 只缓存根节点NeedCachedToPool为true的对象
        private static Dictionary<string, Stack<GameObject>> mPool = new Dictionary<string, Stack<GameObject>>();
        //实例 -> 创建它的资源路径
        private static ConditionalWeakTable<GameObject, string> mPathOf = new ConditionalWeakTable<GameObject, string>();

        public static float deltaTime
        {
            get { return Time.deltaTime; }
        }

        #region 预制体与对象池
        public static GameObject GetPrefab(string prefabPath)
        {
            GameObject prefab;
            // The == null check uses Unity's equality, so a cached prefab that Unity has unloaded
            // is loaded again.
            if (!mPrefabs.TryGetValue(prefabPath, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(prefabPath);
                if (prefab == null)
                {
                    LogError("没有找到预制体: " + prefabPath);
                    return null;
                }
                // Only successful loads are cached; a missing path is retried and logs an error on
                // every call.
                mPrefabs[prefabPath] = prefab;
            }
            return prefab;
        }

        /// <summary>
        /// 创建预制体实例, 对象池中有回收的实例时优先复用; 实例名与预制体同名(不带"(Clone)")
        /// </summary>
        public static GameObject Instantiate(string prefabPath)
        {
            Stack<GameObject> cached;
            if (mPool.TryGetValue(prefabPath, out cached))
            {
                // Pooled objects destroyed meanwhile compare equal to null and are discarded. If
                // the stack runs dry, a fresh instance is made below.
                while (cached.Count > 0)
                {
                    GameObject go = cached.Pop();
                    if (go != null)
                    {
                        // The reused object has no parent, because Recycle detached it. Its
                        // component state is as it was when recycled, and OnEnable runs again on
                        // activation.
                        go.SetActive(true);
                        return go;
                    }
                }
            }

            GameObject prefab = GetPrefab(prefabPath);
            if (prefab == null)
            {
                return null;
            }
            GameObject instance = UnityEngine.Object.Instantiate(prefab);
            // Uses the prefab's name so new and reused instances are named alike.
            instance.name = prefab.name;
            // The table holds its keys weakly, so recording the path does not keep a destroyed
            // instance alive.
            mPathOf.AddOrUpdate(instance, prefabPath);
            return instance;
        }

        /// <summary>
        /// 回收对象: 根节点上的SelbenexMonobehaviour要求缓存时放回对象池, 否则销毁
        /// </summary>
        public static void Recycle(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // Detaching first means a pooled object never lingers under its old UI parent. Passing
            // false keeps its local transform values.
            go.transform.SetParent(null, false);
            string path;
            // Objects not made by this class's Instantiate have no recorded path, so they are
            // destroyed even if they ask to be cached.
            if (NeedCachedToPool(go) && mPathOf.TryGetValue(go, out path))
            {
                go.SetActive(false);
                Stack<GameObject> cached;
                if (!mPool.TryGetValue(path, out cached))
                {
                    cached = new Stack<GameObject>();
                    mPool[path] = cached;
                }
                // Contains is a linear scan; it stops a double Recycle from pushing the same
                // object twice, which would hand it out twice.
                if (!cached.Contains(go))
                {
                    cached.Push(go);
                }
            }
            else
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        public static void RecycleChildrenFrom(Transform parent)
        {
            if (parent == null)
            {
                return;
            }
            // Iterating backwards is needed because Recycle reparents each child, which shrinks
            // childCount; a forward loop would skip every other child.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Recycle(parent.GetChild(i).gameObject);
            }
        }

        private static bool NeedCachedToPool(GameObject go)
        {
            // Only components on the root object are checked, not on its children.
            foreach (SelbenexMonobehaviour mb in go.GetComponents<SelbenexMonobehaviour>())
            {
                if (mb.NeedCachedToPool)
                {
                    return true;
                }
            }
            return false;
        }

        public static void Destroy(GameObject go)
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }
        #endregion

        #region UI挂载
        /// <summary>
        /// 挂到父节点下(最后一个), 本地坐标归零, 缩放为1
        /// </summary>
        public static void AttachToParent(Transform parent, GameObject child)
        {
            Transform t = child.transform;
            t.SetParent(parent, false);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
        }

        /// <summary>
        /// 挂到父节点下的第index个位置
        /// </summary>
        public static void InsertToParent(Transform parent, GameObject child, int index = 0)
        {
            AttachToParent(parent, child);
            child.transform.SetSiblingIndex(index);
        }

        /// <summary>
        /// 从父节点移除并回收
        /// </summary>
        public static void DetachFromParent(GameObject go)
        {
            // Recycle already detaches the object from its parent, so no separate step is needed.
            Recycle(go);
        }
        #endregion

        #region 日志
        public static void Log(string msg)
        {
            Debug.Log(msg);
        }

        public static void Log(string format, params object[] args)
        {
            // With no args the format is logged as is, so literal braces in a plain message do not
            // throw.
            Debug.Log(args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public static void LogError(string msg)
        {
            Debug.LogError(msg);
        }

        public static void LogWarning(string msg)
        {
            Debug.LogWarning(msg);
        }

        public static void LogAqua(string msg)
        {
            Debug.Log("<color=aqua>" + msg + "</color>");
        }
        #endregion

        #region 校验
        /// <summary>
        /// One weight per digit of the 17-digit body, matched by index in IsIDCard18.
        /// </summary>
        private static readonly int[] ID_WEIGHTS = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        /// <summary>
        /// Indexed by sum % 11: a remainder of 0 expects '1' and a remainder of 2 expects 'X'.
        /// </summary>
        private const string ID_CHECK_CODES = "10X98765432";

        /// <summary>
        /// 18位身份证: 17位数字 + 校验码(ISO 7064 MOD 11-2), 出生日期有效
        /// </summary>
        public static bool IsIDCard18(string s)
        {
            // First digit 1-9, then 16 digits, then a digit or X/x. This also guarantees the digit
            // arithmetic below is valid.
            if (s == null || !Regex.IsMatch(s, @"^[1-9]\d{16}[\dXx]$"))
            {
                return false;
            }
            // Characters 7 to 14 are the birth date as yyyyMMdd.
            if (!IsValidBirth(s.Substring(6, 8)))
            {
                return false;
            }
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                sum += (s[i] - '0') * ID_WEIGHTS[i];
            }
            // ToUpperInvariant lets a lowercase x match the 'X' check code.
            return ID_CHECK_CODES[sum % 11] == char.ToUpperInvariant(s[17]);
        }

        /// <summary>
        /// 15位身份证: 15位数字, 出生日期(yyMMdd, 19yy年)有效
        /// </summary>
        public static bool IsIDCard15(string s)
        {
            // && short-circuits, so Substring only runs on strings that already matched 15 digits.
            return s != null && Regex.IsMatch(s, @"^[1-9]\d{14}$") && IsValidBirth("19" + s.Substring(6, 6));
        }

        private static bool IsValidBirth(string yyyyMMdd)
        {
            DateTime birth;
            // The exact parse rejects impossible dates such as month 13 or day 32. The date must
            // also be in 1900 or later and not after the local current time.
            return DateTime.TryParseExact(yyyyMMdd, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                       System.Globalization.DateTimeStyles.None, out birth)
                   && birth.Year >= 1900 && birth <= DateTime.Now;
        }

        public static bool IsPhoneNum(string s)
        {
            // Eleven digits: a 1, then 3-9, then nine more.
            return s != null && Regex.IsMatch(s, @"^1[3-9]\d{9}$");
        }

        public static bool IsEmail(string s)
        {
            // In .NET, \w also matches non-ASCII letters, so such addresses pass.
            return s != null && Regex.IsMatch(s, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
        }

        /// <summary>
        /// 由身份证号得到出生日期 yyyy-MM-dd, 号码不是15或18位时返回空串
        /// </summary>
        public static string GetBirthByIDCard(string idCard)
        {
            string birth;
            // Only the length is checked here, not the digits; pass the number through IsIDCard18
            // or IsIDCard15 first if it must be valid.
            if (idCard != null && idCard.Length == 18)
            {
                birth = idCard.Substring(6, 8);
            }
            else if (idCard != null && idCard.Length == 15)
            {
                birth = "19" + idCard.Substring(6, 6);
            }
            else
            {
                return string.Empty;
            }
            // Slices the yyyyMMdd string into yyyy-MM-dd.
            return birth.Substring(0, 4) + "-" + birth.Substring(4, 2) + "-" + birth.Substring(6, 2);
        }
        #endregion
    }
}
