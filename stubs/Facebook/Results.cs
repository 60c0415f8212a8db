// Stand-in for the Facebook SDK for Unity: the callback delegate and result types.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }

    // A result read from the raw JSON the SDK answers with.
    internal class AppLinkResult : IAppLinkResult
    {
        internal AppLinkResult(string rawResult)
        {
            RawResult = rawResult;
            ResultDictionary = Json.Deserialize(rawResult) as Dictionary<string, object> ?? new Dictionary<string, object>();
            Error = Value("error") as string;
            Cancelled = Value("cancelled") is bool cancelled && cancelled;
            Url = Value("url") as string;
            TargetUrl = Value("target_url") as string;
            Ref = Value("ref") as string;
            Extras = Value("extras") as IDictionary<string, object>;
        }

        public string Error { get; }

        public IDictionary<string, object> ResultDictionary { get; }

        public string RawResult { get; }

        public bool Cancelled { get; }

        public string Url { get; }

        public string TargetUrl { get; }

        public string Ref { get; }

        public IDictionary<string, object> Extras { get; }

        private object Value(string key)
        {
            return ResultDictionary.TryGetValue(key, out object value) ? value : null;
        }
    }
}
