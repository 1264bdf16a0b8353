// Stand-in for Aspose.Pdf (licensed, not served by any registry): only the members MainWindow calls.
// The PDF is read with iTextSharp; saving writes a plain-text outline of it, not a real office or HTML file.
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;

namespace Aspose.Pdf
{
    public enum SaveFormat { Doc, DocX, Excel, Pptx, Html }

    /// <summary>
    /// Not disposable here, unlike the Aspose.Pdf Document.
    /// </summary>
    public class Document
    {
        private readonly List<string> pages = new List<string>();

        // Throws for a file that is not a PDF.
        public Document(string filename)
        {
            PdfReader reader = new PdfReader(File.ReadAllBytes(filename));
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                iTextSharp.text.Rectangle size = reader.GetPageSizeWithRotation(i);
                pages.Add("Page " + i + ": " + size.Width + " x " + size.Height + " pt");
            }
            reader.Close();
        }

        public void Save(string outputFileName, SaveFormat format)
        {
            List<string> outline = new List<string> { format.ToString() };
            outline.AddRange(pages);
            File.WriteAllLines(outputFileName, outline);
        }
    }
}
