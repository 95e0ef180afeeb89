// Stand-in for mshtml (the COM interop library of Internet Explorer's document model, which can't
// be had): the interfaces NpHtml2Image casts WebBrowser.Document.DomDocument to, with the members it
// reads and sets. Nothing here implements them, so under Mono the casts give null.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
    }

    public interface IHTMLDocument3
    {
        IHTMLElement documentElement { get; }
    }

    public interface IHTMLElement
    {
        IHTMLStyle style { get; }
    }

    public interface IHTMLElement2
    {
        int scrollHeight { get; }
        int scrollWidth { get; }
    }

    public interface IHTMLBodyElement
    {
        string scroll { set; }
    }

    public interface IHTMLStyle
    {
        string borderStyle { get; set; }
    }
}
