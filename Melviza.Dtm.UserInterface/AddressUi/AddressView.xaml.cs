namespace Melviza.Dtm.UserInterface.AddressUi
{
    public partial class AddressView
    {
        /// <summary>
        /// Loads the controls declared in AddressView.xaml.
        /// </summary>
        public AddressView()
        {
            InitializeComponent();
        }
    }
}
