/*
 * Drives the wizard's main window through its real controls against a fresh temporary folder tree,
 * then checks the tree state, output files, log, status text and dialogs it produces. Each test
 * builds two valid drawings (one two folders deep), a .cdr file that is not a ZIP, and a text
 * file, then points the last-used-directory setting at that tree so the window opens on it.
 * Controls are found by name, tree nodes are ticked, and buttons or menu items are clicked while a
 * timer answers Yes to modal forms. Tests run one at a time because they share the process-wide
 * settings and Application.OpenForms.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CDRConverterWizard.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CDRConverterWizard.Tests
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own uniquely
        /// named root folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "cdrwizard-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string source;
        private readonly string output;

        public MainWindowTests()
        {
            source = Path.Combine(root, "drawings");
            output = Path.Combine(root, "out");
            // Creating the deepest folder also creates "sub", giving two levels below the source
            // folder.
            Directory.CreateDirectory(Path.Combine(source, "sub", "deeper"));
            Directory.CreateDirectory(output);
            WriteDrawing(Path.Combine(source, "a.cdr"));
            WriteDrawing(Path.Combine(source, "sub", "deeper", "c.cdr"));
            // This file has the .cdr extension, so it is listed as a drawing, but it fails to
            // load; the conversion tests expect a log line for it and no output file.
            File.WriteAllText(Path.Combine(source, "broken.cdr"), "not a drawing");
            // The expected listing in the first test leaves this file out, so only .cdr files and
            // folders are expected in the tree.
            File.WriteAllText(Path.Combine(source, "notes.txt"), "not a drawing either");
            Settings.Default.last_used_directory = source;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void StartShowsTheLastUsedFolderWhoseExpansionListsFoldersAndDrawings()
        {
            using (MainWindow window = Start())
            {
                TreeNode folder = SourceNode(window);
                Assert.Equal(source, folder.Text);

                folder.Expand();
                // The names are sorted before comparing, so the order of the tree nodes does not
                // matter; notes.txt must be absent.
                Assert.Equal(new[] { "a.cdr", "broken.cdr", "sub" }, folder.Nodes.Cast<TreeNode>().Select(node => node.Text).OrderBy(text => text));
                // Before it is expanded, the "sub" folder node is expected to hold a first child
                // with empty text rather than its real contents.
                Assert.Equal("", Child(folder, "sub").Nodes[0].Text);
            }
        }

        [Fact]
        public void ExtractExpandsEveryFolderLevelOnceConfirmed()
        {
            using (MainWindow window = Start())
            {
                // The extract menu item must open exactly one dialog; answering Yes is expected to
                // expand every level, down to "deeper" and its c.cdr.
                Assert.Equal(1, AnsweringDialogs(window, Find<MenuStrip>(window, "menuStrip1").Items["extractMenu"].PerformClick));

                TreeNode deeper = Child(Child(SourceNode(window), "sub"), "deeper");
                Assert.True(deeper.IsExpanded);
                Assert.Equal("c.cdr", deeper.Nodes[0].Text);
            }
        }

        [Theory]
        [InlineData(0, "jpeg")]
        [InlineData(1, "gif")]
        [InlineData(2, "bmp")]
        [InlineData(3, "png")]
        [InlineData(4, "tiff")]
        public void ConvertWritesTickedDrawingsAsPicturesThroughTheWatermarkPass(int type, string extension)
        {
            using (MainWindow window = Start())
            {
                // With ordinal sorting, "CDRConverterWizard_log.txt" comes before "a.jpeg" because
                // 'C' (67) is less than 'a' (97); broken.cdr fails, so it leaves no output file.
                Assert.Equal(new[] { "CDRConverterWizard_log.txt", "a." + extension }, Convert(window, type, "a.cdr", "broken.cdr"));
                using (Image picture = Image.FromFile(Path.Combine(output, "a." + extension)))
                {
                    // 40x30 is the preview size written by WriteDrawing, so the picture is
                    // expected to be saved unscaled.
                    Assert.Equal(new Size(40, 30), picture.Size);
                }
                // The window's private temp folder must hold a file named only a dot plus the
                // extension, such as ".png", left by the watermark step.
                Assert.True(File.Exists(ConversionTempDir(window) + "\\." + extension));
            }
        }

        [Fact]
        public void ConvertToPdfStampsThePdfAndLogsTheRun()
        {
            using (MainWindow window = Start())
            {
                Assert.Equal(new[] { "CDRConverterWizard_log.txt", "a.pdf" }, Convert(window, 5, "a.cdr", "broken.cdr"));
                string pdf = File.ReadAllText(Path.Combine(output, "a.pdf"));
                Assert.StartsWith("%PDF", pdf);
                // "/ca 0.8" is the PDF graphics-state entry for a fill opacity of 0.8, which shows
                // that a semi-transparent stamp was drawn.
                Assert.Contains("/ca 0.8", pdf);
                Assert.True(File.Exists(ConversionTempDir(window) + "\\.pdf"));

                string[] log = File.ReadAllLines(Path.Combine(output, "CDRConverterWizard_log.txt"));
                Assert.Equal("Output type: PDF", log[0]);
                // Log lines after the header are full paths; cutting source.Length + 1 characters
                // removes the folder and its separator, so "...\drawings\a.cdr" becomes "a.cdr".
                // The failed drawing is logged too.
                Assert.Equal(new[] { "a.cdr", "broken.cdr" }, log.Skip(1).Select(line => line.Substring(source.Length + 1)).OrderBy(name => name));
                // "File 2 of 2" is 11 characters long, so any text that follows it in the status
                // label is ignored.
                Assert.Equal("File 2 of 2", Find<StatusStrip>(window, "statusStrip1").Items["statusLabel"].Text.Substring(0, 11));
            }
        }

        [Theory]
        [InlineData(6, "docx", "DocX")]
        [InlineData(7, "xlsx", "Excel")]
        [InlineData(8, "pptx", "Pptx")]
        [InlineData(9, "html", "Html")]
        public void ConvertToAnOfficeTypeGoesThroughPdf(int type, string extension, string format)
        {
            using (MainWindow window = Start())
            {
                Assert.Equal(new[] { "CDRConverterWizard_log.txt", "a." + extension }, Convert(window, type, "a.cdr"));
                // The intermediate PDF page is 40 x 30 points because the stub sizes the page from
                // the 40x30-pixel preview; the output holds the format name and then that page
                // line.
                Assert.Equal(new[] { format, "Page 1: 40 x 30 pt" }, File.ReadAllLines(Path.Combine(output, "a." + extension)));
            }
        }

        [Fact]
        public void DropOfOneFolderMakesItTheSourceAndTwoItemsAreRefused()
        {
            string sub = Path.Combine(source, "sub");
            // A subclass is needed because OnDragDrop is protected.
            using (DroppingWindow window = new DroppingWindow())
            {
                window.Show();
                window.Drop(sub);
                Assert.Equal(sub, Find<TextBox>(window, "txtSourceDir").Text);
                Assert.Equal(sub, SourceNode(window).Text);

                // Two dropped items must be refused with a single dialog; the setting still names
                // "sub", which the first drop stored in place of the original source.
                Assert.Equal(1, AnsweringDialogs(window, () => window.Drop(source, sub)));
                Assert.Equal(sub, Settings.Default.last_used_directory);
            }
        }

        private class DroppingWindow : MainWindow
        {
            public void Drop(params string[] items)
            {
                // The data holds the paths under FileDrop; key state and position are 0, and Copy
                // is both the allowed and the chosen effect.
                OnDragDrop(new DragEventArgs(new DataObject(DataFormats.FileDrop, items), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            }
        }

        // A CorelDRAW X4+ drawing: a ZIP holding its 40x30 preview picture
        private static void WriteDrawing(string path)
        {
            MemoryStream bmp = new MemoryStream();
            using (Bitmap picture = new Bitmap(40, 30))
            {
                picture.Save(bmp, ImageFormat.Bmp);
            }
            // The entry path starts with "metadata/thumbnails/", which the imaging stub's Load
            // searches for.
            using (ZipArchive drawing = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (Stream entry = drawing.CreateEntry("metadata/thumbnails/thumbnail.bmp").Open())
            {
                // MemoryStream.WriteTo copies the whole buffer whatever the current position, so
                // no rewind is needed after Save.
                bmp.WriteTo(entry);
            }
        }

        private static MainWindow Start()
        {
            MainWindow window = new MainWindow();
            // Show raises the form's Load event, so the window is set up as it would be at startup
            // before the test touches it.
            window.Show();
            return window;
        }

        // Ticks the named drawings of the source folder, picks the output type, clicks Convert
        // and returns the output folder's files
        private string[] Convert(MainWindow window, int type, params string[] drawings)
        {
            Find<TextBox>(window, "txtOutputDir").Text = output;
            Find<ComboBox>(window, "cmbOutputType").SelectedIndex = type;
            TreeNode folder = SourceNode(window);
            // The folder is expanded first so its drawing nodes exist and can be ticked.
            folder.Expand();
            foreach (string drawing in drawings)
            {
                Child(folder, drawing).Checked = true;
            }

            // Clicking Convert must open exactly one dialog.
            Assert.Equal(1, AnsweringDialogs(window, Find<Button>(window, "button1").PerformClick));
            return Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        // Runs the action, answering Yes to each message box it opens; returns how many it opened
        private static int AnsweringDialogs(Form window, Action action)
        {
            int dialogs = 0;
            // This Windows Forms timer ticks through the message loop, so it keeps firing while
            // action is blocked inside a modal dialog's own loop.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // ToList takes a copy because closing a dialog changes Application.OpenForms
                    // while the loop is running.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        dialogs++;
                        // Setting DialogResult on a modal form closes it, which returns control to
                        // the code that showed it.
                        dialog.DialogResult = DialogResult.Yes;
                    }
                };
                timer.Start();
                action();
            }
            return dialogs;
        }

        private static T Find<T>(Form window, string name) where T : Control
        {
            // The search covers nested controls; Single throws if the name is missing or used more
            // than once.
            return (T)window.Controls.Find(name, true).Single();
        }

        private static TreeNode SourceNode(Form window)
        {
            // The source folder is expected as the first child of the tree's first root node.
            return Find<TreeView>(window, "treeView1").Nodes[0].Nodes[0];
        }

        private static TreeNode Child(TreeNode node, string text)
        {
            return node.Nodes.Cast<TreeNode>().Single(child => child.Text == text);
        }

        private static string ConversionTempDir(MainWindow window)
        {
            // The private field is read by reflection, so renaming conversionTempDir in MainWindow
            // breaks these tests at run time, not at compile time.
            return (string)typeof(MainWindow).GetField("conversionTempDir", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }
    }
}
