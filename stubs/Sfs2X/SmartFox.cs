// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.SmartFox): no connection is made. Send writes
// each request on standard output and keeps it; the host or a test plays the server by queueing
// events with Enqueue, which ProcessEvents hands to the listeners in order.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();

		// The stand-in's own: every request sent, in order.
		public readonly List<IRequest> Sent = new List<IRequest>();

		// The server's address: a setting (GAME_SERVER_HOST) that points at this machine by default.
		public string CurrentIp = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";
		public string HttpUploadURI { get { return "http://" + CurrentIp + ":8080/upload"; } }
		public Room LastJoinedRoom = new Room(1);
		public UserManager UserManager = new UserManager();

		public void AddEventListener(string type, EventListenerDelegate listener)
		{
			if (!listeners.ContainsKey(type)) listeners[type] = new List<EventListenerDelegate>();
			listeners[type].Add(listener);
		}

		public void RemoveAllEventListeners()
		{
			listeners.Clear();
		}

		public void Send(IRequest request)
		{
			Sent.Add(request);
			Console.WriteLine("-> server: " + request);
		}

		// The stand-in's own: an incoming event, handed on by the next ProcessEvents.
		public void Enqueue(BaseEvent evt)
		{
			queue.Enqueue(evt);
		}

		public void ProcessEvents()
		{
			while (queue.Count > 0)
			{
				BaseEvent evt = queue.Dequeue();
				// As the client does, the user list follows the users entering and leaving the room
				// before the listeners run.
				if (evt.Type == SFSEvent.USER_ENTER_ROOM) UserManager.AddUser((User)evt.Params["user"]);
				if (evt.Type == SFSEvent.USER_EXIT_ROOM) UserManager.RemoveUser((User)evt.Params["user"]);
				List<EventListenerDelegate> list;
				if (listeners.TryGetValue(evt.Type, out list))
				{
					foreach (EventListenerDelegate l in list.ToArray()) l(evt);
				}
			}
		}
	}

	public class UserManager
	{
		readonly Dictionary<int, User> users = new Dictionary<int, User>();

		public User GetUserById(int id)
		{
			User u;
			return users.TryGetValue(id, out u) ? u : null;
		}

		internal void AddUser(User u)
		{
			users[u.Id] = u;
		}

		internal void RemoveUser(User u)
		{
			users.Remove(u.Id);
		}
	}
}

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public string Type;
		public Dictionary<string, object> Params;

		public BaseEvent(string type, Dictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}
	}

	public class SFSEvent : BaseEvent
	{
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public const string USER_ENTER_ROOM = "userEnterRoom";
		public const string USER_EXIT_ROOM = "userExitRoom";
		public const string CONNECTION_LOST = "connectionLost";

		public SFSEvent(string type, Dictionary<string, object> args) : base(type, args) { }
	}
}

namespace Sfs2X.Entities
{
	public class User
	{
		public int Id;
		public string Name;
		public User(int id, string name) { Id = id; Name = name; }
	}

	public class Room
	{
		public int Id;
		public Room(int id) { Id = id; }
	}
}
