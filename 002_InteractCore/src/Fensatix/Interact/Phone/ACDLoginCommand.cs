/*
 * Builds an ACD login message whose extension and PIN are packed into a padded buffer, encrypted
 * with Arc4 under a key taken from an authentication response, and sent alongside a mask tag.
 * SetLoginMask has to be called before ToBytes for the login data to be included.
 */
using System.Linq;
using Fensatix.Interact.IO;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
  /// <summary>
  /// Used for ACD agent login
  /// </summary>
  public class ACDLoginCommand : PCPCommand
  {
    private string _extension;
    private string _pin;
    private uint _mask;
    private byte[] _encodingKey;

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ACDLoginCommand"/> class.
    /// </summary>
    public ACDLoginCommand() : base(Command.ACDLogin)
    {
    }

    /// <summary>
    /// Takes the key bytes from the authentication response's data.
    /// </summary>
    internal ACDLoginCommand(AuthResponseCmd response) : base(Command.ACDLogin)
    {
      encodingKey = response.Data;
    }

    #endregion

    #region Presentation

    private string Ext
    {
      get => _extension;
      set => _extension = value;
    }

    private string Pin
    {
      get => _pin;
      set => _pin = value;
    }

    private uint Mask
    {
      get => _mask;
      set => _mask = value;
    }

    private byte[] EncodingKey
    {
      get => _encodingKey;
      set => _encodingKey = value;
    }

    private byte[] encodingKey
    {
      set
      {
        // Stores a reversed copy, so the Arc4 key uses the response bytes in opposite order.
        EncodingKey = value.Reverse().ToArray();
      }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Determines whether [is valid command] [the specified expected command].
    /// </summary>
    /// <param name="cmd">The expected command.</param>
    /// <returns></returns>
    protected override bool isValidCommand(Command cmd)
    {
      return cmd == Command.ACDLogin;
    }

    /// <summary>
    /// Sets the login mask.
    /// </summary>
    /// <param name="ext">The ext.</param>
    /// <param name="pin">The pin.</param>
    /// <param name="mask">The mask.</param>
    public void SetLoginMask(string ext, string pin, uint mask)
    {
      Ext = ext;
      Pin = pin;
      Mask = mask;
    }

    /// <summary>
    /// To the bytes.
    /// </summary>
    /// <returns></returns>
    public override byte[] ToBytes()
    {
      byte[] buffer = null;
      // When both extension and PIN are null, the else branch sends the bare command with neither
      // the data tag nor the mask tag.
      if (Ext != null || Pin != null)
      {
        PCPTag mask = null;
        PCPTag data = null;
        // Each field is followed by 64 zero bytes.
        uint extlen = 64;
        uint pinlen = 64;
        byte[] extbytes = stringToBytes(Ext);
        byte[] pinbytes = stringToBytes(Pin);
        int extpinSize = (int)(extlen + pinlen);
        int extLength = extbytes.Length;
        int pinLength = pinbytes.Length;
        int length = extLength + pinLength;
        // The layout is the extension bytes, 64 zeros, the PIN bytes, then 64 zeros. For a 4-byte
        // extension and a 4-byte PIN this gives 136 bytes: extension at 0–3, zeros at 4–67, PIN at
        // 68–71 and zeros at 72–135.
        byte[] unencryptedData = new byte[length + extpinSize];
        System.Array.Copy(extbytes, unencryptedData, extLength);
        // Copies 64 zero bytes from a 128-byte source. The new buffer is already zeroed, so these
        // copies only lay out the padding explicitly.
        System.Array.Copy(new byte[extpinSize], 0, unencryptedData, extLength, (int)extlen);
        System.Array.Copy(pinbytes, 0, unencryptedData, extLength + (int)extlen, pinLength);
        System.Array.Copy(new byte[extpinSize], 0, unencryptedData, extLength + pinLength + (int)extlen, (int)pinlen);
        Arc4Key key;
        // Builds the cipher state from the reversed response key.
        Arc4.PrepareKey(EncodingKey, out key);
        // The buffer is passed by ref and holds the encrypted bytes afterwards, despite its name.
        Arc4.Process(ref unencryptedData, ref key);
        data = new PCPTag(Tag.ACDLoginData, unencryptedData);
        // The mask goes out as a plain value and is not encrypted.
        mask = new PCPTag(Tag.ACDLoginMask, Mask);
        buffer = base.ToBytes(data, mask);
      }
      else
      {
        buffer = base.ToBytes();
      }

      return buffer;
    }

    private byte[] stringToBytes(string def)
    {
      return Interact.Utility.CharacterEncoder.GetBytes(def);
    }

    #endregion
  }
}
