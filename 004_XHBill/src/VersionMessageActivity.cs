/*
 * Activity that shows version details. If XdsUpdate.xml exists under the app's file path, it
 * copies the first row into private string fields. It then fills three labels and a logo, and adds
 * an application name looked up by the current package. The back button closes the activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Data;
using Android.Graphics;
using static FentaRix.Global_Variables;
using System.IO;

namespace XH_Bill
{
	[Activity(Label = "版本信息")]
	public class VersionMessageActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			System.Globalization.CultureInfo config = FentaRix.Language.AndroidLanguage.SetLanguage(this);
			base.OnCreate(bundle);
			// Android requires window features to be requested before SetContentView adds content;
			// otherwise it throws.
			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.VersionMessage);
			RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			// When the file is missing or has no rows, every field stays empty, so the labels show
			// their prefixes with blank values.
			if (File.Exists(FentaRix.Global_Variables.CommonVariable.CE_FileAddress_Path + "/XdsUpdate.xml") == true)
			{
				DataTable VerTable = FentaRix.Global_Variables.FunctionSet.ReadXML("XdsUpdate.xml", "").Tables[0];
				if (VerTable.Rows.Count > 0)
				{
					Version_Old = VerTable.Rows[0]["VersionID"].ToString();
					Version_New = VerTable.Rows[0]["Version"].ToString();
					Version_Date = VerTable.Rows[0]["VersionDate"].ToString();
					File_Name = VerTable.Rows[0]["FileName"].ToString();
					Remark = VerTable.Rows[0]["Remark"].ToString();
				}
			}
			try
			{
				//绑定返回                    
				FindViewById<Button>(Resource.Id.VersionMessage_BtnLeft).Click += backBtnClickBack;

				TextView lbVersion = FindViewById<TextView>(Resource.Id.VersionMessage_VersionMessage);
				TextView lbFile = FindViewById<TextView>(Resource.Id.VersionMessage_FileMessage);

				TextView lbRemark = FindViewById<TextView>(Resource.Id.VersionMessage_Remark);
				FindViewById<ImageView>(Resource.Id.VersionMessage_Image).SetImageResource(User_ChangeClass.VerionLogoImageID());
				lbFile.Text = "安装包名：" + File_Name;
				lbRemark.Text = Remark;
				lbVersion.Text = "当前版本：" + Version_Old + ",  最新版本：" + Version_New + ",  更新日期：" + Version_Date;

				User_ChangeClass.IniDicSoftType();
				// Select returns an empty array when no Key matches, and [0] then throws. The
				// catch absorbs this, and the labels already set above keep their text.
				string Soft_Message = FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("Key='" + FentaRix.Global_Variables.CommonVariable.CE_CurrentPackage + "'")[0]["Value"].ToString();
				if (Soft_Message != "")
				{
					lbVersion.Text = lbVersion.Text + ",  应用：" + Soft_Message;
				}
			}
			catch
			{

			}
		}
		/// <summary>
		/// Starting at empty strings keeps the label text free of null even when no update file was
		/// read.
		/// </summary>
		private string Version_Old = "";
		private string Version_New = "";
		private string Version_Date = "";
		private string File_Name = "";
		private string Remark = "";

		private void backBtnClickBack(object sender, EventArgs e)
		{
			this.Finish();
		}

	}
}
