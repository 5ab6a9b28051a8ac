// Stand-in for the Glue REST server: the V3 routes (/v3/accounts/{id}/...), request
// hints (limit, offset, fields, q, sort, filter), chunked uploads and ranged downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GlueServer
{
    public partial class GlueRestServer
    {
        private void HandleV3(HttpListenerRequest request, HttpListenerResponse response, string[] segments)
        {
            lock (sync)
            {
                if (segments.Length == 1 && segments[0] == "accounts")
                {
                    var host = accounts.FirstOrDefault(a => a.Host == request.Headers["X-Glue-Host"]);
                    if (host == null)
                    {
                        throw new HttpError(404, "Unknown account host " + request.Headers["X-Glue-Host"]);
                    }
                    response.Headers["X-Glue-Id"] = host.Id.ToString();
                    SendJson(response, new JObject { ["id"] = host.Id, ["host"] = host.Host });
                    return;
                }
                if (segments.Length < 3 || segments[0] != "accounts")
                {
                    throw new HttpError(404, "Unknown route /v3/" + string.Join("/", segments));
                }
                var session = V3Session(request, ParseGuid(segments[1]));
                HandleAccountRoute(request, response, session.Account, segments.Skip(2).ToArray());
            }
        }

        private SessionInfo V3Session(HttpListenerRequest request, Guid accountId)
        {
            SessionInfo session;
            if (!sessions.TryGetValue(request.Headers["X-Glue-Auth-Token"] ?? "", out session))
            {
                throw new HttpError(401, "Invalid auth token");
            }
            var timestamp = request.Headers["X-Glue-Timestamp"];
            if (string.IsNullOrEmpty(timestamp) || request.Headers["X-Glue-Signature"] != Md5Signature(timestamp))
            {
                throw new HttpError(403, "Invalid signature");
            }
            if (session.Account.Id != accountId)
            {
                throw new HttpError(403, "Session does not belong to account " + accountId);
            }
            return session;
        }

        private void HandleAccountRoute(HttpListenerRequest request, HttpListenerResponse response, Account account, string[] r)
        {
            var method = request.HttpMethod;
            var head = method == "HEAD";
            var route = string.Join("/", r.Select((s, i) => IsGuid(s) ? "{id}" : s));
            switch (method + " " + route)
            {
                case "GET projects":
                case "HEAD projects":
                    SendList(request, response, projects.Where(p => (Guid)p["account_id"] == account.Id).Select(p => new JObject { ["id"] = p["project_id"], ["name"] = p["project_name"], ["created_date"] = p["created_date"] }));
                    return;
                case "GET projects/{id}/folders":
                case "HEAD projects/{id}/folders":
                {
                    var projectId = (Guid)FindProject(account, Guid.Parse(r[1]))["project_id"];
                    var type = request.QueryString["type"];
                    SendList(request, response, folders.Where(f => (Guid)f["project_id"] == projectId && (type == null || (string)f["type"] == type)));
                    return;
                }
                case "POST projects/{id}/folders":
                {
                    var projectId = (Guid)FindProject(account, Guid.Parse(r[1]))["project_id"];
                    var body = ReadJson(request);
                    var parent = body.Value<string>("parent_folder_id");
                    if (parent != null)
                    {
                        FindFolder(projectId, Guid.Parse(parent));
                    }
                    if (string.IsNullOrEmpty(body.Value<string>("name")))
                    {
                        throw new HttpError(400, "A folder needs a name");
                    }
                    var folder = new JObject { ["name"] = body["name"], ["id"] = Guid.NewGuid(), ["created_date"] = DateTime.UtcNow, ["modified_date"] = DateTime.UtcNow, ["parent_folder_id"] = parent == null ? Guid.Empty : Guid.Parse(parent), ["project_id"] = projectId, ["type"] = body.Value<string>("type") ?? "single_model" };
                    folders.Add(folder);
                    SendJson(response, folder, status: 201);
                    return;
                }
                case "GET projects/{id}/folders/{id}":
                    SendJson(response, new JArray(FindFolder(Guid.Parse(r[1]), Guid.Parse(r[3]), account)));
                    return;
                case "PUT projects/{id}/folders/{id}":
                {
                    var folder = FindFolder(Guid.Parse(r[1]), Guid.Parse(r[3]), account);
                    var body = ReadJson(request);
                    if (body["name"] != null && body["name"].Type != JTokenType.Null) folder["name"] = body["name"];
                    if (body["parent_folder_id"] != null && body["parent_folder_id"].Type != JTokenType.Null) folder["parent_folder_id"] = FindFolder(Guid.Parse(r[1]), (Guid)body["parent_folder_id"])["id"];
                    folder["modified_date"] = DateTime.UtcNow;
                    SendJson(response, folder);
                    return;
                }
                case "DELETE projects/{id}/folders/{id}":
                {
                    var folder = FindFolder(Guid.Parse(r[1]), Guid.Parse(r[3]), account);
                    if (request.HasEntityBody)
                    {
                        throw new HttpError(400, "DELETE takes no body");
                    }
                    var id = (Guid)folder["id"];
                    if (folders.Any(f => (Guid)f["parent_folder_id"] == id) || models.Any(m => m.Folder == id))
                    {
                        throw new HttpError(409, "Folder " + id + " is not empty");
                    }
                    folders.Remove(folder);
                    Send(response, 204, "text/plain", new byte[0]);
                    return;
                }
                case "GET projects/{id}/folders/{id}/contents":
                {
                    var folder = FindFolder(Guid.Parse(r[1]), Guid.Parse(r[3]), account);
                    var id = (Guid)folder["id"];
                    var contents = folders.Where(f => (Guid)f["parent_folder_id"] == id).Select(f => new JObject { ["id"] = f["id"], ["name"] = f["name"], ["type"] = "folder" })
                        .Concat(models.Where(m => m.Folder == id && m.Versions.Count > 0).Select(m => new JObject { ["id"] = m.Id, ["name"] = m.Name, ["type"] = m.Merged ? "merged_model" : "single_model" }));
                    SendList(request, response, contents);
                    return;
                }
                case "GET projects/{id}/single_models":
                case "HEAD projects/{id}/single_models":
                case "GET projects/{id}/merged_models":
                case "HEAD projects/{id}/merged_models":
                {
                    var projectId = (Guid)FindProject(account, Guid.Parse(r[1]))["project_id"];
                    SendList(request, response, models.Where(m => m.ProjectId == projectId && m.Merged == (r[2] == "merged_models") && m.Versions.Count > 0).Select(m => ModelJson(m, m.Versions.Last())));
                    return;
                }
                case "POST projects/{id}/single_models":
                case "POST projects/{id}/merged_models":
                case "PUT legacy/projects/{id}/single_models":
                {
                    var legacy = r[0] == "legacy";
                    var projectId = (Guid)FindProject(account, Guid.Parse(r[legacy ? 2 : 1]))["project_id"];
                    var merged = r[legacy ? 3 : 2] == "merged_models";
                    if (request.QueryString["uploadId"] != null)
                    {
                        ReceiveChunk(request, response);
                        return;
                    }
                    if (merged && (request.ContentType ?? "").StartsWith("application/json"))
                    {
                        var model = new Model { Id = Guid.NewGuid(), ProjectId = projectId, Merged = true };
                        ApplyMetadata(model, ReadJson(request));
                        model.Versions.Add(new Version { Id = Guid.NewGuid(), Number = 1, Data = new byte[0], ContentType = "nwf", Date = DateTime.UtcNow });
                        models.Add(model);
                        SendJson(response, ModelJson(model, model.Versions.Last()), status: 201);
                        return;
                    }
                    StartUpload(request, response, new Upload { ProjectId = projectId, Merged = merged });
                    return;
                }
                case "POST projects/{id}/single_models/commit":
                case "POST projects/{id}/merged_models/commit":
                case "PUT legacy/projects/{id}/single_models/commit":
                case "PUT single_models/{id}/commit":
                case "PUT merged_models/{id}/commit":
                    Commit(request, response, account);
                    return;
                case "GET single_models/{id}":
                case "GET merged_models/{id}":
                case "GET merged_models/{id}/completed":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), r[0] == "merged_models");
                    SendJson(response, ModelJson(model, model.Versions.Last()));
                    return;
                }
                case "GET single_models/{id}/versions/{id}":
                case "GET merged_models/{id}/versions/{id}":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), r[0] == "merged_models");
                    SendJson(response, ModelJson(model, FindVersion(model, r[3])));
                    return;
                }
                case "GET single_models/{id}/versions":
                case "GET merged_models/{id}/versions":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), r[0] == "merged_models");
                    SendList(request, response, model.Versions.Select(v => ModelJson(model, v)));
                    return;
                }
                case "PUT single_models/{id}":
                case "PUT merged_models/{id}":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), r[0] == "merged_models");
                    if (request.QueryString["uploadId"] != null)
                    {
                        ReceiveChunk(request, response);
                    }
                    else if ((request.ContentType ?? "").StartsWith("multipart/"))
                    {
                        StartUpload(request, response, new Upload { Target = model, ProjectId = model.ProjectId, Merged = model.Merged });
                    }
                    else
                    {
                        ApplyMetadata(model, ReadJson(request));
                        SendJson(response, ModelJson(model, model.Versions.Last()));
                    }
                    return;
                }
                case "DELETE single_models/{id}":
                    if (request.HasEntityBody)
                    {
                        throw new HttpError(400, "DELETE takes no body");
                    }
                    models.Remove(FindModel(account, Guid.Parse(r[1]), false));
                    Send(response, 204, "text/plain", new byte[0]);
                    return;
                case "GET single_models/{id}/thumbnail":
                case "GET merged_models/{id}/thumbnail":
                case "GET single_models/{id}/versions/{id}/thumbnail":
                case "GET merged_models/{id}/versions/{id}/thumbnail":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), r[0] == "merged_models");
                    FindVersion(model, r.Length > 3 ? r[3] : null);
                    Send(response, 200, "image/bmp", Thumbnail(request.QueryString["thumbnailSize"]));
                    return;
                }
                case "GET single_models/{id}/properties":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), false);
                    SendJson(response, new JArray(model.Versions.Select(v => new JObject { ["units"] = "Meters", ["source_file_name"] = model.Name, ["index"] = v.Number })));
                    return;
                }
                case "GET merged_models/{id}/nwf":
                case "GET merged_models/{id}/versions/{id}/nwf":
                case "GET merged_models/{id}/nwf/metadata":
                case "GET merged_models/{id}/versions/{id}/nwf/metadata":
                {
                    var model = FindModel(account, Guid.Parse(r[1]), true);
                    var version = r[2] == "versions" ? FindVersion(model, r[3]) : request.Headers["X-No-Empty-NWF"] == bool.TrueString ? model.Versions.LastOrDefault(v => v.Data.Length > 0) : model.Versions.Last();
                    if (version == null)
                    {
                        throw new HttpError(404, "Merged model " + model.Id + " has no NWF with data");
                    }
                    if (r.Last() == "metadata")
                    {
                        var index = model.Versions.IndexOf(version);
                        SendJson(response, new JObject { ["id"] = model.Id, ["version_id"] = version.Id, ["next_version_id"] = index + 1 < model.Versions.Count ? (JToken)model.Versions[index + 1].Id : null, ["prev_version_id"] = index > 0 ? (JToken)model.Versions[index - 1].Id : null, ["object_size"] = version.Data.Length, ["modified_date"] = version.Date, ["content_type"] = version.ContentType });
                    }
                    else
                    {
                        SendRange(request, response, version.Data, false);
                    }
                    return;
                }
                case "GET merged_models/{id}/clash_sets":
                    SendJson(response, new JArray(ClashSets(FindModel(account, Guid.Parse(r[1]), true)).Select(set => set.Item1)));
                    return;
                case "GET merged_models/{id}/clash_sets/{id}/clashes":
                {
                    var set = ClashSets(FindModel(account, Guid.Parse(r[1]), true)).FirstOrDefault(s => (Guid)s.Item1["id"] == Guid.Parse(r[3]));
                    if (set == null)
                    {
                        throw new HttpError(404, "Clash set " + r[3] + " not found");
                    }
                    Send(response, 200, "text/plain", Encoding.UTF8.GetBytes(string.Join("\n", Lines(set.Item2.Versions.Last()).Intersect(Lines(set.Item3.Versions.Last())))));
                    return;
                }
                case "GET field/{id}/properties/{id}":
                {
                    var model = FindModel(account, Guid.Parse(r[1]));
                    var version = FindVersion(model, r[3]);
                    SendList(request, response, new[] { new JObject { ["name"] = "model_name", ["value"] = model.Name }, new JObject { ["name"] = "object_size", ["value"] = version.Data.Length.ToString() }, new JObject { ["name"] = "content_type", ["value"] = version.ContentType } });
                    return;
                }
                case "GET legacy/projects/{id}/folder_tree/{id}":
                case "GET legacy/projects/{id}/folder_tree/single_models":
                case "GET legacy/projects/{id}/folder_tree/merged_models":
                {
                    var projectId = (Guid)FindProject(account, Guid.Parse(r[2]))["project_id"];
                    var roots = IsGuid(r[4]) ? new[] { FindFolder(projectId, Guid.Parse(r[4])) } : folders.Where(f => (Guid)f["project_id"] == projectId && (Guid)f["parent_folder_id"] == Guid.Empty && (string)f["type"] + "s" == r[4]);
                    var tree = new List<JObject>();
                    var pending = new Queue<JObject>(roots);
                    while (pending.Count > 0)
                    {
                        var folder = pending.Dequeue();
                        tree.Add(folder);
                        foreach (var child in folders.Where(f => (Guid)f["parent_folder_id"] == (Guid)folder["id"]))
                        {
                            pending.Enqueue(child);
                        }
                    }
                    SendJson(response, new JArray(tree));
                    return;
                }
                case "GET legacy/merged_models/{id}":
                case "PUT legacy/merged_models/{id}":
                {
                    var model = FindByVersion(account, Guid.Parse(r[2]));
                    if (method == "PUT")
                    {
                        ApplyMetadata(model, ReadJson(request));
                    }
                    SendJson(response, ModelJson(model, model.Versions.First(v => v.Id == Guid.Parse(r[2]) || model.Id == Guid.Parse(r[2]))));
                    return;
                }
                case "GET legacy/merged_models/{id}/single_models":
                {
                    SendJson(response, new JArray(SubModels(FindByVersion(account, Guid.Parse(r[2]))).Select(m => ModelJson(m, m.Versions.Last()))));
                    return;
                }
                case "GET legacy/single_models/{id}/merged_models":
                {
                    var single = FindByVersion(account, Guid.Parse(r[2]));
                    SendJson(response, new JArray(models.Where(m => m.Merged && m.Definition != null && (m.Definition.ToString().Contains(single.Id.ToString()) || m.Definition.ToString().Contains(r[2]))).Select(m => ModelJson(m, m.Versions.Last()))));
                    return;
                }
                case "GET legacy/single_models/{id}/download":
                {
                    var format = request.QueryString["format"];
                    if (format != null && format != "nwd" && format != "seed")
                    {
                        throw new HttpError(400, "Unknown format " + format);
                    }
                    var model = FindByVersion(account, Guid.Parse(r[2]));
                    SendRange(request, response, model.Versions.First(v => v.Id == Guid.Parse(r[2]) || model.Id == Guid.Parse(r[2])).Data, false);
                    return;
                }
                case "GET legacy/single_models/{id}/metadata":
                    SendJson(response, LegacyMetadata(account, Guid.Parse(r[2]), false));
                    return;
                case "POST legacy/single_models/metadata":
                {
                    var latest = request.QueryString["get_latest_version"] == "1";
                    SendJson(response, new JArray(BatchIds(request).Select(id => LegacyMetadata(account, id, latest))));
                    return;
                }
                case "GET legacy/single_models/{id}/latest_version":
                    SendJson(response, LatestVersion(account, Guid.Parse(r[2])));
                    return;
                case "POST legacy/single_models/latest_version":
                    SendJson(response, new JArray(BatchIds(request).Select(id => LatestVersion(account, id))));
                    return;
            }
            throw new HttpError(404, "Unknown route " + method + " /" + string.Join("/", r));
        }

        private static bool IsGuid(string value)
        {
            Guid id;
            return Guid.TryParse(value, out id);
        }

        private static JObject ReadJson(HttpListenerRequest request)
        {
            var text = Encoding.UTF8.GetString(ReadBody(request));
            try
            {
                return JObject.Parse(text);
            }
            catch (Exception)
            {
                throw new HttpError(400, "Body is not a JSON object");
            }
        }

        private static IEnumerable<Guid> BatchIds(HttpListenerRequest request)
        {
            var ids = ReadJson(request)["model_version_ids"] as JArray;
            if (ids == null)
            {
                throw new HttpError(400, "model_version_ids is missing");
            }
            return ids.Select(id => (Guid)id).ToList();
        }

        private JObject FindFolder(Guid projectId, Guid folderId, Account account = null)
        {
            if (account != null)
            {
                projectId = (Guid)FindProject(account, projectId)["project_id"];
            }
            var folder = folders.FirstOrDefault(f => (Guid)f["id"] == folderId && (Guid)f["project_id"] == projectId);
            if (folder == null)
            {
                throw new HttpError(404, "Folder " + folderId + " not found");
            }
            return folder;
        }

        /// <summary>The single models that the merged model's definition names by model or version id.</summary>
        private List<Model> SubModels(Model merged)
        {
            var text = merged.Definition == null ? "" : merged.Definition.ToString();
            return models.Where(m => !m.Merged && m.ProjectId == merged.ProjectId && m.Versions.Count > 0 && (text.Contains(m.Id.ToString()) || m.Versions.Any(v => text.Contains(v.Id.ToString())))).ToList();
        }

        /// <summary>
        /// One clash set for each pair of the merged model's sub-models (the set id is kept per
        /// pair), with the two models it compares.
        /// </summary>
        private List<Tuple<JObject, Model, Model>> ClashSets(Model merged)
        {
            var subModels = SubModels(merged);
            var sets = new List<Tuple<JObject, Model, Model>>();
            for (var i = 0; i < subModels.Count; i++)
            {
                for (var j = i + 1; j < subModels.Count; j++)
                {
                    Model first = subModels[i], second = subModels[j];
                    var key = Tuple.Create(merged.Id, first.Id, second.Id);
                    Guid id;
                    if (!clashSetIds.TryGetValue(key, out id))
                    {
                        clashSetIds[key] = id = Guid.NewGuid();
                    }
                    Version one = first.Versions.Last(), two = second.Versions.Last();
                    var set = new JObject
                    {
                        ["id"] = id, ["path1"] = first.Name, ["path2"] = second.Name,
                        ["dod_model_1"] = first.Id, ["dod_model_version_1"] = one.Id, ["dod_model_2"] = second.Id, ["dod_model_version_2"] = two.Id,
                        ["last_modified"] = one.Date > two.Date ? one.Date : two.Date, ["abus_project_id"] = merged.ProjectId,
                    };
                    sets.Add(Tuple.Create(set, first, second));
                }
            }
            return sets;
        }

        private static JObject ModelJson(Model model, Version version)
        {
            var json = new JObject
            {
                ["project_id"] = model.ProjectId, ["model_id"] = model.Id, ["model_version"] = version.Number, ["model_version_id"] = version.Id,
                ["model_name"] = model.Name, ["created_date"] = model.Versions[0].Date, ["modified_date"] = version.Date,
                ["parent_folder_id"] = model.Folder, ["is_merged_model"] = model.Merged, ["model_version_count"] = model.Versions.Count,
            };
            if (model.Merged)
            {
                json["merged_model_definition"] = model.Definition;
                json["merged_model_aggregation_status"] = "COMPLETE";
            }
            return json;
        }

        private JObject LegacyMetadata(Account account, Guid versionId, bool latest)
        {
            var model = FindByVersion(account, versionId);
            var version = latest ? model.Versions.Last() : model.Versions.First(v => v.Id == versionId || model.Id == versionId);
            return new JObject { ["model_id"] = model.Id, ["model_version_id"] = version.Id, ["object_size"] = version.Data.Length, ["modified_date"] = version.Date, ["content_type"] = version.ContentType, ["latest_version"] = model.Versions.Last().Number };
        }

        private JObject LatestVersion(Account account, Guid versionId)
        {
            var model = FindByVersion(account, versionId);
            return new JObject { ["model_id"] = model.Id, ["model_version_id"] = model.Versions.Last().Id, ["model_version"] = model.Versions.Last().Number };
        }

        /// <summary>Reads model_name, model_name_to_update, parent_folder_id and merged_model_definition.</summary>
        private void ApplyMetadata(Model model, JObject metadata)
        {
            var name = metadata.Value<string>("model_name") ?? metadata.Value<string>("model_name_to_update");
            if (name != null)
            {
                model.Name = name;
            }
            if (metadata["parent_folder_id"] != null && metadata["parent_folder_id"].Type != JTokenType.Null)
            {
                model.Folder = (Guid)FindFolder(model.ProjectId, (Guid)metadata["parent_folder_id"])["id"];
            }
            if (metadata["merged_model_definition"] != null && metadata["merged_model_definition"].Type != JTokenType.Null)
            {
                model.Definition = metadata["merged_model_definition"];
            }
            if (string.IsNullOrEmpty(model.Name))
            {
                throw new HttpError(400, "A model needs a name");
            }
        }

        /// <summary>First request of an upload: multipart "metadata" (JSON) and "payload" (the first chunk).</summary>
        private void StartUpload(HttpListenerRequest request, HttpListenerResponse response, Upload upload)
        {
            var parts = ReadMultipart(request);
            if (!parts.ContainsKey("metadata") || !parts.ContainsKey("payload"))
            {
                throw new HttpError(400, "An upload needs the parts metadata and payload");
            }
            try
            {
                upload.Metadata = JObject.Parse(Encoding.UTF8.GetString(parts["metadata"].Item2));
            }
            catch (Exception)
            {
                throw new HttpError(400, "metadata is not a JSON object");
            }
            upload.Total = AddChunk(upload, parts["payload"].Item1["content-range"], parts["payload"].Item2);
            var contentType = request.Headers["X-Upload-Content-Type"];
            upload.Metadata["content_type"] = contentType;
            var uploadId = Guid.NewGuid();
            uploads[uploadId] = upload;
            response.Headers["Location"] = request.Url.GetLeftPart(UriPartial.Path) + "?uploadId=" + uploadId;
            Send(response, 202, "text/plain", new byte[0]);
        }

        private void ReceiveChunk(HttpListenerRequest request, HttpListenerResponse response)
        {
            var upload = FindUpload(request);
            var total = AddChunk(upload, request.Headers["Content-Range"], ReadBody(request));
            if (total != upload.Total)
            {
                throw new HttpError(400, "Chunk total " + total + " differs from " + upload.Total);
            }
            Send(response, 202, "text/plain", new byte[0]);
        }

        private Upload FindUpload(HttpListenerRequest request)
        {
            Upload upload;
            if (!uploads.TryGetValue(ParseGuid(request.QueryString["uploadId"]), out upload))
            {
                throw new HttpError(404, "Upload " + request.QueryString["uploadId"] + " not found");
            }
            return upload;
        }

        /// <summary>Stores a chunk under its "bytes from-to/total" range; returns the total.</summary>
        private static long AddChunk(Upload upload, string contentRange, byte[] data)
        {
            var match = Regex.Match(contentRange ?? "", @"^bytes (\d+)-(\d+)/(\d+)$");
            if (!match.Success)
            {
                throw new HttpError(400, "Content-Range is missing or malformed: " + contentRange);
            }
            var from = long.Parse(match.Groups[1].Value);
            if (long.Parse(match.Groups[2].Value) - from + 1 != data.Length || data.Length == 0)
            {
                throw new HttpError(400, "Chunk length " + data.Length + " does not match " + contentRange);
            }
            upload.Chunks[from] = data;
            return long.Parse(match.Groups[3].Value);
        }

        private void Commit(HttpListenerRequest request, HttpListenerResponse response, Account account)
        {
            var upload = FindUpload(request);
            var data = new MemoryStream();
            foreach (var chunk in upload.Chunks)
            {
                if (chunk.Key != data.Length)
                {
                    throw new HttpError(400, "Upload is missing bytes from " + data.Length);
                }
                data.Write(chunk.Value, 0, chunk.Value.Length);
            }
            if (data.Length != upload.Total)
            {
                throw new HttpError(400, "Upload has " + data.Length + " of " + upload.Total + " bytes");
            }
            var model = upload.Target;
            var legacyName = upload.Metadata.Value<string>("model_name_to_update");
            if (model == null && legacyName != null)
            {
                model = models.FirstOrDefault(m => m.ProjectId == upload.ProjectId && !m.Merged && m.Name == legacyName);
            }
            var isNew = model == null;
            if (isNew)
            {
                model = new Model { Id = Guid.NewGuid(), ProjectId = upload.ProjectId, Merged = upload.Merged };
            }
            ApplyMetadata(model, upload.Metadata);
            model.Versions.Add(new Version { Id = Guid.NewGuid(), Number = model.Versions.Count + 1, Data = data.ToArray(), ContentType = upload.Metadata.Value<string>("content_type"), Date = DateTime.UtcNow });
            if (isNew)
            {
                models.Add(model);
            }
            uploads.Remove(ParseGuid(request.QueryString["uploadId"]));
            SendJson(response, ModelJson(model, model.Versions.Last()), status: 201);
        }

        /// <summary>Splits a multipart/form-data body into name -> (part headers, bytes).</summary>
        private static Dictionary<string, Tuple<Dictionary<string, string>, byte[]>> ReadMultipart(HttpListenerRequest request)
        {
            var match = Regex.Match(request.ContentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (!match.Success)
            {
                throw new HttpError(400, "Expected multipart/form-data");
            }
            var body = ReadBody(request);
            var text = Encoding.GetEncoding(28591).GetString(body);
            var delimiter = "--" + match.Groups[1].Value;
            var parts = new Dictionary<string, Tuple<Dictionary<string, string>, byte[]>>();
            var start = text.IndexOf(delimiter, StringComparison.Ordinal);
            while (start >= 0)
            {
                start += delimiter.Length;
                if (text.Substring(start, 2) == "--")
                {
                    break;
                }
                var headerEnd = text.IndexOf("\r\n\r\n", start, StringComparison.Ordinal);
                var next = text.IndexOf("\r\n" + delimiter, headerEnd, StringComparison.Ordinal);
                var headers = text.Substring(start, headerEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(h => h.Split(new[] { ':' }, 2)).ToDictionary(h => h[0].Trim().ToLowerInvariant(), h => h[1].Trim());
                var name = Regex.Match(headers.ContainsKey("content-disposition") ? headers["content-disposition"] : "", "name=\"?([^\";]+)\"?").Groups[1].Value;
                parts[name] = Tuple.Create(headers, body.Skip(headerEnd + 4).Take(next - headerEnd - 4).ToArray());
                start = next + 2;
            }
            return parts;
        }

        /// <summary>
        /// Applies the request hints to a list and answers it, or for HEAD only its count in
        /// X-Total-Count (counted before offset and limit).
        /// </summary>
        private static void SendList(HttpListenerRequest request, HttpListenerResponse response, IEnumerable<JObject> items)
        {
            var query = request.QueryString;
            var list = items.ToList();
            if (query["filter"] != null)
            {
                foreach (var condition in Regex.Split(query["filter"], " and "))
                {
                    var match = Regex.Match(condition, @"^(\w+) (eq|ne|contains) '(.*)'$");
                    if (!match.Success)
                    {
                        throw new HttpError(400, "Invalid filter: " + condition);
                    }
                    var property = match.Groups[1].Value;
                    var value = match.Groups[3].Value == "@root" ? Guid.Empty.ToString() : match.Groups[3].Value;
                    var op = match.Groups[2].Value;
                    list = list.Where(item =>
                    {
                        var actual = (string)item[property] ?? "";
                        return op == "eq" ? string.Equals(actual, value, StringComparison.OrdinalIgnoreCase)
                             : op == "ne" ? !string.Equals(actual, value, StringComparison.OrdinalIgnoreCase)
                             : actual.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
                    }).ToList();
                }
            }
            if (query["q"] != null)
            {
                list = list.Where(item => item.Properties().Any(p => p.Name.EndsWith("name") && ((string)p.Value ?? "").IndexOf(query["q"], StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            }
            if (request.HttpMethod == "HEAD")
            {
                response.Headers["X-Total-Count"] = list.Count.ToString();
                Send(response, 200, "application/json", new byte[0], true);
                return;
            }
            if (query["sort"] != null)
            {
                IOrderedEnumerable<JObject> sorted = null;
                foreach (var key in query["sort"].Split(','))
                {
                    var property = key.TrimStart('-');
                    Func<JObject, string> selector = item => (string)item[property] ?? "";
                    sorted = key.StartsWith("-")
                        ? (sorted == null ? list.OrderByDescending(selector, StringComparer.OrdinalIgnoreCase) : sorted.ThenByDescending(selector, StringComparer.OrdinalIgnoreCase))
                        : (sorted == null ? list.OrderBy(selector, StringComparer.OrdinalIgnoreCase) : sorted.ThenBy(selector, StringComparer.OrdinalIgnoreCase));
                }
                list = sorted.ToList();
            }
            IEnumerable<JObject> page = list;
            int number;
            if (query["offset"] != null)
            {
                page = page.Skip(int.TryParse(query["offset"], out number) ? number : throw new HttpError(400, "Invalid offset"));
            }
            if (query["limit"] != null)
            {
                page = page.Take(int.TryParse(query["limit"], out number) ? number : throw new HttpError(400, "Invalid limit"));
            }
            if (query["fields"] != null)
            {
                var fields = query["fields"].Split(',');
                page = page.Select(item => new JObject(item.Properties().Where(p => fields.Contains(p.Name)).Select(p => new JProperty(p.Name, p.Value))));
            }
            SendJson(response, new JArray(page));
        }
    }
}
