/*
 * Entry point: enables visual styles and runs the Main form on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Item_Creator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Main());
        }
    }
}
