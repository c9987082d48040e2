/*
 * Plays a SoundEffect once on Android and stops it after a fixed time. The integer value of the
 * TWavSound enum is used as that time in milliseconds. Play creates a new instance, Update adds
 * the elapsed game time, and Stop or Dispose stops the instance and disposes it. PlayTimeMs set to
 * -1 means nothing is playing.
 */
using System;
using SolviZa.ZucchiniTablet;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SolviZa.ZucchiniAndroid
{
   class CAndroidWavSound : ISound
   {
      private readonly TWavSound EnumVal;
      private readonly SoundEffect XnaSoundEffect;

      private SoundEffectInstance Instance;
      /// <summary>
      /// -1 means idle, and 0 or more is the time played so far in milliseconds.
      /// </summary>
      private double PlayTimeMs = -1;

      public CAndroidWavSound(TWavSound wavSound, SoundEffect xnaSoundEffect_)
      {
         this.EnumVal = wavSound;
         this.XnaSoundEffect = xnaSoundEffect_;
      }

      public void Dispose()
      {
         if (this.IsPlaying())
         {
            this.Instance.Stop();
         }
         Utilities.SafeDispose(ref this.Instance);
      }

      public bool IsPlaying()
      {
         return (this.PlayTimeMs != -1);
      }

      public void Play()
      {
         // A Play call while the sound is playing is ignored, so the sound never overlaps itself.
         if (this.IsPlaying())
         {
            return;
         }

         this.Instance = this.XnaSoundEffect.CreateInstance();
         this.Instance.Play();
         this.PlayTimeMs = 0;
      }

      public void Stop()
      {
         if (!this.IsPlaying())
         {
            return;
         }
         this.Instance.Stop();
         Utilities.SafeDispose(ref this.Instance);
         this.PlayTimeMs = -1;
      }

      public void Update(GameTime gameTime)
      {
         if (!this.IsPlaying())
         {
            return;
         }
         this.PlayTimeMs += gameTime.ElapsedGameTime.TotalMilliseconds;
         // For example, an enum value of 1500 at about 16.7 ms per frame stops the sound after
         // roughly 90 updates.
         if (this.PlayTimeMs >= (int)this.EnumVal)
         {
            this.Stop();
         }
      }

      public void SetLooping(bool looping)
      {
         // Always throws, because this class does not support looping.
         throw new NotSupportedException("Looping is not supported for this sound.");
      }
   }
}
