/*
 * View model that pairs a notifying password-enabled flag with a UintInput for the password. The
 * input is created once in the constructor and cannot be replaced from outside, because its setter
 * is private.
 */
using System.Diagnostics.CodeAnalysis;

namespace Shared.ParametersViewModels
{
public class PasswordSettings : ViewModelBase
    {
        #region Fields

        private bool _isPasswordEnabled;

        #endregion

        #region Properties

        public bool IsPasswordEnabled
        {
            get { return _isPasswordEnabled; }
            set { this.SetAndNotifyProperty(ref _isPasswordEnabled, value); }
        }

        public UintInput Password { get; private set; }

        #endregion

        public PasswordSettings()
        {
            Password = new UintInput();
        }
    }
}
