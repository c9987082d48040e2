// Stands in for the Android device's touch screen and Back key: desktop MonoGame has no touch
// source, so left mouse presses on the game window become touches, and a virtual SDL game
// controller's Back button is the device's Back key.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace AndroidHost
{
	public static class Device
	{
		private const string Sdl = "libSDL2-2.0.so.0";
		private const uint SdlKeyDown = 0x300;
		private const uint SdlMouseMotion = 0x400;
		private const uint SdlMouseButtonDown = 0x401;
		private const uint SdlMouseButtonUp = 0x402;
		private const uint SdlControllerButtonDown = 0x651;
		private const uint SdlTouchMouseId = 0xFFFFFFFF;
		private const int SdlKeyEscape = 27;
		private const int SdlJoystickTypeGameController = 1;
		// In SDL's default mapping of a virtual game controller, button 4 is Back.
		private const int BackButton = 4;
		private const int TouchId = 1;

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int SdlEventFilter(IntPtr userData, IntPtr sdlEvent);

		[DllImport(Sdl)] private static extern void SDL_AddEventWatch(SdlEventFilter filter, IntPtr userData);
		[DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
		[DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
		[DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

		[UnsafeAccessor(UnsafeAccessorKind.Method, Name = "AddEvent")]
		private static extern void AddEvent(TouchPanelState touchPanel, int id, TouchLocationState state, Vector2 position, bool isMouse);

		// Kept alive as long as SDL may call it.
		private static SdlEventFilter Watch;
		private static TouchPanelState TouchPanel;
		private static IntPtr BackKey;
		private static bool Touching;

		/// <summary>
		/// Joins the touch screen and the Back key to the game's window (on the game thread, once
		/// MonoGame has started SDL).
		/// </summary>
		public static void Attach(GameWindow window)
		{
			TouchPanel = Microsoft.Xna.Framework.Input.Touch.TouchPanel.GetState(window);
			BackKey = SDL_JoystickOpen(SDL_JoystickAttachVirtual(SdlJoystickTypeGameController, 6, 15, 0));
			Watch = OnSdlEvent;
			SDL_AddEventWatch(Watch, IntPtr.Zero);
		}

		/// <summary>
		/// Presses Back: SDL reports the press at the next frame's event pump, and the watch
		/// releases it there, so the game sees Back pressed in exactly one frame.
		/// </summary>
		public static void PressBack()
		{
			SDL_JoystickSetVirtualButton(BackKey, BackButton, 1);
		}

		private static int OnSdlEvent(IntPtr userData, IntPtr sdlEvent)
		{
			uint type = (uint)Marshal.ReadInt32(sdlEvent, 0);
			switch (type)
			{
				case SdlControllerButtonDown:
					SDL_JoystickSetVirtualButton(BackKey, BackButton, 0);
					break;
				case SdlKeyDown:
					// keysym.sym, not a key repeat
					if (Marshal.ReadInt32(sdlEvent, 20) == SdlKeyEscape && Marshal.ReadByte(sdlEvent, 13) == 0)
					{
						PressBack();
					}
					break;
				case SdlMouseButtonDown:
				case SdlMouseButtonUp:
				case SdlMouseMotion:
					if ((uint)Marshal.ReadInt32(sdlEvent, 12) == SdlTouchMouseId)
					{
						break;
					}
					var position = new Vector2(Marshal.ReadInt32(sdlEvent, 20), Marshal.ReadInt32(sdlEvent, 24));
					if (type == SdlMouseMotion)
					{
						// Motion while the left button is held
						if (Touching)
						{
							AddEvent(TouchPanel, TouchId, TouchLocationState.Moved, position, false);
						}
					}
					else if (Marshal.ReadByte(sdlEvent, 16) == 1)
					{
						Touching = type == SdlMouseButtonDown;
						AddEvent(TouchPanel, TouchId, Touching ? TouchLocationState.Pressed : TouchLocationState.Released, position, false);
					}
					break;
			}
			return 1;
		}
	}
}
