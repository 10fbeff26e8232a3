/*
 * Converts a float fraction to an index from 0 to 3 for WPF data binding, and converts the index
 * back to the fraction. Only 0.25, 0.5 and 0.75 get indices of their own.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace ObriRa.SettingPage.Converter
{
    public class Radio2IndexConverter : IValueConverter
    {

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {

            // The cast expects a boxed float, and the checks below use exact equality.
            float tValue = (float)value;



            if (tValue == 0.25f)
            {
                return 0;
            }
            else if (tValue == 0.5f)
            {

                return 1;
            }
            else if (tValue == 0.75f)
            {
                return 2;
            }
            else
            {

                // Every other value lands here, including 1 and values such as 0.3.
                return 3;
            }


        }


        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {


            int trueValue = (int)value;

            switch (trueValue)
            {
                case 0:
                    return 0.25f;
                case 1:
                    return 0.5f;
                case 2:
                    return 0.75f;
                case 3:
                    return 1f;
                default:
                    // Indices outside 0–3 give 1, the same as index 3.
                    return 1f;
            }
        }



    }
}
