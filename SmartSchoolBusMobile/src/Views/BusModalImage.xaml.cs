/*
 * Displays a page whose image loads from the given URI, keeping the download cached for thirty
 * days.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SmartSchoolBusMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusModalImage : ContentPage
    {
        public BusModalImage(Uri uri)
        {
            // Must run first: it creates CarImage from the XAML, which the next line sets.
            InitializeComponent();
            this.CarImage.Source = new UriImageSource { Uri = uri, CachingEnabled = true, CacheValidity = new TimeSpan(30, 0, 0, 0) };
        }
    }
}
