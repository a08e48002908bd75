using System;

namespace Fensatix.Interact
{
	/// <summary>
	/// Reads and writes the picture of the logged on user.  Answers arrive through callbacks
	/// because the picture is kept on the server.
	/// </summary>
	public interface UserImageUpdater
	{
		/// <summary>
		/// Raised when the user's picture changed.
		/// </summary>
		event EventHandler UpdateImage;

		void GetHasImage(Action<bool> callback);

		void GetCanSetImage(Action<bool> callback);

		void GetImageBytes(Action<byte[]> callback);

		void SetImageBytes(byte[] bytes);
	}

	/// <summary>
	/// Image updater for a user who has no picture and cannot set one.
	/// </summary>
	public class NullUserImageUpdater : UserImageUpdater
	{
		public event EventHandler UpdateImage
		{
			add { }
			remove { }
		}

		public void GetHasImage(Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public void GetCanSetImage(Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public void GetImageBytes(Action<byte[]> callback)
		{
			callback?.Invoke(null);
		}

		public void SetImageBytes(byte[] bytes)
		{
			if (bytes != null && bytes.Length > 0)
			{
				Fensatix.Utility.Trace.Instance.TraceWarning("A picture cannot be set for this user; it is ignored.");
			}
		}
	}
}
