using System;
using Microsoft.Win32;
using System.Text;
using System.IO;
using System.Collections;
using opos.process;

namespace com.privato.uposcommon.util
{
    /// <summary>
    ///  Title:ByteArray<br>
    ///  Description: ByteArray Class<br>
    /// </summary>
    public class ByteArray
    {
        //Code page list
        public const int CODE437 = 0;
        /// <summary>
        /// Each constant is an index into m_astrCodePageString, so its value must match the
        /// position of the name in the table built by the static constructor.
        /// </summary>
        public const int CODE850 = 1;
        public const int CODE858 = 2;
        public const int CODE860 = 3;
        public const int CODE863 = 4;
        public const int CODE865 = 5;
        public const int CODE932 = 6;
        public const int CODE936 = 7;
        public const int CODE950 = 8;
        public const int CODE852 = 9;
        public const int CODE866 = 10;
        public const int CODE1252 = 11;
        /// <summary>
        /// CODE999 shares index 11 with CODE1252, so code pages 999 and 1252 use one table entry
        /// and one override.
        /// </summary>
        public const int CODE999 = 11;
        public const int CODE_BLANK255 = 12;
        public const int CODE_BLANK254 = 13;
        public const int CODE_GB18030 = 14;

        //Initialize page string
        protected int m_iCodePage;

        /// <summary>
        /// The table is filled once per process and can be overwritten entry by entry from
        /// CodePageInfo.property.
        /// </summary>
        private static string[] m_astrCodePageString;

        /// <summary>
        /// This runs once, before the first use of the type. It looks up the folder in the
        /// "Thermal1SOs" registry value and applies CodePageInfo.property from it. Any failure
        /// leaves the built-in table as it is.
        /// </summary>
        static ByteArray()
        {
            //Setup Code Page
            m_astrCodePageString = new string[] { "IBM437", "ibm850",
					"IBM00858", "IBM860", "IBM863", "IBM865", "SJIS", 
				    "gb2312", "big5", "ibm852", "cp866", "Windows-1252",
					"", "", "GB18030" };

            RegistryKey objRegKey = null;
            string strControlAssemblyPathLog = "";
            bool bFileDetected = false;

            try
            {
                string strControlAssemblyPathName = @"\ControlAssemblies";

                // Is 64bit OS?
                if (ProcessBitness.Is64BitOperatingSystem())
                {
                    // 64bit
                    objRegKey = Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Wow6432Node\POSfor.NET" + strControlAssemblyPathName, false);
                }
                else
                {
                    // 32bit OS
                    objRegKey = Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\POSfor.NET" + strControlAssemblyPathName, false);
                }

                if (objRegKey != null)
                {
                    strControlAssemblyPathLog = (string)objRegKey.GetValue("Thermal1SOs", "");
                    strControlAssemblyPathLog = Path.Combine(strControlAssemblyPathLog, "CodePageInfo.property");
                    if (System.IO.File.Exists(strControlAssemblyPathLog))
                    {
                        bFileDetected = true;
                    }
                }
            }
            catch
            {
                // A missing key, a value that is not a string, or an access error is ignored, so
                // the defaults stay in use.
                ;
            }
            finally
            {
                if (objRegKey != null)
                {
                    objRegKey.Close();
                }
            }


            // The file is read only after the registry key is closed.
            if (bFileDetected)
            {
                ByteArray.ReadEncodeInfo(strControlAssemblyPathLog);
            }
        }
        /// <summary>
        /// Each line has the form "number=name", for example "858 = IBM00858", which replaces the
        /// name at index 2. A later line for the same index wins, so 999 and 1252 overwrite each
        /// other.
        /// </summary>
        protected static void ReadEncodeInfo(string strFileName)
        {
            StreamReader objReader = null;

            // All lines are read before any are parsed, so a read failure changes no entry.
            ArrayList objArrayList = new ArrayList();

            try
            {
                string strTemp = "";
                objReader = new StreamReader(strFileName);

                do
                {
                    strTemp = objReader.ReadLine();
                    if (strTemp != null)
                    {
                        objArrayList.Add(strTemp);
                    }
                } while (strTemp != null);

                int iIndex = 0;
                int iCodePageNumber = 0;
                string strCodePageString = "";
                string[] astrProperty = null;

                for (int i = 0; i < objArrayList.Count; i++)
                {
                    strTemp = (string)objArrayList[i];
                    astrProperty = strTemp.Split("=".ToCharArray());
                    // A line without an '=', or with more than one, is skipped.
                    if (astrProperty.Length == 2)
                    {
                        try
                        {
                            iCodePageNumber = Convert.ToInt32(astrProperty[0].Trim());
                            strCodePageString = astrProperty[1].Trim();
                        }
                        catch
                        {
                            // A number that is not numeric or is out of int range skips that line
                            // only.
                            continue;
                        }
                        iIndex = ByteArray.GetCodePageIndex(iCodePageNumber);
                        // Index 0 (437) can never be overridden, and unknown numbers (-1) are
                        // ignored.
                        if (iIndex >= 1)
                        {
                            ByteArray.m_astrCodePageString[iIndex] = strCodePageString;
                        }
                    }
                }
            }
            catch
            {
                ;
            }
            finally
            {
                if (objReader != null)
                {
                    objReader.Close();
                }
            }
        }
        /// <summary>
        /// Insert and SetAt replace this stream with a new one rather than changing it in place.
        /// </summary>
        protected MemoryStream m_baosByteArray = new MemoryStream();

