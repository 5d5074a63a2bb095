/*
 * A WebView subclass that adds a bindable string property, Uri, null by default, so bindings and
 * styles can set it.
 */
using System;
using Microsoft.Maui.Controls;

namespace LordaNo.Utility.PDF
{
    public class PdfView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(PdfView), null);
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
