/*
 * Manages a query file: a text header naming the file, device and port, padded with spaces to a
 * fixed size, followed by length-prefixed binary records. The constructor fixes the directory and
 * size limit. InitializeInstance resolves the full path and must run before Create or Open, which
 * both rebuild the stream, reader and writer. Open rejects a header whose names don't match this
 * instance; WriteContent appends records at the end within the size limit, and ReadContent reads
 * one record per call.
 */
using System;
using System.Text;
using com.privato.upos.ej.io.parsers;
using System.IO;

namespace com.privato.upos.ej.io.files
{
    public class QueryFile : CommonFile
    {
        protected ContentParser m_ContentParser;
        protected HeaderParser m_HeaderParser;
        protected QueryHeaderStruct m_HeaderStruct;

        /// <summary>
        /// Upper bound in bytes on the file size; WriteContent refuses any record that would take
        /// the file past it.
        /// </summary>
        protected readonly long m_MaxFileSize;

        public QueryFile(String strLogicalName, String strDeviceName,
            String strPortName, String strDirectory, long maxfileSize)
        {
            m_iHeaderSize = 1024;

            if (maxfileSize == 0L)
            {
                // Zero selects the default limit of 29 × 1024 × 1024 = 30,408,704 bytes.
                maxfileSize = 29L * 1024 * 1024;                                                      // Default max file size
            }

            m_ContentParser = ContentParser.GetInstance();
            m_HeaderParser = HeaderParser.GetInstance();

            m_strLogicalName = strLogicalName;
            m_strDeviceName = strDeviceName;
            m_strPortName = strPortName;
            m_MaxFileSize = maxfileSize;
            if (Directory.Exists(strDirectory))
            {
                // A trailing backslash is added only when it is missing, so the stored directory
                // always ends with one.
                m_strDirectory = strDirectory + (strDirectory.EndsWith("\\") ? "" : "\\");
            }
            else
            {
                throw new EJException(EJConst.IO_E_ILLEGAL, "Specified directory does not exist");
            }
        }

