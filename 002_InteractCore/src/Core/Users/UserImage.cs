/*
 * Holds a user's image string and its file name, either set directly or read from a server
 * key/value dictionary.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data
{
	public class UserImage
	{
		private const string ImageKey = "image";
		private const string ImageFileNameKey = "imageFileName";

		private string image;
		private string imageFileName;

		public UserImage(string image, string imageFileName)
		{
			Image = image;
			ImageFileName = imageFileName;
		}

		public UserImage(Dictionary<string, string> userInfo)
		{
			this.Update(userInfo);
		}

		public string Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		public string ImageFileName
		{
			get { return this.imageFileName; }
			set { this.imageFileName = value; }
		}

		/// <summary>
		/// Both keys are required, and a missing one throws KeyNotFoundException. Because image is
		/// assigned first, it may already be replaced when imageFileName turns out to be missing.
		/// </summary>
		public void Update(Dictionary<string, string> userInfo)
		{
			this.image = userInfo["image"];
			this.imageFileName = userInfo["imageFileName"];
		}

		public void Update(UserNode node)
		{
		}
	}
}
