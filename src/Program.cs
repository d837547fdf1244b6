/*
 * Starts the Windows Forms application, running MyBoxForm as the main window on a single-threaded
 * apartment thread.
 */
using System;
using System.Windows.Forms;

namespace CCDASpaceRing {
    static class Program {
        public static SpaceRing mainForm;
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MyBoxForm());
        }
    }
}
