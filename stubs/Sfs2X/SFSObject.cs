// Stand-in for the SmartFoxServer 2X client's data objects and requests (Sfs2X.Entities.Data,
// Sfs2X.Requests): a typed key/value map, and requests that keep what they carry.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		void PutUtfString(string key, string val);
		void PutInt(string key, int val);
		void PutFloat(string key, float val);
		void PutBool(string key, bool val);
		string GetUtfString(string key);
		int GetInt(string key);
		float GetFloat(string key);
		bool GetBool(string key);
	}

	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public void PutUtfString(string key, string val) { data[key] = val; }
		public void PutInt(string key, int val) { data[key] = val; }
		public void PutFloat(string key, float val) { data[key] = val; }
		public void PutBool(string key, bool val) { data[key] = val; }
		// Values read back convert from what was put, so a value given as text (as the host types it) reads as any type.
		public string GetUtfString(string key) { object v; return data.TryGetValue(key, out v) ? System.Convert.ToString(v, CultureInfo.InvariantCulture) : null; }
		public int GetInt(string key) { return System.Convert.ToInt32(data[key], CultureInfo.InvariantCulture); }
		public float GetFloat(string key) { return System.Convert.ToSingle(data[key], CultureInfo.InvariantCulture); }
		public bool GetBool(string key) { return System.Convert.ToBoolean(data[key], CultureInfo.InvariantCulture); }

		public override string ToString()
		{
			return "{" + string.Join(", ", data.Select(kv => kv.Key + "=" + System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture))) + "}";
		}
	}
}

namespace Sfs2X.Requests
{
	public interface IRequest { }

	public class ExtensionRequest : IRequest
	{
		public string Command;
		public ISFSObject Parameters;

		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			Command = extCmd;
			Parameters = parameters;
		}

		public override string ToString() { return Command + " " + Parameters; }
	}

	public class ObjectMessageRequest : IRequest
	{
		public ISFSObject Object;

		// The room and the recipients are taken and not kept; only the object is.
		public ObjectMessageRequest(ISFSObject obj, Room targetRoom = null, ICollection<User> recipients = null)
		{
			Object = obj;
		}

		public override string ToString() { return "ObjectMessage " + Object; }
	}
}
