// Stands in for the Facebook SDK for Unity 7.x (Facebook.Unity.FB): an in-memory sign-in service.
// The local user's id and friends' ids are settings read at login: GAME_FB_USER (default "10001")
// and GAME_FB_FRIENDS (comma-separated ids, default none). Names are "User <id>". As the SDK keeps its
// access token, the signed-in user and permissions outlast a restart (PlayerPrefs key "FB.StandIn.Login") until LogOut.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Keeps sign-in as static state. Init restores a login saved in PlayerPrefs, and the login
    /// call signs in at once as the configured user and saves that login. AppRequest, FeedShare and
    /// API answer their callbacks synchronously from this state and fail when nobody is signed in.
    /// Reset clears the state but keeps the saved login.
    /// </summary>
    public static class FB
    {
        private static List<string> friendIds = new List<string>();
        private static int lastRequestId, lastPostId;

        /// <summary>Every line printed, in order (test hook).</summary>
        public static readonly List<string> Calls = new List<string>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Back to the start: not initialized, logged out, nothing recorded.</summary>
        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            friendIds = new List<string>();
            lastRequestId = lastPostId = 0;
            Calls.Clear();
        }

        private static void Say(string line) { Calls.Add(line); Console.WriteLine("FB: " + line); }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Say("Init");
            string[] saved = PlayerPrefs.GetString(SavedLogin, "").Split('|');
            if (!IsLoggedIn && saved.Length == 2) SignIn(saved[0], saved[1].Split(',', StringSplitOptions.RemoveEmptyEntries).ToList());
            // The SDK initializes asynchronously, but here the callback runs before Init returns;
            // onHideUnity and authResponse are ignored.
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// Only records the call; no app activation event is sent, as the SDK would send.
        /// </summary>
        public static void ActivateApp() { Say("ActivateApp"); }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!IsInitialized) { Say("LogIn failed: not initialized"); Answer(callback, FBResult.Fail("FB.Init() has to be called first")); return; }
            // No login dialog opens, unlike the SDK: the user comes from the setting and every
            // requested permission counts as granted.
            string user = Setting("GAME_FB_USER", "10001");
            var perms = (permissions ?? Enumerable.Empty<string>()).ToList();
            SignIn(user, perms);
            PlayerPrefs.SetString(SavedLogin, user + "|" + string.Join(",", perms));
            Say("LogIn " + user);
            Answer(callback, new FBResult(new Dictionary<string, object> {
                ["user_id"] = user, ["access_token"] = AccessToken.CurrentAccessToken.TokenString,
                ["granted_permissions"] = perms.Cast<object>().ToList() }));
        }

        private const string SavedLogin = "FB.StandIn.Login";

        private static void SignIn(string user, List<string> perms)
        {
            friendIds = Setting("GAME_FB_FRIENDS", "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0 && s != user).Distinct().ToList();
            AccessToken.CurrentAccessToken = new AccessToken("local-token-" + user, user, perms);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            PlayerPrefs.DeleteKey(SavedLogin);
            friendIds = new List<string>();
            Say("LogOut");
        }

        /// <summary>The request dialog: sent to the given ids or, with none, to the friends (less excludeIds,
        /// at most maxRecipients); with nobody to send to, the dialog ends cancelled.</summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            if (!IsLoggedIn) { Say("AppRequest failed: not logged in"); Answer(callback, FBResult.Fail("not logged in")); return; }
            var excluded = new HashSet<string>(excludeIds ?? Enumerable.Empty<string>());
            var recipients = (to ?? friendIds).Where(id => !excluded.Contains(id));
            if (maxRecipients.HasValue) recipients = recipients.Take(maxRecipients.Value);
            var list = recipients.ToList();
            if (list.Count == 0) { Say("AppRequest cancelled: no recipients"); Answer(callback, new FBResult(new Dictionary<string, object> { ["cancelled"] = true })); return; }
            // No dialog is shown and nothing is sent; the request id is a local counter that
            // starts at 1 after Reset.
            string id = (++lastRequestId).ToString();
            Say("AppRequest " + id + " to " + string.Join(",", list));
            Answer(callback, new FBResult(new Dictionary<string, object> {
                ["request"] = id, ["to"] = list.Cast<object>().ToList(),
                ["message"] = message ?? "", ["title"] = title ?? "", ["data"] = data ?? "" }));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            if (!IsLoggedIn) { Say("FeedShare failed: not logged in"); Answer(callback, FBResult.Fail("not logged in")); return; }
            // Nothing is posted; the post id joins the user id and a counter, such as 10001_1 for
            // the first share.
            string postId = AccessToken.CurrentAccessToken.UserId + "_" + (++lastPostId);
            var dict = new Dictionary<string, object> { ["postId"] = postId };
            void Put(string key, object value) { if (value != null && value.ToString().Length > 0) dict[key] = value.ToString(); }
            Put("to", toId); Put("link", link); Put("name", linkName); Put("caption", linkCaption);
            Put("description", linkDescription); Put("picture", picture); Put("source", mediaSource);
            Say("FeedShare " + postId);
            Answer(callback, new FBResult(dict));
        }

        /// <summary>Graph API: "/me?fields=..." (id, name, first_name, friends with .limit(n) and
        /// .fields(...) or {...}) answers with the logged-in user; any other path, pictures included, is an error.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // No network request is made: formData is ignored and the answer comes from Graph.
            FBResult result = Graph(query ?? "", method);
            Say("API " + method + " " + query + (result.Error != null ? " -> error: " + result.Error : ""));
            Answer(callback, result);
        }

        private static FBResult Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn) return FBResult.Fail("An active access token must be used to query information about the current user.");
            int q = query.IndexOf('?');
            string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
            var args = new Dictionary<string, string>();
            if (q >= 0)
                foreach (string pair in query.Substring(q + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            string[] parts = path.Split('/');
            if (parts.Length == 2 && parts[1] == "picture") return FBResult.Fail("No picture for " + parts[0] + ": there is no image server here.");
            if (method != HttpMethod.GET || path != "me") return FBResult.Fail("Unsupported request: " + method + " /" + path);
            string fields;
            if (!args.TryGetValue("fields", out fields)) fields = "id,name";
            return Node(AccessToken.CurrentAccessToken.UserId, fields, true);
        }

        // A user node with the fields asked for; friends only on the logged-in user.
        private static FBResult Node(string id, string fields, bool me)
        {
            var dict = new Dictionary<string, object>();
            foreach (string field in SplitTop(fields))
            {
                Match m = Regex.Match(field, @"^(\w+)((?:\.\w+\([^)]*\))*)(?:\{(.*)\})?$");
                if (!m.Success) return FBResult.Fail("(#100) Bad field: " + field);
                string name = m.Groups[1].Value;
                if (name == "id") dict["id"] = id;
                else if (name == "name") dict["name"] = "User " + id;
                else if (name == "first_name") dict["first_name"] = "User";
                else if (name == "friends" && me)
                {
                    string sub = m.Groups[3].Success ? m.Groups[3].Value : "id,name";
                    int limit = int.MaxValue;
                    foreach (Match mod in Regex.Matches(m.Groups[2].Value, @"\.(\w+)\(([^)]*)\)"))
                    {
                        if (mod.Groups[1].Value == "limit") limit = int.Parse(mod.Groups[2].Value);
                        else if (mod.Groups[1].Value == "fields") sub = mod.Groups[2].Value;
                        else return FBResult.Fail("(#100) Unknown modifier: " + mod.Groups[1].Value);
                    }
                    var data = new List<object>();
                    foreach (string friend in friendIds.Take(limit))
                    {
                        FBResult node = Node(friend, sub, false);
                        if (node.Error != null) return node;
                        data.Add(node.ResultDictionary);
                    }
                    dict["friends"] = new Dictionary<string, object> { ["data"] = data };
                }
                else return FBResult.Fail("(#100) Tried accessing nonexisting field (" + name + ")");
            }
            return new FBResult(dict);
        }

        // Splits "a,b.fields(c,d),e{f,g}" at the commas outside brackets.
        private static IEnumerable<string> SplitTop(string fields)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= fields.Length; i++)
            {
                char c = i < fields.Length ? fields[i] : ',';
                if (c == '(' || c == '{') depth++;
                else if (c == ')' || c == '}') depth--;
                else if (c == ',' && depth == 0)
                {
                    string f = fields.Substring(start, i - start).Trim();
                    if (f.Length > 0) yield return f;
                    start = i + 1;
                }
            }
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(value) ? fallback : value.Trim();
        }

        private static void Answer<T>(FacebookDelegate<T> callback, FBResult result) where T : IResult
        {
            if (callback != null) callback((T)(IResult)result);
        }
    }
}
