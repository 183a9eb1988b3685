/*
 * Loads icons and images from the assembly's compiled g.resources set by their resource path.
 * Fixed getters pass known paths to GetIcon or GetImage, and both rely on GetStream to find the
 * entry and return it as a stream.
 */
using System.Drawing;
using System.IO;
using System.Resources;

namespace LormeNix.Infrastructure.Resources;

public static class EmbeddedResourceReader
{
    public static Icon GetExpandAllIcon() => GetIcon(iconPath:"Images/ExpandAll.ico");
    public static Icon GetCollapseAllIcon() => GetIcon(iconPath:"Images/CollapseAll.ico");
    public static Image GetAboutDialogGenericSapphireImage() => GetImage(imagePath:"Images/logo_aboutGenericSapphire_545x87.png");
    public static Image GetSplashScreenLormeNixDefaultImage() => GetImage(imagePath: "Images/pic_Splash_LormeNixDefault_556x308.png");
    
    public static Icon GetIcon(string iconPath)
    {
        // This stream is disposed once the icon has been built, unlike the stream in GetImage.
        using var stream = GetStream(path:iconPath,argumentName: nameof(iconPath));
        return new Icon(stream);
    }
    
    public static Image GetImage(string imagePath)
    {
        // The image reads from the stream for its whole lifetime, so the stream stays open.
        var stream = GetStream(path: imagePath, argumentName: nameof(imagePath));
        return Image.FromStream(stream);
    }

    private static Stream GetStream(string path, string argumentName)
    {
        // Each call reopens the resource set, and nothing is cached between calls.
        using var reader = typeof(Resource).Assembly.GetManifestResourceStream("LormeNix.Infrastructure.Resources.g.resources");
        using var resourceSet = new ResourceSet(reader);
        // Spaces are encoded for the lookup, so "My File.png" is looked up as "My%20File.png",
        // with case ignored. A missing key or a value that is not a stream throws
        // ArgumentException carrying the caller's parameter name.
        return resourceSet.GetObject(path.Replace(" ","%20"), ignoreCase: true) is Stream stream
            ? stream 
            : throw new System.ArgumentException(message: $"Resource '{path}' not found or is not a stream", paramName: argumentName);
    }
}
