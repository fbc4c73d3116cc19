// Stand-in for the host game's API (not the host itself): TaleWorlds.Engine scenes, entities, lights, particles, cameras.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Library;

namespace TaleWorlds.Engine
{
    public partial class Scene
    {
        private readonly List<GameEntity> _entities = new List<GameEntity>();
        public Scene(string name = "") { Name = name; }
        /// <summary>What the engine would load from a scene file, by scene name: given by whoever drives the host.</summary>
        public static readonly Dictionary<string, Action<Scene>> Loaders = new Dictionary<string, Action<Scene>>();
        public string Name { get; set; }
        public string GetName() => Name;
        public float TimeOfDay { get; set; } = 12f;
        public float FogDensity { get; private set; }
        public Vec3 FogColor { get; private set; }
        public float FogFalloff { get; private set; }
        public Vec3 FogAdvanced { get; private set; }
        public void SetFog(float fogDensity, ref Vec3 fogColor, float fogFalloff) { FogDensity = fogDensity; FogColor = fogColor; FogFalloff = fogFalloff; }
        public void SetFogAdvanced(float fogFalloffOffset, float fogFalloffMinFog, float fogFalloffStartDist) => FogAdvanced = new Vec3(fogFalloffOffset, fogFalloffMinFog, fogFalloffStartDist);
        public IReadOnlyList<GameEntity> Entities => _entities;
        internal void AddEntity(GameEntity e) { if (!_entities.Contains(e)) _entities.Add(e); }
        internal void RemoveEntity(GameEntity e) => _entities.Remove(e);
        public GameEntity FindEntityWithName(string name) => _entities.FirstOrDefault(e => e.Name == name);
        public GameEntity FindEntityWithTag(string tag) => _entities.FirstOrDefault(e => e.HasTag(tag));
        public IEnumerable<GameEntity> FindEntitiesWithTag(string tag) => _entities.Where(e => e.HasTag(tag)).ToList();
    }

    [Flags] public enum EntityFlags : uint { None = 0, ForceNotAddToMissionSync = 0x400 }

    public partial class GameEntity
    {
        private readonly List<string> _tags = new List<string>();
        private readonly List<GameEntity> _children = new List<GameEntity>();
        private readonly List<GameEntityComponent> _components = new List<GameEntityComponent>();
        private readonly List<ScriptComponentBehavior> _scripts = new List<ScriptComponentBehavior>();
        private MatrixFrame _frame = MatrixFrame.Identity;
        public Scene Scene { get; private set; }
        public string Name { get; set; } = "";
        public GameEntity Parent { get; private set; }
        public GameEntity Root => Parent == null ? this : Parent.Root;
        public bool IsRemoved { get; private set; }
        public int RemoveReason { get; private set; } = -1;
        public IReadOnlyList<string> Tags => _tags;
        public IReadOnlyList<GameEntityComponent> Components => _components;
        public EntityFlags EntityFlags { get; set; }
        public bool PhysicsEnabled { get; private set; }
        public void SetPhysicsState(bool isEnabled, bool setChildren) { PhysicsEnabled = isEnabled; if (setChildren) foreach (var c in _children) c.SetPhysicsState(isEnabled, true); }
        public static GameEntity CreateEmpty(Scene scene, bool isModifiableFromEditor = true) { var e = new GameEntity { Scene = scene }; scene?.AddEntity(e); return e; }
        /// <summary>
        /// Instantiate loads nothing here: the new entity is empty, named and tagged with the
        /// prefab name and given the frame, whereas the engine builds it from the prefab's own
        /// content.
        /// </summary>
        public static GameEntity Instantiate(Scene scene, string prefabName, MatrixFrame frame) { var e = CreateEmpty(scene); e.Name = prefabName; e.AddTag(prefabName); e._frame = frame; return e; }
        /// <summary>
        /// The copy takes only the name, frame and tags, and gets no scene, children or components,
        /// whereas the engine copies the whole prefab entity.
        /// </summary>
        public static GameEntity CopyFromPrefab(GameEntity prefab) { var e = new GameEntity { Name = prefab.Name, _frame = prefab._frame }; e._tags.AddRange(prefab._tags); return e; }
        public bool HasTag(string tag) => _tags.Contains(tag);
        public void AddTag(string tag) { if (!_tags.Contains(tag)) _tags.Add(tag); }
        public void RemoveTag(string tag) => _tags.Remove(tag);
        /// <summary>
        /// autoLocalizeFrame is ignored, so the child's local frame stays as it was; in the engine
        /// a true value rewrites it so that the child keeps its global placement.
        /// </summary>
        public void AddChild(GameEntity child, bool autoLocalizeFrame = false) { child.Parent?._children.Remove(child); child.Parent = this; _children.Add(child); if (Scene != null) { child.Scene = Scene; Scene.AddEntity(child); } }
        public IEnumerable<GameEntity> GetChildren() => _children.ToList();
        public void GetChildrenRecursive(ref List<GameEntity> children) { foreach (var c in _children) { children.Add(c); c.GetChildrenRecursive(ref children); } }
        public void Remove(int removeReason) { foreach (var c in _children.ToList()) c.Remove(removeReason); Parent?._children.Remove(this); Parent = null; Scene?.RemoveEntity(this); IsRemoved = true; RemoveReason = removeReason; }
        public MatrixFrame GetFrame() => _frame;
        public void SetFrame(ref MatrixFrame frame) => _frame = frame;
        /// <summary>
        /// MatrixFrame.TransformToParent here only adds origins, so a global frame ignores the
        /// parent's rotation and keeps the child's own local rotation, instead of composing the two
        /// as the engine does.
        /// </summary>
        public MatrixFrame GetGlobalFrame() => Parent == null ? _frame : new MatrixFrame(_frame.rotation, Parent.GetGlobalFrame().TransformToParent(_frame.origin));
        public void SetGlobalFrame(in MatrixFrame frame) => _frame = Parent == null ? frame : new MatrixFrame(frame.rotation, Parent.GetGlobalFrame().TransformToLocal(frame.origin));
        public Vec3 GlobalPosition => GetGlobalFrame().origin;
        public void AddComponent(GameEntityComponent component) { component.Entity = this; _components.Add(component); }
        public bool RemoveComponent(GameEntityComponent component) => _components.Remove(component);
        public void ClearComponents() => _components.Clear();
        public void AddParticleSystemComponent(string particleid) => AddComponent(new ParticleSystem(particleid));
        public void RemoveAllParticleSystems() => _components.RemoveAll(c => c is ParticleSystem);
        public void AddLight(Light light) => AddComponent(light);
        public Light GetLight() => _components.OfType<Light>().FirstOrDefault();
        public void AddScriptComponent(ScriptComponentBehavior script) { script.GameEntity = this; _scripts.Add(script); }
        public T GetFirstScriptOfType<T>() where T : ScriptComponentBehavior => _scripts.OfType<T>().FirstOrDefault();
        public IEnumerable<ScriptComponentBehavior> GetScriptComponents() => _scripts.ToList();
        public override string ToString() => Name;
    }

