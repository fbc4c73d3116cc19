// Stand-in for the host game's API (not the host itself): textures, sprite data and UI resources for loose PNG sprites.
using System;
using System.Collections.Generic;
using System.IO;
using TaleWorlds.Library;
using TaleWorlds.TwoDimension;

namespace TaleWorlds.Library
{
    public partial struct Vec2i { public int X, Y; public Vec2i(int x = 0, int y = 0) { X = x; Y = y; } }
    public partial class ResourceDepot { }
}

namespace TaleWorlds.Engine
{
    public partial class Texture
    {
        public string Name { get; private set; }
        public string Path { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsLoaded { get; private set; }
        public static Texture LoadTextureFromPath(string fileName, string folder)
        {
            // Reads the whole file and takes width and height from the big-endian fields of the
            // PNG header, loading no image data. The engine's own loader decodes the image into a
            // texture.
            byte[] b = File.ReadAllBytes(System.IO.Path.Combine(folder, fileName));
            return new Texture { Name = fileName, Path = System.IO.Path.Combine(folder, fileName), Width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], Height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
        }
        /// <summary>
        /// Only sets the flag. In the engine this call loads the texture.
        /// </summary>
        public void PreloadTexture(bool blocking) => IsLoaded = true;
    }
}

namespace TaleWorlds.Engine.GauntletUI
{
    public partial class EngineTexture : ITexture
    {
        public EngineTexture(TaleWorlds.Engine.Texture engineTexture) { Texture = engineTexture; }
        public TaleWorlds.Engine.Texture Texture { get; }
        public int Width => Texture.Width;
        public int Height => Texture.Height;
    }

    public partial class EngineResourceContext : ITwoDimensionResourceContext { }

    public static partial class UIResourceManager
    {
        public static SpriteData SpriteData { get; } = new SpriteData("SpriteData");
        public static ITwoDimensionResourceContext ResourceContext { get; } = new EngineResourceContext();
        public static ResourceDepot UIResourceDepot { get; } = new ResourceDepot();
        public static TaleWorlds.GauntletUI.BrushFactory BrushFactory { get; } = new TaleWorlds.GauntletUI.BrushFactory();
    }
}

namespace TaleWorlds.GauntletUI
{
    public partial class BrushFactory
    {
        public int InitializeCount { get; private set; }
        /// <summary>
        /// Only counts calls, where the game loads brush definitions.
        /// </summary>
        public void Initialize() => InitializeCount++;
    }
}

namespace TaleWorlds.TwoDimension
{
    public partial interface ITexture { int Width { get; } int Height { get; } }
    public partial interface ITwoDimensionResourceContext { }

    public partial class Texture
    {
        public Texture(ITexture platformTexture) { PlatformTexture = platformTexture; }
        public ITexture PlatformTexture { get; }
        public int Width => PlatformTexture.Width;
        public int Height => PlatformTexture.Height;
    }

    public partial class SpriteData
    {
        public SpriteData(string name) { Name = name; }
        public string Name { get; }
        public Dictionary<string, SpriteCategory> SpriteCategories { get; } = new Dictionary<string, SpriteCategory>();
        public Dictionary<string, SpritePart> SpritePartNames { get; } = new Dictionary<string, SpritePart>();
        public Dictionary<string, Sprite> SpriteNames { get; } = new Dictionary<string, Sprite>();
        public Sprite GetSprite(string name) => SpriteNames.TryGetValue(name, out Sprite s) ? s : null;
    }

    public partial class SpriteCategory
    {
        public SpriteCategory(string name, SpriteData spriteData, int spriteSheetCount, bool alwaysLoad = false) { Name = name; SpriteData = spriteData; SpriteSheetCount = spriteSheetCount; SheetSizes = new Vec2i[spriteSheetCount]; }
        public string Name { get; }
        public SpriteData SpriteData { get; }
        public int SpriteSheetCount { get; }
        public List<Texture> SpriteSheets { get; } = new List<Texture>();
        public Vec2i[] SheetSizes { get; }
        public bool IsLoaded { get; private set; }
        /// <summary>
        /// Marks the category loaded without loading any sheet. The game loads each sheet texture
        /// through the resource context.
        /// </summary>
        public void Load(ITwoDimensionResourceContext resourceContext, ResourceDepot resourceDepot) => IsLoaded = true;
    }

    public partial class SpritePart
    {
        public SpritePart(string name, SpriteCategory category, int width, int height) { Name = name; Category = category; Width = width; Height = height; }
        public string Name { get; }
        public SpriteCategory Category { get; }
        public int Width { get; }
        public int Height { get; }
        public int SheetX { get; set; }
        public int SheetY { get; set; }
        public int SheetID { get; set; }
        public Texture Texture { get; private set; }
        public void UpdateInitValues() => Texture = SheetID >= 1 && SheetID <= Category.SpriteSheets.Count ? Category.SpriteSheets[SheetID - 1] : null;
    }

    public abstract partial class Sprite
    {
        protected Sprite(string name, int width, int height) { Name = name; Width = width; Height = height; }
        public string Name { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public partial class SpriteGeneric : Sprite
    {
        public SpriteGeneric(string name, SpritePart spritePart) : base(name, spritePart.Width, spritePart.Height) { SpritePart = spritePart; }
        public SpritePart SpritePart { get; }
    }
}
