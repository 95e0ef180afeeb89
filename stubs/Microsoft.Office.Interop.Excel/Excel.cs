// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program that can't run here): a plain
// in-process "Excel" for ExcelViewer/FormXlsBrowser. It opens an .xlsx workbook (Office Open XML, read
// with ZipArchive and LINQ to XML: cell values only, no formats), selects ranges, and CopyPicture
// draws the cells of the selection as a simple grid and puts that bitmap on the clipboard. It has no
// window of its own, so Hwnd is 0.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWindowState { xlNormal }

    public enum XlPictureAppearance { xlScreen }

    public enum XlCopyPictureFormat { xlBitmap }

    [ComVisible(true)]
    [Guid("00024500-0000-0000-C000-000000000046")]
    [ProgId("Excel.Application")]
    public class Application
    {
        private readonly List<Window> _windows = new List<Window>();

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public XlWindowState WindowState { get; set; }
        public bool Visible { get; set; }
        public int Hwnd { get { return 0; } }
        /// <summary>
        /// Gives this assembly's version in two parts, unlike Excel, which reports the version of
        /// the installed Excel program.
        /// </summary>
        public string Version { get { return typeof(Application).Assembly.GetName().Version.ToString(2); } }
        public Workbooks Workbooks { get; private set; }
        public Windows Windows { get { return new Windows(_windows); } }
        public Window ActiveWindow { get { return _windows.LastOrDefault(); } }
        public Workbook ActiveWorkbook { get { return Workbooks.Active; } }
        public object ActiveSheet { get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; } }
        public Range Selection { get; internal set; }

        internal Window AddWindow()
        {
            var window = new Window();
            _windows.Add(window);
            return window;
        }

        public void Quit()
        {
            _windows.Clear();
            Workbooks.Active = null;
            Selection = null;
        }
    }

    public class Windows
    {
        private readonly List<Window> _windows;
        internal Windows(List<Window> windows) { _windows = windows; }
        public int Count { get { return _windows.Count; } }
    }

    public class Window
    {
        public bool DisplayGridlines { get; set; } = true;
        public bool DisplayZeros { get; set; } = true;
        public bool DisplayWhitespace { get; set; } = true;
    }

    public class Workbooks
    {
        private readonly Application _application;
        internal Workbook Active;

        internal Workbooks(Application application) { _application = application; }

        /// <summary>
        /// Reads the workbook's sheets and cell values. The other arguments (link updating,
        /// read-only, passwords ...) have no meaning for a file that is only read.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            Active = new Workbook(_application, Filename);
            return Active;
        }
    }

    public interface _Workbook
    {
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public class Workbook : _Workbook
    {
        private static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PackageRel = "http://schemas.openxmlformats.org/package/2006/relationships";

        private readonly Application _application;
        internal readonly List<Worksheet> Worksheets = new List<Worksheet>();
        internal Worksheet ActiveSheet;

        internal Workbook(Application application, string fileName)
        {
            _application = application;
            using (var zip = new ZipArchive(File.OpenRead(fileName), ZipArchiveMode.Read))
            {
                var sharedStrings = new List<string>();
                var sharedEntry = zip.GetEntry("xl/sharedStrings.xml");
                if (sharedEntry != null)
                {
                    sharedStrings = Load(sharedEntry).Root.Elements(Main + "si")
                        .Select(si => string.Concat(si.Descendants(Main + "t").Select(t => t.Value))).ToList();
                }
                var targets = Load(zip.GetEntry("xl/_rels/workbook.xml.rels")).Root.Elements(PackageRel + "Relationship")
                    .ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target"));
                var workbook = Load(zip.GetEntry("xl/workbook.xml")).Root;
                foreach (var sheet in workbook.Element(Main + "sheets").Elements(Main + "sheet"))
                {
                    var target = targets[(string)sheet.Attribute(Rel + "id")].TrimStart('/');
                    var entry = zip.GetEntry(target.StartsWith("xl/") ? target : "xl/" + target);
                    Worksheets.Add(new Worksheet(this, (string)sheet.Attribute("name"), Load(entry).Root, sharedStrings));
                }
                var view = workbook.Descendants(Main + "workbookView").FirstOrDefault();
                int activeTab = view == null || view.Attribute("activeTab") == null ? 0 : (int)view.Attribute("activeTab");
                ActiveSheet = Worksheets[Math.Min(activeTab, Worksheets.Count - 1)];
            }
        }

        private static XDocument Load(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            {
                return XDocument.Load(stream);
            }
        }

        internal Application Application { get { return _application; } }

        public Sheets Sheets { get { return new Sheets(Worksheets); } }

        /// <summary>A workbook read from a file here holds no live data connections.</summary>
        public Connections Connections { get { return new Connections(); } }
        public bool ConnectionsDisabled { get { return false; } }

        public Window NewWindow()
        {
            return _application.AddWindow();
        }

        /// <summary>
        /// The body is empty, whereas Excel refreshes the workbook's external data ranges and
        /// PivotTable reports.
        /// </summary>
        public void RefreshAll()
        {
        }

        /// <summary>
        /// All three arguments are ignored and nothing is ever saved, whereas Excel saves or
        /// prompts as SaveChanges says. Here closing only clears the active workbook when it is
        /// this one.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (_application.Workbooks.Active == this)
            {
                _application.Workbooks.Active = null;
            }
        }
    }

    public class Connections
    {
        public int Count { get { return 0; } }
    }

    public class Sheets
    {
        private readonly List<Worksheet> _worksheets;
        internal Sheets(List<Worksheet> worksheets) { _worksheets = worksheets; }

        public int Count { get { return _worksheets.Count; } }

        public object this[object index]
        {
            get
            {
                var name = index as string;
                var sheet = name != null
                    ? _worksheets.FirstOrDefault(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase))
                    : _worksheets[Convert.ToInt32(index) - 1];
                if (sheet == null)
                {
                    // An unknown name throws ArgumentException here, where Excel raises a COM
                    // error. A number out of range fails in the list indexer instead.
                    throw new ArgumentException("Worksheet not found: " + index);
                }
                return sheet;
            }
        }
    }

    public interface _Worksheet
    {
        void Activate();
    }

    public class Worksheet : _Worksheet
    {
        private readonly Workbook _workbook;
        internal readonly Dictionary<Point, string> Cells = new Dictionary<Point, string>();
        public string Name { get; private set; }

        internal Worksheet(Workbook workbook, string name, XElement sheet, List<string> sharedStrings)
        {
            _workbook = workbook;
            Name = name;
            XNamespace main = sheet.Name.Namespace;
            foreach (var cell in sheet.Descendants(main + "c"))
            {
                string type = (string)cell.Attribute("t");
                string value = (string)cell.Element(main + "v");
                if (type == "s" && value != null)
                    value = sharedStrings[int.Parse(value, CultureInfo.InvariantCulture)];
                else if (type == "inlineStr")
                    value = string.Concat(cell.Descendants(main + "t").Select(t => t.Value));
                else if (type == "b" && value != null)
                    value = value == "1" ? "TRUE" : "FALSE";
                if (!string.IsNullOrEmpty(value))
                    Cells[Excel.Range.ParseCell((string)cell.Attribute("r"))] = value;
            }
        }

        internal Workbook Workbook { get { return _workbook; } }

        public void Activate()
        {
            _workbook.ActiveSheet = this;
        }

        /// <summary>Ranges of this sheet by address, e.g. Range["A1:G15"].</summary>
        public RangeIndexer Range { get { return new RangeIndexer(this); } }

        /// <summary>From the first to the last filled row and column; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                // Only cells that hold a value count here, while Excel's UsedRange also takes in
                // cells that are only formatted.
                if (Cells.Count == 0) return new Range(this, new Rectangle(1, 1, 1, 1));
                int left = Cells.Keys.Min(p => p.X), top = Cells.Keys.Min(p => p.Y);
                return new Range(this, Rectangle.FromLTRB(left, top, Cells.Keys.Max(p => p.X) + 1, Cells.Keys.Max(p => p.Y) + 1));
            }
        }
    }

    public class RangeIndexer
    {
        private readonly Worksheet _worksheet;
        internal RangeIndexer(Worksheet worksheet) { _worksheet = worksheet; }

        public Range this[string address]
        {
            get
            {
                // Only cell references, with an optional colon, are parsed. Excel also accepts
                // names, whole columns such as "A:A" and unions, which fail here.
                var parts = address.Split(':');
                var first = Range.ParseCell(parts[0]);
                var last = Range.ParseCell(parts[parts.Length - 1]);
                return new Range(_worksheet, Rectangle.FromLTRB(Math.Min(first.X, last.X), Math.Min(first.Y, last.Y),
                    Math.Max(first.X, last.X) + 1, Math.Max(first.Y, last.Y) + 1));
            }
        }
    }

    public class Range
    {
        private readonly Worksheet _worksheet;
        // Columns (X) and rows (Y), 1-based.
        private readonly Rectangle _cells;

        internal Range(Worksheet worksheet, Rectangle cells)
        {
            _worksheet = worksheet;
            _cells = cells;
        }

        /// <summary>"B3" or "$B$3" to column 2, row 3.</summary>
        internal static Point ParseCell(string reference)
        {
            reference = reference.Replace("$", "").Trim().ToUpperInvariant();
            int column = 0, i = 0;
            for (; i < reference.Length && char.IsLetter(reference[i]); i++)
                column = column * 26 + (reference[i] - 'A' + 1);
            if (column == 0 || i == reference.Length)
                throw new ArgumentException("Invalid cell reference: " + reference);
            return new Point(column, int.Parse(reference.Substring(i), CultureInfo.InvariantCulture));
        }

        public void Select()
        {
            // Excel fails to select a range on a sheet that is not active. This sets the selection
            // for any sheet and leaves the active sheet as it is.
            _worksheet.Workbook.Application.Selection = this;
        }

        /// <summary>The range's address, e.g. "A1:G15" (one cell: "B3").</summary>
        public string Address
        {
            get
            {
                Func<int, int, string> cell = (column, row) =>
                {
                    string letters = "";
                    for (; column > 0; column = (column - 1) / 26)
                        letters = (char)('A' + (column - 1) % 26) + letters;
                    return letters + row.ToString(CultureInfo.InvariantCulture);
                };
                // Gives relative references, while Excel's Address defaults to absolute ones such
                // as "$A$1:$G$15".
                string first = cell(_cells.Left, _cells.Top), last = cell(_cells.Right - 1, _cells.Bottom - 1);
                return first == last ? first : first + ":" + last;
            }
        }

        /// <summary>
        /// Draws the cells of the range as a grid (gridlines and zeros as the active window says)
        /// and puts the bitmap on the clipboard.
        /// </summary>
        public void CopyPicture(XlPictureAppearance Appearance, XlCopyPictureFormat Format)
        {
            // Both arguments are ignored. The picture is always a plain bitmap with the default
            // font and columns at least 64 pixels wide, not the sheet's own formats, widths and
            // fonts.
            var window = _worksheet.Workbook.Application.ActiveWindow ?? new Window();
            var font = SystemFonts.DefaultFont;
            const int padding = 4;
            int rowHeight = font.Height + padding;
            var widths = new int[_cells.Width];
            var texts = new string[_cells.Width, _cells.Height];
            for (int x = 0; x < _cells.Width; x++)
            {
                widths[x] = 64;
                for (int y = 0; y < _cells.Height; y++)
                {
                    string text;
                    _worksheet.Cells.TryGetValue(new Point(_cells.X + x, _cells.Y + y), out text);
                    double number;
                    if (!window.DisplayZeros && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number == 0)
                        text = null;
                    texts[x, y] = text;
                    if (text != null)
                        widths[x] = Math.Max(widths[x], TextRenderer.MeasureText(text, font).Width + padding);
                }
            }

            var bitmap = new Bitmap(widths.Sum() + 1, rowHeight * _cells.Height + 1);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                int left = 0;
                for (int x = 0; x < _cells.Width; x++)
                {
                    for (int y = 0; y < _cells.Height; y++)
                    {
                        var cell = new Rectangle(left, y * rowHeight, widths[x], rowHeight);
                        if (window.DisplayGridlines)
                            graphics.DrawRectangle(Pens.LightGray, cell);
                        if (texts[x, y] != null)
                            graphics.DrawString(texts[x, y], font, Brushes.Black, cell.X + padding / 2, cell.Y + padding / 2);
                    }
                    left += widths[x];
                }
            }
            // Also under the type name, the form in which Mono's X11 clipboard gives a Bitmap back.
            var data = new DataObject();
            data.SetData(DataFormats.Bitmap, bitmap);
            data.SetData(typeof(Bitmap).FullName, bitmap);
            Clipboard.SetDataObject(data);
        }
    }
}
