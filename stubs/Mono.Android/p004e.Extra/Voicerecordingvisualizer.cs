// Stand-in for the namespace of the voice-recording-visualizer Android library binding
// (Com.Tyorikan.Voicerecordingvisualizer). 004 Bill_Activity.19.cs names it in a using directive and uses
// none of its types, so the namespace is all that is stood in for.
namespace Com.Tyorikan.Voicerecordingvisualizer
{
    internal static class NamespaceMarker
    {
    }
}
