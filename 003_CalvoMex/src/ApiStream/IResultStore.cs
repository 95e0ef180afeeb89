using System.Threading;

namespace CalvoMex.ApiStream
{
    /// <summary>
    /// Destination of the objects a StreamCollector receives.
    /// </summary>
    public interface IResultStore
    {
        /// <summary>
        /// Stores one object; returns the error text, or an empty string on success.
        /// </summary>
        string Write(JSONObject jsonObject, CancellationToken token);
    }
}
