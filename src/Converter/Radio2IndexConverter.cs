using System;
using System.Windows.Data;
using System.Globalization;

namespace ObriRa.SettingPage.Converter
{
    /// <summary>
    /// Maps quarter-step ratios 0.25, 0.5, 0.75 to radio indices 0, 1, 2; any other value,
    /// including 1, selects index 3.
    /// </summary>
    public class Radio2IndexConverter : IValueConverter
    {

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {

            // Unboxing throws unless the bound value is a boxed float, so a double or null source
            // fails here.
            float tValue = (float)value;



            // Exact float equality holds because quarter steps are exactly representable in
            // binary.
            if (tValue == (float)0.25)
            {
                return 0;
            }
            else if (tValue == (float)0.5)
            {

                return 1;
            }
            else if (tValue == (float)0.75)
            {
                return 2;
            }
            else
            {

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
                    return (float)0.25;
                case 1:
                    return (float)0.5;
                case 2:
                    return (float)0.75;
                case 3:
                    return (float)1;
                // Out-of-range indices fall back to 1, the same ratio as index 3.
                default:
                    return (float)1;
            }
        }



    }
}
