/*
 * Turns Android messages into events: a stop message raises DragStop and then DragMove with the
 * message's Arg1, a move message raises only DragMove with Arg1, and any other code is passed to
 * the base Handler.
 */
using Android.OS;

namespace FentaRix.OrderEdit
{
    public class DragHandler : Handler
    {
        public event DragEvenHandler DragStop;

        public event StopDragEvenHandler DragMove;

        public const int MSG_DRAG_STOP = 4097;

        public const int MSG_DRAG_MOVE = 4098;



        public DragHandler()
        {
        }

        public override void HandleMessage(Message msg)
        {
            switch (msg.What)
            {
                // DragStop subscribers run before DragMove subscribers receive Arg1 for the same
                // message.
                case MSG_DRAG_STOP:
                    this.StopDrag();
                    this.OnDrop(msg.Arg1);
                    break;
                case MSG_DRAG_MOVE:
                    this.OnDrop(msg.Arg1);
                    break;
                default:
                    base.HandleMessage(msg);
                    break;
            }
        }

        protected virtual void StopDrag()
        {
            if (this.DragStop != null)
            {
                this.DragStop();
            }
        }

        protected virtual void OnDrop(int arg)
        {
            if (this.DragMove != null) this.DragMove(arg);
        }
    }
}
