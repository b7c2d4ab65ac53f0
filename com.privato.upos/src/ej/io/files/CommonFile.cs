/*
 * Holds the state shared by a file read and written through one FileStream, with a reader and a
 * writer over that stream and naming fields that subclasses fill in. Subclasses override Create
 * and Open to build the stream and set IsOpened. The size and position queries need both
 * IsInitialized and IsOpened, and Close releases the reader, the writer and the stream in that
 * order.
 */
using System;
using com.privato.upos.ej.io.parsers;
using System.IO;

namespace com.privato.upos.ej.io.files
{
    public class CommonFile
    {
        /// <summary>
        /// Size in bytes of the header area at the start of a file; QueryFile sets its own value in
        /// its constructor.
        /// </summary>
        protected int m_iHeaderSize = 3072;
        protected FileStream m_FilesStream;

        public Boolean IsInitialized
        {
            get;
            protected set;
        }

        public bool IsOpened
        {
            get;
            protected set;
        }

        protected String m_strLogicalName;

        protected String m_strDeviceName;

        protected String m_strDirectory;

        protected String m_strFileName;

        protected String m_strPortName;

        protected String m_strFullPath;

        protected FileReader m_objFileReader;

        protected FileWriter m_objFileWriter;

        public long GetFileSize()
        {
            CheckIsOpenedAndInitialized();
            return m_FilesStream.Length;
        }

        public long GetCurrentPosition()
        {
            CheckIsOpenedAndInitialized();
            return m_FilesStream.Position;
        }

        /// <summary>
        /// Path of the file, once InitializeInstance has named it.
        /// </summary>
        public String GetFullPath()
        {
            return m_strFullPath;
        }

        public long GetRemainingSpace()
        {
            CheckIsOpenedAndInitialized();
            // Bytes between the current position and the end of the stream; zero when positioned
            // at the end.
            return (m_FilesStream.Length - (m_FilesStream.Position));
        }

        public virtual void Create(String path)
        {
        }

        public virtual void Open(String path)
        {
        }

        public virtual void Close()
        {
            // IsOpened is cleared before anything is released, so later checks fail even if a
            // close below throws.
            this.IsOpened = false;            
            if (m_objFileReader != null)
            {
		lock (m_FilesStream)
                {
                    m_objFileReader.Close();
                    m_objFileReader = null;
                }
            }
            if (m_objFileWriter != null)
            {
		lock (m_FilesStream)
                {
                    m_objFileWriter.Close();
                    m_objFileWriter = null;
                }
            }
            // The stream is closed after the reader and writer built over it, and then nulled so a
            // repeated Close skips it.
            if (m_FilesStream != null)
            {
		lock (m_FilesStream)
                {
                    m_FilesStream.Close();
                    m_FilesStream = null;
                }
            }
        }

        /// <summary>
        /// Initialization is checked before openness, so an uninitialized instance reports that
        /// error even when no file is open.
        /// </summary>
        protected void CheckIsOpenedAndInitialized()
        {
            if (!IsInitialized)
            {
                throw new EJException(EJConst.IO_E_FAILURE, "The instance is not initialized");
            }
            if (!IsOpened)
            {
                throw new EJException(EJConst.IO_E_FAILURE, "No file specified");
            }
        }

        protected void CheckIsInitialized()
        {
            if (!IsInitialized)
            {
                throw new EJException(EJConst.IO_E_NOTOPEN, "Instance Not Initilaized");
            }
        }
    }
}
