using System.Windows.Controls;

namespace Melviza.Dtm.UserInterface.MelvizaUi
{
    public partial class MelvizaView
    {
        /// <summary>
        /// Loads the controls declared in MelvizaView.xaml.
        /// </summary>
        public MelvizaView()
        {
            InitializeComponent();
        }
    }
}
