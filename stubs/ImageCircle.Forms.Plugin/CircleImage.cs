// Stand-in for the ImageCircle plugin (ImageCircle.Forms.Plugin): an image the phone draws in a circle.
// Headless, it is a plain Image.
namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Xamarin.Forms.Image
    {
    }
}
