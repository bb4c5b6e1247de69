/*
 * Shows a full-screen, untitled dialog with a transparent background whose content is inflated
 * from the SelectFrm layout. OnCreateView removes the title bar and builds the view; OnResume then
 * stretches the window to the screen and clears its background each time the dialog comes back to
 * the front.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace FentaRix
{
    public class FlippingLoadingDialogF : DialogFragment
    {
        string txtStr1 = "";
        TextView txt1;
        Animation progressAnimation;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The title feature has to be removed before the window content is set, so this runs
            // ahead of the inflation.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            var v = inflater.Inflate(Resource.Layout.SelectFrm, container, true);
            return v;
        }

        public void SetText(string str)
        {
            this.txtStr1 = str;
        }

        public override void OnResume()
        {
            //设置dialog的宽高为屏幕的宽高
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            Dialog.Window.SetBackgroundDrawable(
                           new ColorDrawable(Android.Graphics.Color.Transparent));
            SetStyle(Android.App.DialogFragmentStyle.NoFrame, 16973829);
            base.OnResume();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
