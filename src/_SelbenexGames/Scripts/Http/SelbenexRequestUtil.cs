/*
 * Builds the JSON envelope for requests. MakeRequestData wraps a caller-supplied action object
 * with time, device and user sections made by the three public helpers. The constants name the
 * fields used in these objects.
 */
using LitJson;
using System;
using UnityEngine;

namespace Selbenex
{
    public class SelbenexRequestUtil
    {
        //Date 时间
        public const string KEY_TIME = "time";
        public const string KEY_MS = "ms";
        //String 东八区 秒级
        public const string KEY_ZONE = "zone";

        //设备
        public const string KEY_DEVICE = "device";
        //String  uuid
        public const string KEY_ID = "id";
        ////String ip地址
        public const string KEY_IP = "ip";
        ////String  H5 android  ios
        public const string KEY_PLAT = "plat";
        ////String  Linux  ios  windows
        public const string KEY_OPSYS = "opsys";



        //用户
        public const string KEY_USER = "user";

        //昵称
        public const string KEY_NICKNAME = "nickname";


        //行为
        public const string KEY_ACTION = "action";
        //请求类型  API 动词宾语 
        public const string KEY_TYPE = "type";
        //手机号码
        public const string KEY_PHONE = "phone";
        // 验证码
        public const string KEY_CODE = "code";


        //data返回值
        public const string KEY_STATUS = "status";
        public const string KEY_MSG = "msg";
        public const string KEY_DATA = "data";



        /// <summary>
        /// Result shape: {"action": ..., "time": {...}, "device": {...}, "user": {...}}. The time
        /// section is rebuilt on every call.
        /// </summary>
        internal static JsonData MakeRequestData(JsonData actionData)
        {
            return new JsonData()
            {
                [KEY_ACTION] = actionData,
                [KEY_TIME] = MakeTimeData(),
                [KEY_DEVICE] = MakeDeviceData(),
                [KEY_USER] = MakeUserData()
            };
        }

        /// <summary>
        /// "ms" holds DateTime.Now.Millisecond, only the millisecond part of the current local time
        /// (0 to 999), not a full timestamp; "zone" is a fixed string.
        /// </summary>
        public static JsonData MakeTimeData()
        {
            return new JsonData()
            {
                [KEY_MS] = (int)(DateTime.Now.Millisecond),
                [KEY_ZONE] = "UTC+8"
            };
        }

        public static JsonData MakeUserData()
        {
            return new JsonData()
            {
                [KEY_ID] = "123213"
            };
        }

        public static JsonData MakeDeviceData()
        {

            return new JsonData()
            {
                [KEY_ID] = "Get device ID"
            };
        }
    }



}
