namespace Teltevex.Photo.Library
{
    public enum AlbumFolds { None, Horizontal, Vertical }

    /// <summary>
    /// Where a relative theme image path is looked for: the theme folder, the content folder, the
    /// inserted drive or the photos folder.
    /// </summary>
    public enum ThemeImageLocations { Relative, Content, Drive, Folder }

    /// <summary>
    /// How a photo sits in its box: Fit shows it whole, Fill covers the box and crops.
    /// </summary>
    public enum PhotoStyles { Fit, Fill }

    public enum PhotoImageTypes { Photo, Video, Document }

    public enum ImageSortTypes { None, Name, Date, Orientation, Size, Usage }

    /// <summary>
    /// What an order of a size does. The settings form parses these from its list text with the
    /// spaces removed.
    /// </summary>
    public enum IPrintSizeType { SaveToFolderAndCollectLater, SendDirectlyToPrinter, SaveAsPdfAndCollectLater, Off }

    public enum PrintSetups { Photo, Album, PhotoAlbum }

    public enum ImagePositions { Tile, ExactFit, Fill }

    public enum Bezels
    {
        None, InSlope, OutSlope, InOutSlope, NarrowInSlope, NarrowOutSlope, NarrowInOutSlope,
        InRound, OutRound, InOutRound, NarrowInRound, NarrowOutRound, NarrowInOutRound
    }

    public enum FontSizes { XXSmall, XSmall, Small, Medium, Large, XLarge, XXLarge }

    public enum FontColours { Black, Blue, Green, Red, Brown, Orange, Yellow, Purple, Grey, White }
}
