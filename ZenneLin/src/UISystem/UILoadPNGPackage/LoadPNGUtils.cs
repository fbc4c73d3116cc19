/*
 * Registers PNG files from a module asset folder as Gauntlet UI sprites at run time. A single
 * shared instance holds per-sprite settings: size, sheet offsets, sheet ID, sheet count and part
 * name. Callers set these through chained Set methods, then call one of three LoadPNG overloads:
 * one file by name, every PNG in a folder, or every PNG in a folder matched in sorted order to a
 * list of setting tuples. Each load wraps the engine texture as a 2D texture and adds a sprite
 * category, a sprite part and a generic sprite to UIResourceManager.SpriteData, then reinitializes
 * the brush factory. Settings left at zero or null fall back to defaults, and Clear resets them
 * after each sprite.
 */
using System;
using System.IO;
using System.Linq;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.Library;
using TaleWorlds.TwoDimension;

namespace ZenneLin.UISystem.UILoadPNGPackage
{
	internal class LoadPNGUtils
	{
		/// <summary>
		/// Lazy builds the single instance on the first read of Instance, and the private
		/// constructor keeps other code from creating another, so all callers share the settings
		/// below.
		/// </summary>
		private static readonly Lazy<LoadPNGUtils> loadPNGUtils = new Lazy<LoadPNGUtils>(() => new LoadPNGUtils());

		public static LoadPNGUtils Instance { get { return loadPNGUtils.Value; } }

		private LoadPNGUtils() { }

		/// <summary>
		/// Subfolder of the module's AssetSources directory that the current load reads from; Clear
		/// does not reset it.
		/// </summary>
		private string UIFolder { get; set; } = null;

		/// <summary>
		/// Zero means the texture's own width is used when the sprite is built; Height works the
		/// same way.
		/// </summary>
		private int Width { get; set; } = 0;

		private int Height { get; set; } = 0;

		private string XmlUseName { get; set; } = null;

		/// <summary>
		/// Offsets of the sprite part within its sheet; a zero value stays zero.
		/// </summary>
		private int SheetX { get; set; } = 0;

		private int SheetY { get; set; } = 0;

		/// <summary>
		/// Zero falls back to sheet 1 at load time.
		/// </summary>
		private int SheetID { get; set; } = 0;

		/// <summary>
		/// Sheet count passed to the new SpriteCategory; zero falls back to 1.
		/// </summary>
		private int SpriteSheetCount { get; set; } = 0;

		/// <summary>
		/// Each setter stores its value on the shared instance and returns it so calls chain, e.g.
		/// Instance.SetWidth(64).SetHeight(32).LoadPNG(folder, name); the value stays until a
		/// LoadPNG call clears it.
		/// </summary>
		public LoadPNGUtils SetWidth(int width)
		{
			Width = width;
			return Instance;
		}

		public LoadPNGUtils SetHeight(int height)
		{
			Height = height;
			return Instance;
		}

		public LoadPNGUtils SetXmlUseName(string xmlUseName)
		{
			XmlUseName = xmlUseName;
			return Instance;
		}

		public LoadPNGUtils SetSheetX(int sheetX)
		{
			SheetX = sheetX;
			return Instance;
		}

		public LoadPNGUtils SetSheetY(int sheetY)
		{
			SheetY = sheetY;
			return Instance;
		}

		public LoadPNGUtils SetSheetID(int sheetID)
		{
			SheetID = sheetID;
			return Instance;
		}

		public LoadPNGUtils SetSpriteSheetCount(int spriteSheetCount)
		{
			SpriteSheetCount = spriteSheetCount;
			return Instance;
		}

		/// <summary>
		/// Resets every per-sprite setting to its zero or null marker, so the next sprite starts
		/// from texture size, sheet 1 and its own file name.
		/// </summary>
		private void Clear()
		{
			Width = 0;
			Height = 0;
			XmlUseName = null;
			SheetX = 0;
			SheetY = 0;
			SheetID = 0;
			SpriteSheetCount = 0;
		}

