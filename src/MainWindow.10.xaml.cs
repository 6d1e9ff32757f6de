namespace FentaTro
{
    using System.Windows;

    public partial class MainWindow : Window
    {
    }
}
