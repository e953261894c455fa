/*
 * Holds one bound input value and reports the error text from the validator its owner sets; the
 * three subclasses only fix the value type.
 */
using System;

namespace Shared
{
    /// <summary>
    /// An input field whose value is checked by the validator its owner sets.
    /// </summary>
    public class ValueInput<TValue> : ViewModelBase
    {
        private TValue _value;
        private Func<TValue, string> _validator;

        public TValue Value
        {
            get => _value;
            set => SetAndNotifyProperty(ref _value, value);
        }

        public void SetValidator(Func<TValue, string> validator)
        {
            _validator = validator;
        }

        /// <summary>
        /// Only Value is checked; any other property, or no validator, gives null, which counts as
        /// valid.
        /// </summary>
        public override string Validate(string property)
        {
            return property == nameof(Value) ? _validator?.Invoke(Value) : null;
        }
    }

    public class FloatInput : ValueInput<float>
    {
    }

    public class UintInput : ValueInput<uint>
    {
    }

    public class ByteInput : ValueInput<byte>
    {
    }
}
