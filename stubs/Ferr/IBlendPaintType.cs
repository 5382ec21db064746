// Ferr2D stand-in: the painter type that Gesture.cs names.
namespace Ferr
{
    public interface IBlendPaintType { }
}
