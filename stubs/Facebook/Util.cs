// Stands in for the Facebook SDK for Unity's helper class (Facebook.Unity.Util): logging and reading Graph answers.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class Util
    {
        public static void Log(string message) { Console.WriteLine(message); }
        public static void LogError(string message) { Console.WriteLine("Error: " + message); }

        /// <summary>The Graph query for a user's picture, answered by FB.API.</summary>
        public static string GetPictureURL(string id, int? width = null, int? height = null, string type = null)
        {
            var args = new List<string>();
            if (width.HasValue) args.Add("width=" + width.Value);
            if (height.HasValue) args.Add("height=" + height.Value);
            if (type != null) args.Add("type=" + type);
            args.Add("redirect=false");
            return "/" + id + "/picture?" + string.Join("&", args);
        }

        /// <summary>The friends' nodes of a "/me?fields=...friends..." answer: result["friends"]["data"], empty when absent.</summary>
        public static List<object> DeserializeJSONFriends(Dictionary<string, object> result)
        {
            object friends, data;
            if (result != null && result.TryGetValue("friends", out friends) && friends is Dictionary<string, object> f
                && f.TryGetValue("data", out data) && data is List<object> list)
                return list;
            return new List<object>();
        }

        /// <summary>The picture's address: result["url"] or result["data"]["url"]; null when absent.</summary>
        public static string DeserializePictureURLString(Dictionary<string, object> result)
        {
            if (result == null) return null;
            object url, data;
            if (result.TryGetValue("url", out url)) return url as string;
            if (result.TryGetValue("data", out data) && data is Dictionary<string, object> d && d.TryGetValue("url", out url)) return url as string;
            return null;
        }
    }
}
