/*
 * Wraps an Outlook attachment as read-only contact image data, loading the bytes lazily through a
 * caller-supplied function and building the unique id once from the attachment size.
 */
using System;
using Fensatix.Interact.Data.Contacts;
using OutlookAccess;

namespace App
{
  internal class ContactImageAdapter : ReadonlyContactImageData, CommonContactImageFormat
  {
    public ContactImageAdapter(BelletorOutlookAttachment attachment, Func<byte[]> loadBytes)
      : base()
    {
      this.bytesLoader = loadBytes;
      // The id is formatted from the attachment size alone, so attachments of equal size get equal
      // ids.
      this.uniqueId = string.Format(Strings.ReadString(147035), (object) attachment.Size);
    }

    public bool HasImage
    {
      get
      {
        // Reading Bytes here can call the loader, so this check may trigger the load.
        if(this.Bytes != null)
          return this.Bytes.Length > (int) ConstantTable.cb29d21a881d9e75717082368373e96b1(49056);
        return ConstantTable.cb29d21a881d9e75717082368373e96b1(49060) != 0;
      }
    }

    public string UniqueId
    {
      get
      {
        return this.uniqueId;
      }
    }

    public string ServerId
    {
      get
      {
        return string.Empty;
      }
    }

    public byte[] Bytes
    {
      get
      {
        // Only a non-empty cached array is reused; a null or empty result makes each later access
        // call the loader again.
        if(this.bytes != null)
        {
          if(this.bytes.Length != 0)
            return this.bytes;
        }
        this.bytes = this.bytesLoader();
        return this.bytes;
      }
    }

    private readonly string uniqueId;

    private byte[] bytes;

    private readonly Func<byte[]> bytesLoader;
  }
}
