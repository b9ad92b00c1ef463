// Stand-in for WPF's System.Windows.MessageBox (PresentationFramework), which Mono does not have:
// no window is shown, the text goes to standard error.
namespace System.Windows
{
    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
        }
    }
}
