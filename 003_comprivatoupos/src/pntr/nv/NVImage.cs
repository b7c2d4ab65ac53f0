using System.Collections.Generic;

namespace com.privato.upos.pntr.nv
{
    /// <summary>
    /// The NV image control of each logical device; the services of one device share it.
    /// </summary>
    public class NVImage
    {
        private static readonly Dictionary<string, NVImageControl> g_mapControls = new Dictionary<string, NVImageControl>();

        public static NVImageControl GetInstance(string strLogicalName, int iLevel)
        {
            string strName = (strLogicalName == null) ? "" : strLogicalName;
            lock (g_mapControls)
            {
                NVImageControl objControl;
                if (!g_mapControls.TryGetValue(strName, out objControl))
                {
                    objControl = new NVImageControl(strName, iLevel);
                    g_mapControls[strName] = objControl;
                }
                return objControl;
            }
        }
    }
}