    public abstract partial class GameEntityComponent
    {
        public GameEntity Entity { get; internal set; }
        public GameEntity GetEntity() => Entity;
    }

    public abstract partial class ScriptComponentBehavior
    {
        public GameEntity GameEntity { get; internal set; }
    }

    public partial class Light : GameEntityComponent
    {
        public float Radius { get; set; }
        public float Intensity { get; set; }
        public Vec3 LightColor { get; set; } = new Vec3(1, 1, 1);
        public MatrixFrame Frame { get; set; } = MatrixFrame.Identity;
        public static Light CreatePointLight(float lightRadius) => new Light { Radius = lightRadius };
    }

    public partial class ParticleSystem : GameEntityComponent
    {
        public string Name { get; }
        public MatrixFrame LocalFrame { get; set; } = MatrixFrame.Identity;
        public ParticleSystem(string name) { Name = name; }
        public static ParticleSystem CreateParticleSystemAttachedToBone(string systemName, Skeleton skeleton, sbyte boneIndex, ref MatrixFrame boneLocalFrame) { var p = new ParticleSystem(systemName) { LocalFrame = boneLocalFrame }; skeleton.AddComponentToBone(boneIndex, p); return p; }
        public static ParticleSystem CreateParticleSystemAttachedToEntity(string systemName, GameEntity parentEntity, ref MatrixFrame boneLocalFrame) { var p = new ParticleSystem(systemName) { LocalFrame = boneLocalFrame }; parentEntity.AddComponent(p); return p; }
    }

    public partial class Skeleton
    {
        public readonly Dictionary<sbyte, List<GameEntityComponent>> BoneComponents = new Dictionary<sbyte, List<GameEntityComponent>>();
        public void AddComponentToBone(sbyte boneIndex, GameEntityComponent component) { if (!BoneComponents.TryGetValue(boneIndex, out var l)) BoneComponents[boneIndex] = l = new List<GameEntityComponent>(); l.Add(component); }
        /// <summary>
        /// Every bone reports the identity frame in this stub, instead of its real pose.
        /// </summary>
        public MatrixFrame GetBoneEntitialFrameWithIndex(sbyte boneIndex) => MatrixFrame.Identity;
    }

    public partial class Camera
    {
        public MatrixFrame Frame { get; set; } = MatrixFrame.Identity;
        public GameEntity Entity { get; set; }
        public float FovVertical { get; private set; } = 1.0f;
        public float AspectRatio { get; private set; } = 16f / 9f;
        public float Near { get; private set; } = 0.1f;
        public float Far { get; private set; } = 1000f;
        public bool IsReleased { get; private set; }
        public static Camera CreateCamera() => new Camera();
        public void FillParametersFrom(Camera otherCamera) { Frame = otherCamera.Frame; FovVertical = otherCamera.FovVertical; AspectRatio = otherCamera.AspectRatio; Near = otherCamera.Near; Far = otherCamera.Far; }
        public float GetFovVertical() => FovVertical;
        public void SetFovVertical(float verticalFov, float aspectRatio, float newDNear, float newDFar) { FovVertical = verticalFov; AspectRatio = aspectRatio; Near = newDNear; Far = newDFar; }
        public void ReleaseCamera() => IsReleased = true;
    }
}
