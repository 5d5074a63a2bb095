/*
 * Binding converter that colours a status string: "Present" gives green, "Absent" red, and any
 * other string, a non-string or null gives black; matching is case-sensitive and converting back
 * throws.
 */
using System.Globalization;

namespace LordaNo.Convertor
{
    public class TextColorConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "Present":
                    return Colors.Green;
                case "Absent":
                    return Colors.Red;
                default:
                    return Colors.Black;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