        public virtual bool InitializeInstance(String strFileName)
        {
            // A name with no colon is treated as relative and joined to the stored directory; a
            // name with a colon is taken as a full path and split into directory and file name.
            String[] strSplitResult = strFileName.Split(':');
            if (strSplitResult.Length < 2)
            {
                m_strFileName = strFileName;
                m_strFullPath = m_strDirectory + "\\" + m_strFileName;
            }
            else
            {
                FileInfo fileinfo = new FileInfo(strFileName);
                m_strDirectory = fileinfo.DirectoryName;
                m_strFileName = fileinfo.Name;
                m_strFullPath = strFileName;
            }
            // The instance is marked initialized whether or not the file exists; the return value
            // only reports whether it already exists.
            IsInitialized = true;
            if (File.Exists(m_strFullPath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void Create(String path)
        {
            Close();
            CheckIsInitialized();
            try
            {
                m_FilesStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            }
            catch (UnauthorizedAccessException)
            {
                throw new EJException(EJConst.IO_E_ACCESS, "File access error");
            }
            catch (Exception)
            {
                throw new EJException(EJConst.IO_E_CREATE, "Error creating a file");
            }

            // Reader and writer share one stream and its position, and both use UTF-7.
            m_objFileReader = new FileReader(this.m_FilesStream, System.Text.Encoding.UTF7);
            m_objFileWriter = new FileWriter(m_FilesStream, System.Text.Encoding.UTF7);
            IsOpened = true;

            // Initialize the header struct and compose header
            m_HeaderStruct = new QueryHeaderStruct();
            m_HeaderStruct.SetPortName(m_strPortName);
            m_HeaderStruct.SetDeviceName(m_strDeviceName);
            m_HeaderStruct.SetFileName(m_strFileName);
            String[] strHeader = m_HeaderParser.AssembleQueryHeader(m_HeaderStruct);

            // Write header and filling 
            try
            {
                m_objFileWriter.Writelines(strHeader);
            }
            catch (Exception)
            {
                Close();
                File.Delete(path);
            }

            // Number of spaces that brings the header up to m_iHeaderSize bytes after one
            // newline's length is set aside; with the stream at 300 and a two-character newline,
            // this gives 1024 - 300 - 2 = 722.
            int iBalance = (int)(m_iHeaderSize - GetCurrentPosition() - Environment.NewLine.Length);

            if (iBalance < 0)
            {
                throw new EJException(EJConst.IO_E_ILLEGAL, "Header Size Exceeds limit");
            }

            String[] strPadding = { new String(' ', iBalance) };
            try
            {
                m_objFileWriter.Writelines(strPadding);
            }
            catch (Exception e)
            {
                Close();
                File.Delete(path);
                // A disk-full error is reported as medium full, after the partial file has been
                // closed and deleted.
                if (e is EJException && ((EJException)e).GetErrorCode() == EJConst.IO_E_DISKFULL)
                {
                    throw new EJException(EJConst.IO_E_MEDIUMFULL, "The medium is full");
                }                
                throw;
            }

            IsOpened = true;
        }

        public override void Open(String path)
        {
            //Need to split directory from filename. path is fullpath
            Close();
            CheckIsInitialized();

            try
            {
                m_FilesStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
            }
            catch (UnauthorizedAccessException)
            {
                throw new EJException(EJConst.IO_E_ACCESS, "File access error");
            }
            catch (FileNotFoundException)
            {
                throw new EJException(EJConst.IO_E_NOTFOUND, "File name not found");
            }
            catch (Exception)
            {
                throw new EJException(EJConst.IO_E_OPEN, "Error opening a file");
            }
            
            m_objFileReader = new FileReader(this.m_FilesStream, System.Text.Encoding.UTF7);
            m_objFileWriter = new FileWriter(m_FilesStream, System.Text.Encoding.UTF7);

            // The first five lines hold the header that ParseQueryHeader decodes.
            String[] astrData = m_objFileReader.Readlines(5);

            // Must verify file name and port name to ensure that opened file
            // matches opening file name and port name !

            m_HeaderStruct = m_HeaderParser.ParseQueryHeader(astrData);

            // The file name, device name and port name must each match this instance's values, or
            // the file is rejected as having a bad header.
            if (m_HeaderStruct.GetFileName() != m_strFileName)
            {
                throw new EJException(EJConst.IO_E_BADHEADER, "Error verifying marker file header");
            }

            if (m_HeaderStruct.GetDeviceName() != m_strDeviceName)
            {
                throw new EJException(EJConst.IO_E_BADHEADER, "Error verifying marker file header");
            }

            if (m_HeaderStruct.GetPortName() != m_strPortName)
            {
                throw new EJException(EJConst.IO_E_BADHEADER, "Error verifying marker file header");
            }

            // Read the empty string after the header
            m_objFileReader.Readlines(1);

            this.IsOpened = true;
        }

        public virtual void WriteContent(byte[] bytesToWrite)
        {
            CheckIsOpenedAndInitialized();
            // The limit is checked against the whole file length, so a 100-byte record fails when
            // the file is only 50 bytes below the limit.
            if ((GetFileSize() + bytesToWrite.Length) > m_MaxFileSize)
            {
                throw new EJException(EJConst.IO_E_FILESIZE,
                    "The size of this transaction exceeds the file size limit. Increase file size limit and try again.");
            }
            try
            {
                lock (m_FilesStream)
                {
                    // Records always go at the end: if a read left the position earlier in the
                    // file, the stream is moved to the end first.
                    if (GetFileSize() != GetCurrentPosition())
                    {
                        m_FilesStream.Seek(0, SeekOrigin.End);
                    }
                    m_objFileWriter.WriteBytes(bytesToWrite);
                }
            }
            catch (EJException exception)
            {
                // On disk full the file is closed before the error is rethrown; other EJException
                // codes pass up with the file still open.
                if (exception.GetErrorCode() == EJConst.IO_E_DISKFULL)
                {
                    Close();
                    throw;
                }
                throw;
            }
        }

        public virtual BinaryContentStruct ReadContent()
        {
            CheckIsOpenedAndInitialized();
            // Each record starts with a four-byte length that counts itself; for a length of 20,
            // 16 more bytes are read, and all 20 bytes, prefix included, go to ParseBinaryContent.
            byte[] bytesHeader = m_objFileReader.ReadBytes(4);
            int iContentLength = m_ContentParser.ToInt(bytesHeader);

            byte[] bytesContent = new byte[iContentLength];
            Buffer.BlockCopy(bytesHeader, 0, bytesContent, 0, 4);
            lock (m_FilesStream)
            {
                Buffer.BlockCopy(m_objFileReader.ReadBytes(iContentLength - 4), 0, bytesContent, 4, iContentLength - 4);
            }
            return m_ContentParser.ParseBinaryContent(bytesContent);
        }
    }
}
