/*
 * View model for a device's tag, description, note and date, where the date is edited as
 * dd.MM.yyyy text. Setting Date rewrites DateInput. A valid DateInput reaches the date field only
 * when Validate runs for that property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Shared.ParametersViewModels
{
public class AdditionalDeviceInfo : ViewModelBase
    {
        #region Fields

        private DateTime _date;
        private string _dateInput;

        #endregion

        #region Properties

        public string Tag { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                // Goes through DateInput's setter so the text change is notified; for example, day
                // 5 of month 3 shows as 05.03 followed by the four-digit year.
                DateInput = _date.ToString("dd.MM.yyyy");
            }
        }

        public string DateInput
        {
            get { return _dateInput; }
            set { this.SetAndNotifyProperty(ref _dateInput, value); }
        }

        #endregion

        #region ViewModelBase implementation

        public override string Validate(string property)
        {
            string message = null;
            switch (property)
            {
                case "DateInput":
                    DateTime date;
                    // A null provider means the current culture. The exact pattern needs two-digit
                    // day and month, so a single digit without a leading zero fails.
                    if (!DateTime.TryParseExact(DateInput, "dd.MM.yyyy", null, DateTimeStyles.None, out date))
                    {
                        message = "Формат даты должен быть дд.ММ.гггг!";
                    }
                    else
                    {
                        if (date.Year < 1900)
                        {
                            message = "Год не может быть меньше чем 1900.";
                        }
                        else
                        {
                            // Writes the field directly and bypasses the Date setter, so DateInput
                            // keeps the user's text and is not rewritten.
                            _date = date;
                        }
                    }
                    break;
            }

            return message;
        }

        #endregion
    }
}
