// Stand-in for Apex Path's Apex.Services: GameServices.messageBus, a synchronous publish/subscribe bus keyed by message type.
using System;
using System.Collections.Generic;
using Apex.Messages;

namespace Apex.Services
{
	public interface IMessageBus
	{
		void Subscribe<T>(IHandleMessage<T> subscriber);
		void Unsubscribe<T>(IHandleMessage<T> subscriber);
		void Post<T>(T message);
	}

	/// <summary>
	/// The bus exists from first use; nothing in the scene has to set it up.
	/// </summary>
	public static class GameServices
	{
		static IMessageBus bus;

		public static IMessageBus messageBus
		{
			get
			{
				if(bus == null)
				{
					bus = new BasicMessageBus();
				}
				return bus;
			}
			set
			{
				bus = value;
			}
		}
	}

	/// <summary>
	/// Post delivers at once, in subscription order, to the handlers subscribed when it starts; a
	/// handler may subscribe or unsubscribe while a message is being delivered. Subscribing twice
	/// has no extra effect.
	/// </summary>
	public class BasicMessageBus : IMessageBus
	{
		readonly Dictionary<Type, List<object>> subscribers = new Dictionary<Type, List<object>>();

		public void Subscribe<T>(IHandleMessage<T> subscriber)
		{
			List<object> list;
			if(!subscribers.TryGetValue(typeof(T), out list))
			{
				list = new List<object>();
				subscribers[typeof(T)] = list;
			}
			if(!list.Contains(subscriber))
			{
				list.Add(subscriber);
			}
		}

		public void Unsubscribe<T>(IHandleMessage<T> subscriber)
		{
			List<object> list;
			if(subscribers.TryGetValue(typeof(T), out list))
			{
				list.Remove(subscriber);
			}
		}

		public void Post<T>(T message)
		{
			List<object> list;
			if(!subscribers.TryGetValue(typeof(T), out list) || list.Count == 0)
			{
				return;
			}
			object[] snapshot = list.ToArray();
			for(int i = 0; i < snapshot.Length; i++)
			{
				((IHandleMessage<T>)snapshot[i]).Handle(message);
			}
		}
	}
}
