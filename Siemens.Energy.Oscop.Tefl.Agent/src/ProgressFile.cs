/*
 * Manages an INI-style progress file with the sections Calculation, Application and Info, and
 * reads a record id from it. The constructor settles the file path first, falling back to paths
 * under the application's startup folder. If no file exists there, it creates one and appends an
 * empty template for all three sections. GetRecordId reads the Calculation/RecordId key through
 * the inherited ReadIniValue and keeps the parsed number in m_RecordId, so later calls can skip
 * the file read.
 */
using System;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    public class ProgressFile : IniFile
    {
        /// <summary>
        /// Holds the cached record id; only a value above zero ends re-reading, so 0 or a negative
        /// value makes the next GetRecordId call read the file again.
        /// </summary>
        private int m_RecordId = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProgressFile(string fileName)
            : base(fileName)
        {

            // An empty name falls back to TeflAgent.ini in the application's startup folder.
            if (FileName.Length < 1)
            {
                FileName = System.Windows.Forms.Application.StartupPath + "\\TeflAgent.ini";

            }

            // The template is written only when the file is missing, so an existing file keeps its
            // contents.
            if (!System.IO.File.Exists(FileName))
            {
                string directory = "";
                // A backslash is searched first, then a forward slash; for "C:\data\p.ini" pos
                // points at the last backslash and directory becomes "C:\data".
                int pos = FileName.LastIndexOf("\\");

                if (pos == -1)
                {
                    pos = FileName.LastIndexOf("/");
                }

                // With no separator at all, the path becomes the product name in the startup
                // folder, and pos is taken again from that path so Substring gets a valid index.
                if (pos == -1)
                {
                    FileName = System.Windows.Forms.Application.StartupPath + "\\" + System.Windows.Forms.Application.ProductName;
                    pos = FileName.LastIndexOf("\\");
                }

                directory = FileName.Substring(0, pos);

                // If the directory is missing, the same startup-folder path is used, without the
                // original file name.
                if (!System.IO.Directory.Exists(directory))
                {
                    FileName = System.Windows.Forms.Application.StartupPath + "\\" + System.Windows.Forms.Application.ProductName;
                }


                CreateFile();
                try
                {
                    // Schreiben des Inhalts eines vollst?ndigen Datensatzes
                    System.IO.StreamWriter sw = System.IO.File.AppendText(FileName);

                    // Abort is the only key written with a value; every other key starts empty.
                    sw.WriteLine("[Calculation]");
                    sw.WriteLine("RecordId=");
                    sw.WriteLine("LanguageCode=");
                    sw.WriteLine("");

                    sw.WriteLine("[Application]");
                    sw.WriteLine("Status=");
                    sw.WriteLine("Abort=0");
                    sw.WriteLine("");

                    sw.WriteLine("[Info]");
                    sw.WriteLine("CurrentStatus=");
                    sw.WriteLine("Result=");
                    sw.WriteLine("MainResult=");
                    sw.WriteLine("ResultTextId=");

                    sw.Close();

                }
                catch (System.UnauthorizedAccessException ex)
                {
                    // Each handler only logs the error, so the object is still created even when
                    // the template could not be written; exception types not listed here propagate
                    // to the caller.
                    string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
                    string msg = string.Format(fmt, ex.GetType().Name, FileName);
                    TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ProgressFile", "", "");

                }
                catch (System.IO.DirectoryNotFoundException ex)
                {
                    string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
                    string msg = string.Format(fmt, ex.GetType().Name, FileName);
                    TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ProgressFile", "", "");

                }
                catch (System.ArgumentNullException ex)
                {
                    // ArgumentNullException must be caught before ArgumentException, which is its
                    // base class; in the other order C# rejects the later catch as unreachable.
                    string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
                    string msg = string.Format(fmt, ex.GetType().Name, FileName);
                    TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ProgressFile", "", "");

                }
                catch (System.ArgumentException ex)
                {
                    string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
                    string msg = string.Format(fmt, ex.GetType().Name, FileName);
                    TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ProgressFile", "", "");

                }
                catch (System.IO.PathTooLongException ex)
                {
                    string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
                    string msg = string.Format(fmt, ex.GetType().Name, FileName);
                    TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ProgressFile", "", "");

                }
                catch (System.NotSupportedException ex)
                {
                    string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
                    string msg = string.Format(fmt, ex.GetType().Name, FileName);
                    TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ProgressFile", "", "");
                }

            }
        }

        public int GetRecordId()
        {
            // A positive id returns at once; for example, once "42" is parsed, later calls return
            // 42 without reading the file.
            if (m_RecordId <= 0)
            {
                string strRecordId = this.ReadIniValue("Calculation", "RecordId");
                if (strRecordId.Length > 0)
                {
                    try
                    {
                        // If conversion throws, the assignment never happens and m_RecordId keeps
                        // its earlier value, usually 0.
                        m_RecordId = System.Convert.ToInt32(strRecordId);

                        // Zero is reported as an invalid id; a negative value such as -5 takes the
                        // else branch, is logged as read and returned, but is read again next
                        // time.
                        if (m_RecordId == 0)
                        {
                            string fmt = TeflAgentFrame.GetResText("##/Resources/ProgressFile/RecIdInvalid");
                            string msg = string.Format(fmt, FileName);
                            TeflAgentFrame.SetMainResultStatus(msg, "ProgressFile::GetRecordId", 1);

                        }
                        else
                        {
                            string fmt = TeflAgentFrame.GetResText("##/Resources/ProgressFile/GetRecIdFromFile");
                            string msg = string.Format(fmt, strRecordId, FileName);
                            TeflAgentFrame.Trace(2, 1, msg, "ProgressFile::GetRecordId", "", "");
                        }
                    }
                    catch (System.FormatException ex)
                    {
                        string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                        string msg = string.Format(fmt, ex.GetType().Name);
                        TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::GetRecordId", "", "");

                    }
                    catch (System.OverflowException ex)
                    {
                        string fmt = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                        string msg = string.Format(fmt, ex.GetType().Name);
                        TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::GetRecordId", "", "");

                    }
                }
                else
                {
                    // An empty RecordId value is also reported as invalid, and 0 is returned.
                    m_RecordId = 0;

                    string fmt = TeflAgentFrame.GetResText("##/Resources/ProgressFile/RecIdInvalid");
                    string msg = string.Format(fmt, FileName);
                    TeflAgentFrame.SetMainResultStatus(msg, "ProgressFile::GetRecordId", 1);
                }
            }

            return m_RecordId;
        }

    }
}
