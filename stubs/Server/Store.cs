// Stand-in of the app's server: its whole state, in memory (one object; every handler runs under Lock).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    /// <summary>An account: its id, current token, and every stored field (phone, password, nickname, due_date...) as text.</summary>
    public sealed class Account
    {
        public string Id;
        public string Token;
        public readonly Dictionary<string, string> Data = new Dictionary<string, string>();

        public string this[string key]
        {
            get { return Data.TryGetValue(key, out string v) ? v : ""; }
            set { Data[key] = value ?? ""; }
        }
    }

    /// <summary>A stored upload.</summary>
    public sealed class StoredFile
    {
        public string Id, Name, ContentType, ObjectId, FileType;
        public byte[] Bytes;
    }

    public sealed class Store
    {
        public readonly object Lock = new object();
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();   // by id
        public readonly Dictionary<string, Account> Sessions = new Dictionary<string, Account>();   // by token
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();        // phone -> last code made
        public readonly Dictionary<string, List<JsonObject>> Lists = Content.Load();                   // editorial content by kind (content.json), then per-user records
        public readonly Dictionary<string, JsonObject> Insurance = new Dictionary<string, JsonObject>(); // userid -> policy
        public readonly Dictionary<string, StoredFile> Files = new Dictionary<string, StoredFile>(); // by stored name

        public Store()
        {
            // the pictures that editorial items name: blank placeholders, served like the uploads
            foreach (string name in Lists.Values.SelectMany(l => l).SelectMany(Content.Pictures).Where(n => n != ""))
                Files[name] = new StoredFile { Id = name, Name = name, ContentType = "image/png", Bytes = Content.BlankPicture };
        }

        /// <summary>The list of this kind (editorial content from content.json, or one that calls add to), made when first asked.</summary>
        public List<JsonObject> Of(string kind)
        {
            if (!Lists.TryGetValue(kind, out List<JsonObject> l)) Lists[kind] = l = new List<JsonObject>();
            return l;
        }

        /// <summary>What this user stored of this kind (records, questions, favourites...).</summary>
        public List<JsonObject> Of(string kind, Account user) { return Of(kind + "/" + user.Id); }

        public Account ByPhone(string phone)
        {
            return phone == "" ? null : Accounts.Values.FirstOrDefault(a => a["phone"] == phone);
        }

        /// <summary>A JSON value as text: strings as they are, numbers and others as JSON, null as "".</summary>
        public static string Text(JsonNode n)
        {
            return n == null ? "" : n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
        }

        public static string NewId() { return Guid.NewGuid().ToString("N").ToUpperInvariant(); }

        public static string Random(int length, string chars = "0123456789")
        {
            char[] c = new char[length];
            for (int i = 0; i < length; i++) c[i] = chars[System.Random.Shared.Next(chars.Length)];
            return new string(c);
        }
    }
}
