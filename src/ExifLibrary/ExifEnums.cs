namespace ExifLibrary
{
    /// <summary>
    /// Specifies the type of color space used.
    /// </summary>
    public enum ColorSpace : ushort
    {
        /// <summary>
        /// sRGB.
        /// </summary>
        sRGB = 1,
        /// <summary>
        /// Uncalibrated.
        /// </summary>
        Uncalibrated = 0xFFFF
    }

    /// <summary>
    /// Specifies which compression algorithm is used.
    /// </summary>
    public enum Compression : ushort
    {
        /// <summary>
        /// Uncompressed.
        /// </summary>
        Uncompressed = 1,
        /// <summary>
        /// JPEG compression.
        /// </summary>
        JPEGCompression = 6
    }

    /// <summary>
    /// Specifies the direction of contrast processing applied by the camera.
    /// </summary>
    public enum Contrast : ushort
    {
        /// <summary>
        /// Normal.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Soft.
        /// </summary>
        Soft = 1,
        /// <summary>
        /// Hard.
        /// </summary>
        Hard = 2
    }

    /// <summary>
    /// Specifies whether or not special processing has been applied to an image.
    /// </summary>
    public enum CustomRendered : ushort
    {
        /// <summary>
        /// Normal process.
        /// </summary>
        NormalProcess = 0,
        /// <summary>
        /// Custom process.
        /// </summary>
        CustomProcess = 1,
    }
}
