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
		private int folderDepth;
        public string strSourceDirectory;
		private bool separatedFolder;
        private string strCurrentFileName;
        private System.Windows.Forms.TreeNode myRootNode;
        private bool bOutputInfo;
        private System.Windows.Forms.TextBox txtOutputDir;
        private System.Windows.Forms.TextBox txtSourceDir;
        private string conversionTempDir;
        public System.Collections.ArrayList srcMboxFiles;
        private string strImageWatermark;
        private string strOutputName;
        private int deep;
        
        public void AddWatermark(string fs, string watermarkText, string outputFile, int iImageType)
        {

            try
            {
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

                for (i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (separatedFolder)
                            break;

                        try
                        {
                            if (strImageWatermark.Length == 0)
                            {
                                int nPos = srcMboxFiles[i].ToString().IndexOf("\\", 3);
                                if (nPos != -1)
                                {
                                    string strTemp = srcMboxFiles[i].ToString().Substring(0, nPos);

                                    strSourceDirectory = strTemp;
                                    srcDirLen = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    srcDirLen = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }


                        srcCDRFileName = string.Empty;

                        int pos = srcMboxFiles[i].ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            srcCDRFileName = srcMboxFiles[i].ToString().Substring(pos + 1);
                            strCurrentFileName = srcCDRFileName;

                            pos = srcCDRFileName.ToString().LastIndexOf(".");
                            if (pos != -1)
                                srcCDRFileName = srcCDRFileName.ToString().Substring(0, pos);

                        }

                        outputDir = string.Empty; //directory where we will save vectorial images and pdf files

                        string strOutLocalDir = string.Empty;

                        pos = strSourceDirectory.ToString().LastIndexOf("\\");
                        if (pos != -1)
                        {
                            strOutLocalDir = strSourceDirectory.ToString().Substring(pos + 1);

                            outputDir = strOutLocalDir;


                            try
                            {
                                outputDir = txtOutputDir.Text + "\\" + outputDir;
                                if (!(Directory.Exists(outputDir)))
                                {
                                    DirectoryInfo strDir = Directory.CreateDirectory(outputDir);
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


                        string strRelativeName = srcMboxFiles[i].ToString().Substring(srcDirLen + 1);

                        pos = strSourceDirectory.ToString().LastIndexOf("\\");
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
                                        DirectoryInfo strDir = Directory.CreateDirectory(outputDir);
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
                            ReadFolderStructure(i, folderDepth, outputDir, srcMboxFiles[i].ToString());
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

                DialogResult res = MainWindow.TopMostMessageBox.Show(finalMsg, strOutputName);
            }

            if (Directory.Exists(dir))
                Process.Start("explorer.exe", dir);

            }
            catch (Exception ex)
            {
                DialogResult retVal = MessageBox.Show(ex.Message);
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
            Process proc = Process.Start(new ProcessStartInfo("http://www.vector-tools.example/download/CDR-Convert.html"));
        }

        private void FillRoot()
        {
            myRootNode = new System.Windows.Forms.TreeNode(System.Environment.MachineName, 0, 0);

            System.Windows.Forms.TreeNode myNode;

            myNode = new System.Windows.Forms.TreeNode(txtSourceDir.Text, 2, 2);
            myNode.Tag = txtSourceDir.Text;
            myNode.Text = txtSourceDir.Text;

            TreeNode tnChild = myNode.Nodes.Add("");
            int nAdd = myRootNode.Nodes.Add(myNode);

            this.Invoke(new MethodInvoker(RefreshTreeView));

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
                DialogResult bRet = MessageBox.Show(this, Resources.error_only_one_folder);
            }
            else
            {
                Settings.Default.last_used_directory = folders[0].Trim();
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


        private void Button1_Click(object sender, EventArgs e)
        {
        }

        private void Form1_Load(object sender, EventArgs e)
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
                        DirectoryInfo di = Directory.CreateDirectory(conversionTempDir);
                    }
                    else
                    {
                        Directory.Delete(conversionTempDir, true);
                        DirectoryInfo di = Directory.CreateDirectory(conversionTempDir);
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


            Boolean bRet = CheckForFilesInTempDir();

            LoadSourceTree();

        }
    }
}
