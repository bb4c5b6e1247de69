// Namespaces of the Android API that the app names only in using directives (no type of theirs is
// called): each needs to exist for those usings to compile, so each holds one internal marker.
namespace Android.Bluetooth.LE { static class NamespaceMarker { } }
namespace Android.Speech { static class NamespaceMarker { } }
namespace Android.Speech.Tts { static class NamespaceMarker { } }
namespace Android.Print { static class NamespaceMarker { } }
namespace Android.Renderscripts { static class NamespaceMarker { } }
namespace Android.Nfc { static class NamespaceMarker { } }
namespace Android.Opengl { static class NamespaceMarker { } }
namespace Android.Graphics.Pdf { static class NamespaceMarker { } }
namespace Android.Graphics.Drawables.Shapes { static class NamespaceMarker { } }
namespace Android.Media.Projection { static class NamespaceMarker { } }
namespace Android.Icu.Util { static class NamespaceMarker { } }
namespace Android.Icu.Number { static class NamespaceMarker { } }
namespace Android.Net.Http { static class NamespaceMarker { } }
namespace Android.Telecom { static class NamespaceMarker { } }
namespace Android.Accounts { static class NamespaceMarker { } }
namespace Android.Appwidget { static class NamespaceMarker { } }
namespace Android.Service.Wallpapers { static class NamespaceMarker { } }
// The ZJ Bluetooth printer SDK binding: 003's BluetoothChat.ZJ_800_Print names it in a using, but prints through the
// app's own BluetoothChatService over Android.Bluetooth, so none of its types is used.
namespace Com.Zj.Btsdk { static class NamespaceMarker { } }
// The voice-recording-visualizer library binding: 004's Bill_Activity.Goods_SelectMessage names it in a using and uses none of its types.
namespace Com.Tyorikan.Voicerecordingvisualizer { internal static class NamespaceMarker { } }

// Classes that the app names only in `using static` directives or a using alias (no member is used).
namespace Android.Renderscripts
{
    public partial class Sampler : Java.Lang.Object { Sampler() { } }
    public sealed partial class ScriptGroup : Java.Lang.Object { ScriptGroup() { } }
}

namespace Android.Media
{
    public partial class AudioRecord : Java.Lang.Object { AudioRecord() { } }
    public abstract partial class Image : Java.Lang.Object { Image() { } }
    public partial class CamcorderProfile : Java.Lang.Object { CamcorderProfile() { } }
}

namespace Android.Media.Midi
{
    public abstract partial class MidiDeviceService : Java.Lang.Object { MidiDeviceService() { } }
}
