using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BL
{
    /// <summary>
    /// A channel file (.chn) read as a template. A channel file is text: the lines before the first
    /// slide line are the header; a slide starts at a line "[slide name]", where name is the XML
    /// element the slide is filled from, and runs up to the next slide line or the end of the file.
    /// Inside a slide, "{{path}}" is a tag: it is replaced by the value of that XPath, read relative
    /// to the element. Example:
    /// <code>
    /// channel=News
    /// [slide item]
    /// title={{title}}
    /// image={{enclosure/@url}}
    /// </code>
    /// </summary>
    public class ChannelTemplate
    {
        private static readonly Regex SlideLine = new Regex(@"^\[slide\s+([^\]\s]+)\s*\]\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex TagPattern = new Regex(@"\{\{(.+?)\}\}");

        private readonly Dictionary<string, string> _slides = new Dictionary<string, string>();

        /// <summary>Lines before the first slide.</summary>
        public string Header { get; private set; } = "";

        public void Load(string fileName)
        {
            var header = new StringBuilder();
            string current = null;
            _slides.Clear();
            foreach (string line in File.ReadAllLines(fileName))
            {
                Match match = SlideLine.Match(line);
                if (match.Success)
                {
                    current = match.Groups[1].Value;
                    _slides[current] = line;
                }
                else if (current == null)
                {
                    header.AppendLine(line);
                }
                else
                {
                    _slides[current] += System.Environment.NewLine + line;
                }
            }
            Header = header.ToString().TrimEnd('\r', '\n');
        }

        /// <summary>
        /// A fresh copy of the template slide for the element name, with every tag present and
        /// unset; null when the template has no slide for it.
        /// </summary>
        public Slide GetOriginalSlide(string elementName)
        {
            return _slides.TryGetValue(elementName, out string content) ? new Slide(content) : null;
        }

        public class Slide
        {
            private readonly string _content;

            /// <summary>Tag path to value; the values are set by the caller.</summary>
            public Dictionary<string, string> Tags { get; } = new Dictionary<string, string>();

            internal Slide(string content)
            {
                _content = content;
                foreach (Match match in TagPattern.Matches(content))
                {
                    Tags[match.Groups[1].Value] = null;
                }
            }

            /// <summary>The slide with each tag replaced by its value.</summary>
            public string SubstitutedContent => TagPattern.Replace(_content, m => Tags[m.Groups[1].Value] ?? "");
        }
    }
}
