using System;
using System.Windows.Forms;

namespace SquawkBox
{
    static class Program
    {
        /// The main entry point for the application.
        [STAThread]
        static void Main()
        {
            Application.Run(new SquawkForm());
        }
    }
}
