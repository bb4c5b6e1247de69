/*
 * Declares callback delegates for drag, drag stop and item click, plus the three-value ControlType
 * enum.
 */
using System;
using Android.Views;

namespace FentaRix.OrderEdit
{
    public delegate void DragEvenHandler();

    public delegate void StopDragEvenHandler(int arg);

    public delegate void OrderEditItemClickHander(object sender, EventArgs e);

    public enum ControlType
    {
        None,
        Master,
        Slave
    }
}
