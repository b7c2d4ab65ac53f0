/*
 * Holds four class names and their four assembly names, each set and read through a pair of
 * virtual accessors. PrintBitmap reads them to pick the classes it builds. For each pair, an empty
 * class name means the built-in class is used, and an empty assembly name means the type is looked
 * up by the class name alone. Because no field is ever null, a caller can test Length directly.
 */
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.image
{
    //
    // Description: Class and assembly names of the image classes the device information names
    // (file check, command factory, print bitmap, set bitmap).
    //

    public class ImageClassNameStruct : CommonStruct
    {
        /// <summary>
        /// When empty, PrintBitmap.CreateCheckImageFile returns a new CheckImageFile instead of
        /// loading a type by name.
        /// </summary>
        public virtual string GetCheckImageFileClassName() { return m_strCheckImageFileClassName; }
        public virtual void SetCheckImageFileClassName(string strName) { m_strCheckImageFileClassName = NotNull(strName); }
        /// <summary>
        /// When empty, the class name goes to Type.GetType on its own; otherwise the lookup uses
        /// "name,assembly".
        /// </summary>
        public virtual string GetCheckImageFileClassAssemName() { return m_strCheckImageFileClassAssemName; }
        public virtual void SetCheckImageFileClassAssemName(string strName) { m_strCheckImageFileClassAssemName = NotNull(strName); }
        /// <summary>
        /// When empty, CreateImageCommandClass uses ImageCommandFactory itself; otherwise the named
        /// type is created and cast to ImageCommandFactory, so the named type must derive from it.
        /// </summary>
        public virtual string GetCommandFactoryClassName() { return m_strCommandFactoryClassName; }
        public virtual void SetCommandFactoryClassName(string strName) { m_strCommandFactoryClassName = NotNull(strName); }
        public virtual string GetCommandFactoryClassAssemName() { return m_strCommandFactoryClassAssemName; }
        public virtual void SetCommandFactoryClassAssemName(string strName) { m_strCommandFactoryClassAssemName = NotNull(strName); }
        public virtual string GetPrintBitmapClassName() { return m_strPrintBitmapClassName; }
        public virtual void SetPrintBitmapClassName(string strName) { m_strPrintBitmapClassName = NotNull(strName); }
        public virtual string GetPrintBitmapClassAssemName() { return m_strPrintBitmapClassAssemName; }
        public virtual void SetPrintBitmapClassAssemName(string strName) { m_strPrintBitmapClassAssemName = NotNull(strName); }
        public virtual string GetSetBitmapClassName() { return m_strSetBitmapClassName; }
        public virtual void SetSetBitmapClassName(string strName) { m_strSetBitmapClassName = NotNull(strName); }
        public virtual string GetSetBitmapClassAssemName() { return m_strSetBitmapClassAssemName; }
        public virtual void SetSetBitmapClassAssemName(string strName) { m_strSetBitmapClassAssemName = NotNull(strName); }

        // Null becomes an empty string, so the getters never return null.
        private static string NotNull(string strValue)
        {
            return (strValue == null) ? "" : strValue;
        }

        /// <summary>
        /// Every field starts empty, so a new instance names no class and every lookup in
        /// PrintBitmap falls back to its default.
        /// </summary>
        private string m_strCheckImageFileClassName = "";
        private string m_strCheckImageFileClassAssemName = "";
        private string m_strCommandFactoryClassName = "";
        private string m_strCommandFactoryClassAssemName = "";
        private string m_strPrintBitmapClassName = "";
        private string m_strPrintBitmapClassAssemName = "";
        private string m_strSetBitmapClassName = "";
        private string m_strSetBitmapClassAssemName = "";
    }
}
