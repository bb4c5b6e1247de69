using System;

namespace FentaRix
{
    /// <summary>
    /// Names the other parts use for the background work and end events of Generic_Int_Task.
    /// </summary>
    public partial class Generic_Int_Task
    {
        /// <summary>
        /// 背景工作（即 Event_RunInBackground）
        /// </summary>
        public event EventHandler Dowork
        {
            add { Event_RunInBackground += value; }
            remove { Event_RunInBackground -= value; }
        }

        public event EventHandler _BeginWork
        {
            add { Event_RunInBackground += value; }
            remove { Event_RunInBackground -= value; }
        }

        /// <summary>
        /// 结束后在界面线程执行（即 Event_PostExecute_Event）
        /// </summary>
        public event EventHandler ExcutEnd
        {
            add { Event_PostExecute_Event += value; }
            remove { Event_PostExecute_Event -= value; }
        }

        public event EventHandler _EndWork
        {
            add { Event_PostExecute_Event += value; }
            remove { Event_PostExecute_Event -= value; }
        }

        /// <summary>
        /// 开始执行
        /// </summary>
        public void Begin()
        {
            Execute();
        }

        /// <summary>
        /// 执行成功（没有错误信息）
        /// </summary>
        public bool Result
        {
            get { return string.IsNullOrEmpty(ErrorStr); }
        }
    }
}
