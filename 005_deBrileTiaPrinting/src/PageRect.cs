namespace de.BrileTia.Printing
{
    /// <summary>
    /// A paper size in device-independent units (1/96 inch).
    /// </summary>
    public struct PageRect
    {
        public PageRect(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
