/*
 * Drives Program.Main by writing a config file first and capturing console output, then checks the
 * coins each player ends with and whether the pickup is gone.
 */
using Example;
using RoR2;
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class PickupTests
    {
        private static string Run(string words, string shared, string unshared)
        {
            File.WriteAllText("com.brilavex.LunarCoinShareOnPickup.cfg", $"----Amount of shared Lunar Coins = {shared}\n----Amount of unshared Lunar Coins = {unshared}");
            // The player list is static, so without this, players from an earlier test would be
            // counted again.
            PlayerCharacterMasterController.instances.Clear();
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Program.Main(words.Split(' '));
            return output.ToString();
        }

        [Fact]
        public void AmountsAreRoundedUpMadePositiveOrFallBack()
        {
            // Picker 3 and other 1: "abc" falls back to 1 shared, and -1.5 becomes 2 unshared, so
            // 1 + 2 = 3.
            Assert.Equal("3 lunar coins\n1 lunar coins\npickup gone\n", Run("LunarCoin.Coin0 in in", "abc", "-1.5"));
        }

        [Fact]
        public void LunarCoinIsSharedAmongPlayersInTheRunWithExtraToPicker()
        {
            // Shared 1.5 becomes 2 and the picker adds 1 unshared, giving 3; the "out" player gets
            // nothing.
            Assert.Equal("3 lunar coins\n0 lunar coins\n2 lunar coins\npickup gone\n", Run("LunarCoin.Coin0 in out in", "1.5", "1"));
        }

        [Fact]
        public void OtherPickupReachesTheGamesHandler()
        {
            Assert.Equal("0 lunar coins\n0 lunar coins\npickup gone\n", Run("ItemIndex.Hoof in in", "2", "1"));
        }
    }
}
