// Stands in for the Facebook SDK for Unity 7.x types (Facebook.Unity): delegates, results, access token.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    /// <summary>
    /// Declares the SDK's delegates, result interfaces and access token, with one internal result
    /// class behind every result interface.
    /// </summary>
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    // One result type for every call: a dictionary (nested Dictionary<string,object> / List<object>),
    // its JSON text, and an error message when the call failed.
    internal sealed class FBResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }

        public FBResult(Dictionary<string, object> dict)
        {
            ResultDictionary = dict;
            RawResult = JsonSerializer.Serialize(dict);
        }

        public static FBResult Fail(string error)
        {
            return new FBResult(new Dictionary<string, object> { ["error"] = error }, error);
        }

        private FBResult(Dictionary<string, object> dict, string error) : this(dict) { Error = error; }
    }

    /// <summary>
    /// Unlike the SDK's AccessToken, this one has no expiration or refresh times.
    /// </summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
        public IEnumerable<string> Permissions { get; }

        internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }
    }
}
