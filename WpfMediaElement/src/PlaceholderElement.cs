/*
 * Declares an empty class that holds no state and has only a default constructor.
 */
namespace WpfMediaElement
{
    using System.Windows;
    using System.Windows.Media.Animation;

    /// <summary>
    /// PlaceholderElement
    /// </summary>
    public class PlaceholderElement
    {
        public PlaceholderElement()
        {
        }
    }
}
