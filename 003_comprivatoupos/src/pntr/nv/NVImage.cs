using System.Collections.Generic;

namespace com.privato.upos.pntr.nv
{
    /// <summary>
    /// The NV image control of each logical device; the services of one device share it.
    /// </summary>
    public class NVImage
    {
        private static readonly Dictionary<string, NVImageControl> s_mapControls = new Dictionary<string, NVImageControl>();

        public static NVImageControl GetInstance(string strLogicalName, int iLevel)
        {
            string strName = (strLogicalName == null) ? "" : strLogicalName;
            lock (s_mapControls)
            {
                NVImageControl objControl;
                if (!s_mapControls.TryGetValue(strName, out objControl))
                {
                    objControl = new NVImageControl(strName, iLevel);
                    s_mapControls[strName] = objControl;
                }
                return objControl;
            }
        }
    }
}
