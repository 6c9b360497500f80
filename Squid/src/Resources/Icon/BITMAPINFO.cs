/*
 * Reads and writes a bitmap info block: the info header followed by a color table whose size comes
 * from that header. Populate must run before Save, because Save walks colorMap, which is null in a
 * default struct.
 */
using System.Drawing;
using System.IO;

namespace SolvoZo.Squid.Resources.Icon {
    public struct BITMAPINFO {
        public BITMAPINFOHEADER infoHeader;
        public RGBQUAD[] colorMap;

        public void Populate(BinaryReader br) {
            this.infoHeader.Populate(br);
            colorMap = new RGBQUAD[getNumberOfColors()];
            for (int i = 0; i < colorMap.Length; i++) colorMap[i].Populate(br);
        }

        public void Save(BinaryWriter bw) {
            this.infoHeader.Save(bw);
            for (int i = 0; i < colorMap.Length; i++) colorMap[i].Save(bw);
        }

        /// <summary>
        /// A nonzero biClrUsed takes precedence. Otherwise 1, 4 and 8 bits per pixel mean 2, 16 and
        /// 256 colors, and any other depth, such as 24, has no color table.
        /// </summary>
        private uint getNumberOfColors() {
            if (infoHeader.biClrUsed > 0) return infoHeader.biClrUsed;
            switch (infoHeader.biBitCount) {
                case 1:
                    return 2;
                case 4:
                    return 16;
                case 8:
                    return 256;
                default:
                    return 0;
            }
        }
    }
}
