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
            // Loads the compiled XAML, which declares no content, so the view stays empty.
            InitializeComponent();
        }
    }
}
