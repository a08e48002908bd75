using System;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data {
	/// <summary>
	/// Container used to store extra info in a ServerLogin. 
	/// </summary>
	public class UserLoginDataNode {
		// Properties stored in an XML File

		private string _name;
		private string _guid;
		private string _appearance;

		private readonly ServerLoginInfo _serverLogin;

		/// <summary>
		/// Constructor
		/// </summary>
		public UserLoginDataNode(ServerLoginInfo userLogin) {
			Name = userLogin.User;
			GUID = Guid.NewGuid().ToString();
			_serverLogin = userLogin.Clone();
		}

		[XmlAttribute]
		public string Name {
			get { return _name; }
			set { _name = value; }
		}

		[XmlAttribute]
		public string GUID {
			get { return _guid; }
			set { _guid = value; }
		}

		[XmlAttribute]
		public string Appearance {
			get { return _appearance; }
			set { _appearance = value; }
		}

		public ServerLoginInfo Login {
			get { return _serverLogin; }
		}

	}
}