		/// <summary>
		/// Loads one PNG by name and adds the extension when the name lacks ".png"; unlike the
		/// folder overloads it does not check that the directory exists first.
		/// </summary>
		public void LoadPNG(string folder, string name)
		{
			UIFolder = folder;
			TaleWorlds.Engine.Texture texture = null;
			SpriteData spriteData = UIResourceManager.SpriteData;

			if(name.Contains(".png"))
			{
				texture = TaleWorlds.Engine.Texture.LoadTextureFromPath(name, BasePath.Name + $"Modules/TheLandOfZaltavo/AssetSources/{UIFolder}");
			}
			else
			{
				texture = TaleWorlds.Engine.Texture.LoadTextureFromPath(name + ".png", BasePath.Name + $"Modules/TheLandOfZaltavo/AssetSources/{UIFolder}");
			}

			texture.PreloadTexture(true);
			TaleWorlds.TwoDimension.Texture tex = new TaleWorlds.TwoDimension.Texture(new EngineTexture(texture));
			// The category ID is the name with every ".png" removed, so "banner.png" and "banner"
			// both give "banner"; this ID also names the sprite and, by default, the sprite part.
			string spriteCategoryID = name.Replace(".png", string.Empty);
			if (SpriteSheetCount == 0) { SpriteSheetCount = 1; }
			// The category is added, then read back from the collection, so later steps work on
			// the registered instance.
			spriteData.SpriteCategories.Add(spriteCategoryID, new SpriteCategory(spriteCategoryID, spriteData, SpriteSheetCount, false));
			SpriteCategory spriteCategory = spriteData.SpriteCategories[spriteCategoryID];
			spriteCategory.SpriteSheets.Add(tex);
			// With no size set, a 256 by 128 texture gives a 256 by 128 sheet and part; only sheet
			// slot 0 receives a size.
			if (Width == 0) { Width = tex.Width; }
			if (Height == 0) { Height = tex.Height; }
			spriteCategory.SheetSizes[0] = new Vec2i(Width, Height);
			// Load runs only after the sheet texture and its size are in place.
			spriteCategory.Load(UIResourceManager.ResourceContext, UIResourceManager.UIResourceDepot);


			SpritePart spritePart = new SpritePart(spriteCategoryID, spriteCategory, Width, Height);

			if (SheetX == 0) { SheetX = 0; }
			if (SheetY == 0) { SheetY = 0; }
			spritePart.SheetX = SheetX;
			spritePart.SheetY = SheetY;

			if (SheetID == 0) { SheetID = 1; }
			spritePart.SheetID = SheetID;

			// A custom XmlUseName registers the part under a name other than the category ID;
			// otherwise the file name is used.
			if (XmlUseName == null) { XmlUseName = spriteCategoryID; }

			spriteData.SpritePartNames.Add(XmlUseName, spritePart);
			spritePart.UpdateInitValues();
			Sprite sprite = new SpriteGeneric(spriteCategoryID, spritePart);
			spriteData.SpriteNames.Add(sprite.Name, sprite);


			// The brush factory is reinitialized once, after the sprite is registered.
			UIResourceManager.BrushFactory.Initialize();

			// Clearing here means settings made before this call apply to this sprite only.
			this.Clear();
		}

		/// <summary>
		/// Loads every *.png in the folder in the order GetFiles returns them; if the folder does
		/// not exist, nothing is loaded and the brush factory is not reinitialized.
		/// </summary>
		public void LoadPNG(string folder)
		{
			UIFolder = folder;
			SpriteData spriteData = UIResourceManager.SpriteData;

			var di = new DirectoryInfo(BasePath.Name + $"Modules/TheLandOfZaltavo/AssetSources/{UIFolder}");

			if (di.Exists)
			{
				foreach (var file in di.GetFiles("*.png"))
				{
					TaleWorlds.Engine.Texture texture = TaleWorlds.Engine.Texture.LoadTextureFromPath(file.Name, BasePath.Name + $"Modules/TheLandOfZaltavo/AssetSources/{UIFolder}");
					texture.PreloadTexture(true);
					TaleWorlds.TwoDimension.Texture tex = new TaleWorlds.TwoDimension.Texture(new EngineTexture(texture));
					string spriteCategoryID = file.Name.Replace(".png", string.Empty);
					if (SpriteSheetCount == 0) { SpriteSheetCount = 1; }
					spriteData.SpriteCategories.Add(spriteCategoryID, new SpriteCategory(spriteCategoryID, spriteData, SpriteSheetCount, false));
					SpriteCategory spriteCategory = spriteData.SpriteCategories[spriteCategoryID];
					spriteCategory.SpriteSheets.Add(tex);
					if (Width == 0) { Width = tex.Width; }
					if (Height == 0) { Height = tex.Height; }
					spriteCategory.SheetSizes[0] = new Vec2i(Width, Height);
					spriteCategory.Load(UIResourceManager.ResourceContext, UIResourceManager.UIResourceDepot);


					SpritePart spritePart = new SpritePart(spriteCategoryID, spriteCategory, Width, Height);

					if (SheetX == 0) { SheetX = 0; }
					if (SheetY == 0) { SheetY = 0; }
					spritePart.SheetX = SheetX;
					spritePart.SheetY = SheetY;

					if (SheetID == 0) { SheetID = 1; }
					spritePart.SheetID = SheetID;

					if (XmlUseName == null) { XmlUseName = spriteCategoryID; }

					spriteData.SpritePartNames.Add(XmlUseName, spritePart);
					spritePart.UpdateInitValues();
					Sprite sprite = new SpriteGeneric(spriteCategoryID, spritePart);
					spriteData.SpriteNames.Add(sprite.Name, sprite);

					// Clear runs after each file, so chained settings made before the call apply
					// to the first file only, and later files use texture size, sheet 1 and their
					// own file name.
					this.Clear();
				}


				// Reinitialized once after all files instead of once per file.
				UIResourceManager.BrushFactory.Initialize();
			}
		}