        /// <summary>
        /// Construct a new object.
        /// </summary>
        public ByteArray()
        {
        }
        /// <summary>
        /// Construct a new object from byte data.
        /// </summary>
        /// <param name="byData">Byte data</param>
        public ByteArray(byte byData)
            : this()
        {
            Append(byData);
        }
        /// <summary>
        /// Construct a new object from byte data array.
        /// </summary>
        /// <param name="abyData">Byte data array</param>
        public ByteArray(byte[] abyData)
            : this()
        {
            Append(abyData);
        }
        /// <summary>
        /// Construct a new object from int data.
        /// </summary>
        /// <param name="iData">Int data</param>
        public ByteArray(int iData)
            : this()
        {
            Append(iData);
        }
        /// <summary>
        ///Construct a new object from char data.
        /// </summary>
        /// <param name="cData">Char data</param>
        public ByteArray(char cData)
            : this()
        {
            Append(cData);
        }
        /// <summary>
        /// Construct a new object from string data.
        /// </summary>
        /// <param name="strData">String data</param>
        public ByteArray(string strData)
            : this()
        {
            Append(strData);
        }
        /// <summary>
        /// Return the Codepage
        /// </summary>
        public virtual int GetCodePage()
        {
            return m_iCodePage;
        }
        /// <summary>
        /// Set the Codepage.
        /// </summary>
        /// <param name="iCodepage"> The Codepage to be set.</param>
        public virtual void SetCodePage(int iCodepage)
        {
            // The value is not checked here. Only later string and char appends use it, and bytes
            // already appended are not re-encoded.
            this.m_iCodePage = iCodepage;
        }
        /// <summary>
        /// Return the data as a byte array.
        /// </summary>
        public virtual byte[] GetBytes()
        {
            return m_baosByteArray.ToArray();
        }
        public static string GetCodePageString(int iIndex)
        {
            return m_astrCodePageString[iIndex];
        }
        /// <summary>
        /// Maps a printer code page number to a table index, for example 858 to 2. Unknown numbers
        /// give -1.
        /// </summary>
        public static int GetCodePageIndex(int iCodePageNumber)
        {
            int iValue = -1;

            switch (iCodePageNumber)
            {
                case 254: iValue = CODE_BLANK254; break;
                case 255: iValue = CODE_BLANK255; break;
                case 437: iValue = CODE437; break;
                case 850: iValue = CODE850; break;
                case 852: iValue = CODE852; break;
                case 858: iValue = CODE858; break;
                case 860: iValue = CODE860; break;
                case 863: iValue = CODE863; break;
                case 865: iValue = CODE865; break;
                case 866: iValue = CODE866; break;
                case 932: iValue = CODE932; break;
                case 936: iValue = CODE936; break;
                case 950: iValue = CODE950; break;
                case 999: iValue = CODE999; break;
                case 1252: iValue = CODE1252; break;
                case 18030: iValue = CODE_GB18030; break;
                default: break;
            }
            return iValue;
        }
        /// <summary>
        /// Returns the length of the ByteArray
        /// </summary>
        /// <returns>
        /// Returns the length of the ByteArray.
        /// </returns>
        public virtual int Length()
        {
            return (int)m_baosByteArray.Length;
        }
        /// <summary>
        /// Appends byte data to the ByteArray.
        /// </summary>
        /// <param name="byData">
        /// Byte data
        /// </param> 
        public virtual void Append(byte byData)
        {
            byte[] abyData = new byte[1];
            abyData[0] = byData;
            m_baosByteArray.Write(abyData, 0, abyData.Length);
        }
        /// <summary>
        /// Appends byte array data to the ByteArray
        /// </summary>
        /// <param name="abyData">Byte array data</param>
        public virtual void Append(byte[] abyData)
        {
            m_baosByteArray.Write(abyData, 0, abyData.Length);
        }
        /// <summary>
        /// Appends int data to the ByteArray.
        /// </summary>
        /// <param name="iData">
        /// Int data
        /// </param>
        public virtual void Append(int iData)
        {
            // Values over 255 are dropped silently. Negative values are not rejected, and with
            // default unchecked arithmetic -1 is appended as 0xFF.
            if (iData > 255)
            {
                // illegal.
                return;
            }
            byte byData = (byte)iData;

            Append(byData); 
        }
        /// <summary>
        /// Appends char data to the ByteArray.
        /// </summary>
        public virtual void Append(char cData)
        {
            char[] acData = new char[1];
            acData[0] = cData;
            string strData = new string(acData);
            // One char can produce zero, one or more bytes, depending on the current code page.
            Append(this.ConvertStringToByteArray(strData));
        }
        /// <summary>
        /// Appends a string to the ByteArray.
        /// </summary>
        public virtual void Append(string strData)
        {
            Append(this.ConvertStringToByteArray(strData));
        }
        /// <summary>
        /// Inserts byte data at a given index.
        ///
        /// @param iOffset the index
        /// </summary>
        public virtual void Insert(int iOffset, byte byData)
        {
            byte[] abyTmpData = new byte[m_baosByteArray.Length];
            abyTmpData = m_baosByteArray.ToArray();

            MemoryStream baosTmp = new MemoryStream();

            // iOffset must be within 0..Length, otherwise Write throws before the buffer is
            // swapped and the data stays unchanged.
            baosTmp.Write(abyTmpData, 0, iOffset);
            byte[] abyData = new byte[1];
            abyData[0] = byData;
            baosTmp.Write(abyData, 0, abyData.Length);
            baosTmp.Write(abyTmpData, iOffset, (abyTmpData.Length - iOffset));
            // The swap happens only after all three writes succeed.
            m_baosByteArray = null;
            m_baosByteArray = baosTmp;
        }
        /// <summary>
        /// Inserts a byte array at a given index.
        ///</summary>
        /// <param name="abyData"> The data to be inserted</param>
        /// <param name="iOffset"> The index where to insert the data</param>
        public virtual void Insert(int iOffset, byte[] abyData)
        {
            byte[] abyTmpData = new byte[m_baosByteArray.Length];
            abyTmpData = m_baosByteArray.ToArray();

            MemoryStream baosTmp = new MemoryStream();

            baosTmp.Write(abyTmpData, 0, iOffset);
            baosTmp.Write(abyData, 0, abyData.Length);
            baosTmp.Write(abyTmpData, iOffset, (abyTmpData.Length - iOffset));
            m_baosByteArray = null;
            m_baosByteArray = baosTmp;
        }
        /// <summary>
        /// Inserts int data at a given index.
        ///</summary>
        /// <param name="iOffset"> The index</param>
        /// <param name="iData"> The data to be inserted</param>
        public virtual void Insert(int iOffset, int iData)
        {
            if (iData > 255)
            {
                // illegal.
                return;
            }
            byte byData = (byte)iData;

            Insert(iOffset, byData);
        }
        /// <summary>
        /// Inserts char data at a given index.
        ///</summary>
        /// <param name="iOffset"> index where to insert the data</param>
        /// <param name="cData"> The data to be inserted</param>
        public virtual void Insert(int iOffset, char cData)
        {
            char[] acData = new char[1];
            acData[0] = cData;
            string strData = new string(acData);
            Insert(iOffset, this.ConvertStringToByteArray(strData));
        }
        /// <summary>
        /// Inserts a string at a given index.
        ///</summary>
        /// <param name="iOffset"> index</param>
        /// <param name="strData"> String</param>
        public virtual void Insert(int iOffset, string strData)
        {
            Insert(iOffset, this.ConvertStringToByteArray(strData));
        }
        /// <summary>
        /// Sets a byte data at an index.
        ///
        ///</summary>
        /// <param name="iOffset"> index</param>
        /// <param name="byData"> byte data</param>
        public virtual void SetAt(int iOffset, byte byData)
        {
            byte[] abyTmpData = new byte[m_baosByteArray.Length];
            abyTmpData = m_baosByteArray.ToArray();

            // iOffset must be within 0..Length-1. An out-of-range index throws before anything is
            // replaced.
            abyTmpData[iOffset] = byData;
            MemoryStream baosTmp = new MemoryStream();

            baosTmp.Write(abyTmpData, 0, abyTmpData.Length);
            m_baosByteArray = null;
            m_baosByteArray = baosTmp;
        }
        /// <summary>
        /// Sets an int data value at an index.
        ///</summary>
        /// <param name="iOffset"> index</param>
        /// <param name="iData"> Int data</param>
        public virtual void SetAt(int iOffset, int iData)
        {
            if (iData > 255)
            {
                // illegal.
                return;
            }
            byte byData = (byte)iData;

            SetAt(iOffset, byData);
        }
        /// <summary>
        /// Returns the byte at the given index.
        /// </summary>
        public virtual byte ByteAt(int iIndex)
        {
            // The whole buffer is copied to read a single byte.
            byte[] abyTmpData = new byte[m_baosByteArray.Length];
            abyTmpData = m_baosByteArray.ToArray();
            return abyTmpData[iIndex];
        }

