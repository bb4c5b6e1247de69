/*
 * A custom Android Application object that publishes itself as Current and tracks whether
 * initialization has finished. The constructor Android uses to wrap the Java object sets Current
 * early. OnCreate sets Current again, then hooks the domain's unhandled-exception event so that
 * any later crash clears IsInitialized. It then marks the application initialized and raises
 * Initialized. RestartMainActivityOnCrash is only stored here.
 */
using System;
using Android.App;
using Android.Runtime;

namespace XH_Login
{
    /// <summary>
    /// 应用程序对象：记录初始化是否完成。程序出现未处理的异常后视为未初始化，
    /// 旧主画面(Main_Frm_Old)在 OnResume 时据此重新回到登录画面。
    /// </summary>
    [Application]
    public class ExceptionHandlerApplication : Application
    {
        /// <summary>
        /// 当前应用程序对象
        /// </summary>
        public static ExceptionHandlerApplication Current { get; private set; }

        /// <summary>
        /// 初始化是否完成
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// 出现异常后是否重启到登录画面
        /// </summary>
        public bool RestartMainActivityOnCrash { get; set; } = true;

        /// <summary>
        /// 初始化完成事件
        /// </summary>
        public event EventHandler<EventArgs> Initialized;

        public ExceptionHandlerApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Current = this;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Current = this;
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                IsInitialized = false;
            };
            IsInitialized = true;
            // Initialized is raised only here, once per OnCreate, so a handler attached after
            // OnCreate has run never receives it.
            if (Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
        }
    }
}
