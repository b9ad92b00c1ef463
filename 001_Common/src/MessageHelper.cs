/*
 * Shows a message box only while the shared static level is not NONE, which is also its default,
 * so messages stay silent until code changes it.
 */
using System.Windows;

namespace Common
{
    public class MessageHelper
    {

        public static Level level = Level.NONE;
        public static void ShowMessage(string message)
        {
            if (level != Level.NONE)
                MessageBox.Show(message);
        }
    }
}
