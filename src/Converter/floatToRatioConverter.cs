/*
 * Converts a fraction to a percentage for display, clamped to 0–75, and converts a percentage back
 * to a fraction by dividing by 100. For example, 0.5 shows as 50 and 0.9 is capped at 75. Text
 * that does not parse becomes 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ObriRa.SettingPage.Converter
{
    public class floatToRatioConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double retvalue = 0;
            double.TryParse(value.ToString(), out retvalue);

            return Math.Min(Math.Max(retvalue * 100, 0), 75);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double retvalue = 0;
            double.TryParse(value.ToString(), out retvalue);
            // Because retvalue is a double, the division is done in double, so 50 gives 0.5. No
            // clamp is applied on the way back.
            return retvalue / 100.0f;
        }
    }
}
