/*
 * Converts one CDR drawing per call into a raster image, a PDF, or a DOCX, XLSX, PPTX or HTML
 * document, chosen by an integer saving type. Aspose.Imaging renders the drawing, and Aspose.Pdf
 * turns an intermediate PDF into the office or HTML formats. While boolApplyWatermark is set, each
 * result is post-processed: raster files go through AddWatermark and PDFs through manipulatePdf,
 * which uses iTextSharp. Post-processing writes to a fixed temp path under conversionTempDir, and
 * that file is copied over the output only if it was created. Every failure is swallowed, so the
 * only sign of success is whether the output file exists.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Aspose.Imaging;
using Aspose.Pdf;
using Aspose.Imaging.ImageOptions;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml;




namespace CDRConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Gates every post-processing step in ConvertFile and the stamping in manipulatePdf. It
        /// starts as true. When false, outputs keep their first saved form and manipulatePdf writes
        /// no destination file.
        /// </summary>
        private bool boolApplyWatermark = true;

        public MainWindow()
        {
            InitializeComponent();
            // Selects the first output type at startup, so the combo box is never left with no
            // selection.
            cmbOutputType.SelectedIndex = 0;
        }

        /// <summary>
        /// Converts the file at strSourceTreePath into folderPath, in the format picked by
        /// iSavingType: 0 jpeg, 1 gif, 2 bmp, 3 png, 4 tiff, 5 pdf, 6 docx, 7 xlsx, 8 pptx, 9 html.
        /// Types 6 to 9 go through a PDF that is deleted at the end. Any other value writes
        /// nothing. The method returns nothing and never throws.
        /// </summary>
        public void ConvertFile(int num, int iSavingType, String folderPath, String strSourceTreePath)
        {
            // This outer catch absorbs anything the inner handlers let through, including
            // exceptions thrown by File.Delete inside the inner catch, so a batch caller keeps
            // going after a bad file.
            try
            {
                // Reports the one-based position of the file being converted, so num 0 is shown as
                // 1.
                UpdateStatusBar(num + 1, -1);
                String strSourceFileNameWithoutExt = String.Empty;
                // Takes the file name without its folder or extension. For example,
                // "C:\in\logo.cdr" splits after the last backslash to give "logo.cdr", then before
                // the last dot to give "logo". A path with no backslash leaves the name as
                // String.Empty, because only the first split assigns it.
                try
                {
                    int split = strSourceTreePath.LastIndexOf('\\');
                    if (split != -1)
                    {
                        strSourceFileNameWithoutExt = strSourceTreePath.Substring(split + 1);
                    }
                    // Only the last dot is removed, so "a.b.cdr" becomes "a.b".
                    split = strSourceFileNameWithoutExt.LastIndexOf('.');
                    if (split != -1)
                    {
                        strSourceFileNameWithoutExt = strSourceFileNameWithoutExt.Substring(0, split);
                    }
                }
                catch
                {

                }


                // This path is built from the same base name as the outputs and is deleted on both
                // the success and failure paths below.
                string folderName = folderPath + "\\" + strSourceFileNameWithoutExt + "_Temp";

                try
                {

                    // Each raster branch repeats the same three steps: render with CDR
                    // rasterization options, retry with default options if that throws, then
                    // post-process in place. The branches differ only in the options type, the
                    // extension and the index passed to AddWatermark.
                    if (iSavingType == 0)
                    {

                        String dest = folderPath + "\\" + strSourceFileNameWithoutExt + ".jpeg";
                        // If Load throws, control skips straight to the catch that deletes
                        // folderName, and no output is written.
                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {


                            // Setting PageSize to the loaded image's own size keeps the output at
                            // the drawing's native dimensions.
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions()
                            {
                                PageSize = image.Size
                            };

                            image.Save(dest, new JpegOptions
                            {
                                VectorRasterizationOptions = rasterizationOptions
                            });
                        } catch
                        {
                            // This is the fallback save with default JPEG options, used when the
                            // rasterized save throws. If it also fails, the error is ignored, and
                            // the File.Exists check below then skips post-processing.
                            try
                            {
                                image.Save(dest, new JpegOptions()

                                );
                            }
                            catch
                            {

                            }
                        }

                        // The output is only post-processed if one of the saves actually produced
                        // it.
                        if (File.Exists(dest) && boolApplyWatermark)
                        {
                            // The temp name depends only on the format, so every call writing a
                            // jpeg reuses the same conversionTempDir file.
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".jpeg";

                            // The stale temp file is removed first, so the File.Exists check after
                            // AddWatermark only sees a file produced by this call.
                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            // The last argument is the saving type of this branch, 0 to 4,
                            // matching iSavingType.
                            AddWatermark(dest, "", tempDest, 0);

                            // The output is replaced only when AddWatermark produced a file.
                            // Otherwise the unprocessed output stays in place.
                            if (File.Exists(tempDest))
                            {
                                // The output is deleted before the copy even though the copy
                                // overwrites. If the copy then fails, the output is gone and the
                                // outer catch runs.
                                File.Delete(dest);

                                File.Copy(tempDest, dest, true);
                            }
                        }
                    }
                    else if (iSavingType == 1)
                    {
                        // This is the GIF variant of the raster branch: the same steps, with
                        // GifOptions and index 1.
                        String dest = folderPath + "\\" + strSourceFileNameWithoutExt + ".gif";
                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {


                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions()
                            {
                                PageSize = image.Size
                            };

                            image.Save(dest, new GifOptions
                            {
                                VectorRasterizationOptions = rasterizationOptions
                            });
                        }
                        catch
                        {
                            try
                            {
                                image.Save(dest, new GifOptions()

                                );
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(dest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".gif";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            AddWatermark(dest, "", tempDest, 1);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(dest);

                                File.Copy(tempDest, dest, true);
                            }
                        }
                    }
                    else if (iSavingType == 2)
                    {
                        // This is the BMP variant of the raster branch, with BmpOptions and index
                        // 2.
                        String dest = folderPath + "\\" + strSourceFileNameWithoutExt + ".bmp";
                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions()
                            {
                                PageSize = image.Size
                            };

                            image.Save(dest, new BmpOptions
                            {
                                VectorRasterizationOptions = rasterizationOptions
                            });

                        }
                        catch
                        {
                            try
                            {
                                image.Save(dest, new BmpOptions()

                                );
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(dest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".bmp";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            AddWatermark(dest, "", tempDest, 2);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(dest);

                                File.Copy(tempDest, dest, true);
                            }
                        }
                    }
                    else if (iSavingType == 3)
                    {
                        // This is the PNG variant of the raster branch, with PngOptions and index
                        // 3.
                        String dest = folderPath + "\\" + strSourceFileNameWithoutExt + ".png";
                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {


                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions()
                            {
                                PageSize = image.Size
                            };

                            image.Save(dest, new PngOptions
                            {
                                VectorRasterizationOptions = rasterizationOptions
                            });
                        }
                        catch
                        {
                            try
                            {
                                image.Save(dest, new PngOptions()

                                );
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(dest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".png";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            AddWatermark(dest, "", tempDest, 3);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(dest);

                                File.Copy(tempDest, dest, true);
                            }
                        }
                    }
                    else if (iSavingType == 4)
                    {
                        // This is the TIFF variant of the raster branch, with index 4. Its
                        // fallback changes the TIFF layout as well as dropping the rasterization
                        // options.
                        String dest = folderPath + "\\" + strSourceFileNameWithoutExt + ".tiff";
                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {


                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions()
                            {
                                PageSize = image.Size
                            };

                            // The first attempt writes Deflate-compressed RGB TIFF with CDR
                            // rasterization at native page size.
                            image.Save(dest, new TiffOptions(Aspose.Imaging.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffDeflateRgb)
                            {
                                VectorRasterizationOptions = rasterizationOptions
                            });
                        }
                        catch
                        {
                            try
                            {
                                // The fallback uses the library's default TIFF format with no
                                // rasterization options.
                                image.Save(dest, new TiffOptions(Aspose.Imaging.FileFormats.Tiff.Enums.TiffExpectedFormat.Default));
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(dest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".tiff";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            AddWatermark(dest, "", tempDest, 4);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(dest);

                                File.Copy(tempDest, dest, true);
                            }
                        }
                    }
                    else if (iSavingType == 5)
                    {

                        // Type 5 writes the PDF itself. Types 6 to 9 repeat this same PDF step and
                        // then convert the result.
                        String pdfdest;
                        pdfdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".pdf";

                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            //Assign vector rasterization options to CDR raster image
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions();
                            // These three rendering options use one bit per pixel for text with no
                            // anti-aliasing and keep each element where the document places it.
                            // PageSize is not set here, unlike the raster branches.
                            rasterizationOptions.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                            rasterizationOptions.SmoothingMode = SmoothingMode.None;
                            rasterizationOptions.Positioning = PositioningTypes.DefinedByDocument;
                            //Assign raster options to the PDF options
                            pdfOptions.VectorRasterizationOptions = rasterizationOptions;
                            //Save it as PDF
                            image.Save(pdfdest, pdfOptions);
                        }
                        catch
                        {
                            // This is the fallback save with plain PdfOptions, used when the
                            // configured save throws. A second failure is ignored, and the
                            // File.Exists check below then skips stamping.
                            PdfOptions pdfOptions = new PdfOptions();
                            try
                            {
                                image.Save(pdfdest, pdfOptions);
                            }
                            catch
                            {

                            }
                        }

                        // PDFs are post-processed by manipulatePdf instead of AddWatermark,
                        // through the same temp-then-copy scheme with a shared ".pdf" temp name.
                        if (File.Exists(pdfdest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".pdf";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            // manipulatePdf writes tempDest only when it finishes without an
                            // exception, so the check below decides whether the stamped copy
                            // replaces the PDF.
                            manipulatePdf(pdfdest, tempDest);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(pdfdest);
                                File.Copy(tempDest, pdfdest, true);
                            }
                        }
                    }
                    else if (iSavingType == 6)
                    {
                        // DOCX output goes through an intermediate PDF. It is rendered and
                        // post-processed exactly as in type 5, then converted.
                        String pdfdest;
                        pdfdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".pdf";
                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            //Assign vector rasterization options to CDR raster image
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions();
                            rasterizationOptions.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                            rasterizationOptions.SmoothingMode = SmoothingMode.None;
                            rasterizationOptions.Positioning = PositioningTypes.DefinedByDocument;
                            //Assign raster options to the PDF options
                            pdfOptions.VectorRasterizationOptions = rasterizationOptions;
                            //Save it as PDF
                            image.Save(pdfdest, pdfOptions);
                        }
                        catch
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            try
                            {
                                image.Save(pdfdest, pdfOptions);
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(pdfdest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".pdf";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            manipulatePdf(pdfdest, tempDest);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(pdfdest);
                                File.Copy(tempDest, pdfdest, true);
                            }
                        }
                        // The DOCX is named after the same base name as the PDF it is converted
                        // from.
                        String docxdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".docx";

                        // This opens the PDF at pdfdest, stamped or not. If neither save produced
                        // it, this throws and control goes to the catch that deletes folderName,
                        // leaving no output.
                        Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(pdfdest);

                        pdfDocument.Save(docxdest, SaveFormat.DocX);
                        // The intermediate PDF is removed, so only the converted document remains
                        // in folderPath.
                        File.Delete(pdfdest);
                    }
                    else if (iSavingType == 7)
                    {
                        String pdfdest;
                        pdfdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".pdf";

                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            //Assign vector rasterization options to CDR raster image
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions();
                            rasterizationOptions.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                            rasterizationOptions.SmoothingMode = SmoothingMode.None;
                            rasterizationOptions.Positioning = PositioningTypes.DefinedByDocument;
                            //Assign raster options to the PDF options
                            pdfOptions.VectorRasterizationOptions = rasterizationOptions;
                            //Save it as PDF
                            image.Save(pdfdest, pdfOptions);
                        }
                        catch
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            try
                            {
                                image.Save(pdfdest, pdfOptions);
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(pdfdest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".pdf";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            manipulatePdf(pdfdest, tempDest);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(pdfdest);
                                File.Copy(tempDest, pdfdest, true);
                            }
                        }

                        // XLSX output repeats the PDF step of type 5, then converts that PDF with
                        // Aspose.Pdf.
                        String xlsxdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".xlsx";

                        Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(pdfdest);

                        //Convert the original PDF document into XLSX format
                        pdfDocument.Save(xlsxdest, SaveFormat.Excel);
                        // This removes the intermediate PDF after the XLSX has been saved.
                        File.Delete(pdfdest);
                    }
                    else if (iSavingType == 8)
                    {
                        String pdfdest;
                        pdfdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".pdf";

                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            //Assign vector rasterization options to CDR raster image
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions();
                            rasterizationOptions.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                            rasterizationOptions.SmoothingMode = SmoothingMode.None;
                            rasterizationOptions.Positioning = PositioningTypes.DefinedByDocument;
                            //Assign raster options to the PDF options
                            pdfOptions.VectorRasterizationOptions = rasterizationOptions;
                            //Save it as PDF
                            image.Save(pdfdest, pdfOptions);
                        }
                        catch
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            try
                            {
                                image.Save(pdfdest, pdfOptions);
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(pdfdest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".pdf";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            manipulatePdf(pdfdest, tempDest);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(pdfdest);
                                File.Copy(tempDest, pdfdest, true);
                            }
                        }

                        // PPTX output follows the same render, stamp, convert and delete sequence
                        // as DOCX, saving with SaveFormat.Pptx.
                        String pptxdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".pptx";

                        Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(pdfdest);

                        pdfDocument.Save(pptxdest, SaveFormat.Pptx);
                        File.Delete(pdfdest);
                    }
                    else if (iSavingType == 9)
                    {
                        String pdfdest;
                        pdfdest = folderPath + "\\" + strSourceFileNameWithoutExt + ".pdf";

                        var image = Aspose.Imaging.Image.Load(strSourceTreePath);
                        try
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            //Assign vector rasterization options to CDR raster image
                            CdrRasterizationOptions rasterizationOptions = new CdrRasterizationOptions();
                            rasterizationOptions.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                            rasterizationOptions.SmoothingMode = SmoothingMode.None;
                            rasterizationOptions.Positioning = PositioningTypes.DefinedByDocument;
                            //Assign raster options to the PDF options
                            pdfOptions.VectorRasterizationOptions = rasterizationOptions;
                            //Save it as PDF
                            image.Save(pdfdest, pdfOptions);
                        }
                        catch
                        {
                            PdfOptions pdfOptions = new PdfOptions();
                            try
                            {
                                image.Save(pdfdest, pdfOptions);
                            }
                            catch
                            {

                            }
                        }

                        if (File.Exists(pdfdest) && boolApplyWatermark)
                        {
                            String tempDest = conversionTempDir;
                            tempDest += "\\" + ".pdf";

                            if (File.Exists(tempDest)) File.Delete(tempDest);
                            manipulatePdf(pdfdest, tempDest);

                            if (File.Exists(tempDest))
                            {
                                File.Delete(pdfdest);
                                File.Copy(tempDest, pdfdest, true);
                            }
                        }

                        // HTML output follows the same sequence, saving with SaveFormat.Html, then
                        // deletes the PDF.
                        String htmldest = folderPath + "\\" + strSourceFileNameWithoutExt + ".html";

                        Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(pdfdest);

                        pdfDocument.Save(htmldest, SaveFormat.Html);
                        File.Delete(pdfdest);
                    }



                    // Both this path and the catch below delete the same target. File.Delete
                    // raises no error when the file does not exist.
                    File.Delete(folderName);


                }
                catch
                {

                    // Any exception from loading, converting or replacing a file ends up here. The
                    // file is deleted and the method returns without reporting the error.
                    File.Delete(folderName);
                }
            }
            catch
            {

            }
        }




        /// <summary>
        /// Stamps every page of the PDF at src into a new PDF at dest, adding one centered layer
        /// above the page content and one 45-degree layer beneath it. The method writes dest only
        /// when boolApplyWatermark is true and no exception occurs. Errors are swallowed, and
        /// ConvertFile detects failure by the absence of dest.
        /// </summary>
        public void manipulatePdf(String src, String dest)
        {
            try
            {
                // Page numbers in PdfReader start at 1, so the loop below runs from 1 to
                // NumberOfPages inclusive.
                PdfReader reader = new PdfReader(src);
                int n = reader.NumberOfPages;

                if (boolApplyWatermark)
                {
                    // The stamper copies src into a new file at dest. FileMode.Create truncates
                    // any existing file there, and ConvertFile deletes it beforehand anyway.
                    PdfStamper stamper = new PdfStamper(reader, new FileStream(dest, FileMode.Create));

                    // Each page gets its own over and under layers. Both use that page's own size,
                    // so mixed page sizes are each centered correctly.
                    for (int i = 1; i <= n; i++)
                    {
                        PdfContentByte cb = stamper.GetUnderContent(i);

                        iTextSharp.text.Font FONT = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 40);
                        // This size includes page rotation, so the center is computed on the page
                        // as displayed. For example, a 612 by 792 page gives a center of (306,
                        // 396).
                        iTextSharp.text.Rectangle pageSize = reader.GetPageSizeWithRotation(i);
                        Phrase p = new Phrase("Unlicensed version of - Dravatro Software, this text wil not appear in licensed version", FONT);


                        // Over content is drawn on top of the existing page, so this layer sits
                        // above the rendered drawing.
                        PdfContentByte canvas = stamper.GetOverContent(i);
                        p = new Phrase("", FONT);
                        // SaveState and the RestoreState below fence off the 0.8 opacity and blue
                        // fill, so they do not carry into later drawing on this layer.
                        canvas.SaveState();

                        // Creating a new graphics state
                        PdfGState state = new PdfGState();

                        // Setting the fill opacity
                        state.FillOpacity = 0.8f;

                        // Applying the graphics state
                        canvas.SetGState(state);

                        // Using a BaseColor from the iTextSharp.text namespace
                        canvas.SetColorFill(BaseColor.Blue);

                        // The phrase is drawn centered horizontally on the page midpoint with no
                        // rotation.
                        ColumnText.ShowTextAligned(canvas, Element.ALIGN_CENTER, p, (pageSize.Width / 2), (pageSize.Height / 2), 0);

                        canvas.RestoreState();


                        // Under content sits behind the page's existing content, so anything
                        // opaque drawn in the PDF covers this layer.
                        PdfContentByte over = stamper.GetUnderContent(i);


                        // A font must be set before showing text on a raw content byte. This uses
                        // unembedded Times Roman at 40 points with WinAnsi encoding.
                        over.SetFontAndSize(BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.WINANSI, BaseFont.NOT_EMBEDDED), 40);
                        // Creating a new graphics state
                        PdfGState state1 = new PdfGState();

                        // Setting the fill opacity
                        state1.FillOpacity = 0.4f;

                        // Applying the graphics state
                        over.SetGState(state1);

                        // Using a BaseColor from the iTextSharp.text namespace
                        over.SetColorFill(BaseColor.Blue);



                        // Text drawing on PdfContentByte must be enclosed in BeginText and
                        // EndText, or iTextSharp rejects the text operators.
                        over.BeginText();
                        // The text is drawn around the page center and rotated 45 degrees, at the
                        // 0.4 fill opacity set above.
                        over.ShowTextAligned(Element.ALIGN_CENTER, "", (pageSize.Width / 2), (pageSize.Height / 2), 45);
                        over.EndText();
                    }
                    // Closing the stamper writes the stamped document and closes the destination
                    // stream. If this is skipped, dest is left incomplete.
                    stamper.Close();

                }
                // The reader is closed only on the normal path. An exception earlier jumps to the
                // catch, and the reader is not closed.
                reader.Close();
            }
            catch
            {

            }
        }





    }
}
