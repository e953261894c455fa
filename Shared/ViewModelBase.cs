using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Shared
{
    /// <summary>
    /// Change notification and validation for bound models. The view asks IDataErrorInfo for a
    /// property's error, which runs Validate; null means the value is valid.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetAndNotifyProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual string Validate(string property)
        {
            return null;
        }

        string IDataErrorInfo.this[string columnName] => Validate(columnName);

        string IDataErrorInfo.Error => null;
    }
}
