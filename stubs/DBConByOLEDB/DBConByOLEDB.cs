// Stand-in for DBConByOLEDB, the client of the vendor's web service that keeps each device's
// home-screen layout (007 Main_Frm.Shortcut_Menu_Add "自定义首页" save). The service can't be had here: the
// layout handed over is kept in memory and sending it always fails with a plain message, so the
// app shows that message and keeps its local save, as it does when the server is unreachable.
using System.Collections.Generic;

public static class DBConByOLEDB
{
    /// <summary>Layouts waiting to be sent, by key (device name + ":MainFun").</summary>
    private static readonly Dictionary<string, string> pending = new Dictionary<string, string>();

    /// <summary>Hands over one layout document to be sent by the next OverlayCourier call.</summary>
    public static void SaveWebService_Overlay_XML(string key, string xml)
    {
        lock (pending)
        {
            pending[key ?? ""] = xml ?? "";
        }
    }

    /// <summary>
    /// Sends the layouts handed over; the service answers "成功传送" on success. There is no
    /// service here, so nothing is sent and the failure text is returned.
    /// </summary>
    public static string OverlayCourier()
    {
        lock (pending)
        {
            if (pending.Count == 0)
            {
                return "没有要传送的资料";
            }
            return "无法连接服务器，资料未传送";
        }
    }
}
