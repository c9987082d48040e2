/*
 * Writes and reads one file that starts with a fixed GUID identifying its kind, followed by the
 * fields serialized by the inherited CFileData Save and Load. Load falls back to Create when
 * reading cannot begin, and it rejects a file whose GUID differs from the expected one. It saves
 * straight away when the loaded data or any member reports being baptized.
 */
using System;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// Manager for all file accesses.
   /// </summary>
   abstract class CFileBase : CFileData, IDisposable
   {
      #region Fields

      private readonly Guid FileId;
      protected CFileReadWrite FileReadWrite;

      #endregion // Fields

      #region Construction

      /// <param name="fieldNames">To calculate shortest possible field names.</param>
      public CFileBase(string fileName, Guid fileId_, int latestVersion, params string[] fieldNames)
         : base(latestVersion, fieldNames)
      {
         this.FileId = fileId_;
         this.FileReadWrite = new CFileReadWrite(fileName);
      }

      public virtual void Dispose()
      {
         Utilities.SafeDispose(ref FileReadWrite);
      }

      #endregion // Construction

      #region Public

      public void Save()
      {
         // EndReadWrite sits in the finally block so the file is closed even if serializing
         // throws.
         FileReadWrite.BeginWrite();         
         try
         {
            FileReadWrite.WriteGuid(FileId);
            Save(FileReadWrite);
         }
         finally
         {
            FileReadWrite.EndReadWrite();
         }
      }

      public void Load()
      {
         // With no readable file, Create sets the defaults and nothing is written until the next
         // Save.
         if (!FileReadWrite.BeginRead())
         {
            Create();
            return;
         }

         try
         {
            Guid fileId = FileReadWrite.ReadGuid();
            if (fileId != FileId)
            {
               throw new Exception("Unexpected file ID.");
            }

            Load(FileReadWrite);
         }
         finally
         {
            FileReadWrite.EndReadWrite();
         }

         // This runs after EndReadWrite because Save opens the file again for writing.
         if (base.Baptized || AnyMemberBaptized())
         {
            Save();
         }
      }

      #endregion // Public

   }
}
