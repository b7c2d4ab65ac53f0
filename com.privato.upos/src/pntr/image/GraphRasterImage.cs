namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Raster image through the graphics buffer: as GraphColumnImage with function 112 (raster
    /// format), the data row by row.
    /// </summary>
    public class GraphRasterImage : GraphColumnImage
    {
        protected override byte GetStoreFunction()
        {
            return 112;
        }

        protected override byte[] GetPlaneData(byte[][] abyPlane, out int iWidth, out int iHeight)
        {
            iWidth = abyPlane[0].Length * 8;
            iHeight = abyPlane.Length;
            byte[] abyData = new byte[abyPlane[0].Length * abyPlane.Length];
            for (int y = 0; y < abyPlane.Length; y++)
            {
                System.Array.Copy(abyPlane[y], 0, abyData, y * abyPlane[0].Length, abyPlane[0].Length);
            }
            return abyData;
        }
    }
}
