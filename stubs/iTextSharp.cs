// Stands in for iTextSharp (iTextSharp.text, iTextSharp.text.pdf, iTextSharp.text.html.simpleparser),
// of which no version is served: Document, PdfWriter.GetInstance and HTMLWorker.Parse as
// CommonService calls them. HTMLWorker keeps the text of the HTML, one paragraph a block element
// (table cells side by side), and when the document closes its PdfWriter lays that text out on A4
// pages in Helvetica (ASCII) through PdfPig and writes the PDF to its stream.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace iTextSharp.text
{
    public class Document : IDisposable
    {
        private readonly List<PdfWriter> _writers = new();
        private bool _open;

        internal List<string> Paragraphs { get; } = new();

        internal void AddWriter(PdfWriter writer) => _writers.Add(writer);

        public void Open() => _open = true;

        /// <summary>
        /// Unlike iTextSharp, which writes to the stream as pages are finished, this stub writes
        /// the whole PDF here, and a Close on a document never opened writes nothing.
        /// </summary>
        public void Close()
        {
            if (!_open)
            {
                return;
            }
            _open = false;
            foreach (var writer in _writers)
            {
                writer.Write(Paragraphs);
            }
        }

        public void Dispose() => Close();
    }
}

namespace iTextSharp.text.pdf
{
    public class PdfWriter : IDisposable
    {
        private const double PageWidth = 595, PageHeight = 842, Margin = 36, FontSize = 12, Leading = 16;
        private readonly Stream _stream;

        private PdfWriter(Stream stream) => _stream = stream;

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            var writer = new PdfWriter(os);
            document.AddWriter(writer);
            return writer;
        }

        internal void Write(IEnumerable<string> paragraphs)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var page = builder.AddPage(PageWidth, PageHeight);
            var y = PageHeight - Margin - FontSize;
            // Every paragraph passes through Ascii, so a letter such as é loses its accent, unlike
            // iTextSharp, whose default Helvetica uses the Windows-1252 encoding and prints it.
            foreach (var line in paragraphs.SelectMany(p => Wrap(page, font, Ascii(p))))
            {
                if (y < Margin)
                {
                    page = builder.AddPage(PageWidth, PageHeight);
                    y = PageHeight - Margin - FontSize;
                }
                page.AddText(line, FontSize, new PdfPoint(Margin, y), font);
                y -= Leading;
            }
            var bytes = builder.Build();
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Close();
        }

        public void Dispose() => _stream.Dispose();

        // PdfPig writes Helvetica's ASCII characters only: accents are dropped, other characters become '?'.
        private static string Ascii(string text) =>
            new(text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                .Select(c => c is >= ' ' and <= '~' ? c : '?').ToArray());

        private static IEnumerable<string> Wrap(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font, string paragraph)
        {
            var line = "";
            foreach (var word in paragraph.Split(' '))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && Width(page, font, candidate) > PageWidth - 2 * Margin)
                {
                    yield return line;
                    candidate = word;
                }
                while (candidate.Length > 1 && Width(page, font, candidate) > PageWidth - 2 * Margin)
                {
                    var fit = candidate.Length - 1;
                    while (fit > 1 && Width(page, font, candidate[..fit]) > PageWidth - 2 * Margin)
                    {
                        fit--;
                    }
                    yield return candidate[..fit];
                    candidate = candidate[fit..];
                }
                line = candidate;
            }
            yield return line;
        }

        private static double Width(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font, string text)
        {
            var letters = page.MeasureText(text, FontSize, new PdfPoint(0, 0), font);
            return letters.Count == 0 ? 0 : letters[^1].EndBaseLine.X - letters[0].StartBaseLine.X;
        }
    }
}

namespace iTextSharp.text.html.simpleparser
{
    public class HTMLWorker : IDisposable
    {
        private static readonly Regex Dropped = new(@"<!--.*?-->|<(script|style|head)\b[^>]*>.*?</\1\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private static readonly Regex Block = new(@"</?(p|div|br|hr|tr|li|ul|ol|table|thead|tbody|tfoot|h[1-6]|blockquote|pre|body|html)\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex Cell = new(@"</?(td|th)\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex Tag = new(@"<[^>]*>");
        private static readonly Regex Space = new(@"\s+");
        private readonly Document _document;

        public HTMLWorker(Document document) => _document = document;

        public void Parse(TextReader reader)
        {
            var text = Space.Replace(Dropped.Replace(reader.ReadToEnd(), ""), " ");
            text = Tag.Replace(Cell.Replace(Block.Replace(text, "\n"), " "), "");
            foreach (var line in text.Split('\n'))
            {
                var paragraph = Space.Replace(WebUtility.HtmlDecode(line).Replace('\u00A0', ' '), " ").Trim();
                if (paragraph.Length > 0)
                {
                    _document.Paragraphs.Add(paragraph);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
