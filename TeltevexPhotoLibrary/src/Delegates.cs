/*
 * Callback signatures passing a chosen PhotoImage, or a Layout with a flag.
 */
namespace Teltevex.Photo.Library
{
    public delegate void SelectPhotoImage(PhotoImage Image);
    public delegate void ThemeSelectedEventHandler(Layout SelectedLayout, bool Full);
}
