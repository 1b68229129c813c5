/*
 * A SearchBar subclass that adds no members; only its type differs.
 */
using Xamarin.Forms;

namespace Almenix.CustomControls
{
    public class CustomSearchBar : SearchBar
    {
    }
}
