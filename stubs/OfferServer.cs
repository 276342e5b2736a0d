// Stand-in for the game's offer server behind StringUtils.GAME_TASK, on 127.0.0.1: GET answers the JSON array
// of the tasks it holds; POST with the form fields package_name and task_id marks that task done (status 1).
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

public class OfferServer
{
    readonly HttpListener listener = new HttpListener();
    public JsonArray Tasks { get; }
    public int Requests { get; private set; }
    public string Url { get; }

    /// <summary>Starts with the tasks of the JSON file, or none.</summary>
    public OfferServer(string tasksFile = null)
    {
        Tasks = tasksFile == null ? new JsonArray() : JsonNode.Parse(File.ReadAllText(tasksFile)).AsArray();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            string reply;
            lock (Tasks)
            {
                Requests++;
                reply = context.Request.HttpMethod == "POST" ? MarkDone(new StreamReader(context.Request.InputStream).ReadToEnd()) : Tasks.ToJsonString();
            }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }

    // An unknown task gets an empty reply.
    string MarkDone(string form)
    {
        var fields = HttpUtility.ParseQueryString(form);
        JsonNode task = Tasks.FirstOrDefault(t => t["id"].ToString() == fields["task_id"] && t["package_name"].ToString() == fields["package_name"]);
        if (task == null) return "";
        task["status"] = 1;
        return "{\"success\":\"1\"}";
    }
}
