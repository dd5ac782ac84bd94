/*
 * Lunar coin pickups are handled by the mod instead of the game: each living player gets a
 * configured shared amount, and the player who picked up the coin gets a configured extra amount.
 * Awake first parses both amounts from the BepInEx config into a Config instance. It then hooks
 * the pickup interaction. The hook reads those parsed fields each time a coin is picked up.
 */
using BepInEx;
using BepInEx.Configuration;
using RoR2;
using System;

namespace LunarCoinShareOnPickup
{
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.brilavex.LunarCoinShareOnPickup", "LunarCoinShareOnPickup", "4.0.0")]
    public class LunarCoinShareOnPickup : BaseUnityPlugin
    {
        /// <summary>
        /// Holds the parsed coin amounts. Both stay 0 until InitConfig runs in Awake.
        /// </summary>
        private Config config = new Config();

        public void Awake()
        {
            config.InitConfig(Config);

            HookLunarCoinDistribution();
        }

        public void HookLunarCoinDistribution()
        {
            // For coin pickups, orig is never called, so the game's own coin award does not run.
            // The coin is removed only by the Destroy calls below.
            On.RoR2.GenericPickupController.OnInteractionBegin += (orig, self, activator) =>
            {

                if (self.pickupIndex == PickupCatalog.FindPickupIndex("LunarCoin.Coin0"))
                {
                    if (config.sharedLunarCoinAmount != 0)
                    {
                        // Players whose master is dead and out of lives are skipped and receive
                        // nothing.
                        for (int i = 0; i < PlayerCharacterMasterController.instances.Count; i++)
                        {
                            CharacterMaster characterMaster = PlayerCharacterMasterController.instances[i].master;
                            if (!characterMaster.IsDeadAndOutOfLivesServer())
                            {
                                PlayerCharacterMasterController.instances[i].networkUser.AwardLunarCoins(config.sharedLunarCoinAmount);
                                UnityEngine.Object.Destroy(self.gameObject);
                            }
                        }
                    }

                    if (config.unsharedLunarCoinAmount != 0)
                    {
                        // The extra amount goes through the activator's CharacterBody to its
                        // master's player controller and network user.
                        activator.GetComponent<CharacterBody>().master.playerCharacterMasterController.networkUser.AwardLunarCoins(config.unsharedLunarCoinAmount);
                        UnityEngine.Object.Destroy(self.gameObject);
                    }
                }
                else
                {
                    // Pickups other than the lunar coin go through the game's normal handling.
                    orig(self, activator);
                }
            };
        }
    }

    class Config
    {
        //Configs
        private static ConfigWrapper<string> SharedLunarCoinAmount { get; set; }
        private static ConfigWrapper<string> UnsharedLunarCoinAmount { get; set; }

        //Mod code accessors
        public uint sharedLunarCoinAmount = 0;
        public uint unsharedLunarCoinAmount = 0;

        public void InitConfig(ConfigFile config)
        {
            //Creation and accessors
            SharedLunarCoinAmount = config.Wrap("Shared Lunar Coins", "----Amount of shared Lunar Coins", $"Defines the amount of Lunar Coins each player in the lobby receives if one is picked up.         GameDefault:0\n", "1");
            UnsharedLunarCoinAmount = config.Wrap("Unshared Lunar Coins", "----Amount of unshared Lunar Coins", $"Defines the amount of extra Lunar Coins the person receives who picks up the Lunar Coin.         GameDefault:1\n", "0");

            //Code accesor setting
            sharedLunarCoinAmount = (uint) Math.Ceiling( StringToFloat(SharedLunarCoinAmount.Value, 1));
            unsharedLunarCoinAmount = (uint) Math.Ceiling( StringToFloat(UnsharedLunarCoinAmount.Value, 0.0f));
        }

        public float StringToFloat(string toFloat, float defaultValue)
        {
            try
            {
                // InvariantCulture makes "." the decimal separator whatever the system locale is.
                return Math.Abs(float.Parse(toFloat, System.Globalization.CultureInfo.InvariantCulture));
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
