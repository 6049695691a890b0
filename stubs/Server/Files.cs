// Stand-in of the app's server: file uploads (multipart, kept in memory) and serving them back under /upload/.
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace ServerStandIn
{
    public static class Files
    {
        public static void Add(Routes r)
        {
            r.Open("webservice/uploadFile", Upload);
        }

        static string Field(Call c, string key)
        {
            string v = c.Form != null ? (string)c.Form[key] : null;
            return string.IsNullOrEmpty(v) ? c[key] : v;
        }

        /// <summary>Keeps every file part; answers each file's id and URL as data.imgs[i].file_id/imgurl (what the upload screens read) (on the host it was sent to), objectId/fileType from the form or action.</summary>
        static Reply Upload(Call c)
        {
            if (c.Form == null || c.Form.Files.Count == 0) return Reply.No("请选择要上传的文件");
            JsonArray list = new JsonArray();
            foreach (IFormFile f in c.Form.Files)
            {
                StoredFile s = new StoredFile { Id = Store.NewId(), ContentType = f.ContentType ?? "application/octet-stream",
                    ObjectId = Field(c, "objectId"), FileType = Field(c, "fileType") };
                s.Name = s.Id + Path.GetExtension(f.FileName ?? "");
                using (MemoryStream m = new MemoryStream()) { f.CopyTo(m); s.Bytes = m.ToArray(); }
                c.Store.Files[s.Name] = s;
                if (s.FileType == "1" && c.Store.Accounts.TryGetValue(s.ObjectId, out Account owner)) owner["imgurl"] = s.Name;   // an avatar (FilloutInfo)
                string url = "http://" + c.Http.Request.Host + "/upload/" + s.Name;
                ServerApp.Log("stored " + f.FileName + " (" + s.Bytes.Length + " bytes) as " + url);
                list.Add(new JsonObject { ["file_id"] = s.Id, ["imgurl"] = url, ["object_id"] = s.ObjectId, ["file_type"] = s.FileType });
            }
            return Reply.Ok(new JsonObject { ["imgs"] = list }, "上传成功");
        }

        /// <summary>GET upload/[mini/|midd/]NAME: the stored bytes (every size is the original).</summary>
        public static async Task Serve(HttpContext ctx, Store store, string path)
        {
            StoredFile f;
            lock (store.Lock) store.Files.TryGetValue(Path.GetFileName(path), out f);
            if (f == null)
            {
                ServerApp.Log("no file: " + path);
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = f.ContentType;
            await ctx.Response.Body.WriteAsync(f.Bytes);
        }
    }
}
