// Stand-in for the Glue REST server (V2 and V3 routes) that the 004 REST client calls.
// An HttpListener on 127.0.0.1:62763 keeping accounts, sessions, projects, folders, models,
// versions and uploads in memory. V2 calls are checked against the API key and secret handed to
// the constructor, V3 session calls against the auth token and signature headers. Clash sets (one
// per pair of a merged model's sub-models; clashes are the lines both hold) and saved views (lines
// "view <name>") are computed from the uploaded text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;

namespace GlueServer
{
    public partial class GlueRestServer : IDisposable
    {
        private class Account { public Guid Id; public string Host; public readonly Dictionary<string, string> Passwords = new Dictionary<string, string>(); }
        private class SessionInfo { public Account Account; public string Login; }
        private class Version { public Guid Id; public int Number; public byte[] Data; public string ContentType; public DateTime Date; }
        private class Model { public Guid Id, ProjectId; public Guid? Folder; public string Name; public bool Merged; public JToken Definition; public readonly List<Version> Versions = new List<Version>(); }
        private class Upload { public Model Target; public Guid ProjectId; public bool Merged; public JObject Metadata; public long Total; public readonly SortedDictionary<long, byte[]> Chunks = new SortedDictionary<long, byte[]>(); }
        private class HttpError : Exception { public readonly int Status; public HttpError(int status, string message) : base(message) { Status = status; } }

        private readonly string apiKey, apiSecret;
        private readonly HttpListener listener = new HttpListener();
        private readonly object sync = new object();
        private readonly List<Account> accounts = new List<Account>();
        private readonly Dictionary<string, SessionInfo> sessions = new Dictionary<string, SessionInfo>();
        private readonly List<JObject> projects = new List<JObject>();
        private readonly List<JObject> folders = new List<JObject>();
        private readonly List<Model> models = new List<Model>();
        private readonly Dictionary<Guid, Upload> uploads = new Dictionary<Guid, Upload>();
        private readonly Dictionary<Tuple<Guid, Guid, Guid>, Guid> clashSetIds = new Dictionary<Tuple<Guid, Guid, Guid>, Guid>();

