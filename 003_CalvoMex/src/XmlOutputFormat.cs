namespace CalvoMex
{
    /// <summary>
    /// Layout of the XML that Context.TweetSearchToXml writes.
    /// </summary>
    public enum XmlOutputFormat
    {
        Json,
        Rss,
        Atom
    }
}
