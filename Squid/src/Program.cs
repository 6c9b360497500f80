using System;
using System.IO;
using System.Windows.Forms;

using SolvoZo.Squid.Extra;
using SolvoZo.Squid.GUI;

namespace SolvoZo.Squid {
    static class Program {
        /// <summary>
        /// Starts the program over the data folder given as the first argument, else the data
        /// folder beside the program.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            ErrorLogger.Clean();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string dataFolder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            Core core = new Core(dataFolder);
            core.Start();
            try {
                if (core.FirstRun || core.Settings.ShowTipsOnStart) {
                    using (TipOfTheDay tip = new TipOfTheDay(core.FirstRun, core.SettingsDatabase)) {
                        tip.ShowDialog();
                    }
                }
                Application.Run(new MainForm(core));
            } finally {
                core.Stop();
            }
        }
    }
}
