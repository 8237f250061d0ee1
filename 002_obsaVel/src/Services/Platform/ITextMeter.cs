/*
 * Measures a text's size for the given offsets and font size; fontName is optional and defaults to
 * null.
 */
namespace obsaVel.Services.Platform
{
    public interface ITextMeter
    {
        double MeasureTextSize(string text, double leftOffset, double rightOffset, double fontSize, string fontName = null);
    }
}
