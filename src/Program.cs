using System;
using System.Windows.Forms;

namespace QUAVENOR
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FFenmeTix());
        } // end static void Main()
    } // end static class Program
} // end namespace QUAVENOR
