// Stand-in for the Facebook SDK for Unity: the callback delegate and result types.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult
    {
    }

    // A result holding the raw JSON the SDK answers with.
    internal class AppLinkResult : IAppLinkResult
    {
        internal AppLinkResult(string rawResult)
        {
            RawResult = rawResult;
        }

        public string RawResult { get; }
    }
}
