/*
 * Extends WebView with two bindable properties, a string Uri and a bool IsPdf, so both can be set
 * from XAML or through data binding. The class only stores these values and does not read them
 * itself.
 */
namespace LordaNo.Utility.PDF
{
    using System;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Platform;

    public class CustomWebViewForPdf : WebView
    {
        /// <summary>
        /// Registered under the name "Uri" with a null default, so Uri returns null until something
        /// assigns it.
        /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(propertyName: "Uri",
                returnType: typeof(string),
                declaringType: typeof(CustomWebViewForPdf),
                defaultValue: default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }


        /// <summary>
        /// Defaults to false, so a view that never sets it reads IsPdf as false.
        /// </summary>
        public static readonly BindableProperty IsPdfProperty =
            BindableProperty.Create(propertyName: "IsPdf",
                returnType: typeof(bool),
                declaringType: typeof(CustomWebViewForPdf),
                defaultValue: false);

        public bool IsPdf
        {
            get { return (bool)GetValue(IsPdfProperty); }
            set { SetValue(IsPdfProperty, value); }
        }
    }
}
