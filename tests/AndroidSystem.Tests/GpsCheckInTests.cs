using System.IO;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    public class GpsCheckInTests
    {
        static object Scalar(string file, string sql)
        {
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + file);
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }

        /// <summary>A check-in (menu LocationActivity): the server settings are saved on the settings tab, the photo
        /// comes from the camera, the position from the phone's location app (ANDROID_GPS's default here); the check-in
        /// is stored locally with the position, then on the server.</summary>
        [Fact]
        public void GPS_check_in_stores_the_position_locally_and_uploads_it()
        {
            BehindTheCheck.Ensure();
            string settings = Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB";
            string server = Path.Combine(System.Data.SqlClient.SqlConnection.DatabaseFolder, "MyMobileData20160101.db");
            const string table = "CREATE TABLE IF NOT EXISTS 用户签到记录 (用户编码 nvarchar(50), 签到时间 datetime, 备注 nvarchar(50), 照片 image, 是否上传 int, 经度 nvarchar(50), 纬度 nvarchar(50), 签到客户 nvarchar(50))";
            try
            {
                var phone = TestPhone.Start("FentaRix.GPS_Activity");
                Scalar(settings, table);
                // A new catalog without the check-in table: the app creates it.
                Directory.CreateDirectory(Path.GetDirectoryName(server));
                File.Delete(server);
                phone.Do("type GPS_Edit_ServerIP localhost");
                phone.Do("type GPS_Edit_ServerUser sa");
                phone.Do("type GPS_Edit_Time 10");
                Assert.Contains("保存成功!", phone.Do("tap GPS_Btn_Save"));
                phone.Do("tap 确定");
                phone.Do("type GPS_Edit_Remark gpstest");
                phone.Do("tap GPS_ImageView");
                var screen = TestPhone.WaitFor(phone, "签到成功", 3000);
                if (!screen.Contains("签到成功"))
                {
                    phone.Do("tap GPS_Btn_SaveGps");
                    screen = TestPhone.WaitFor(phone, "签到成功");
                }
                Assert.Contains("签到成功", screen);
                Assert.Equal("114.0579/22.5431/1", Scalar(settings, "SELECT 经度 || '/' || 纬度 || '/' || 是否上传 FROM 用户签到记录 WHERE 备注 LIKE 'gpstest%'"));
                Assert.Equal("114.0579/22.5431", Scalar(server, "SELECT 经度 || '/' || 纬度 FROM 用户签到记录 WHERE 备注 LIKE 'gpstest%'"));
            }
            finally
            {
                // The next GPS screen starts again without server settings.
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                File.Delete(settings);
                File.Delete(server);
            }
        }
    }
}
