// Stand-in for the part of iText 7 that frmLlistat uses (iText 7 is not served by NuGet here).
// Only the members the listing calls; the writing itself is handed to iTextSharp.LGPLv2.Core.
using System.Collections.Generic;
using System.IO;
using Sharp = iTextSharp.text;
using SharpPdf = iTextSharp.text.pdf;

namespace iText.Kernel.Colors
{
    public class Color
    {
        internal Sharp.BaseColor Valor { get; }

        internal Color(Sharp.BaseColor valor)
        {
            Valor = valor;
        }
    }

    public static class ColorConstants
    {
        public static readonly Color GRAY = new Color(Sharp.BaseColor.Gray);
    }
}

namespace iText.Kernel.Pdf
{
    /// <summary>Creates the file at once; the document writes into it.</summary>
    public class PdfWriter
    {
        internal Stream Fitxer { get; }

        public PdfWriter(string path)
        {
            Fitxer = new FileStream(path, FileMode.Create, FileAccess.Write);
        }
    }

    public class PdfDocument
    {
        internal PdfWriter Writer { get; }

        public PdfDocument(PdfWriter writer)
        {
            Writer = writer;
        }
    }
}

namespace iText.Kernel.Pdf.Canvas.Draw
{
    public interface ILineDrawer
    {
    }

    public class SolidLine : ILineDrawer
    {
    }
}

namespace iText.Layout.Properties
{
    public enum TextAlignment
    {
        LEFT,
        CENTER,
        RIGHT,
        JUSTIFIED
    }
}

namespace iText.Layout.Element
{
    using iText.Kernel.Colors;
    using iText.Kernel.Pdf.Canvas.Draw;
    using iText.Layout.Properties;

    /// <summary>An element that the document can lay out.</summary>
    public interface IBlockElement
    {
        Sharp.IElement Convertir();
    }

    /// <summary>The style setters shared by paragraphs and cells; each returns the element.</summary>
    public abstract class EstilElement<T> where T : EstilElement<T>
    {
        internal TextAlignment? Alineacio;
        internal float? MidaLletra;
        internal bool Negreta;
        internal Color Fons;
        internal float? MargeEsquerre, MargeSuperior, MargeInferior;

        public T SetTextAlignment(TextAlignment alineacio) { Alineacio = alineacio; return (T)this; }
        public T SetFontSize(float mida) { MidaLletra = mida; return (T)this; }
        public T SetBold() { Negreta = true; return (T)this; }
        public T SetBackgroundColor(Color color) { Fons = color; return (T)this; }
        public T SetPaddingLeft(float marge) { MargeEsquerre = marge; return (T)this; }
        public T SetPaddingTop(float marge) { MargeSuperior = marge; return (T)this; }
        public T SetPaddingBottom(float marge) { MargeInferior = marge; return (T)this; }

        internal static int AlineacioSharp(TextAlignment? alineacio)
        {
            switch (alineacio)
            {
                case TextAlignment.CENTER: return Sharp.Element.ALIGN_CENTER;
                case TextAlignment.RIGHT: return Sharp.Element.ALIGN_RIGHT;
                case TextAlignment.JUSTIFIED: return Sharp.Element.ALIGN_JUSTIFIED;
                default: return Sharp.Element.ALIGN_LEFT;
            }
        }

        /// <summary>The paragraph's own style wins over the one it inherits from its cell.</summary>
        internal Sharp.Font Lletra(float? midaHeretada, bool negretaHeretada)
        {
            return Sharp.FontFactory.GetFont(Sharp.FontFactory.HELVETICA, MidaLletra ?? midaHeretada ?? 12f,
                Negreta || negretaHeretada ? Sharp.Font.BOLD : Sharp.Font.NORMAL);
        }
    }

    public class Text
    {
        internal string Contingut { get; }

        public Text(string text)
        {
            Contingut = text ?? "";
        }
    }

    public class Paragraph : EstilElement<Paragraph>, IBlockElement
    {
        private readonly string contingut;

