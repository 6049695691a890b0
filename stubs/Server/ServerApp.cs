// Stand-in of the app's server: host set-up, routing on the path (any host), the app's form and answer envelope.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ServerStandIn
{
    /// <summary>One request: the parsed `action` JSON, the form, the store and (for checked endpoints) the logged-in account.</summary>
    public sealed class Call
    {
        public HttpContext Http;
        public Store Store;
        public IFormCollection Form;
        public JsonObject Action = new JsonObject();
        public Account User;

        /// <summary>An action value as text ("" when missing or null).</summary>
        public string this[string key]
        {
            get { return Store.Text(Action[key]); }
        }
    }

    /// <summary>The answer: `{"status":..,"msg":..,"data":..}`.</summary>
    public sealed class Reply
    {
        public string Status = "0", Msg = "成功";
        public JsonNode Data;
        public int Code = 200;

        public static Reply Ok(JsonNode data = null, string msg = "成功") { return new Reply { Data = data ?? new JsonObject(), Msg = msg }; }
        public static Reply No(string msg, string status = "1") { return new Reply { Status = status, Msg = msg, Data = new JsonObject() }; }
    }

    public delegate Reply Handler(Call call);

    /// <summary>Endpoints by path ("webservice/login"); `auth` ones check userid + token first.</summary>
    public sealed class Routes
    {
        internal readonly Dictionary<string, (Handler Run, bool Auth)> Map = new Dictionary<string, (Handler, bool)>();
        public void Open(string path, Handler h) { Map[path.Trim('/')] = (h, false); }
        public void Auth(string path, Handler h) { Map[path.Trim('/')] = (h, true); }
    }

    /// <summary>A server started in-process (tests): its bound address, its store, Stop.</summary>
    public sealed class RunningServer : IDisposable
    {
        public WebApplication App;
        public string Url;
        public Store Store;
        public void Stop() { App.StopAsync().GetAwaiter().GetResult(); ((IDisposable)App).Dispose(); }
        public void Dispose() { Stop(); }
    }

    public static class ServerApp
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Builds the server (args as for any ASP.NET Core app, e.g. --urls); default address http://127.0.0.1:5080.</summary>
        public static WebApplication Create(string[] args, Store store = null)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
            builder.Services.AddSingleton(store ?? new Store());
            WebApplication app = builder.Build();

            Routes routes = new Routes();
            Accounts.Add(routes);
            MainScreen.Add(routes);
            Files.Add(routes);
            Content.Add(routes);
            Profile.Add(routes);
            InsuranceArea.Add(routes);
            Prevention.Add(routes);
            Medical.Add(routes);
            Records.Add(routes);
            MustDo.Add(routes);
            Social.Add(routes);
            Store st = app.Services.GetRequiredService<Store>();
            app.Run(ctx => Dispatch(ctx, st, routes));
            return app;
        }

        /// <summary>Starts a server in-process (port 0 = any free port) and returns its address and store.</summary>
        public static RunningServer Start(string url = "http://127.0.0.1:0", Store store = null)
        {
            WebApplication app = Create(new[] { "--urls", url }, store);
            app.StartAsync().GetAwaiter().GetResult();
            return new RunningServer { App = app, Url = app.Urls.First(), Store = app.Services.GetRequiredService<Store>() };
        }

        public static void Log(string line) { Console.WriteLine("[server] " + line); }

        static async Task Dispatch(HttpContext ctx, Store store, Routes routes)
        {
            string path = Regex.Replace(ctx.Request.Path.Value ?? "", "/+", "/").Trim('/');
            Call call = new Call { Http = ctx, Store = store };
            Reply reply;
            if (HttpMethods.IsGet(ctx.Request.Method) && path.StartsWith("upload/"))
            {
                await Files.Serve(ctx, store, path);
                return;
            }
            if (!routes.Map.TryGetValue(path, out var route))
            {
                Log("no endpoint: " + ctx.Request.Method + " " + ctx.Request.Host + ctx.Request.Path);
                reply = Reply.No("接口不存在：" + path, "404");
                reply.Code = 404;
            }
            else
            {
                try
                {
                    if (ctx.Request.HasFormContentType)
                    {
                        call.Form = await ctx.Request.ReadFormAsync();
                        string action = call.Form["action"];
                        if (!string.IsNullOrEmpty(action) && JsonNode.Parse(action) is JsonObject o) call.Action = o;
                    }
                    lock (store.Lock) reply = (route.Auth ? CheckToken(call) : null) ?? route.Run(call);
                }
                catch (Exception e)
                {
                    Log(path + " failed: " + e);
                    reply = Reply.No("服务器繁忙，请稍后再试~", "500");
                    reply.Code = 500;
                }
                Log(path + " " + call.Action.ToJsonString(Json) + " -> " + reply.Status + " " + reply.Msg);
            }
            JsonObject body = new JsonObject { ["status"] = reply.Status, ["msg"] = reply.Msg, ["data"] = reply.Data };
            ctx.Response.StatusCode = reply.Code;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(body.ToJsonString(Json));
        }

        /// <summary>userid + token must be a live session; a token replaced by a later login answers 9008 (the app's "logged in elsewhere").</summary>
        static Reply CheckToken(Call c)
        {
            string uid = c["userid"], token = c["token"];
            if (token == "" || uid == "") return Reply.No("请先登录~", "9000");
            if (c.Store.Sessions.TryGetValue(token, out Account a) && a.Id == uid) { c.User = a; return null; }
            return Reply.No("您的账号已在其他设备登录，请重新登录！", "9008");
        }
    }
}
