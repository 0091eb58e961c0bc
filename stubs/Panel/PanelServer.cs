// Stand-in for an IPTV panel (no real one is reachable): a small HTTP server on 127.0.0.1 that answers
// the player_api.php calls the client makes, and every poster, from panel.json and a blank placeholder picture.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class PanelServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("Panel on http://127.0.0.1:" + args[0] + " (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        string server = "http://127.0.0.1:" + port;
        JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "panel.json")).Replace("{server}", server)).AsObject();
        byte[] picture = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "placeholder.png"));
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(server + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                // Every path under /images/ is answered with the same placeholder picture,
                // whatever poster it names, where a real panel serves each poster's own image.
                byte[] body = picture;
                try
                {
                    if (context.Request.Url.AbsolutePath == "/player_api.php")
                    {
                        body = Encoding.UTF8.GetBytes(Api(context.Request.QueryString, data, port).ToJsonString());
                    }
                    else if (!context.Request.Url.AbsolutePath.StartsWith("/images/"))
                    {
                        context.Response.StatusCode = 404;
                    }
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                context.Response.OutputStream.Write(context.Response.StatusCode == 200 ? body : new byte[0]);
                context.Response.Close();
            }
        });
        return listener;
    }

    static JsonNode Api(NameValueCollection query, JsonObject data, int port)
    {
        JsonNode account = data["accounts"].AsArray().FirstOrDefault(a => (string)a["username"] == query["username"] && (string)a["password"] == query["password"]);
        if (account == null)
        {
            return new JsonObject { ["user_info"] = new JsonObject { ["auth"] = 0 } };
        }
        string action = query["action"];
        if (action == null)
        {
            return Login(account, port);
        }
        if (action == "get_vod_info")
        {
            JsonNode movie = data["get_vod_streams"].AsArray().First(m => m["stream_id"].ToString() == query["vod_id"]);
            // info holds only name and plot and movie_data only four keys, where a real panel's
            // reply carries many more fields.
            return new JsonObject { ["info"] = Pick(movie, "name", "plot"), ["movie_data"] = Pick(movie, "stream_id", "name", "category_id", "container_extension") };
        }
        if (action == "get_series_info")
        {
            JsonNode series = data["get_series"].AsArray().First(s => s["series_id"].ToString() == query["series_id"]);
            return new JsonObject { ["seasons"] = new JsonArray(), ["info"] = Pick(series, "name", "plot", "cover"), ["episodes"] = series["episodes"].DeepClone() };
        }
        return data[action].DeepClone();
    }

    static JsonObject Pick(JsonNode node, params string[] keys)
    {
        return new JsonObject(keys.ToDictionary(key => key, key => node[key]?.DeepClone()));
    }

    // The account as the panel sees it now: "Expired" once its exp_date has passed
    static JsonObject Login(JsonNode account, int port)
    {
        JsonObject user = account.DeepClone().AsObject();
        user["auth"] = 1;
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if ((string)account["exp_date"] != null && long.Parse((string)account["exp_date"]) < now)
        {
            user["status"] = "Expired";
        }
        return new JsonObject
        {
            ["user_info"] = user,
            ["server_info"] = new JsonObject
            {
                ["url"] = "127.0.0.1",
                ["port"] = port.ToString(),
                ["server_protocol"] = "http",
                ["timezone"] = "UTC",
                ["timestamp_now"] = now,
                ["time_now"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")
            }
        };
    }
}
