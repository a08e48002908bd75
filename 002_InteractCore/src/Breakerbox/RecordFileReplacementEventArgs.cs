using System;

namespace Fensatix.Interact.Phone
{
   /// <summary>
   /// An EventArgs class containing the new greeting file and the one it has replaced.
   /// </summary>
   public class RecordFileReplacementEventArgs : EventArgs
   {
      private readonly AudioFile _Old;

      private readonly AudioFile _New;

      public RecordFileReplacementEventArgs(AudioFile old, AudioFile @new)
      {
         _Old = old;

         _New = @new;
      }

      public AudioFile Old
      {
         get { return _Old; }
      }

      public AudioFile New
      {
         get { return _New; }
      }
   } // class RecordFileReplacementEventArgs
} // namespace Fensatix.Interact.Phone
