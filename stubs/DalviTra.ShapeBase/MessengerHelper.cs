// Stand-in for the editor host: its messages, over MvvmLight's messenger.
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DalviTra
{
    public static class MessengerHelper
    {
        /// <summary>
        /// The action gets every message sent with this event as its token.
        /// </summary>
        public static void Register(object recipient, object token, Action<MsgBase> action)
        {
            Messenger.Default.Register(recipient, token, action);
        }

        public static void Send(object token, object data = null)
        {
            Messenger.Default.Send(new MsgBase { data = data }, token);
        }
    }
}
