// Plain stand-ins for the hosts that these machines lack: the game (RoR2, On.RoR2 for its hooks),
// the BepInEx mod loader and the Unity engine, with only the members that are called.
using RoR2;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class Object
    {
        public bool destroyed;

        /// <summary>
        /// This stub sets a flag at once, unlike Unity, which destroys the object after the current
        /// frame's update.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;
    }

    public class GameObject : Object
    {
        internal List<MonoBehaviour> components = new();

        /// <summary>
        /// This stub does not call Awake on the new component, unlike Unity, which runs it when the
        /// component is added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            components.Add(new T { gameObject = this });
            return (T)components[^1];
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    }
}

namespace BepInEx
{
    public class BepInPlugin : System.Attribute
    {
        public string GUID;

        public BepInPlugin(string guid, string name, string version) => GUID = guid;
    }

    public class BepInDependency : System.Attribute
    {
        public BepInDependency(string guid)
        {
        }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>
        /// This stub builds a fresh ConfigFile in the working folder on each access, unlike
        /// BepInEx, which keeps one per plugin in its config folder.
        /// </summary>
        public Configuration.ConfigFile Config => new(GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile(string path)
    {
        // Reads "key = value"; a key not there yet is written with its default for the user to edit.
        public ConfigWrapper<string> Wrap(string section, string key, string description, string defaultValue)
        {
            string line = (File.Exists(path) ? File.ReadAllLines(path) : []).FirstOrDefault(entry => entry.Split('=')[0].Trim() == key);
            if (line == null)
            {
                File.AppendAllText(path, $"[{section}]\n# {description.Trim()}\n{key} = {defaultValue}\n\n");
            }
            return new ConfigWrapper<string> { Value = line?.Split('=', 2)[^1].Trim() ?? defaultValue };
        }
    }

    public class ConfigWrapper<T>
    {
        public T Value;
    }
}

namespace RoR2
{
    public readonly record struct PickupIndex(string name);

    public static class PickupCatalog
    {
        public static PickupIndex FindPickupIndex(string name) => new(name);
    }

    public class GenericPickupController : MonoBehaviour
    {
        public PickupIndex pickupIndex;

        // The game's own handler, inside the hooks, takes the pickup off the ground.
        public void OnInteractionBegin(Interactor activator) => On.RoR2.GenericPickupController.Wrap((self, _) => Object.Destroy(self.gameObject))(this, activator);
    }

    public class PlayerCharacterMasterController
    {
        public static List<PlayerCharacterMasterController> instances = new();
        public CharacterMaster master;
        public NetworkUser networkUser;
    }

    public class CharacterMaster
    {
        public bool deadAndOutOfLives;
        public PlayerCharacterMasterController playerCharacterMasterController;

        public bool IsDeadAndOutOfLivesServer() => deadAndOutOfLives;
    }

    public class CharacterBody : MonoBehaviour
    {
        public CharacterMaster master;
    }

    public class Interactor : MonoBehaviour
    {
    }

    public class NetworkUser
    {
        public uint lunarCoins;

        public void AwardLunarCoins(uint count) => lunarCoins += count;
    }
}

namespace On.RoR2
{
    public static class GenericPickupController
    {
        public delegate void orig_OnInteractionBegin(global::RoR2.GenericPickupController self, Interactor activator);
        public delegate void hook_OnInteractionBegin(orig_OnInteractionBegin orig, global::RoR2.GenericPickupController self, Interactor activator);

        public static event hook_OnInteractionBegin OnInteractionBegin;

        // The newest hook runs first, each wrapping those added before it.
        internal static orig_OnInteractionBegin Wrap(orig_OnInteractionBegin orig) => (OnInteractionBegin?.GetInvocationList() ?? []).Cast<hook_OnInteractionBegin>().Aggregate(orig, (inner, hook) => (self, activator) => hook(inner, self, activator));
    }
}
