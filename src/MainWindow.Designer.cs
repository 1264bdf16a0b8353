using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using CDRConverterWizard.Properties;
using System.Security.Cryptography;
using System.Net.NetworkInformation;

namespace CDRConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		private int outputType;
        public string strSourceDirectory;
		private bool separatedFolder;
        private string strCurrentFileName;
        private System.Windows.Forms.TreeNode myRootNode;
        private bool bOutputInfo;
        private System.Windows.Forms.TextBox txtOutputDir;
        private System.Windows.Forms.TextBox txtSourceDir;
        private string conversionTempDir;
        public System.Collections.ArrayList srcCDRFiles;
        private string strImageWatermark;
        private string strOutputName;
        private int deep;
        
        public void AddWatermark(string fs, string watermarkText, string outputFile, int iImageType)
        {

            try
            {
                // GDI+ opens the files itself: give it the platform's separators
                fs = fs.Replace('\\', Path.DirectorySeparatorChar);
                outputFile = outputFile.Replace('\\', Path.DirectorySeparatorChar);

                //create image 
                Image image = Image.FromFile(fs);

                //create font and color for watermark string
                Font font = new Font("Tahoma", 40, FontStyle.Bold, GraphicsUnit.Pixel);

                Color color = Color.FromArgb(100, 69, 39, 239);

                //create graphics
                System.Drawing.Point posStart = new System.Drawing.Point(10, 30);
                System.Drawing.Point posEnd = new System.Drawing.Point(20, image.Height / 2);
                SolidBrush brush = new SolidBrush(color);

                Graphics oGraphics = null;

                try
                {
                    oGraphics = Graphics.FromImage(image);
                }
                catch
                {

                    Image imagex = image;
                    image = new Bitmap(image.Width, image.Height);
                    oGraphics = Graphics.FromImage(image);
                    oGraphics.DrawImage(imagex, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
                    imagex.Dispose();
                }

                //add watermark string
                oGraphics.DrawString(watermarkText, font, brush, posStart);
                oGraphics.DrawString(watermarkText, font, brush, posEnd);
                oGraphics.Dispose();

                //save image
                if (iImageType == 0) //jpg
                {
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Jpeg);
}
                else if (iImageType == 1) //gif
                {
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Gif);
                }
                else if (iImageType == 2) //bmp
                {
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else if (iImageType == 3) //png
                {
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (iImageType == 4) //tiff
                {
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Tiff);
                }


                image.Dispose();
            }
            catch
            {
            }

        }

        private void ObjectsToExport()
        {
            try
            {
                int srcDirLen = strSourceDirectory.Length;

                string outputDir = string.Empty; //directory where we will save vectorial images and pdf files
                string srcCDRFileName;
                int i = 0;

                for (i = 0; i < srcCDRFiles.Count; i++)
                {
                    try
                    {
                        if (separatedFolder)
                            break;

                        try
                        {
                            if (strImageWatermark.Length == 0)
                            {
                                int nPos = srcCDRFiles[i].ToString().IndexOf("\\", 3);
                                if (nPos != -1)
                                {
                                    string strTemp = srcCDRFiles[i].ToString().Substring(0, nPos);

                                    strSourceDirectory = strTemp;
                                    srcDirLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcCDRFiles[i].ToString().Substring(0, 3);
                                    srcDirLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }


                        srcCDRFileName = string.Empty;

                        int pos = srcCDRFiles[i].ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            srcCDRFileName = srcCDRFiles[i].ToString().Substring(pos + 1);
                            strCurrentFileName = srcCDRFileName;

                            pos = srcCDRFileName.LastIndexOf(".");
                            if (pos != -1)
                                srcCDRFileName = srcCDRFileName.Substring(0, pos);

                        }

                        outputDir = string.Empty; //directory where we will save vectorial images and pdf files

                        string strOutLocalDir = string.Empty;

                        pos = strSourceDirectory.LastIndexOf("\\");
                        if (pos != -1)
                        {
                            strOutLocalDir = strSourceDirectory.Substring(pos + 1);

                            outputDir = strOutLocalDir;


                            try
                            {
                                outputDir = txtOutputDir.Text + "\\" + outputDir;
                                if (!(Directory.Exists(outputDir)))
                                {
                                    Directory.CreateDirectory(outputDir);
                                }
                            
                            }
                            catch
                            {
                            }

                        }
                        else
                        {
                            outputDir = txtOutputDir.Text;
                        }


                        string strRelativeName = srcCDRFiles[i].ToString().Substring(srcDirLen + 1);

                        pos = strSourceDirectory.LastIndexOf("\\");
                        if (pos != -1)
                        {
                            while (pos != -1)
                            {
                                int nPos = strRelativeName.IndexOf("\\");
                                if (nPos != -1)
                                {
                                    string strCreateDir = strRelativeName.Substring(0, nPos);

                                    if (!(Directory.Exists(outputDir + "\\" + strCreateDir)))
                                    {
                                        outputDir = outputDir + "\\" + strCreateDir;
                                        Directory.CreateDirectory(outputDir);
                                    }
                                    else
                                        outputDir = outputDir + "\\" + strCreateDir;

                                    strRelativeName = strRelativeName.Remove(0, nPos + 1);
                                }
                                else
                                    break;
                            }
                        }

                        try
                        {
                            ConvertFile(i, outputType, outputDir, srcCDRFiles[i].ToString());
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }

                }

                string finalMsg;
                if (separatedFolder)
                    finalMsg = "Operation completed! Images imported, corrupted files have to be fixed in CorelDRAW and converted again. ";
                else
                    finalMsg = "Operation completed! Objects imported, corrupted files have to be fixed in CorelDRAW and converted again. ";
                finalMsg += "Save files to " + txtOutputDir.Text.Trim();

            _FinalLogToFile();

            String dir = txtOutputDir.Text;

            MainWindow.TopMostMessageBox.Show(finalMsg, strOutputName);

            if (bOutputInfo == true)
            {
                finalMsg = "Please delete the duplicated Pages in the generated .pdf-Files !";

                MainWindow.TopMostMessageBox.Show(finalMsg, strOutputName);
            }

            if (Directory.Exists(dir))
                Process.Start("explorer.exe", dir);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }


        void ExtractMenuClick(object sender, System.EventArgs e)
        {
            String message = "Will you save all preferences?";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(message, strOutputName, buttons, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                deep--;
                RecursiveFindAndExpand(deep);
            }
        }

        void WebMenuClick(object sender, System.EventArgs e)
        {
            Process.Start(new ProcessStartInfo("http://www.vector-tools.example/download/CDR-Convert.html"));
        }

        private void FillRoot()
        {
            myRootNode = new System.Windows.Forms.TreeNode(System.Environment.MachineName, 0, 0);

            System.Windows.Forms.TreeNode myNode;

            myNode = new System.Windows.Forms.TreeNode(txtSourceDir.Text, 2, 2);
            myNode.Tag = txtSourceDir.Text;
            myNode.Text = txtSourceDir.Text;

            myNode.Nodes.Add("");
            myRootNode.Nodes.Add(myNode);

            this.Invoke(new MethodInvoker(RefreshTreeView));

        }

        private void LoadSourceTree()
        {
            FillRoot();
        }

        private void RefreshTreeView()
        {
            treeView1.Nodes.Clear();
            treeView1.Nodes.Add(myRootNode);
            myRootNode.Expand();
        }

        void TreeView1BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            System.Windows.Forms.TreeNode node = e.Node;
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
                return;

            string path = (string)node.Tag;
            node.Nodes.Clear();
            try
            {
                foreach (string folder in Directory.GetDirectories(path))
                {
                    System.Windows.Forms.TreeNode folderNode = new System.Windows.Forms.TreeNode(Path.GetFileName(folder), 2, 2);
                    folderNode.Tag = folder;
                    folderNode.Nodes.Add("");
                    node.Nodes.Add(folderNode);
                }
                foreach (string file in Directory.GetFiles(path, "*.cdr"))
                {
                    node.Nodes.Add(Path.GetFileName(file)).Tag = file;
                }
            }
            catch
            {
            }
        }

        private void RecursiveFindAndExpand(int depth)
        {
            RecursiveFindAndExpand(myRootNode.Nodes, depth);
        }

        // A negative depth expands all levels
        private void RecursiveFindAndExpand(System.Windows.Forms.TreeNodeCollection nodes, int depth)
        {
            if (depth == 0)
                return;

            foreach (System.Windows.Forms.TreeNode node in nodes)
            {
                // Folder nodes hold their placeholder or their loaded children; drawing nodes hold none
                if (node.Nodes.Count > 0)
                {
                    node.Expand();
                    RecursiveFindAndExpand(node.Nodes, depth - 1);
                }
            }
        }

        void TxtSourceDirTextChanged(object sender, EventArgs e)
        {
            LoadSourceTree();
        }

        private Boolean CheckForFilesInTempDir()
        {
            return Directory.Exists(conversionTempDir) && Directory.GetFiles(conversionTempDir).Length > 0;
        }

        private void UpdateStatusBar(int current, int total)
        {
            if (total < 0)
                total = srcCDRFiles.Count;

            statusLabel.Text = "File " + current + " of " + total + ": " + strCurrentFileName;
            statusStrip1.Refresh();
        }

        private void _FinalLogToFile()
        {
            try
            {
                using (StreamWriter log = new StreamWriter(txtOutputDir.Text + "\\" + "CDRConverterWizard_log.txt"))
                {
                    log.WriteLine("Output type: " + cmbOutputType.Text);
                    foreach (object file in srcCDRFiles)
                    {
                        log.WriteLine(file);
                    }
                }
            }
            catch
            {
            }
        }

        // A message box above all windows, owned by a hidden topmost form
        public static class TopMostMessageBox
        {
            public static DialogResult Show(string text, string caption)
            {
                using (Form topmostForm = new Form())
                {
                    topmostForm.TopMost = true;
                    topmostForm.ShowInTaskbar = false;
                    topmostForm.StartPosition = FormStartPosition.Manual;
                    topmostForm.Location = new Point(-2000, -2000);
                    topmostForm.Size = new Size(1, 1);
                    topmostForm.Show();
                    return MessageBox.Show(topmostForm, text, caption);
                }
            }
        }

        private List<string> GetCheckedNodes(System.Windows.Forms.TreeNodeCollection nodes)
        {
            List<string> checkedNodes = new List<string>();

            if (nodes != null)
            {
                foreach (System.Windows.Forms.TreeNode node in nodes)
                {

                    if (node.Checked == true)
                    {
                        string strTempEnvironment = System.Environment.MachineName + "\\";
                        string strFullPath = node.FullPath.Replace(strTempEnvironment, "");

                        FileAttributes fa = System.IO.File.GetAttributes(strFullPath);
                        if ((fa & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            checkedNodes.Add(strFullPath);
                        }
                    }

                    checkedNodes.AddRange(GetCheckedNodes(node.Nodes));

                }
            }

            return checkedNodes;
        }

        #region Drag and drop

        void MainWindowDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        void MainWindowDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string[] folders = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            if (folders.Length != 1)
            {
                // Can not drop multiple folders
                MessageBox.Show(this, Resources.error_only_one_folder);
            }
            else
            {
                Settings.Default.last_used_directory = folders[0].Trim();
                Settings.Default.Save();
                // Mono's binding does not follow the setting's change notification
                txtSourceDir.DataBindings["Text"].ReadValue();
            }
        }

        #endregion

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Windows Forms Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.extractMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.webMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.lblSourceDir = new System.Windows.Forms.Label();
            this.txtSourceDir = new System.Windows.Forms.TextBox();
            this.lblOutputDir = new System.Windows.Forms.Label();
            this.txtOutputDir = new System.Windows.Forms.TextBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.cmbOutputType = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.extractMenu,
            this.webMenu});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(584, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // extractMenu
            // 
            this.extractMenu.Name = "extractMenu";
            this.extractMenu.Text = "Extract";
            this.extractMenu.Click += new System.EventHandler(this.ExtractMenuClick);
            // 
            // webMenu
            // 
            this.webMenu.Name = "webMenu";
            this.webMenu.Text = "Web";
            this.webMenu.Click += new System.EventHandler(this.WebMenuClick);
            // 
            // lblSourceDir
            // 
            this.lblSourceDir.AutoSize = true;
            this.lblSourceDir.Location = new System.Drawing.Point(12, 33);
            this.lblSourceDir.Name = "lblSourceDir";
            this.lblSourceDir.Size = new System.Drawing.Size(74, 13);
            this.lblSourceDir.TabIndex = 1;
            this.lblSourceDir.Text = "Source folder:";
            // 
            // txtSourceDir
            // 
            this.txtSourceDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourceDir.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::CDRConverterWizard.Properties.Settings.Default, "last_used_directory", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtSourceDir.Location = new System.Drawing.Point(100, 30);
            this.txtSourceDir.Name = "txtSourceDir";
            this.txtSourceDir.Size = new System.Drawing.Size(472, 20);
            this.txtSourceDir.TabIndex = 2;
            this.txtSourceDir.TextChanged += new System.EventHandler(this.TxtSourceDirTextChanged);
            // 
            // lblOutputDir
            // 
            this.lblOutputDir.AutoSize = true;
            this.lblOutputDir.Location = new System.Drawing.Point(12, 59);
            this.lblOutputDir.Name = "lblOutputDir";
            this.lblOutputDir.Size = new System.Drawing.Size(74, 13);
            this.lblOutputDir.TabIndex = 3;
            this.lblOutputDir.Text = "Output folder:";
            // 
            // txtOutputDir
            // 
            this.txtOutputDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutputDir.Location = new System.Drawing.Point(100, 56);
            this.txtOutputDir.Name = "txtOutputDir";
            this.txtOutputDir.Size = new System.Drawing.Size(472, 20);
            this.txtOutputDir.TabIndex = 4;
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.CheckBoxes = true;
            this.treeView1.Location = new System.Drawing.Point(12, 85);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(560, 305);
            this.treeView1.TabIndex = 5;
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeView1BeforeExpand);
            // 
            // cmbOutputType
            // 
            this.cmbOutputType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputType.Items.AddRange(new object[] {
            "JPEG",
            "GIF",
            "BMP",
            "PNG",
            "TIFF",
            "PDF",
            "Word",
            "Excel",
            "PowerPoint",
            "HTML"});
            this.cmbOutputType.Location = new System.Drawing.Point(12, 400);
            this.cmbOutputType.Name = "cmbOutputType";
            this.cmbOutputType.Size = new System.Drawing.Size(200, 21);
            this.cmbOutputType.TabIndex = 6;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(472, 398);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 25);
            this.button1.TabIndex = 7;
            this.button1.Text = "Convert";
            this.button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 439);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(584, 22);
            this.statusStrip1.TabIndex = 8;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Text = "Ready";
            // 
            // MainWindow
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cmbOutputType);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.txtOutputDir);
            this.Controls.Add(this.lblOutputDir);
            this.Controls.Add(this.txtSourceDir);
            this.Controls.Add(this.lblSourceDir);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainWindow";
            this.Text = "CDR Converter Wizard";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainWindowDragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainWindowDragEnter);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem extractMenu;
        private System.Windows.Forms.ToolStripMenuItem webMenu;
        private System.Windows.Forms.Label lblSourceDir;
        private System.Windows.Forms.Label lblOutputDir;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ComboBox cmbOutputType;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;


        private void Button1_Click(object sender, EventArgs e)
        {
            srcCDRFiles = new ArrayList(GetCheckedNodes(treeView1.Nodes));
            strSourceDirectory = txtSourceDir.Text;
            outputType = cmbOutputType.SelectedIndex;
            ObjectsToExport();
        }

        private void MainWindow_Load(object sender, EventArgs e)
        {
            // Initialize
            conversionTempDir = Path.GetTempPath();

            try
            {
                string strDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                conversionTempDir = conversionTempDir + "\\CDRConvert" + "\\" + strDate;

                try
                {
                    if (!(Directory.Exists(conversionTempDir)))
                    {
                        Directory.CreateDirectory(conversionTempDir);
                    }
                    else
                    {
                        Directory.Delete(conversionTempDir, true);
                        Directory.CreateDirectory(conversionTempDir);
                    }
                }
                catch
                {
                }
                conversionTempDir = conversionTempDir + "\\";
            }
            catch
            {
            }


            CheckForFilesInTempDir();

            LoadSourceTree();

        }
    }
}
