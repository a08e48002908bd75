using System;

namespace Fensatix.Interact.Data {
	/// <summary>
	/// Credentials and host used to log on to the phone system server
	/// </summary>
	[Serializable]
	public class ServerLoginInfo {
		private string _user = string.Empty;
		private string _password = string.Empty;
		private string _encryptedPass;
		private string _host = string.Empty;
		private bool _useSoftphone;

		private ServerLoginInfo() {
		}

		/// <summary>
		/// Creates an empty login
		/// </summary>
		public static ServerLoginInfo Create() {
			return new ServerLoginInfo();
		}

		/// <summary>
		/// User (extension) name
		/// </summary>
		public string User {
			get { return _user; }
			set { _user = value ?? string.Empty; }
		}

		/// <summary>
		/// Password as typed by the user
		/// </summary>
		public string Password {
			get { return _password; }
			set {
				_password = value ?? string.Empty;
				_encryptedPass = null;
			}
		}

		/// <summary>
		/// Password in the form sent to the server; the plain password when none was given
		/// </summary>
		public string EncryptedPass {
			get { return _encryptedPass ?? _password; }
			set { _encryptedPass = value; }
		}

		/// <summary>
		/// Host name or address of the server
		/// </summary>
		public string Host {
			get { return _host; }
			set { _host = value == null ? string.Empty : value.Trim(); }
		}

		/// <summary>
		/// True when this login uses the softphone as handset
		/// </summary>
		public bool UseSoftphone {
			get { return _useSoftphone; }
			set { _useSoftphone = value; }
		}

		/// <summary>
		/// Copies every value of another login into this one
		/// </summary>
		public void UpdateFrom(ServerLoginInfo other) {
			if (other == null || ReferenceEquals(other, this))
				return;
			_user = other._user;
			_password = other._password;
			_encryptedPass = other._encryptedPass;
			_host = other._host;
			_useSoftphone = other._useSoftphone;
		}

		/// <summary>
		/// Independent copy of this login
		/// </summary>
		public ServerLoginInfo Clone() {
			var copy = new ServerLoginInfo();
			copy.UpdateFrom(this);
			return copy;
		}

		public override string ToString() {
			return string.Format("{0}@{1}", _user, _host);
		}
	}
}
