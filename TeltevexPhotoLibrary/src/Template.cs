namespace Teltevex.Photo.Library
{
    /// <summary>
    /// A crop shape for Effects.CutToTemplate: Ratio is width over height.
    /// </summary>
    public class Template
    {
        public string Name;
        public double Ratio;

        public Template(string NewName, double NewRatio)
        {
            Name = NewName;
            Ratio = NewRatio;
        }
    }
}
