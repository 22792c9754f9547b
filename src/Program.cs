using System;
using System.Windows.Forms;

namespace CFMetrajInstaller
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new KeygenForm());
        }
    }
}
