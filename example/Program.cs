/*
 * Runs one pickup from the command line: starts the plugin, gives each argument after the first a
 * player with a body and a network user, lets the first player's body interact with the named
 * pickup, then prints every player's lunar coins and whether the pickup was removed.
 */
using RoR2;
using System;
using UnityEngine;

namespace Example
{
    // Plays the host: the mod loader starts the plugin, then the first player picks up.
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PICKUP PLAYER... (in, or out: dead and out of lives)");
                return;
            }
            // Awake is called by hand because AddComponent here does not run it, and it must come
            // before the pickup so that the plugin's setup applies to it.
            new GameObject().AddComponent<LunarCoinShareOnPickup.LunarCoinShareOnPickup>().Awake();

            Interactor picker = null;
            for (int i = 1; i < args.Length; i++)
            {
                GameObject body = new GameObject();
                CharacterMaster master = body.AddComponent<CharacterBody>().master = new CharacterMaster { deadAndOutOfLives = args[i] == "out" };
                master.playerCharacterMasterController = new PlayerCharacterMasterController { master = master, networkUser = new NetworkUser() };
                PlayerCharacterMasterController.instances.Add(master.playerCharacterMasterController);
                // Only the first player's body gets an Interactor, so that player is always the
                // picker.
                picker ??= body.AddComponent<Interactor>();
            }

            GenericPickupController pickup = new GameObject().AddComponent<GenericPickupController>();
            pickup.pickupIndex = PickupCatalog.FindPickupIndex(args[0]);
            pickup.OnInteractionBegin(picker);

            foreach (PlayerCharacterMasterController player in PlayerCharacterMasterController.instances)
            {
                Console.WriteLine($"{player.networkUser.lunarCoins} lunar coins");
            }
            Console.WriteLine(pickup.gameObject.destroyed ? "pickup gone" : "pickup still there");
        }
    }
}
