/*
 * When IsUsingSubject is set, the unsubscribe timer stops with two subscriptions left and disposes
 * both together.
 */
using System;

namespace RxDemo
{
    public class UnSubscribeEventArgs : EventArgs
    {
        public bool IsUsingSubject { get; set; }
    }
}
