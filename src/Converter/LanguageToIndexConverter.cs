/*
 * Converts a LanguageEnum value to its integer index for binding, and converts an integer back.
 * Convert parses the value's text as an enum name. If parsing fails, TryParse leaves the default
 * enum value, so the index is 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ObriRa.Core;

namespace ObriRa.SettingPage.Converter
{
    public class LanguageToIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string inputVal = value.ToString();

            LanguageEnum languageEnum;
            System.Enum.TryParse(inputVal, out languageEnum);

            return (int)languageEnum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The incoming value must be a boxed int; unboxing any other type throws.
            return (LanguageEnum)(int)value;
        }
    }
}
