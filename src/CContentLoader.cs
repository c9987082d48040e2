/*
 * Loads game content one asset per call, keyed by enum-style ids, so that loading can be spread
 * over many frames. Each loader walks its id sequence with one enumerator. LoadNext loads the next
 * id through the ContentManager into a dictionary, and the indexer reads the asset back
 * afterwards. An id whose integer value is 0 is never loaded and can never be read. The four
 * subclasses each fix the id enum, the asset type and the folder, and CLoadingTextureManager loads
 * its whole set during construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace SolviZa.ZucchiniTablet
{
   class CContentLoader<TIdType, TValueType>
   {
      private Dictionary<TIdType, TValueType> LoadedContent;

      private readonly string ContentPath;
      private readonly ContentManager ContentManager;

      private IEnumerable<TIdType> IdValues;
      /// <summary>
      /// Created once in the constructor and advanced only by LoadNext, so each id is visited at
      /// most once, and nothing restarts the walk once it reaches the end.
      /// </summary>
      private IEnumerator<TIdType> IdEnumerator;

      /// <summary>
      /// Throws for the 0 id and for any id that LoadNext has not reached yet, so callers must
      /// finish loading before they read.
      /// </summary>
      public TValueType this[TIdType index]
      {
         get
         {
            if (this.IsIdSpecialUnknown(index))
            {
               throw new Exception("Cannot access \"Unknown\" asset.");
            }

            if (!this.LoadedContent.ContainsKey(index))
            {
               throw new Exception("Asset not yet loaded!\n" + index.ToString());
            }
            return this.LoadedContent[index];
         }
      }

      /// <summary>
      /// Counts every id, including the skipped 0 id, which matches the number of LoadNext calls
      /// that return true.
      /// </summary>
      public int AssetCount { get { return this.IdValues.Count(); } }

      public CContentLoader(ContentManager contentManager_, string contentPath_, IEnumerable<TIdType> idValues_)
      {
         this.ContentManager = contentManager_;
         this.ContentPath = contentPath_;
         this.IdValues = idValues_;
         this.IdEnumerator = this.IdValues.GetEnumerator();

         this.LoadedContent = new Dictionary<TIdType, TValueType>(this.IdValues.Count());
      }

      /// <summary>
      /// Returns true if there were more assets to load
      /// </summary>
      /// <returns>True if any assets left</returns>
      public bool LoadNext()
      {
         // See if no more left
         if (!this.IdEnumerator.MoveNext())
         {
            return false;
         }

         // Get next enum
         var id = this.IdEnumerator.Current;
         
         // Skip special unknown
         if (!this.IsIdSpecialUnknown(id))
         {
            var idStr = id.ToString();
            // Underscores become folder separators. For example, CTextureManager with prefix ""
            // turns JournalLog_Delete1 into "Images\\JournalLog\\Delete1".
            var contentName = this.ContentPath + idStr.Replace('_', '\\');
            var loadedVal = this.ContentManager.Load<TValueType>(contentName);
            // Dictionary.Add throws if the same id appears twice in the sequence.
            this.LoadedContent.Add(id, loadedVal);
         }
         
         // Also returns true for the skipped 0 id, so a caller that counts true results counts it
         // as a step.
         return true;
      }

      private bool IsIdSpecialUnknown(TIdType id)
      {
         // Convert.ToInt32 needs an id that converts to int, such as an enum value, and throws for
         // types that don't convert.
         return Convert.ToInt32(id) == 0;
      }
   }

   class CTextureManager : CContentLoader<TTexture, Texture2D>
   {
      public CTextureManager(ContentManager contentManager, string folderPrefix = "")
         : base(contentManager, folderPrefix + "Images\\", (TTexture[])Enum.GetValues(typeof(TTexture))) { }
   }

   class CWavSoundManager : CContentLoader<TWavSound, SoundEffect>
   {
      public CWavSoundManager(ContentManager contentManager, string folderPrefix = "")
         : base(contentManager, folderPrefix + "Sounds\\", (TWavSound[])Enum.GetValues(typeof(TWavSound))) { }
   }

   class CFontManager : CContentLoader<TFont, SpriteFont>
   {
      public CFontManager(ContentManager contentManager, string folderPrefix = "")
         : base(contentManager, folderPrefix + "Fonts\\", (TFont[])Enum.GetValues(typeof(TFont))) { }
   }

   class CLoadingTextureManager : CContentLoader<TLoadingTexture, Texture2D>
   {
      public CLoadingTextureManager(ContentManager contentManager, string folderPrefix = "")
         : base(contentManager, folderPrefix + "Images\\", (TLoadingTexture[])Enum.GetValues(typeof(TLoadingTexture)))
      {
         // The loop body is empty because LoadNext does the work, so every loading texture can be
         // read as soon as construction returns.
         do { } while (this.LoadNext());
      }
   }
}
