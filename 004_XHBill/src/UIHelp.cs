using Android.Content;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// Sound-and-toast prompt of the stock-check upload (Bill_Check_Activity.AddGoodsList.cs): a prompt sound (error or
    /// message), then a voice prompt, then the text as a toast. The sounds are files in the app's data folder played
    /// the way FunctionSet.Play_Error_Sound plays its error sound (a missing file is skipped).
    /// </summary>
    internal static class UIHelp
    {
        /// <summary>The prompt sound files.</summary>
        internal static class Resourcesid
        {
            /// <summary>The app's error sound (Play_Error_Sound's default file).</summary>
            public const string Sound_error = "Error.ogg";
            public const string Sound_message = "Sound_message.ogg";
            public const string Voice_UploadError = "Voice_UploadError.ogg";
            public const string Voice_defeated = "Voice_defeated.ogg";
            public const string Voice_model_exceed = "Voice_model_exceed.ogg";
        }

        /// <summary>Plays the sound and the voice prompt and shows the text (when there is one) as a toast. The
        /// callers pass the same text twice: as the toast and as what the voice prompt says.</summary>
        public static void User_ToastSound(Context context, string sound, string voice, string toastText = "", string voiceText = "")
        {
            Global_Variables.FunctionSet.Play_Error_Sound(context, sound);
            Global_Variables.FunctionSet.Play_Error_Sound(context, voice);
            if (!string.IsNullOrEmpty(toastText))
            {
                Toast.MakeText(context, toastText, ToastLength.Short).Show();
            }
        }
    }
}
