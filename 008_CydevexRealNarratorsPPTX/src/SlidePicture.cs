/*
 * Keeps only a picture's drawing id.
 */
namespace Cydevex.RealNarrators.PPTX;

public class SlidePicture
{
    public SlidePicture(DocumentFormat.OpenXml.Presentation.Picture shape)
    {
        Id = shape.NonVisualPictureProperties.NonVisualDrawingProperties.Id;
    }

    public uint Id { get; }
}
