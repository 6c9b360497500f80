/*
 * Loads a whole bitmap from a file or stream into a file header, an info block and raw pixel
 * bytes, and writes them back in the same order. Disposing the BinaryReader or BinaryWriter also
 * closes the underlying stream, so a caller's stream is closed when Open or Save returns.
 */
using System.Drawing;
using System.IO;

namespace SolvoZo.Squid.Resources.Icon {
    public class BitmapHolder {
        public BITMAPFILEHEADER fileHeader;
        public BITMAPINFO info;
        public byte[] imageData;

        public void Open(string fileName) {
            // The file stream is closed when the reader in Open(Stream) is disposed.
            Open(File.OpenRead(fileName));
        }

        public void Open(System.IO.Stream stream) {
            using (BinaryReader br = new BinaryReader(stream)) {
                this.fileHeader.Populate(br);
                this.info.Populate(br);
                // When biSizeImage is 0, the rest of the stream is taken as pixel data. That
                // branch reads Length and Position, so the stream must support seeking.
                if (info.infoHeader.biSizeImage > 0) {
                    imageData = br.ReadBytes((int)info.infoHeader.biSizeImage);
                } else {
                    imageData = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
                }
            }
        }

        public void Save(string fileName) {
            // File.Create truncates an existing file, and the writer in Save(Stream) closes it.
            Save(File.Create(fileName));
        }

        public void Save(System.IO.Stream stream) {
            using (BinaryWriter bw = new BinaryWriter(stream)) {
                this.fileHeader.Save(bw);
                this.info.Save(bw);
                bw.Write(this.imageData);
            }
        }
    }
}