		/// <summary>
		/// Pairs each PNG with the setting tuple at the same position in the file list, sorted by
		/// name with case ignored.
		/// </summary>
		public void LoadPNG(string folder, params (int width, int height, string xmluseName, int sheetX, int sheetY, int spriteSheetCount, int sheetID)[] values)
		{
			UIFolder = folder;
			SpriteData spriteData = UIResourceManager.SpriteData;

			var di = new DirectoryInfo(BasePath.Name + $"Modules/TheLandOfZaltavo/AssetSources/{UIFolder}");

			int count = 0;

			if (di.Exists)
			{
				// Sorting fixes the pairing: with "b.png" and "A.png" present, "A.png" takes
				// values[0] and "b.png" takes values[1].
				foreach (var file in di.GetFiles("*.png").OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase))
				{
					// Files past the end of values, or every file when values is null, keep the
					// cleared defaults, and zero or null fields in a tuple fall back just as
					// setter values do.
					if (values != null && count < values.Length)
					{
						SpriteSheetCount = values[count].spriteSheetCount;
						Width = values[count].width;
						Height = values[count].height;
						SheetX = values[count].sheetX;
						SheetY = values[count].sheetY;
						SheetID = values[count].sheetID;
						XmlUseName = values[count].xmluseName;

					}

					// count advances for every file, so the tuple index always equals the file's
					// position in sorted order.
					count++;

					TaleWorlds.Engine.Texture texture = TaleWorlds.Engine.Texture.LoadTextureFromPath(file.Name, BasePath.Name + $"Modules/TheLandOfZaltavo/AssetSources/{UIFolder}");
					texture.PreloadTexture(true);
					TaleWorlds.TwoDimension.Texture tex = new TaleWorlds.TwoDimension.Texture(new EngineTexture(texture));

					string spriteCategoryID = file.Name.Replace(".png", string.Empty);
					if (SpriteSheetCount == 0) { SpriteSheetCount = 1; }
					spriteData.SpriteCategories.Add(spriteCategoryID, new SpriteCategory(spriteCategoryID, spriteData, SpriteSheetCount, false));
					SpriteCategory spriteCategory = spriteData.SpriteCategories[spriteCategoryID];
					spriteCategory.SpriteSheets.Add(tex);
					if (Width == 0) { Width = tex.Width; }
					if (Height == 0) { Height = tex.Height; }
					spriteCategory.SheetSizes[0] = new Vec2i(Width, Height);
					spriteCategory.Load(UIResourceManager.ResourceContext, UIResourceManager.UIResourceDepot);


					SpritePart spritePart = new SpritePart(spriteCategoryID, spriteCategory, Width, Height);

					if (SheetX == 0) { SheetX = 0; }
					if (SheetY == 0) { SheetY = 0; }
					spritePart.SheetX = SheetX;
					spritePart.SheetY = SheetY;

					if (SheetID == 0) { SheetID = 1; }
					spritePart.SheetID = SheetID;

					if (XmlUseName == null) { XmlUseName = spriteCategoryID; }

					spriteData.SpritePartNames.Add(XmlUseName, spritePart);
					spritePart.UpdateInitValues();
					Sprite sprite = new SpriteGeneric(spriteCategoryID, spritePart);
					spriteData.SpriteNames.Add(sprite.Name, sprite);

					this.Clear();
				}

				UIResourceManager.BrushFactory.Initialize();
			}
		}
	}
}
