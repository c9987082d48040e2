/*
 * Holds the app-wide managers in static fields behind getters that throw until Init has run. Init
 * must be called once, with the content manager, graphics device and platform, before any manager
 * is used; it builds the managers in dependency order. Uninit disposes the sound manager and
 * settings file, drops the other references and clears the initialized flag, so Init may run
 * again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
	/// <summary>
	/// Contains globally accessible manager instances.
	/// </summary>
	internal static class Globals
	{
		#region Static fields

		/// <summary>
		/// Kept apart from the manager fields so callers such as the Android activity can test
		/// readiness without a getter throwing.
		/// </summary>
		private static bool _Initialized = false;
		private static CLoadingTextureManager _LoadingTextureManager;
		private static CTextureManager _TextureManager;
		private static CDrawManager _DrawManager;
		private static CTouchManager _TouchManager;
		private static CResolutionHelper _ResolutionHelper;
		private static CFontManager _FontManager;
		private static CSoundManager _SoundManager;
		private static CSettingsFile _SettingsFile;
		private static CWavSoundManager _WavSoundContent;
		private static IPlatform _Platform;
		private static CResumeManager _ResumeManager;

		#endregion
		#region Properties

		public static bool Initialized
		{
			get { return _Initialized; }
		}
		//---------------------------------------------------------------------------------------------
		public static CLoadingTextureManager LoadingTextureManager
		{
			get
			{
				// Every getter throws until Init has run, and again after Uninit has cleared its
				// field.
				if (_LoadingTextureManager == null) { throw new Exception("Globals.Init not called!"); }
				return _LoadingTextureManager;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CTextureManager TextureManager
		{
			get
			{
				if (_TextureManager == null) { throw new Exception("Globals.Init not called!"); }
				return _TextureManager;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CDrawManager DrawManager
		{
			get
			{
				if (_DrawManager == null) { throw new Exception("Globals.Init not called!"); }
				return _DrawManager;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CTouchManager TouchManager
		{
			get
			{
				if (_TouchManager == null) { throw new Exception("Globals.Init not called!"); }
				return _TouchManager;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CResolutionHelper ResolutionHelper
		{
			get
			{
				if (_ResolutionHelper == null) { throw new Exception("Globals.Init not called!"); }
				return _ResolutionHelper;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CFontManager FontManager
		{
			get
			{
				if (_FontManager == null) { throw new Exception("Globals.Init not called!"); }
				return _FontManager;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CSoundManager SoundManager
		{
			get
			{
				if (_SoundManager == null) { throw new Exception("Globals.Init not called!"); }
				return _SoundManager;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CSettingsFile SettingsFile
		{
			get
			{
				if (_SettingsFile == null) { throw new Exception("Globals.Init not called!"); }
				return _SettingsFile;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CWavSoundManager WavSoundContent
		{
			get
			{
				if (_WavSoundContent == null) { throw new Exception("Globals.Init not called!"); }
				return _WavSoundContent;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static IPlatform Platform
		{
			get
			{
				// Also throws if Init was given a null platform.
				if (_Platform == null) { throw new Exception("Globals.Init not called!"); }
				return _Platform;
			}
		}
		//---------------------------------------------------------------------------------------------
		public static CResumeManager ResumeManager
		{
			get
			{
				if (_ResumeManager == null) { throw new Exception("Globals.Init not called!"); }
				return _ResumeManager;
			}
		}

		#endregion
		#region Methods

		//---------------------------------------------------------------------------------------------
		public static void Init(ContentManager content, GraphicsDevice graphicsDevice,IPlatform platform_)
		{
			if (Initialized) { throw new Exception("Globals.Init called redundantly!"); }
			// The flag is set before any manager is built. If a constructor throws, later Init
			// calls throw as redundant, and the getters for managers not yet built keep throwing.
			_Initialized = true;

			// Prefix passed to the managers that load content.
			const string BasePath = "Tablet\\";

			_LoadingTextureManager = new CLoadingTextureManager(content, BasePath);
			_TextureManager = new CTextureManager(content, BasePath);
			// Order matters: DrawManager takes the resolution helper and SoundManager takes the
			// resume manager, so both are built before them.
			_ResolutionHelper = new CResolutionHelper(graphicsDevice);
			_DrawManager = new CDrawManager(graphicsDevice, _ResolutionHelper);
			_TouchManager = new CTouchManager();
			_ResumeManager = new CResumeManager();
			_SoundManager = new CSoundManager(_ResumeManager);
			_FontManager = new CFontManager(content, BasePath);
			_SettingsFile = new CSettingsFile();
			_WavSoundContent = new CWavSoundManager(content, BasePath);
			_Platform = platform_;
		}
		//---------------------------------------------------------------------------------------------
		public static void Uninit()
		{
			// Calling Uninit before Init, or calling it twice, does nothing.
			if (!Initialized) { return; }

			_Initialized = false;

			_LoadingTextureManager = null;
			_TextureManager = null;
			_ResolutionHelper = null;
			_DrawManager = null;
			_TouchManager = null;
			// Only the sound manager and the settings file are disposed; the other references are
			// just dropped.
			Utilities.SafeDispose(ref _SoundManager);
			_FontManager = null;
			Utilities.SafeDispose(ref _SettingsFile);
			_WavSoundContent = null;
			_ResumeManager = null;
			_Platform = null;
		}

		#endregion
	}
}
