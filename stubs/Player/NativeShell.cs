// Stand-in of the host's native shell (the Android activity that hosts Unity, UnityPlayer.currentActivity).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Gets every currentActivity.Call(method, receiverObject, receiverFunction, operationId, args...): logs it to standard error,
    /// returns the default for a call that returns a value, and answers the way the phone does, through UnitySendMessage:
    /// a call that waits for the user stays pending until <see cref="Answer"/>; a payment answers at the next frame.
    /// </summary>
    public class NativeShell
    {
        /// <summary>The Result a payment answers with: "1" = not paid. Only a test's own code sets it otherwise.</summary>
        public static string PaymentResult = "1";

        // Android methods that answer once the user has acted: photo and file pickers, date/area/ethnicity pickers,
        // the clipboard, the location, third-party login.
        static readonly HashSet<string> WaitsForUser = new HashSet<string> {
            "getImageFromAndroid", "SelectTimeFromAndroid", "SelectAreaFromAndroid", "ChooseNationalFromAndroid",
            "SelectYunWeekAndYunDayFromAndroid", "ClipboardManagerFormAndroid", "RequestMobileLocationFromAndroid",
            "ThirdPartyLoginFormAndroid", "OpenInsuranceLoadImgUiFormAndroid", "UploadMedicalRecordFormAndroid" };

        class NativeCall { public string Method, Receiver, Function, OperationId; }

        readonly List<NativeCall> pending = new List<NativeCall>();
        readonly Queue<string[]> answers = new Queue<string[]>(); // receiver, function, json

        public bool HasAnswersDue { get { return answers.Count > 0; } }

        public object Call(string method, object[] args, Type returnType)
        {
            args = args ?? new object[0];
            Console.Error.WriteLine("[native] " + method + "(" + string.Join(", ", args.Select(a => a is string ? JsonSerializer.Serialize(a) : Convert.ToString(a))) + ")");
            if (args.Length >= 3 && args[0] is string && args[1] is string)
            {
                NativeCall call = new NativeCall { Method = method, Receiver = (string)args[0], Function = (string)args[1], OperationId = Convert.ToString(args[2]) };
                if (method == "CallPayFormAndroid") Queue(call, PaymentResult, "{}");
                else if (WaitsForUser.Contains(method)) pending.Add(call);
            }
            return returnType != null && returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
        }

        /// <summary>Answers the oldest pending call with Result and Data (JSON); the answer arrives at the next frame.</summary>
        public string Answer(string result, string json)
        {
            if (pending.Count == 0) return "no pending native call";
            if (string.IsNullOrWhiteSpace(json)) json = "{}";
            try { JsonDocument.Parse(json).Dispose(); }
            catch (JsonException e) { return "not JSON: " + e.Message; }
            NativeCall call = pending[0];
            pending.RemoveAt(0);
            Queue(call, result, json);
            return "answered " + call.Method + " (" + call.OperationId + ")";
        }

        void Queue(NativeCall call, string result, string json)
        {
            answers.Enqueue(new[] { call.Receiver, call.Function,
                "{\"OperationId\":" + JsonSerializer.Serialize(call.OperationId) + ",\"Result\":" + JsonSerializer.Serialize(result) + ",\"Data\":" + json + "}" });
        }

        /// <summary>Sends the answers that are due (called by the frame loop between frames).</summary>
        public void Deliver()
        {
            while (answers.Count > 0)
            {
                string[] a = answers.Dequeue();
                UnityHost.SendMessage(a[0], a[1], a[2]);
            }
        }
    }
}
