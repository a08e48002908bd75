/*
 * Keeps an optional short extension on a status node, shows it as text, and copies the subtype's
 * extra state only when the source node is of the same type.
 */
using System.Xml.Serialization;
using Singletons;

namespace Fensatix.Interact.Data
{
	public class OutsideLineStatusNode : StatusNode
	{
		private short? extension;

		public OutsideLineStatusNode(BLFID id)
			: base(id)
		{
			SingletonHolder1285.Call(this, EmbeddedBinaryReader.ReadInt32(421300) != 0);
		}

		public OutsideLineStatusNode(StatusNode node) : base(node) { }

		public OutsideLineStatusNode(OutsideLineStatusNode node) : base(node) { }

		public short? Extension
		{
			get { return extension; }
			private set { extension = value; }
		}

		public string ExtensionStr
		{
			get
			{
				// A null result from InstanceHolder1109.Call gives an empty string rather than
				// null; otherwise its Value is turned into text with ToString.
				if (InstanceHolder1109.Call(this) == null)
					return string.Empty;
				else
					return InstanceHolder1109.Call(this).Value.ToString();
			}
		}

		protected override void copy(StatusNode node)
		{
			// The subtype step runs only for an OutsideLineStatusNode source, while
			// VetchMarker.Call runs for every source.
			if (node is OutsideLineStatusNode)
				SoundBank.Call(this, InstanceHolder1109.Invoke(node as OutsideLineStatusNode));
			VetchMarker.Call(this, node);
		}
	}
}
