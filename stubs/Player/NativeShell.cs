// Stand-in of the host's native shell (the Android activity that hosts Unity, UnityPlayer.currentActivity).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Gets every currentActivity.Call(method, receiverObject, receiverFunction, operationId, args...): logs it to standard error,
    /// returns the default for a call that returns a value, and answers the way the phone does, through UnitySendMessage:
    /// a call that waits for the user stays pending until <see cref="Answer"/>; a payment and the cache size answer at the next frame;
    /// the messaging calls answer from <see cref="ChatStore"/>. The native chat screen (StartChatInterfaceFromAndroid) waits for
    /// the user: `answer 0 {"Content":"..."}` is a message the user sends there.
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
            "ThirdPartyLoginFormAndroid", "OpenInsuranceLoadImgUiFormAndroid", "UploadMedicalRecordFormAndroid",
            "StartChatInterfaceFromAndroid" };

        class NativeCall { public string Method, Receiver, Function, OperationId; public object[] Args; }

        /// <summary>The phone's messaging SDK (RongCloud): the messages sent per conversation.</summary>
        public readonly ChatStore Chat = new ChatStore();

        readonly List<NativeCall> pending = new List<NativeCall>();
        readonly Queue<string[]> answers = new Queue<string[]>(); // receiver, function, json

        public bool HasAnswersDue { get { return answers.Count > 0; } }

        public object Call(string method, object[] args, Type returnType)
        {
            args = args ?? new object[0];
            Console.Error.WriteLine("[native] " + method + "(" + string.Join(", ", args.Select(a => a is string ? JsonSerializer.Serialize(a) : Convert.ToString(a))) + ")");
            if (args.Length >= 3 && args[0] is string && args[1] is string)
            {
                NativeCall call = new NativeCall { Method = method, Receiver = (string)args[0], Function = (string)args[1], OperationId = Convert.ToString(args[2]), Args = args };
                // This stub answers a payment at once with PaymentResult and shows no payment
                // screen.
                if (method == "CallPayFormAndroid") Queue(call, PaymentResult, "{}");
                else if (method == "ClearCacheFromAndroid")   // type "1" asks the size of the shell's own cache, "2" clears it: it keeps none
                    Queue(call, "0", "{\"type\":" + JsonSerializer.Serialize(Convert.ToString(args[3])) + ",\"size\":\"0\"}");
                else if (WaitsForUser.Contains(method)) pending.Add(call);
                else if (Chat.Answers(method, args, out string data)) Queue(call, "0", data);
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
            if (call.Method == "StartChatInterfaceFromAndroid") Chat.Send(call.Args[3], JsonNode.Parse(json)["Content"]?.ToString() ?? "");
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

    /// <summary>
    /// Stand-in of the phone's messaging SDK (RongCloud): the messages the logged-in user sent, per conversation (target id);
    /// it answers the conversation list and a conversation's record from them. Nothing arrives from other phones.
    /// </summary>
    public class ChatStore
    {
        class Message { public string Owner, TargetId, Content; public long SendTime; }

        readonly List<Message> messages = new List<Message>();
        string me = "", myName = "", myImg = "";

        /// <summary>Handles a messaging call; false when the method is not one of them.</summary>
        public bool Answers(string method, object[] a, out string data)
        {
            data = "{}";
            switch (method)
            {
                case "sendTokenToAndroid":      // connect: token, userid, url, app token, nickname, imgurl
                    me = Arg(a, 4); myName = Arg(a, 7); myImg = Arg(a, 8);
                    return true;
                case "SendMessageToAndroid":    // {"ConversationType","TargetId","MessageType","Content":{...}}
                    JsonNode m = JsonNode.Parse(Arg(a, 3));
                    Add(Arg(m["TargetId"]), m["Content"]?.ToJsonString() ?? "{}");
                    return true;
                case "GetConversationListFromAndroid":
                    data = new JsonArray(messages.Where(x => x.Owner == me).GroupBy(x => x.TargetId).Select(g => g.Last())
                        .OrderByDescending(x => x.SendTime).Select(x => (JsonNode)new JsonObject
                        {
                            ["ConversationType"] = "KJ_Private", ["TargetId"] = x.TargetId, ["LatestMessageContent"] = x.Content,
                            ["LatestSentTime"] = x.SendTime, ["UnreadMessageCount"] = 0
                        }).ToArray()).ToJsonString();
                    return true;
                case "GetMessageRecordFromAndroid":     // conversation type, target id, count: the last ones, oldest first
                    int count = a.Length > 5 ? Convert.ToInt32(a[5]) : 30;
                    var record = messages.Where(x => x.Owner == me && x.TargetId == Arg(a, 4)).ToList();
                    data = new JsonArray(record.Skip(Math.Max(0, record.Count - count)).Select(x => (JsonNode)new JsonObject
                    {
                        ["ConversationType"] = "KJ_Private", ["TargetId"] = x.TargetId, ["SenderUserId"] = me, ["Content"] = x.Content,
                        ["SendTime"] = x.SendTime, ["MessageSentStatus"] = "0"
                    }).ToArray()).ToJsonString();
                    return true;
            }
            return false;
        }

        /// <summary>A text the user sends from the native chat screen.</summary>
        public void Send(object targetId, string text)
        {
            Add(Convert.ToString(targetId), new JsonObject { ["Content"] = text, ["nickname"] = myName, ["imgurl"] = myImg }.ToJsonString());
        }

        void Add(string targetId, string content)
        {
            messages.Add(new Message { Owner = me, TargetId = targetId, Content = content, SendTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
        }

        static string Arg(object[] a, int i) { return a.Length > i ? Convert.ToString(a[i]) : ""; }
        static string Arg(JsonNode n) { return n == null ? "" : n.ToString(); }
    }
}
