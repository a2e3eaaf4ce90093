// Stand-in for ootii's messaging (com.ootii.Messages): MessageDispatcher delivers a message to the
// listeners of its type at once, or after its delay in seconds (scaled time, checked each frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);

    public interface IMessage
    {
        string Type { get; set; }
        object Sender { get; set; }
        object Recipient { get; set; }
        object Data { get; set; }
        float Delay { get; set; }
        bool IsSent { get; set; }
        bool IsHandled { get; set; }
    }

    public class Message : IMessage
    {
        public string Type { get; set; }
        public object Sender { get; set; }
        public object Recipient { get; set; }
        public object Data { get; set; }
        public float Delay { get; set; }
        public bool IsSent { get; set; }
        public bool IsHandled { get; set; }
    }

    public static class MessageDispatcher
    {
        static readonly Dictionary<string, MessageHandler> listeners = new Dictionary<string, MessageHandler>();
        static readonly List<IMessage> delayed = new List<IMessage>();

        static MessageDispatcher()
        {
            PlayerLoop.OnReset += () => { listeners.Clear(); delayed.Clear(); };
            PlayerLoop.TweenUpdate += Update;
        }

        public static void AddListener(string rMessageType, MessageHandler rHandler)
        {
            listeners.TryGetValue(rMessageType, out MessageHandler h);
            listeners[rMessageType] = h + rHandler;
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            if (listeners.TryGetValue(rMessageType, out MessageHandler h)) listeners[rMessageType] = h - rHandler;
        }

        public static void ClearListeners() { listeners.Clear(); }

        public static void SendMessage(string rType, float rDelay = 0f) { SendMessage(new Message { Type = rType, Delay = rDelay }); }

        public static void SendMessage(object rSender, string rType, object rData, float rDelay)
        {
            SendMessage(new Message { Sender = rSender, Type = rType, Data = rData, Delay = rDelay });
        }

        public static void SendMessageData(string rType, object rData, float rDelay = 0f) { SendMessage(new Message { Type = rType, Data = rData, Delay = rDelay }); }

        public static void SendMessage(IMessage rMessage)
        {
            if (rMessage.Delay > 0f) { delayed.Add(rMessage); return; }
            Deliver(rMessage);
        }

        static void Deliver(IMessage message)
        {
            message.IsSent = true;
            if (message.Type != null && listeners.TryGetValue(message.Type, out MessageHandler h) && h != null)
            {
                h(message);
                message.IsHandled = true;
            }
        }

        static void Update()
        {
            foreach (IMessage m in delayed.ToArray())
            {
                m.Delay -= Time.deltaTime;
                if (m.Delay > 0f) continue;
                delayed.Remove(m);
                Deliver(m);
            }
        }
    }
}
