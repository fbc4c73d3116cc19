/*
 * Toggles a Gauntlet UI layer bound to the "PetsManagement" movie on top of the current screen.
 * Static fields hold the one layer, movie and view model. When no layer is held, CreateVMLayer
 * builds one, captures all input and takes focus. When a layer is held, it tears it down instead,
 * so two calls open and then close the screen. DeleteVMLayer does only the teardown.
 */
using Helpers;
using PetSystem.PetVM;
using System;
using System.Runtime.CompilerServices;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;

namespace PetSystem.PetManagment
{
	public class PetMain : ScreenBase
	{
		private static GauntletLayer _gauntletLayer;


		private static GauntletMovie _gauntletMovie;


		private static PetSystemVM _dataSource;

		public static void CreateVMLayer()
		{
			try
			{
				if (_gauntletLayer == null)
				{
					_gauntletLayer = new GauntletLayer(2000, "GauntletLayer", false);
					if (_dataSource == null)
					{
						_dataSource = new PetSystemVM();
					}
					// The view model is refreshed before the movie is bound to it.
					_dataSource.RefreshValues();
					_gauntletMovie = (GauntletMovie)_gauntletLayer.LoadMovie("PetsManagement", _dataSource);


					// Blocks all input from reaching the screen underneath while the layer is
					// open; the teardown resets this.
					_gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);
					ScreenManager.TopScreen.AddLayer(_gauntletLayer);
					_gauntletLayer.IsFocusLayer = true;
					ScreenManager.TrySetFocus(_gauntletLayer);
				}
				else
				{
					ScreenBase topScreen = ScreenManager.TopScreen;
					if (_gauntletLayer != null)
					{
						_gauntletLayer.InputRestrictions.ResetInputRestrictions();
						_gauntletLayer.IsFocusLayer = false;
						if (_gauntletMovie != null)
						{
							_gauntletLayer.ReleaseMovie(_gauntletMovie);
						}
						topScreen.RemoveLayer(_gauntletLayer);
					}


					// Clearing all three lets the next call open a fresh layer with a new view
					// model.
					_gauntletLayer = null;
					_gauntletMovie = null;
					_dataSource = null;
				}
			}
			catch (Exception ex)
			{
				// Errors are shown in game and written to the console instead of propagating.
				InformationManager.DisplayMessage(new InformationMessage(ex.ToString()));
				Console.WriteLine(ex);
			}
		}

		public static void DeleteVMLayer()
		{
			ScreenBase topScreen = ScreenManager.TopScreen;
			if (_gauntletLayer != null)
			{
				_gauntletLayer.InputRestrictions.ResetInputRestrictions();
				_gauntletLayer.IsFocusLayer = false;
				if (_gauntletMovie != null)
				{
					_gauntletLayer.ReleaseMovie(_gauntletMovie);
				}
				topScreen.RemoveLayer(_gauntletLayer);
			}


			_gauntletLayer = null;
			_gauntletMovie = null;
			_dataSource = null;
		}
	}
}