        /// <summary>
        /// Converts a string to an array of bytes using the current encoding.
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        private byte[] ConvertStringToByteArray(string strData)
        {
            byte[] abyData = new byte[0];

            // The two blank code pages skip the encoding table and keep only the low byte of each
            // char: 'A' gives 0x41, and U+20AC gives 0xAC.
            if (m_iCodePage == CODE_BLANK254 || m_iCodePage == CODE_BLANK255)
            {
                char[] acStr = strData.ToCharArray();
                abyData = new byte[acStr.Length];
                for (int i = 0; i < abyData.Length; i++)
                {
                    abyData[i] = (byte)acStr[i];
                }
            }
            else
            {
                MemoryStream baosTmp = new MemoryStream();

                char[] acTmpData = strData.ToCharArray();
                byte[] abyTmpData = null;

                Encoding objEncoding = null;

                try
                {
                    // An index outside 0..14, or a name the platform does not know, falls back to
                    // Encoding.Default rather than throwing.
                    objEncoding = Encoding.GetEncoding(
                        m_astrCodePageString[m_iCodePage]);
                }
                catch (Exception)
                {
                    objEncoding = Encoding.Default;
                }

                for (int i = 0; i < acTmpData.Length; i++)
                {
                    abyTmpData = objEncoding.GetBytes(acTmpData, i, 1);
                    // Characters are encoded one at a time, so an encoding that wraps a character
                    // in escape sequences does so for every character. When the result starts with
                    // ESC and has at least 6 bytes, the first 3 and last 3 bytes are dropped and
                    // only the core is kept. For example, 8 bytes keep bytes 3 and 4.
                    if ((abyTmpData[0] == 0x1b)
                        && (abyTmpData.Length >= 6))
                    {
                        baosTmp.Write(abyTmpData, 3, abyTmpData.Length - 6);
                    }
                    else
                    {
                        baosTmp.Write(abyTmpData, 0, abyTmpData.Length);
                    }
                }

                abyData = baosTmp.ToArray();
            }
            return abyData;
        }

        public static bool OriginalCodePageString(string strEncodingName)
        {
            if (strEncodingName.Length < 5)
            {
                return false;
            }

            return strEncodingName.Substring(0, 5).Equals("Mivolix");
        }
    }
}
