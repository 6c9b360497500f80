using System;
using System.Drawing;
using System.IO;

namespace SolvoZo.Squid.Resources
{
    /// <summary>
    /// Loads the program's images and icons from the images folder beside the program.
    /// </summary>
    public static class ImageManager
    {
        private static readonly string IMAGE_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images");

        /// <summary>
        /// The path of an image's file, e.g. images/add.png for "add".
        /// </summary>
        public static string GetPath(string name)
        {
            return Path.Combine(IMAGE_PATH, name + ".png");
        }

        /// <summary>
        /// Loads name.png; a missing image gives null.
        /// </summary>
        public static Image LoadImage(string name)
        {
            string file = GetPath(name);
            if (!File.Exists(file))
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(file)))
            {
                return new Bitmap(stream);
            }
        }

        /// <summary>
        /// Loads name.ico; a missing icon gives null.
        /// </summary>
        public static Icon LoadIcon(string name)
        {
            string file = Path.Combine(IMAGE_PATH, name + ".ico");
            return File.Exists(file) ? new Icon(file) : null;
        }
    }
}
