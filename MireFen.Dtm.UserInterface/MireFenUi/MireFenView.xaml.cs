using System.Windows.Controls;

namespace MireFen.Dtm.UserInterface.MireFenUi
{
    /// <summary>
    /// Interaction logic for MireFenView.xaml
    /// </summary>
    public partial class MireFenView : UserControl
    {
        public MireFenView()
        {
            // Loads the compiled XAML.
            InitializeComponent();
        }
    }
}
