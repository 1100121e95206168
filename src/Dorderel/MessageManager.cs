using System.Collections.Generic;

namespace Dorderel
{
    public delegate void MessageObserver(Message message);

    public class Message
    {
        public string ID;
        public Dictionary<string, object> data;

        public Message(string id, Dictionary<string, object> data)
        {
            ID = id;
            this.data = data;
        }
    }

    /// <summary>
    /// Hands each notification to the observers registered for its ID, in the order they were added.
    /// </summary>
    public class MessageManager
    {
        public static readonly MessageManager main = new MessageManager();

        private Dictionary<string, List<MessageObserver>> _observers = new Dictionary<string, List<MessageObserver>>();

        public void AddObserver(string id, MessageObserver observer)
        {
            if (!_observers.ContainsKey(id))
            {
                _observers[id] = new List<MessageObserver>();
            }
            _observers[id].Add(observer);
        }

        public void RemoveObserver(string id, MessageObserver observer)
        {
            // Delegates made from the same method of the same object are equal, so the method group
            // given again removes the observer it added.
            if (_observers.ContainsKey(id))
            {
                _observers[id].Remove(observer);
            }
        }

        public void PostNotification(string id)
        {
            PostNotification(id, null);
        }

        public void PostNotification(string id, Dictionary<string, object> data)
        {
            if (!_observers.ContainsKey(id)) return;

            // A copy, so that observers may add or remove observers while being called.
            foreach (MessageObserver observer in _observers[id].ToArray())
            {
                observer(new Message(id, data));
            }
        }
    }
}