        public Paragraph(string text)
        {
            contingut = text ?? "";
        }

        public Paragraph(Text text) : this(text.Contingut)
        {
        }

        internal Sharp.Paragraph Convertir(float? midaHeretada, bool negretaHeretada, TextAlignment? alineacioHeretada)
        {
            return new Sharp.Paragraph(contingut, Lletra(midaHeretada, negretaHeretada))
            {
                Alignment = AlineacioSharp(Alineacio ?? alineacioHeretada)
            };
        }

        public Sharp.IElement Convertir() => Convertir(null, false, null);
    }

    public class LineSeparator : IBlockElement
    {
        /// <summary>
        /// The drawer passed in is ignored in this stub, which always draws a black 1-point line
        /// across the full width, centred. In iText 7 the ILineDrawer decides how the line looks.
        /// </summary>
        public LineSeparator(ILineDrawer linia)
        {
        }

        public Sharp.IElement Convertir() => new Sharp.Chunk(new SharpPdf.draw.LineSeparator(1f, 100f, Sharp.BaseColor.Black, Sharp.Element.ALIGN_CENTER, -2f));
    }

    public class Cell : EstilElement<Cell>
    {
        private readonly int files, columnes;
        private readonly List<Paragraph> paragrafs = new List<Paragraph>();

        public Cell(int rowspan, int colspan)
        {
            files = rowspan;
            columnes = colspan;
        }

        public Cell Add(Paragraph paragraf)
        {
            paragrafs.Add(paragraf);
            return this;
        }

        internal SharpPdf.PdfPCell Convertir()
        {
            SharpPdf.PdfPCell cell = new SharpPdf.PdfPCell { Rowspan = files, Colspan = columnes, HorizontalAlignment = AlineacioSharp(Alineacio) };
            foreach (Paragraph paragraf in paragrafs)
            {
                cell.AddElement(paragraf.Convertir(MidaLletra, Negreta, Alineacio));
            }
            if (Fons != null) cell.BackgroundColor = Fons.Valor;
            if (MargeEsquerre.HasValue) cell.PaddingLeft = MargeEsquerre.Value;
            if (MargeSuperior.HasValue) cell.PaddingTop = MargeSuperior.Value;
            if (MargeInferior.HasValue) cell.PaddingBottom = MargeInferior.Value;
            return cell;
        }
    }

    public class Table : IBlockElement
    {
        private readonly float[] amplades;
        private readonly List<Cell> cells = new List<Cell>();

        /// <summary>
        /// In this stub the widths act only as relative proportions of a table stretched to the
        /// full page width. In iText 7 this constructor takes them as fixed widths in points.
        /// </summary>
        public Table(float[] pointColumnWidths)
        {
            amplades = pointColumnWidths;
        }

        public Table AddCell(Cell cell)
        {
            cells.Add(cell);
            return this;
        }

        public Sharp.IElement Convertir()
        {
            SharpPdf.PdfPTable taula = new SharpPdf.PdfPTable(amplades) { WidthPercentage = 100 };
            foreach (Cell cell in cells)
            {
                taula.AddCell(cell.Convertir());
            }
            return taula;
        }
    }
}

namespace iText.Layout
{
    using iText.Kernel.Pdf;
    using iText.Layout.Element;

    public class Document
    {
        private readonly Sharp.Document document = new Sharp.Document(Sharp.PageSize.A4);

        public Document(PdfDocument pdf)
        {
            SharpPdf.PdfWriter.GetInstance(document, pdf.Writer.Fitxer);
            document.Open();
        }

        public Document Add(IBlockElement element)
        {
            document.Add(element.Convertir());
            return this;
        }

        /// <summary>
        /// Does nothing in this stub, unlike iText 7, which flushes the content laid out so far
        /// into the PDF.
        /// </summary>
        public void Flush()
        {
        }

        public void Close()
        {
            document.Close();
        }
    }
}
