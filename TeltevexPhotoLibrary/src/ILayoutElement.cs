namespace Teltevex.Photo.Library
{
    /// <summary>
    /// An element on a layout page. Positions and sizes are in page units (a page is 100 wide).
    /// </summary>
    public interface ILayoutElement
    {
        double Left { get; set; }
        double Top { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        float Rotate { get; set; }
        bool Locked { get; set; }
        void Dispose();
        string ToXml(string Dir, bool IncludeEdit);
    }

    public interface ILayoutForeBackElement
    {
        bool Foreground { get; set; }
    }

    public interface ILayoutColorElement
    {
        System.Drawing.Color BackgroundColor { get; set; }
    }

    public interface ILayoutFontElement
    {
        string FontName { get; set; }
    }
}
