/*
 * Binding converter that gives black for a value of true and gray for anything else, including
 * false or null; converting back throws.
 */
using System.Globalization;

namespace LordaNo.Convertor
{
    public class FrameColorConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Colors.Black : Colors.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