        public GlueRestServer(string apiKey, string apiSecret, int port = 62763)
        {
            this.apiKey = apiKey;
            this.apiSecret = apiSecret;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        /// <summary>Adds a user (and its account, with one project, on first use of the host).</summary>
        public Guid AddUser(string host, string login, string password, string projectName)
        {
            lock (sync)
            {
                var account = accounts.FirstOrDefault(a => a.Host == host);
                if (account == null)
                {
                    account = new Account { Id = Guid.NewGuid(), Host = host };
                    accounts.Add(account);
                    projects.Add(new JObject { ["project_id"] = Guid.NewGuid(), ["project_name"] = projectName, ["account_id"] = account.Id, ["company_id"] = host, ["created_date"] = DateTime.UtcNow });
                }
                account.Passwords[login] = password;
                return account.Id;
            }
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(OnContext, null);
            var response = context.Response;
            try
            {
                Handle(context.Request, response);
            }
            catch (HttpError e)
            {
                Send(response, e.Status, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
            catch (Exception e)
            {
                Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body, bool head = false)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            if (!head)
            {
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }

        private static void SendJson(HttpListenerResponse response, JToken json, bool head = false, int status = 200)
        {
            Send(response, status, "application/json", Encoding.UTF8.GetBytes(json.ToString()), head);
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            var buffer = new MemoryStream();
            request.InputStream.CopyTo(buffer);
            return buffer.ToArray();
        }

        private string Md5Signature(string timestamp)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(apiKey + apiSecret + timestamp)).Select(b => b.ToString("x2")));
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath;
            if (Regex.IsMatch(request.Url.Query, "[?&]=") || Regex.IsMatch(request.Url.Query, "[?&]exclude_folder=(&|$)"))
            {
                throw new HttpError(400, "Query has an empty parameter name or value: " + request.Url.Query);
            }
            if (path.StartsWith("/v3/") || path == "/v3")
            {
                HandleV3(request, response, path.Substring(3).Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                HandleV2(request, response, path.TrimStart('/'));
            }
        }

        // ---------------------------------------------------------------- V2

        private void HandleV2(HttpListenerRequest request, HttpListenerResponse response, string route)
        {
            var form = request.HttpMethod == "POST" ? HttpUtility.ParseQueryString(Encoding.UTF8.GetString(ReadBody(request))) : request.QueryString;
            if (form["api_key"] != apiKey)
            {
                throw new HttpError(403, "Invalid API key");
            }
            if (string.IsNullOrEmpty(form["timestamp"]) || form["sig"] != Md5Signature(form["timestamp"]))
            {
                throw new HttpError(403, "Invalid signature");
            }
            var head = request.HttpMethod == "HEAD";
            lock (sync)
            {
                if (route == "security/v1/login.json")
                {
                    var account = accounts.FirstOrDefault(a => a.Host == form["company_id"]);
                    string password;
                    if (account == null || !account.Passwords.TryGetValue(form["login_name"] ?? "", out password) || password != form["password"])
                    {
                        throw new HttpError(401, "Invalid login_name or password");
                    }
                    var token = Guid.NewGuid().ToString("N");
                    sessions[token] = new SessionInfo { Account = account, Login = form["login_name"] };
                    SendJson(response, LoginReply(token, account));
                    return;
                }
                if (route == "security/v1/authenticate.json")
                {
                    SessionInfo signed;
                    if (!sessions.TryGetValue(form["signed_header"] ?? "", out signed))
                    {
                        throw new HttpError(401, "Invalid signed header");
                    }
                    SendJson(response, LoginReply(form["signed_header"], signed.Account));
                    return;
                }
                if (route == "system/v1/health.json")
                {
                    var health = new JObject { ["service"] = "glue", ["time"] = DateTime.UtcNow, ["status"] = new JObject { ["overall"] = "OK" } };
                    if (form["detailed"] == "1")
                    {
                        health["revision"] = typeof(GlueRestServer).Assembly.GetName().Version.ToString();
                    }
                    SendJson(response, health);
                    return;
                }
                var tokenValue = request.HttpMethod == "POST" ? form["auth_token"] : request.Headers["X-Glue-Auth-Token"];
                SessionInfo session;
                if (tokenValue == null || !sessions.TryGetValue(tokenValue, out session))
                {
                    throw new HttpError(401, "Invalid auth token");
                }
                switch (route)
                {
                    case "security/v1/logout.json":
                        sessions.Remove(tokenValue);
                        SendJson(response, new JObject { ["update_time"] = DateTime.UtcNow });
                        return;
                    case "security/v1/generate_offline_token.json":
                        SendJson(response, new JObject { ["offline_token"] = Guid.NewGuid().ToString("N") });
                        return;
                    case "user/v1/info.json":
                        var login = string.IsNullOrEmpty(form["login_name"]) ? session.Login : form["login_name"];
                        if (!session.Account.Passwords.ContainsKey(login))
                        {
                            throw new HttpError(404, "Unknown user " + login);
                        }
                        SendJson(response, new JObject { ["user_id"] = UserId(session.Account, login), ["login_name"] = login });
                        return;
                    case "user/v1/companies.json":
                        SendJson(response, new JObject { ["company_list"] = new JArray(accounts.Where(a => a.Passwords.ContainsKey(session.Login)).Select(a => a.Host)) });
                        return;
                    case "project/v1/list.json":
                        var list = projects.Where(p => (Guid)p["account_id"] == session.Account.Id && ((string)p["project_name"]).IndexOf(form["sterm"] ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                        SendJson(response, new JObject { ["project_list"] = new JArray(list.Select(V2Project)), ["page"] = 1, ["page_size"] = list.Count, ["total_result_size"] = list.Count, ["more_pages"] = 0 });
                        return;
                    case "project/v1/info.json":
                        SendJson(response, V2Project(FindProject(session.Account, ParseGuid(form["project_id"]))));
                        return;
                    case "project/v1/thumbnail":
                        FindProject(session.Account, ParseGuid(form["project_id"]));
                        Send(response, 200, "image/bmp", Thumbnail(form["size"]), head);
                        return;
                    case "model/v2/info.json":
                    {
                        var model = FindModel(session.Account, ParseGuid(form["model_id"]));
                        SendJson(response, V2Model(model, FindVersion(model, form["version_id"])));
                        return;
                    }
                    case "model/v1/download":
                    {
                        var model = FindModel(session.Account, ParseGuid(form["model_id"]));
                        SendRange(request, response, FindVersion(model, form["version_id"]).Data, head);
                        return;
                    }
                    case "model/v1/thumbnail":
                        FindVersion(FindModel(session.Account, ParseGuid(form["model_id"])), form["version_id"]);
                        Send(response, 200, "image/bmp", Thumbnail(form["size"]), head);
                        return;
                    case "model/v1/list.json":
                    {
                        var project = FindProject(session.Account, ParseGuid(form["project_id"]));
                        var found = models.Where(m => m.ProjectId == (Guid)project["project_id"] && m.Versions.Count > 0);
                        if (form["exclude_folder"] != null && form["exclude_folder"] != "True" && form["exclude_folder"] != "False")
                        {
                            throw new HttpError(400, "exclude_folder must be True or False");
                        }
                        if (form["exclude_folder"] == "True")
                        {
                            found = found.Where(m => m.Folder == null);
                        }
                        if (form["model_type"] != null)
                        {
                            found = found.Where(m => m.Merged == (form["model_type"] == "MERGED"));
                        }
                        var result = found.Select(m => V2Model(m, m.Versions.Last())).ToList();
                        SendJson(response, new JObject { ["model_list"] = new JArray(result), ["page"] = 1, ["page_size"] = result.Count, ["total_result_size"] = result.Count, ["more_pages"] = 0 });
                        return;
                    }
                    case "model/v1/parse.json":
                    {
                        var model = FindModel(session.Account, ParseGuid(form["model_id"]));
                        SendJson(response, new JObject { ["model_id"] = model.Id, ["model_version_id"] = FindVersion(model, form["version_id"]).Id });
                        return;
                    }
                    case "model/v2/view_tree.json":
                    {
                        var model = FindModel(session.Account, ParseGuid(form["model_id"]));
                        var version = model.Versions.Last();
                        SendJson(response, new JObject { ["model_id"] = model.Id, ["model_version"] = version.Number, ["model_version_id"] = version.Id, ["model_name"] = model.Name, ["view_tree"] = new JArray(Views(model)), ["is_merged_model"] = model.Merged ? 1 : 0 });
                        return;
                    }
                    case "model/v2/view_info.json":
                    {
                        var viewId = ParseGuid(form["view_id"]).ToString();
                        var found = AccountModels(session.Account)
                            .Select(m => new { Model = m, View = Views(m).FirstOrDefault(v => (string)v["object_id"] == viewId) })
                            .FirstOrDefault(f => f.View != null);
                        if (found == null)
                        {
                            throw new HttpError(404, "View " + viewId + " not found");
                        }
                        found.View["view_info"] = new JObject { ["view_id"] = viewId, ["view_name"] = found.View["name"], ["model_id"] = found.Model.Id };
                        SendJson(response, found.View);
                        return;
                    }
                }
            }
            throw new HttpError(404, "Unknown route " + route);
        }

        private static JObject LoginReply(string token, Account account)
        {
            return new JObject { ["auth_token"] = token, ["account_id"] = account.Id.ToString(), ["account_hostname"] = account.Host };
        }

        private static string UserId(Account account, string login)
        {
            return HashId(account.Id + "/" + login).ToString();
        }

        private static Guid HashId(string text)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>The non-blank lines of a version (uploaded models are text, one item a line).</summary>
        private static List<string> Lines(Version version)
        {
            return Encoding.UTF8.GetString(version.Data).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0).ToList();
        }

        /// <summary>
        /// The saved views of a model: the lines "view &lt;name&gt;" of its latest version, as view
        /// tree nodes; a view's id comes from the model id and the view name.
        /// </summary>
        private static List<JObject> Views(Model model)
        {
            var version = model.Versions.Last();
            return Lines(version).Where(l => l.StartsWith("view ")).Select(l => l.Substring(5).Trim()).Where(n => n.Length > 0).Distinct()
                .Select(n => new JObject { ["type"] = "VIEW", ["name"] = n, ["object_id"] = HashId(model.Id + "/view/" + n).ToString(), ["model_version_id"] = version.Id, ["created_date"] = version.Date.ToString("o") }).ToList();
        }

        private static JObject V2Project(JObject project)
        {
            return new JObject { ["project_id"] = project["project_id"], ["project_name"] = project["project_name"], ["company_id"] = project["company_id"], ["created_date"] = project["created_date"] };
        }

        private static JObject V2Model(Model model, Version version)
        {
            return new JObject { ["model_id"] = model.Id, ["model_version"] = version.Number, ["model_version_id"] = version.Id, ["model_name"] = model.Name, ["project_id"] = model.ProjectId };
        }

        /// <summary>A plain grey 24-bit bitmap of the size asked for ("WxH", default 175x175).</summary>
        private static byte[] Thumbnail(string size)
        {
            var parts = (string.IsNullOrEmpty(size) ? "175x175" : size).Split('x');
            int width, height;
            if (parts.Length != 2 || !int.TryParse(parts[0], out width) || !int.TryParse(parts[1], out height) || width <= 0 || height <= 0 || width > 600 || height > 600)
            {
                throw new HttpError(400, "Invalid thumbnail size " + size);
            }
            var stride = (width * 3 + 3) & ~3;
            var image = new byte[54 + stride * height];
            var writer = new BinaryWriter(new MemoryStream(image));
            writer.Write((byte)'B'); writer.Write((byte)'M'); writer.Write(image.Length); writer.Write(0); writer.Write(54);
            writer.Write(40); writer.Write(width); writer.Write(height); writer.Write((short)1); writer.Write((short)24);
            for (var i = 54; i < image.Length; i++)
            {
                image[i] = 0xC0;
            }
            return image;
        }

        private static void SendRange(HttpListenerRequest request, HttpListenerResponse response, byte[] data, bool head)
        {
            var range = request.Headers["Range"];
            if (range == null)
            {
                Send(response, 200, "application/octet-stream", data, head);
                return;
            }
            var match = Regex.Match(range, @"^bytes=(\d+)-(\d*)$");
            if (!match.Success || long.Parse(match.Groups[1].Value) >= data.Length)
            {
                throw new HttpError(416, "Range not satisfiable: " + range);
            }
            var from = long.Parse(match.Groups[1].Value);
            var to = match.Groups[2].Value == "" ? data.Length - 1 : Math.Min(long.Parse(match.Groups[2].Value), data.Length - 1);
            response.Headers["Content-Range"] = "bytes " + from + "-" + to + "/" + data.Length;
            Send(response, 206, "application/octet-stream", data.Skip((int)from).Take((int)(to - from + 1)).ToArray(), head);
        }

        private static Guid ParseGuid(string value)
        {
            Guid id;
            if (!Guid.TryParse(value, out id))
            {
                throw new HttpError(400, "Invalid id: " + value);
            }
            return id;
        }

        private JObject FindProject(Account account, Guid id)
        {
            var project = projects.FirstOrDefault(p => (Guid)p["project_id"] == id && (Guid)p["account_id"] == account.Id);
            if (project == null)
            {
                throw new HttpError(404, "Project " + id + " not found");
            }
            return project;
        }

        private IEnumerable<Model> AccountModels(Account account)
        {
            return models.Where(m => projects.Any(p => (Guid)p["project_id"] == m.ProjectId && (Guid)p["account_id"] == account.Id));
        }

        private Model FindModel(Account account, Guid id, bool? merged = null)
        {
            var model = AccountModels(account).FirstOrDefault(m => m.Id == id && (merged == null || m.Merged == merged));
            if (model == null)
            {
                throw new HttpError(404, "Model " + id + " not found");
            }
            return model;
        }

        private static Version FindVersion(Model model, string versionId)
        {
            var version = string.IsNullOrEmpty(versionId) ? model.Versions.LastOrDefault() : model.Versions.FirstOrDefault(v => v.Id == ParseGuid(versionId));
            if (version == null)
            {
                throw new HttpError(404, "Version " + versionId + " of model " + model.Id + " not found");
            }
            return version;
        }

        /// <summary>Finds the model that owns a version id (the legacy routes address models by version).</summary>
        private Model FindByVersion(Account account, Guid versionId)
        {
            var model = models.FirstOrDefault(m => m.Versions.Any(v => v.Id == versionId));
            return FindModel(account, model == null ? versionId : model.Id);
        }
    }
}
