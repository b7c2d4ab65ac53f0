using System;
using System.IO;
using System.Text;
using com.privato.upos.pntr.init;

namespace com.privato.upos.ej.io.files
{
    //'
    //' * This class creates readers and contains major methods for reading
    //' * data from a physical file.
    //' * <p>
    //' * Creation date: (2001/12/18 17:15:04)
    //' 

    public class FileReader : BaseFileReader
    {

        // String encoding
        protected Encoding m_Encoding;

        // file handle for the physical file to read from
        protected FileStream m_filestream;
        protected BinaryReader m_binaryReader;
        protected StreamReader m_stringReader;

        public FileReader(FileStream filestream, Encoding encoding)
        {
            m_Encoding = encoding;
            m_filestream = filestream;

            // Both readers wrap the same stream, so mixing line reads and byte reads moves one
            // shared position; the StreamReader may also buffer ahead, so a byte read after a line
            // read can start past the last returned line.
            m_binaryReader = new BinaryReader(filestream);

            m_stringReader = new StreamReader(filestream, encoding);

        }

        //'
        //' * Reads the given number of data lines from a physical file
        //' *
        //' * @return the lines read
        //' 
        public virtual string[] Readlines(int numberofLinesToRead)
        {
            // The array always has the requested length; once the end of the file is reached, the
            // remaining entries stay null.
            string[] lines = new string[numberofLinesToRead];
            try
            {
                // Locking on the stream keeps concurrent callers from interleaving their reads on
                // the shared position.
                lock (m_filestream)
                {
                    int c = 0;
                    for (c = 0; c < numberofLinesToRead; c++)
                    {
                        lines[c] = m_stringReader.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read failure, including a closed stream, surfaces as EJException code 8 and
                // the original exception is dropped.
                throw new EJException(EJConst.IO_E_READ, "Error reading from a file");
            }
            return lines;
        }

        //'
        //' * Reads the given number of bytes from a physical file
        //' *
        //' * @return the bytes read
        //' 
        public virtual byte[] ReadBytes(int numberofBytesToRead)
        {
            byte[] linebytes;
            try
            {
                lock (m_filestream)
                {
                    // May return fewer bytes than requested, or an empty array at the end of the
                    // file; callers must check the length.
                    linebytes = m_binaryReader.ReadBytes(numberofBytesToRead);
                }
            }
            catch (Exception ex)
            {
                throw new EJException(EJConst.IO_E_READ, "Error reading from a file");
            }
            return linebytes;
        }

        //'
        //' * Closes the readers.
        //' 
        public virtual void Close()
        {


            // Closing either reader also closes the shared FileStream, so this object cannot be
            // reused after Close.
            if (m_binaryReader != null)
            {
                m_binaryReader.Close();
            }

            if (m_stringReader != null)
            {
                m_stringReader.Close();
            }

        }
    }
		
}
