/*
 * Shows the activation state: when the static isLocked flag is set, an alert with purchase steps
 * and one acknowledge button appears; otherwise a long toast says all features are active. The
 * button's click goes through a delegate that the static constructor stores.
 */
using System;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace LoginDialogs
{
	internal class DialogHelper
	{
		internal static void ShowDialog(Context context)
		{
			try
			{
				// Any exception is swallowed by the empty catch, so a failed display does nothing.
				if (DialogHelper.isLocked)
				{
					// Context must be an Activity; skipping a finishing one avoids showing a
					// dialog over a closing window.
					if (!((Activity)context).IsFinishing)
					{
						AlertDialog.Builder builder = new AlertDialog.Builder(context);
						builder.SetTitle("中恒E通过认");
						builder.SetIcon(global::Android.Resource.Drawable.IcDialogAlert);
						builder.SetMessage(@"很抱歉，你必须购买永久版，才能使用！

购买方法：
1. 通过微信购买：
（1）索取识别二维码
（2）用微信扫一扫识别二维码
（3）关注微信公众号，长按识别下一步要付钱的二维码，用TA微信支付
（4）按步骤发短信，然后就可以生成密码了并在密码框输入。所以用这种方式购买，要两人配合才好。可电话和微信联系。
2.线下转账：
（1）把手机号码和IMEI核实了。
（2）到工行柜台或ATM机转账4元。
（3）自己在为自己生成密码。
");
						builder.SetPositiveButton("知道了", delegate(object e, DialogClickEventArgs i)
						{
							DialogHelper.positiveClickHandler(e, i);
						});
						AlertDialog alertDialog = builder.Create();
						alertDialog.Window.SetSoftInputMode(SoftInput.StateVisible | SoftInput.AdjustResize);
						alertDialog.Show();
					}
				}
				else
				{
					Toast.MakeText(context, "所有功能已激活！", ToastLength.Long).Show();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs once before first use, so positiveClickHandler is set before ShowDialog reads it.
		/// </summary>
		static DialogHelper()
		{
			DialogHelper.positiveClickHandler = delegate(object e, DialogClickEventArgs i)
			{
				DialogHelper.OnPositiveClick(e, i);
			};
		}

		public DialogHelper()
		{
		}

		private static void OnPositiveClick(object e, DialogClickEventArgs i)
		{
		}

		private static bool isLocked;

		private static EventHandler<DialogClickEventArgs> positiveClickHandler;
	}
}
